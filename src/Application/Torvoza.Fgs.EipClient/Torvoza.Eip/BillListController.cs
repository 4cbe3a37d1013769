/*
 * Fills a bill form's list by running the list SQL stored in FindReport for the form's
 * FindReportModuleID, combined with a caller-supplied filter. It also keeps the list in step after
 * a bill is saved.
 */
using System.Data;
using System.Linq;
using Torvoza.Fgs.Agent;
using Torvoza.Report.Core;

namespace Torvoza.Eip
{
    /// <summary>
    /// 单据列表显示控制: 按单据的查询定义(FindReport)查询列表
    /// </summary>
    public class BillListController
    {
        public FormBillNormalEx Bill { get; set; }
        public ReportControl ReportControl { get; set; }
        public bool IsAddSelectField { get; set; }

        public void Query(string filter)
        {
            string sql = (string)DbHelper.Scalar("SELECT ListSql FROM FindReport WHERE ModuleID = @p0", Bill.FindReportModuleID);
            // ListSql must not end in its own WHERE or ORDER BY clause; rows are ordered by the
            // first column.
            DataTable dt = DbHelper.Query(sql + " WHERE " + filter + " ORDER BY 1");
            if (IsAddSelectField)
            {
                dt.Columns.Add("Select", typeof(bool)).DefaultValue = false;
                dt.Columns["Select"].SetOrdinal(0);
                foreach (DataRow dr in dt.Rows) dr["Select"] = false;
                // AcceptChanges marks the filled rows Unchanged, so the false defaults are not
                // treated as edits.
                dt.AcceptChanges();
            }
            Bill.DataSource = dt;
            ReportControl.DataSource = dt;
        }

        /// <summary>
        /// 新单或指定单据加入列表; 列表为空时按单号查询
        /// </summary>
        public DataTable BillListAddNewRow(DataTable list, string id, string idField, string[] columns, object[] values)
        {
            if (list == null)
            {
                // The filter uses the alias m, which ListSql must define.
                Query("m." + idField + " = '" + id.Replace("'", "''") + "'");
                return Bill.DataSource;
            }
            // columns[0] must hold the bill number. A matching row that is not deleted is updated;
            // otherwise a new row is added and filled pairwise from values.
            DataRow dr = list.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && (string)r[columns[0]] == id);
            if (dr == null)
            {
                dr = list.NewRow();
                list.Rows.Add(dr);
            }
            for (int i = 0; i < columns.Length; i++) dr[columns[i]] = values[i];
            return list;
        }

        /// <summary>
        /// 列表不建临时数据, 关闭时无需清理
        /// </summary>
        public void DropTempData()
        {
        }
    }
}
