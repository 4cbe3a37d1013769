/*
 * Button editor for choosing a row from a DataTable. The button opens a GridViewerForm, and typing
 * a code then leaving the box matches it against ValueMember. A choice sets CurrentRow, Display
 * and Value in that order. The text then shows the value, then Separator, then the display.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Torvoza.Core;
using Torvoza.Eip;

namespace Torvoza.Controls
{
    /// <summary>
    /// 选择控件: 按钮(或快捷键)列出数据源选择一行, 也可直接输入编号; 显示为 编号/名称
    /// </summary>
    public class SelectControl : ButtonEdit
    {
        string value = "";
        string display = "";

        public SelectControl()
        {
            Box.Validated += (s, e) =>
            {
                string text = Text.Trim();
                // Text equal to the current formatted text means nothing was typed, so the current
                // choice stays.
                if (text == Format()) return;
                DataRow row = (DataSource as DataTable)?.Rows.Cast<DataRow>().FirstOrDefault(r =>
                    string.Equals(ConvertService.ConvertToString(r[ValueMember]), text, StringComparison.OrdinalIgnoreCase));
                // A case-insensitive match selects that row and empty text clears the choice;
                // unknown text is put back to the current display.
                if (row != null || text == "") Select(row);
                else Text = Format();
            };
        }

        public event EventHandler ValueChanged;
        public event EventHandler DisplayChanged;
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public string Separator { get; set; }
        public DataRow CurrentRow { get; set; }

        public string Value
        {
            get { return value; }
            set
            {
                // Null is stored as empty, and setting an unchanged value raises no event.
                if (this.value == (value ?? "")) return;
                this.value = value ?? "";
                Text = Format();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string Display
        {
            get { return display; }
            set
            {
                if (display == (value ?? "")) return;
                display = value ?? "";
                Text = Format();
                DisplayChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        string Format()
        {
            // With value A01, Separator "/" and display Steel, the text is A01/Steel; an empty
            // value shows nothing even if a display is set.
            return value == "" ? "" : value + Separator + display;
        }

        void Select(DataRow row)
        {
            CurrentRow = row;
            // Display is set before Value, so ValueChanged handlers already see the new display.
            Display = row == null ? "" : ConvertService.ConvertToString(row[DisplayMember]);
            Value = row == null ? "" : ConvertService.ConvertToString(row[ValueMember]);
        }

        protected override void OnButtonClick()
        {
            // Read-only editors, and sources other than a DataTable, open no picker.
            if (Properties.ReadOnly || !(DataSource is DataTable dt)) return;
            using (GridViewerForm form = new GridViewerForm(dt) { Text = "选择" })
            {
                if (form.ShowDialog(this) == DialogResult.OK) Select(form.SelectedRow);
            }
        }
    }
}
