/*
 * Wraps a DevExpress grid for bill lists and re-raises the view's focused-row change as its own
 * event, with this control as sender. Each time the data source changes, only the column whose
 * FieldName is Select is left editable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Controls;

namespace Torvoza.Report.Core
{
    /// <summary>
    /// 报表(单据列表)控件: 只有选择列可编辑
    /// </summary>
    public class ReportControl : UserControl
    {
        public delegate void FocusedRowChangedEvent(object sender, EventArgs e);

        readonly DevGridControl gridControl = new DevGridControl { Dock = DockStyle.Fill };

        public ReportControl()
        {
            GridView = new DevGridView { Name = "gvReport" };
            gridControl.MainView = GridView;
            Controls.Add(gridControl);
            // The view's event arguments are passed on unchanged, typed as EventArgs.
            GridView.FocusedRowChanged += (s, e) => FocusedRowChanged?.Invoke(this, e);
            gridControl.DataSourceChanged += (s, e) =>
            {
                foreach (GridColumn column in GridView.Columns)
                {
                    column.OptionsColumn.AllowEdit = column.FieldName == "Select";
                }
            };
        }

        public event FocusedRowChangedEvent FocusedRowChanged;
        public GridView GridView { get; }
        /// <summary>
        /// Gives null when the bound source is not a DataTable.
        /// </summary>
        public DataTable DataSource { get { return gridControl.DataSource as DataTable; } set { gridControl.DataSource = value; } }
        public string ColorIDFieldName { get; set; }
        public Color EvenRowColor { get; set; }
        public Color OddRowColor { get; set; }
        public FilterPopupMode FilterPopupMode { get; set; }
        public bool HideRemoveColumn { get; set; }
        public bool ShowColumnChooser { get; set; }
        public List<string> UnavailableRemoveColumnList { get; set; }
    }
}
