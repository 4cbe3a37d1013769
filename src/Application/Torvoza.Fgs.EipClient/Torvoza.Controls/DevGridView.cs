/*
 * Grid view for bill detail lines bound to a DataTable. The Down key on the last row appends and
 * focuses a new row. The Delete key deletes the focused row after an optional confirmation. Blank
 * cells of newly added rows stay editable.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Core;

namespace Torvoza.Controls
{
    public class DevGridControl : GridControl { }

    /// <summary>
    /// 单据明细网格: 下箭头在末行时新增行, Delete 删除当前行
    /// </summary>
    public class DevGridView : GridView
    {
        public bool AllowAddRow { get; set; }
        public bool AllowDeleteRow { get; set; }
        public bool AllowSetEditColumnColor { get; set; }
        public bool DisplayZeros { get; set; }
        public bool ShowDeleteMessage { get; set; }

        /// <summary>
        /// 新增一行并定位到该行
        /// </summary>
        public void NewRow()
        {
            DataTable dt = GridControl.DataSource as DataTable;
            if (dt == null) return;
            DataRow dr = dt.NewRow();
            dt.Rows.Add(dr);
            // The row handle is looked up from the row's index in the table, so focus lands on the
            // row just added.
            FocusedRowHandle = GetRowHandle(dt.Rows.IndexOf(dr));
            RaiseInitNewRow();
        }

        /// <summary>
        /// 新增的行可填写其空白的格
        /// </summary>
        protected override bool CanEdit(GridColumn column, DataRow row)
        {
            // Beyond what the base allows, a cell is editable when the view is editable, the row
            // is in Added state, and the cell is null, DBNull or empty.
            return base.CanEdit(column, row) || (OptionsBehavior.Editable && row != null
                && row.RowState == DataRowState.Added && ConvertService.ConvertToString(row[column.FieldName]) == "");
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys that the base already handled, and any key pressed in a read-only view, are
            // ignored.
            if (!OptionsBehavior.Editable || e.Handled) return;
            if (e.KeyCode == Keys.Down && AllowAddRow && FocusedRowHandle == RowCount - 1)
            {
                NewRow();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete && AllowDeleteRow && GetFocusedDataRow() != null && (!ShowDeleteMessage
                || XtraMessageBox.Show("是否删除当前行？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                // An Added row is removed outright; other rows are marked Deleted until changes
                // are accepted.
                GetFocusedDataRow().Delete();
                e.Handled = true;
            }
        }
    }
}
