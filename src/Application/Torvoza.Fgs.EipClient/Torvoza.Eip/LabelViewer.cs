/*
 * Shows a bill's goods labels in a read-only DevExpress grid and keeps that label table in step
 * with scans. The table comes from DataSource, or lazily from the GetGoodsLabelData handler, which
 * Labels raises while IsInit is false. Scanned rows are checked by GetLabelError against the
 * loaded labels and the ScBackFactoryLabel table. MergeDataSource then adds positive rows and
 * deletes negative ones. UpdateAppendFields copies extra goods columns onto labels by Goods_No.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Common;
using Torvoza.Controls;
using Torvoza.Fgs.Agent;

namespace Torvoza.Eip
{
    /// <summary>
    /// 单据的货品标签明细; 未初始化时通过 GetGoodsLabelData 取单据的标签
    /// </summary>
    public class LabelViewer : UserControl
    {
        readonly DevGridControl gridControl = new DevGridControl { Dock = DockStyle.Fill };
        public GridView gridView1 = new DevGridView { Name = "gvLabel" };
        DataTable data;

        public LabelViewer()
        {
            gridControl.MainView = gridView1;
            gridView1.OptionsBehavior.Editable = false;
            Controls.Add(gridControl);
        }

        public event EventHandler<CommonCustomerEventArgs> GetGoodsLabelData;
        /// <summary>
        /// Keys are extra column names and values their captions. It must be non-null before a
        /// table is assigned, and must not hold any of the seven fixed keys below, since
        /// Dictionary.Add throws on a duplicate.
        /// </summary>
        public Dictionary<string, string> AppendFieldList { get; set; }
        public bool IsInit { get; private set; }

        public DataTable DataSource
        {
            get { return data; }
            set
            {
                data = value;
                IsInit = value != null;
                gridControl.DataSource = value;
                if (value == null) return;
                LanguageManager.GridViewSetCaption(gridView1, "", new Dictionary<string, string>(AppendFieldList)
                {
                    { "Barcode", "条码" }, { "Goods_No", "货号" }, { "Goods_Name", "货品名称" }, { "Color", "颜色" }, { "Long", "内长" }, { "Size", "尺码" }, { "Quantity", "数量" }
                }, true);
            }
        }

        DataTable Labels
        {
            get
            {
                // The handler has to set DataSource; if it doesn't, this returns null.
                if (!IsInit) GetGoodsLabelData?.Invoke(this, new CommonCustomerEventArgs());
                return data;
            }
        }

        public void Reset()
        {
            DataSource = null;
        }

        DataRow Find(string barcode)
        {
            // Deleted rows are skipped because reading their fields throws.
            return Labels.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && (string)r["Barcode"] == barcode);
        }

        /// <summary>
        /// 正数的标签加入, 负数的标签移出
        /// </summary>
        public void MergeDataSource(DataTable labels)
        {
            foreach (DataRow label in labels.Rows)
            {
                DataRow dr = Find((string)label["Barcode"]);
                // Below zero removes a present row. Zero or more adds a missing row, copying
                // same-named columns and leaving the rest DBNull, and leaves a present row alone.
                // Example: A at -1 with A present deletes A; B at 1 twice adds B once.
                if (Convert.ToInt32(label["Quantity"]) < 0) dr?.Delete();
                else if (dr == null) Labels.Rows.Add(Labels.Columns.Cast<DataColumn>()
                    .Select(c => labels.Columns.Contains(c.ColumnName) ? label[c.ColumnName] : DBNull.Value).ToArray());
            }
            // Commits the deletions so removed rows leave Rows instead of staying as Deleted.
            Labels.AcceptChanges();
        }

        /// <summary>
        /// 采集的标签: 本单不能扫入或扫出的移入出错信息, 其余并入
        /// </summary>
        public void MergeDataSource(DataSet scan, DataTable goods, DataTable sizes, string goodsDetailId)
        {
            // Select() returns a copy, so failing rows can be removed from the scan table inside
            // this loop. The empty bill id means a label held by any saved bill is refused.
            foreach (DataRow dr in scan.Tables["Table"].Select())
            {
                string message = GetLabelError((string)dr["Barcode"], Convert.ToInt32(dr["Quantity"]), "维修退厂单", "");
                if (message != null)
                {
                    scan.Tables["ErrorInfo"].Rows.Add(dr["Barcode"], dr["Quantity"], message);
                    scan.Tables["Table"].Rows.Remove(dr);
                }
            }
            MergeDataSource(scan.Tables["Table"]);
        }

        /// <summary>
        /// 货品明细行变化后刷新其标签的附加列
        /// </summary>
        public void AddRowsFromGoodsDetail(DataRow goodsRow, DataTable goods, DataTable sizes, string goodsDetailId, bool b)
        {
            if (goodsRow != null) UpdateAppendFields(goodsRow);
        }

        public void UpdateAppendFields(DataRow goodsRow)
        {
            foreach (string field in AppendFieldList.Keys)
            {
                // Each key must be a column of the goods row's table. Its value is copied onto
                // every label with the same Goods_No, after the column is added with that table's
                // type.
                if (!Labels.Columns.Contains(field)) Labels.Columns.Add(field, goodsRow.Table.Columns[field].DataType);
                foreach (DataRow dr in Labels.Select("Goods_No = '" + goodsRow["Goods_No"] + "'")) dr[field] = goodsRow[field];
            }
        }

        public bool IsHaveLabelRow()
        {
            return Labels != null && Labels.Rows.Count > 0;
        }

        /// <summary>
        /// 标签不能扫入(数量为正)或扫出(数量为负)本单时的出错信息, 可以时为 null; 已在其他单据中的标签不能扫入
        /// </summary>
        string GetLabelError(string barcode, int quantity, string billType, string billId)
        {
            if (quantity < 0)
            {
                return Find(barcode) == null ? "标签[" + barcode + "]不在本" + billType + "中，不能负扫！" : null;
            }
            if (Find(barcode) != null)
            {
                return "标签[" + barcode + "]已在本" + billType + "中！";
            }
            object otherBillId = DbHelper.Scalar("SELECT BackID FROM ScBackFactoryLabel WHERE Barcode = @p0 AND BackID <> @p1", barcode, billId);
            return otherBillId == null ? null : "标签[" + barcode + "]已在" + billType + "[" + otherBillId + "]中！";
        }

        /// <summary>
        /// 显示出错信息; 有出错信息时返回 true
        /// </summary>
        static bool ShowLabelError(string message)
        {
            if (message != null)
            {
                BusinessCommon.ShowMessage(message, "");
            }
            return message != null;
        }

        /// <summary>
        /// Opposite senses: IsLabelExist is true when the label cannot be scanned in,
        /// IsLabelCanNegative when it can be scanned out; either shows the message.
        /// </summary>
        public bool IsLabelExist(string barcode, string billType, string billId)
        {
            return ShowLabelError(GetLabelError(barcode, 1, billType, billId));
        }

        public bool IsLabelCanNegative(string barcode, string billType, string billId)
        {
            return !ShowLabelError(GetLabelError(barcode, -1, billType, billId));
        }
    }
}
