/*
 * Reads the database server's current time with a scalar query, and offers two small helpers:
 * value-to-string conversion and the first DataTable row that matches a filter.
 */
using System;
using System.Data;
using System.Linq;
using Torvoza.Core;
using Torvoza.Fgs.Agent;

namespace Regent
{
    /// <summary>
    /// 服务器信息
    /// </summary>
    public class RegentServer
    {
        /// <summary>
        /// 数据库服务器的当前时间
        /// </summary>
        public DateTime GetServerDateTime()
        {
            return (DateTime)DbHelper.Scalar("SELECT NOW()");
        }
    }
}

namespace Regent.Generic
{
    public static class GenericObject
    {
        public static string ConvertToString(object value)
        {
            return ConvertService.ConvertToString(value);
        }

        public static DataRow GetDataRowByDataTableSelect(DataTable dt, string filter)
        {
            // Returns null when no row matches the filter.
            return dt.Select(filter).FirstOrDefault();
        }
    }
}
