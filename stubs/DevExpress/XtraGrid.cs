// Stand-in for DevExpress (no registry serves it): the grid control and its views on a DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
        internal readonly DataGridView Grid = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.CellSelect, MultiSelect = false
        };
        object dataSource;
        BaseView mainView;
        public GridControl() { Controls.Add(Grid); }
        public BaseView MainView { get { return mainView; } set { mainView = value; value.GridControl = this; } }
        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public event EventHandler DataSourceChanged;
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource != value)
                {
                    dataSource = value;
                    (mainView as ColumnView)?.Bind(value as DataTable);
                }
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ViewRepositoryCollection : List<BaseView> { }

    public class GridColumnSummaryItem
    {
        public SummaryItemType SummaryType { get; set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum FilterPopupMode { Default }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }

    public class GridColumn
    {
        readonly ColumnView view;
        string caption;
        bool visible = true;
        int width;
        internal GridColumn(ColumnView view, string fieldName) { this.view = view; FieldName = fieldName; caption = fieldName; }
        public string FieldName { get; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public GridColumnSummaryItem SummaryItem { get; } = new GridColumnSummaryItem();
        public string Caption { get { return caption; } set { caption = value; Apply(); } }
        public bool Visible { get { return visible; } set { visible = value; Apply(); } }
        public int Width { get { return Column?.Width ?? width; } set { width = value; Apply(); } }
        public int VisibleIndex
        {
            get { return Column?.DisplayIndex ?? -1; }
            set { if (Column != null) Column.DisplayIndex = Math.Min(value, Column.DataGridView.Columns.Count - 1); }
        }
        internal DataGridViewColumn Column { get { return view.Grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.DataPropertyName == FieldName); } }
        internal void Apply()
        {
            DataGridViewColumn c = Column;
            if (c == null) return;
            c.HeaderText = caption;
            c.Visible = visible;
            if (width > 0) c.Width = width;
        }
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        internal readonly List<GridColumn> List = new List<GridColumn>();
        public GridColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }
        public GridColumn ColumnByFieldName(string fieldName)
        {
            return List.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        }
        public IEnumerator<GridColumn> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, Never }

    public class FocusedRowChangedEventArgs : EventArgs { }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class BaseView : Component, ISupportInitialize
    {
        GridControl gridControl;
        object validated;
        public string Name { get; set; }
        internal DataGridView Grid { get { return gridControl?.Grid; } }
        public GridControl GridControl
        {
            get { return gridControl; }
            set { if (gridControl != value) Attach((gridControl = value).Grid); }
        }
        public event KeyEventHandler KeyDown;
        public event EventHandler DoubleClick;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public int RowCount { get { return Grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow); } }
        public void PostEditor() { Grid.EndEdit(); }
        /// <summary>
        /// Commits the edit exactly as PostEditor does, whereas DevExpress HideEditor closes the
        /// editor and discards the unsaved value.
        /// </summary>
        public void HideEditor() { Grid.EndEdit(); }
        protected virtual void Attach(DataGridView grid)
        {
            grid.KeyDown += (s, e) => OnKeyDown(e);
            grid.CellDoubleClick += (s, e) => DoubleClick?.Invoke(this, e);
            grid.CellValidating += (s, e) =>
            {
                if (!grid.IsCurrentCellInEditMode) return;
                BaseContainerValidateEditorEventArgs args = new BaseContainerValidateEditorEventArgs(e.FormattedValue);
                ValidatingEditor?.Invoke(this, args);
                validated = Equals(args.Value, e.FormattedValue) ? null : args.Value;
            };
            grid.CellEndEdit += (s, e) =>
            {
                if (validated == null) return;
                Type type = grid.Columns[e.ColumnIndex].ValueType ?? typeof(string);
                grid[e.ColumnIndex, e.RowIndex].Value = validated as string == "" && type != typeof(string) || validated is DBNull ? DBNull.Value
                    : Convert.ChangeType(validated, type);
                validated = null;
            };
        }
        protected virtual void OnKeyDown(KeyEventArgs e) { KeyDown?.Invoke(this, e); }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ColumnView : BaseView
    {
        int focusedRow = -1;
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event InitNewRowEventHandler InitNewRow;
        internal DataTable Table { get; private set; }
        protected virtual bool CanEdit(GridColumn column, DataRow row) { return column.OptionsColumn.AllowEdit; }

        internal void Bind(DataTable table)
        {
            Table = table;
            Columns.List.Clear();
            if (table != null)
                foreach (DataColumn c in table.Columns) Columns.List.Add(new GridColumn(this, c.ColumnName));
            Grid.DataSource = table;
            ApplyColumns();
            RaiseFocusedRowChanged();
        }
        protected override void Attach(DataGridView grid)
        {
            base.Attach(grid);
            grid.DataBindingComplete += (s, e) => ApplyColumns();
            grid.CurrentCellChanged += (s, e) => { if (Grid.CurrentCellAddress.Y != focusedRow) RaiseFocusedRowChanged(); };
            grid.CellBeginEdit += (s, e) => e.Cancel = !CanEdit(Columns[grid.Columns[e.ColumnIndex].DataPropertyName], GetFocusedDataRow());
        }
        void ApplyColumns()
        {
            foreach (GridColumn c in Columns) c.Apply();
        }
        protected void RaiseFocusedRowChanged()
        {
            focusedRow = Grid.CurrentCellAddress.Y;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs());
        }
        /// <summary>
        /// Nothing in this stub calls this, so InitNewRow never fires, unlike DevExpress, which
        /// raises it when a new row is added.
        /// </summary>
        protected void RaiseInitNewRow() { InitNewRow?.Invoke(this, new InitNewRowEventArgs()); }

        public int FocusedRowHandle
        {
            get { return Grid.CurrentCellAddress.Y; }
            set
            {
                if (value < 0 || value >= Grid.Rows.Count) return;
                int column = Math.Max(0, Grid.CurrentCellAddress.X);
                DataGridViewCell cell = Grid.Rows[value].Cells.Cast<DataGridViewCell>().Skip(column).FirstOrDefault(c => c.Visible)
                    ?? Grid.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (cell != null) Grid.CurrentCell = cell;
            }
        }
        public GridColumn FocusedColumn
        {
            get { return Grid.CurrentCell == null ? null : Columns[Grid.Columns[Grid.CurrentCellAddress.X].DataPropertyName]; }
            set
            {
                DataGridViewColumn c = value?.Column;
                if (c != null && c.Visible && Grid.CurrentCell != null) Grid.CurrentCell = Grid.CurrentRow.Cells[c.Index];
            }
        }
        public DataRow GetFocusedDataRow() { return (Grid.CurrentRow?.DataBoundItem as DataRowView)?.Row; }
        public object GetFocusedRowCellValue(string fieldName) { return GetFocusedDataRow()?[fieldName]; }
        public int GetRowHandle(int dataIndex)
        {
            DataRow row = Table.Rows[dataIndex];
            return Grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (r.DataBoundItem as DataRowView)?.Row == row)?.Index ?? -1;
        }
        public bool UpdateCurrentRow()
        {
            Grid.EndEdit();
            if (Grid.DataSource != null) Grid.BindingContext[Grid.DataSource].EndCurrentEdit();
            // Always returns true here, while DevExpress returns false when the row fails
            // validation and is not saved.
            return true;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class InitNewRowEventArgs : EventArgs { }
    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public EditorShowMode EditorShowMode { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
    }

    /// <summary>
    /// These flags are stored but never read, so they do not change the grid. In DevExpress they
    /// control the group panel, column auto width, filter panel and footer.
    /// </summary>
    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; }
        public bool ColumnAutoWidth { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowFooter { get; set; }
    }

    /// <summary>
    /// Stored only, so these flags do not enable or disable the grid's filtering, grouping or
    /// sorting as they do in DevExpress.
    /// </summary>
    public class GridOptionsCustomization
    {
        public bool AllowFilter { get; set; }
        public bool AllowGroup { get; set; }
        public bool AllowSort { get; set; }
    }

    public class GridView : ColumnView
    {
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        /// <summary>
        /// Stored but not applied to the DataGridView row headers.
        /// </summary>
        public int IndicatorWidth { get; set; }
        protected override bool CanEdit(GridColumn column, DataRow row) { return OptionsBehavior.Editable && base.CanEdit(column, row); }
        public void BestFitColumns() { Grid.AutoResizeColumns(); }
    }
}
