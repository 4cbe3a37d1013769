/*
 * Conversions that tolerate null, used across the controls, plus an error display that writes the
 * detail to the text log before showing the message.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Torvoza.Common;

namespace Torvoza.Core
{
    /// <summary>
    /// 类型转换
    /// </summary>
    public static class ConvertService
    {
        public static string ConvertToString(object value)
        {
            return value == null || value is DBNull ? "" : value.ToString();
        }

        public static decimal ConvertToDecimal(object value)
        {
            decimal result;
            // Decimals pass through. Anything else is parsed as text in the current culture, and
            // null, DBNull or unparsable text such as "abc" gives 0.
            return value is decimal d ? d : decimal.TryParse(ConvertToString(value), out result) ? result : 0;
        }
    }

    /// <summary>
    /// 异常信息显示
    /// </summary>
    public static class ExceptionHelper
    {
        public static void ShowMessage(string message, string caption, string detail)
        {
            GenericCommon.WriteTextLog(detail);
            XtraMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
