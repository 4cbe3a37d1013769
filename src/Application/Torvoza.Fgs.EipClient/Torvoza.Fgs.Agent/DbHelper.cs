/*
 * Runs MySQL statements through MySqlConnector, opening a fresh connection per call and disposing
 * it before returning. Arguments bind by position to @p0, @p1 and so on, with null sent as DBNull.
 * Transaction hands its callback one executor bound to a single connection and transaction, so
 * several statements commit or roll back together.
 */
using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace Torvoza.Fgs.Agent
{
    /// <summary>
    /// 数据库访问(连接串见 App.config 的 eip)
    /// </summary>
    internal static class DbHelper
    {
        /// <summary>
        /// Read once, on first use of the class; a missing eip entry makes that first use throw.
        /// </summary>
        static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["eip"].ConnectionString;

        static MySqlCommand Command(MySqlConnection conn, string sql, object[] args)
        {
            MySqlCommand cmd = new MySqlCommand(sql, conn);
            for (int i = 0; i < args.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            }
            return cmd;
        }

        static MySqlConnection Open()
        {
            MySqlConnection conn = new MySqlConnection(ConnectionString);
            conn.Open();
            return conn;
        }

        public static DataTable Query(string sql, params object[] args)
        {
            DataTable dt = new DataTable();
            using (MySqlConnection conn = Open())
            {
                new MySqlDataAdapter(Command(conn, sql, args)).Fill(dt);
            }
            return dt;
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (MySqlConnection conn = Open())
            {
                // ExecuteScalar gives null when the query returns no rows.
                return Command(conn, sql, args).ExecuteScalar();
            }
        }

        public static int Execute(string sql, params object[] args)
        {
            using (MySqlConnection conn = Open())
            {
                return Command(conn, sql, args).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 在一个事务内执行多条语句
        /// </summary>
        public static void Transaction(Action<Func<string, object[], object>> work)
        {
            using (MySqlConnection conn = Open())
            using (MySqlTransaction tran = conn.BeginTransaction())
            {
                work((sql, args) =>
                {
                    MySqlCommand cmd = Command(conn, sql, args);
                    cmd.Transaction = tran;
                    return cmd.ExecuteScalar();
                });
                // Commit is reached only if work returns normally. An exception skips it, and
                // disposing the uncommitted transaction rolls it back.
                tran.Commit();
            }
        }
    }
}
