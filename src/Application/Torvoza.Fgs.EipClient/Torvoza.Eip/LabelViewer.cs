using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Common;
using Torvoza.Controls;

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
                    { "Barcode", "条码" }, { "Goods_No", "货号" }, { "Goods_Name", "货品名称" }, { "Color", "颜色" }, { "Long", "内长" }, { "Size", "尺码" }
                }, true);
            }
        }

        DataTable Labels
        {
            get
            {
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
                if (Convert.ToInt32(label["Quantity"]) < 0) dr?.Delete();
                else if (dr == null) Labels.Rows.Add(Labels.Columns.Cast<DataColumn>()
                    .Select(c => labels.Columns.Contains(c.ColumnName) ? label[c.ColumnName] : DBNull.Value).ToArray());
            }
            Labels.AcceptChanges();
        }

        public void MergeDataSource(DataSet scan, DataTable goods, DataTable sizes, string goodsDetailId)
        {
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
                if (!Labels.Columns.Contains(field)) Labels.Columns.Add(field, goodsRow.Table.Columns[field].DataType);
                foreach (DataRow dr in Labels.Select("Goods_No = '" + goodsRow["Goods_No"] + "'")) dr[field] = goodsRow[field];
            }
        }

        public bool IsHaveLabelRow()
        {
            return Labels != null && Labels.Rows.Count > 0;
        }

        public bool IsLabelExist(string barcode, string billType, string billId)
        {
            if (Find(barcode) == null) return false;
            BusinessCommon.ShowMessage("标签[" + barcode + "]已在本" + billType + "中！", "");
            return true;
        }

        public bool IsLabelCanNegative(string barcode, string billType, string billId)
        {
            if (Find(barcode) != null) return true;
            BusinessCommon.ShowMessage("标签[" + barcode + "]不在本" + billType + "中，不能负扫！", "");
            return false;
        }
    }
}
