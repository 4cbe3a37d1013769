/*
 * Shows a DataTable in a read-only, full-row DataGridView and returns the chosen row through
 * SelectedRow with DialogResult OK. Column visibility and header captions are applied once the
 * form is shown, from the two comma-separated lists.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Torvoza.Eip
{
    /// <summary>
    /// 网格查看窗体; 双击或回车选择一行, Esc 关闭
    /// </summary>
    public class GridViewerForm : Form
    {
        readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect
        };

        public GridViewerForm(DataTable dt)
        {
            Size = new Size(600, 360);
            StartPosition = FormStartPosition.CenterParent;
            grid.DataSource = dt;
            grid.CellDoubleClick += (s, e) => Choose();
            grid.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) Choose();
                else if (e.KeyCode == Keys.Escape) Close();
                e.Handled = e.KeyCode == Keys.Enter;
            };
            Controls.Add(grid);
        }

        /// <summary>
        /// 显示列的标题, 逗号分隔
        /// </summary>
        public string FieldCaptionListStrings { get; set; }

        /// <summary>
        /// 显示的列, 逗号分隔
        /// </summary>
        public string FieldListStrings { get; set; }

        public DataRow SelectedRow { get; private set; }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            // Without a field list every bound column stays visible with its own header. Names
            // match exactly and captions go by position: fields "A,B" with captions "X,Y" keep
            // columns A and B titled X and Y and hide the rest. The caption list needs at least as
            // many entries as the field list.
            if (FieldListStrings == null) return;
            string[] fields = FieldListStrings.Split(',');
            string[] captions = FieldCaptionListStrings.Split(',');
            foreach (DataGridViewColumn column in grid.Columns)
            {
                int i = System.Array.IndexOf(fields, column.DataPropertyName);
                column.Visible = i >= 0;
                if (i >= 0) column.HeaderText = captions[i];
            }
        }

        void Choose()
        {
            // With no current row, SelectedRow becomes null and the form stays open; otherwise
            // setting DialogResult ends a ShowDialog call.
            SelectedRow = (grid.CurrentRow?.DataBoundItem as DataRowView)?.Row;
            if (SelectedRow == null) return;
            DialogResult = DialogResult.OK;
        }
    }
}
