/*
 * Static helpers shared by the forms. They pick checked rows out of a DataTable, set or copy
 * column values in bulk, wrap a table in a DataSet, append to a text log beside the executable,
 * and toggle read-only on DevExpress editors.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;

namespace Torvoza.Common
{
    /// <summary>
    /// 通用方法
    /// </summary>
    public static class GenericCommon
    {
        /// <summary>
        /// 取选择列打勾的行
        /// </summary>
        public static DataTable GetDataTableSelectData(DataTable dt, string selectField)
        {
            // The result always has the source's schema, or no columns when dt is null, so callers
            // get an empty table rather than null.
            DataTable result = dt == null ? new DataTable() : dt.Clone();
            if (dt != null && dt.Columns.Contains(selectField))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Only rows whose select cell holds a boxed true are copied; deleted rows,
                    // DBNull and false are skipped.
                    if (dr.RowState != DataRowState.Deleted && dr[selectField] is bool b && b) result.ImportRow(dr);
                }
            }
            return result;
        }

        public static void WriteTextLog(string text)
        {
            // Each call appends one line, prefixed with the current time, to Log.txt in the
            // startup folder.
            File.AppendAllText(Path.Combine(Application.StartupPath, "Log.txt"), DateTime.Now + " " + text + Environment.NewLine);
        }

        public static void SetDataTableFieldValue(string field, object value, DataTable dt)
        {
            if (dt == null || !dt.Columns.Contains(field)) return;
            foreach (DataRow dr in dt.Rows)
            {
                dr[field] = value;
            }
        }

        public static DataSet GetDataTableDataSet(DataTable dt)
        {
            DataSet ds = new DataSet();
            // A table can belong to only one DataSet, so a table that already has one is copied
            // instead of moved.
            ds.Tables.Add(dt.DataSet == null ? dt : dt.Copy());
            return ds;
        }

        /// <summary>
        /// 复制同名列的值
        /// </summary>
        public static void CopyDataRow(DataRow target, DataRow source)
        {
            foreach (DataColumn column in target.Table.Columns)
            {
                // Columns that are absent from the source, or read-only in the target, are left
                // untouched.
                if (source.Table.Columns.Contains(column.ColumnName) && !column.ReadOnly) target[column] = source[column.ColumnName];
            }
        }

        public static void SetButtonEditReadOnly(ButtonEdit edit, bool readOnly)
        {
            edit.Properties.ReadOnly = readOnly;
        }

        /// <summary>
        /// 设置编辑控件可否编辑, 例外的控件不变
        /// </summary>
        public static void SetControlStatus(Control.ControlCollection controls, bool edit, Control[] except)
        {
            // Only direct children that are BaseEdit controls are changed; nested containers are
            // not searched.
            foreach (BaseEdit control in controls.OfType<BaseEdit>().Where(c => !except.Contains(c)))
            {
                control.Properties.ReadOnly = !edit;
            }
        }

        public static void GridViewBestFitColumns(GridView view)
        {
            view.BestFitColumns();
        }
    }
}
