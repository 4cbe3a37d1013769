/*
 * Builds the WHERE text for the bill list from two optional date pickers and two text boxes. Each
 * set condition is joined with AND onto a 1 = 1 seed, so the result is a valid expression even
 * when nothing is set.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Torvoza.Eip
{
    /// <summary>
    /// 维修退厂单列表的查询条件: 日期范围、供应商、单号
    /// </summary>
    public class ScBackfactoryFilter : XtraUserControl
    {
        readonly DateTimePicker dtpFrom = new DateTimePicker { ShowCheckBox = true, Checked = false, Width = 120, Format = DateTimePickerFormat.Short };
        readonly DateTimePicker dtpTo = new DateTimePicker { ShowCheckBox = true, Checked = false, Width = 120, Format = DateTimePickerFormat.Short };
        readonly TextBox txtSupply_No = new TextBox { Width = 100 };
        readonly TextBox txtBackID = new TextBox { Width = 120 };

        public ScBackfactoryFilter()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach (Control c in new Control[] { Caption("日期从"), dtpFrom, Caption("到"), dtpTo, Caption("供应商"), txtSupply_No, Caption("单号"), txtBackID })
            {
                panel.Controls.Add(c);
            }
            Controls.Add(panel);
        }

        static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true, Margin = new Padding(3, 6, 0, 0) };
        }

        public object FilterData { get; set; }
        public DataTable FilterTable { get; set; }
        public string ModuleID { get; set; }
        public string UserID { get; set; }

        /// <summary>
        /// 查询条件(SQL)
        /// </summary>
        public string GetFilter()
        {
            List<string> filter = new List<string> { "1 = 1" };
            if (dtpFrom.Checked) filter.Add("m.Back_Date >= '" + dtpFrom.Value.ToString("yyyy-MM-dd") + "'");
            // The next day is the exclusive bound, so a To of day D keeps every time on D:
            // Back_Date < D+1.
            if (dtpTo.Checked) filter.Add("m.Back_Date < '" + dtpTo.Value.AddDays(1).ToString("yyyy-MM-dd") + "'");
            // Blank or whitespace-only boxes add nothing; otherwise the trimmed text may appear
            // anywhere in the column.
            if (txtSupply_No.Text.Trim() != "") filter.Add("m.Supply_No LIKE '%" + Escape(txtSupply_No.Text) + "%'");
            if (txtBackID.Text.Trim() != "") filter.Add("m.BackID LIKE '%" + Escape(txtBackID.Text) + "%'");
            return string.Join(" AND ", filter);
        }

        static string Escape(string text)
        {
            // Trims, then doubles backslashes and single quotes so the typed text stays within the
            // quoted literal: a'b becomes a''b.
            return text.Trim().Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
