/*
 * Shared bill-editing helpers for the document forms. They validate goods numbers and suppliers,
 * check posted or booked state, build the print menu, read barcode collector files and turn
 * scanned labels into goods and size detail rows. They also recalculate quantities before save and
 * show operator info in the status bar. Goods rows and size rows are linked by a goods-detail id
 * column whose name is passed in. Size rows hold per-size quantities in columns S1, S2 ...
 * numbered by the order that GetSizeNames returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Regent;
using Torvoza.Common;
using Torvoza.Controls;
using Torvoza.Core;
using Torvoza.Fgs.Agent;

namespace Torvoza.Eip
{
    /// <summary>
    /// 单据业务公共方法
    /// </summary>
    public class BusinessCommon
    {
        /// <summary>
        /// 打开或保存文件的对话框(测试可替换)
        /// </summary>
        public static Func<FileDialog, DialogResult> ShowFileDialog = dialog => dialog.ShowDialog();

        /// <summary>
        /// Report templates (.repx) live under PrintSchema\ReportSchema beside the executable; the
        /// print menu and the print manager both read this folder.
        /// </summary>
        public static string ReportSchemaPath
        {
            get { return Path.Combine(Application.StartupPath, "PrintSchema", "ReportSchema"); }
        }

        /// <summary>
        /// Raised by BillGoodsNoValidatingEditor once the goods and supplier checks pass; Value
        /// carries the goods row found, and a handler can set Cancel to reject the entry.
        /// </summary>
        public event EventHandler<CommonCustomerEventArgs> BillGoodsNoValidatingEditorEvent;

        /// <summary>
        /// 货号输入: 检查货号及供应商, 填入货品名称、尺码类别; 换货号时清除原尺码明细
        /// </summary>
        public bool BillGoodsNoValidatingEditor(BaseContainerValidateEditorEventArgs e, GridView view, DataTable goods, DataTable sizes,
            string billId, string idField, string goodsDetailId, bool b, string supplyNo)
        {
            string goodsNo = ConvertService.ConvertToString(e.Value).Trim();
            DataRow row = view.GetFocusedDataRow();
            // Blank input or no focused row rejects the entry without touching the row.
            if (goodsNo == "" || row == null) return false;
            DataTable dt = DbHelper.Query("SELECT Goods_No, Goods_Name, Size_Class FROM Goods WHERE Goods_No = @p0", goodsNo);
            // The supplier check also reports a missing goods number, so dt has a row after it; on
            // failure the editor value reverts to the row's current goods number.
            if (!BillCheckGoodsSuppier(goodsNo, supplyNo, view))
            {
                e.Value = row["Goods_No"];
                return false;
            }
            CommonCustomerEventArgs args = new CommonCustomerEventArgs { Value = dt.Rows[0] };
            BillGoodsNoValidatingEditorEvent?.Invoke(this, args);
            if (args.Cancel) return false;
            // A new row gets a fresh GUID as its goods-detail id so that size rows can be linked
            // to it.
            if (row[goodsDetailId] is DBNull) row[goodsDetailId] = Guid.NewGuid().ToString();
            if (goods.Columns.Contains(idField)) row[idField] = billId;
            // Switching to a different goods number deletes the size rows under this detail id and
            // zeroes the quantity; re-entering the same number keeps them.
            if (ConvertService.ConvertToString(row["Goods_No"]) != ConvertService.ConvertToString(dt.Rows[0]["Goods_No"]))
            {
                foreach (DataRow size in sizes.Select(goodsDetailId + " = '" + row[goodsDetailId] + "'")) size.Delete();
                row["Quantity"] = 0;
            }
            // The editor and the row take the goods number as stored in the database, not the
            // trimmed text that was typed.
            e.Value = dt.Rows[0]["Goods_No"];
            row["Goods_No"] = e.Value;
            row["Goods_Name"] = dt.Rows[0]["Goods_Name"];
            row["Size_Class"] = dt.Rows[0]["Size_Class"];
            return true;
        }

        /// <summary>
        /// 打印管理只在浏览状态可用
        /// </summary>
        public static void SetPrintManageButtonEnable(EditStatus status, PopupMenu printMenu)
        {
            // Matched by caption, so this toggles the item that InitButtonItemPrint adds.
            foreach (BarItemLink link in printMenu.ItemLinks.Where(l => l.Item.Caption == "打印管理"))
            {
                link.Item.Enabled = status == EditStatus.View;
            }
        }

        /// <summary>
        /// 打印菜单: 模块的每个报表文件一项, 加打印管理
        /// </summary>
        public static void InitButtonItemPrint(string moduleId, ToolbarManager manager, ItemClickEventHandler preview, ItemClickEventHandler manage)
        {
            // The print button's dropdown is cleared and rebuilt on every call.
            PopupMenu menu = (PopupMenu)((BarButtonItem)manager.GetBarItem(ToolbarItems.Print)).DropDownControl;
            menu.ClearLinks();
            if (Directory.Exists(ReportSchemaPath))
            {
                // One item per template whose file name starts with the module id, captioned with
                // the name without extension; all items share the preview handler.
                foreach (string file in Directory.GetFiles(ReportSchemaPath, moduleId + "*.repx"))
                {
                    BarButtonItem item = new BarButtonItem { Caption = Path.GetFileNameWithoutExtension(file) };
                    item.ItemClick += preview;
                    menu.AddItem(item);
                }
            }
            // The management item is added last even when the folder does not exist.
            BarButtonItem manageItem = new BarButtonItem { Caption = "打印管理" };
            manageItem.ItemClick += manage;
            menu.AddItem(manageItem);
        }

        /// <summary>
        /// 已审核的单据不能操作(记账修改除外); 已记账的单据不能修改
        /// </summary>
        public static bool BillCheckIsPosed(string table, string idField, string billId, bool isJzModify)
        {
            DataTable dt = DbHelper.Query("SELECT Posted, JiZhang FROM " + table + " WHERE " + idField + " = @p0", billId.Trim());
            // A bill not yet in the database counts as editable.
            if (dt.Rows.Count == 0) return true;
            // Booked is checked first and blocks even a booked-edit; posted blocks only when
            // isJzModify is false.
            if ((bool)dt.Rows[0]["JiZhang"])
            {
                ShowMessage("单据已记账，不允许修改！", "");
                return false;
            }
            if ((bool)dt.Rows[0]["Posted"] && !isJzModify)
            {
                ShowMessage("单据已审核，不允许操作！", "");
                return false;
            }
            return true;
        }

        public static void RecordOperateLogData(int type, string fileName, string moduleName, string action, string billId, string remark)
        {
            // The log time comes from the database clock and the user from GlobalObject.UserID.
            DbHelper.Execute("INSERT INTO OperateLog (UserID, FileName, ModuleName, Action, BillID, Remark, LogTime) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, NOW())",
                GlobalObject.UserID, fileName, moduleName, action, billId, remark);
        }

        public static void DeleteListRow(GridView view, string field, string value)
        {
            DataTable dt = (DataTable)view.GridControl.DataSource;
            // Single quotes in the value are doubled for the filter; matching rows are removed
            // outright rather than marked deleted.
            foreach (DataRow dr in dt.Select(field + " = '" + value.Replace("'", "''") + "'")) dt.Rows.Remove(dr);
        }

        /// <summary>
        /// 标签导出到文本文件
        /// </summary>
        public static void LabelExport(DataTable labels)
        {
            if (labels == null) return;
            SaveFileDialog dialog = new SaveFileDialog { Filter = "文本文件|*.txt", FileName = "标签.txt" };
            if (ShowFileDialog(dialog) != DialogResult.OK) return;
            // One line per label, barcode then quantity, the same shape that GetDataFromBacodeFile
            // reads back.
            File.WriteAllLines(dialog.FileName, labels.Rows.Cast<DataRow>().Select(r => r["Barcode"] + "," + r["Quantity"]));
        }

        public static void ShowMessage(string text, string caption)
        {
            // An empty caption falls back to the default prompt title.
            XtraMessageBox.Show(text, caption == "" ? "提示" : caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 读取数据采集器文件(每行: 条码,数量); 格式错误的行进入出错信息
        /// </summary>
        public static DataSet GetDataFromBacodeFile(string fileName, bool b, ref string mergeSizeClass)
        {
            // An empty file name means the user is asked to pick a file; cancelling returns null
            // rather than an empty set.
            if (fileName == "")
            {
                OpenFileDialog dialog = new OpenFileDialog { Filter = "文本文件|*.txt|所有文件|*.*" };
                if (ShowFileDialog(dialog) != DialogResult.OK) return null;
                fileName = dialog.FileName;
            }
            DataSet ds = new DataSet();
            DataTable dt = ds.Tables.Add("Table");
            dt.Columns.Add("Barcode");
            dt.Columns.Add("Quantity", typeof(int));
            // The result tables are named Table and ErrorInfo, the names that GetLabelDataByBatch
            // reads.
            DataTable error = ErrorTable(ds);
            foreach (string line in File.ReadAllLines(fileName).Where(l => l.Trim() != ""))
            {
                string[] parts = line.Split(',');
                int quantity;
                // A valid line has exactly two comma parts with an integer second part; e.g.
                // "A001, 3" adds (A001, 3), while "A001,x" or "A001,3,4" go to ErrorInfo. Blank
                // lines are skipped.
                if (parts.Length == 2 && int.TryParse(parts[1].Trim(), out quantity)) dt.Rows.Add(parts[0].Trim(), quantity);
                else error.Rows.Add(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : "", "格式错误");
            }
            return ds;
        }

        static DataTable ErrorTable(DataSet ds)
        {
            // ErrorInfo keeps quantity as text so that unparsable values can be shown as read.
            DataTable error = ds.Tables.Add("ErrorInfo");
            error.Columns.Add("Barcode");
            error.Columns.Add("Quantity");
            error.Columns.Add("Message");
            return error;
        }

        /// <summary>
        /// 批量取标签: 不存在、状态不符、非本供应商、重复的条码进入出错信息
        /// </summary>
        public static DataSet GetLabelDataByBatch(DataSet dsFile, string s1, string s2, bool b1, bool b2, bool b3, bool b4,
            string mergeSizeClass, bool b5, string labelStatus, string supplyNo)
        {
            DataSet ds = new DataSet();
            DataTable labels = ds.Tables.Add("Table");
            // Merging an empty query result copies the label column schema without copying any
            // rows.
            labels.Merge(DbHelper.Query(Generic.LabelSql + "WHERE 1 = 0"));
            // Quantity is retyped to int so that file quantities import directly; a column type
            // can only be changed while the table holds no data.
            labels.Columns["Quantity"].DataType = typeof(int);
            DataTable error = ErrorTable(ds);
            // File format errors are carried over first, ahead of lookup errors.
            foreach (DataRow dr in dsFile.Tables["ErrorInfo"].Rows) error.ImportRow(dr);
            foreach (DataRow dr in dsFile.Tables["Table"].Rows)
            {
                string barcode = (string)dr["Barcode"];
                DataTable dt = DbHelper.Query(Generic.LabelSql + "WHERE l.Barcode = @p0", barcode);
                // Checks run in order and the first failure wins: zero quantity, unknown barcode,
                // status other than labelStatus, another supplier, then a barcode already accepted
                // from this file.
                string message = (int)dr["Quantity"] == 0 ? "数量为零"
                    : dt.Rows.Count == 0 ? "条码不存在"
                    : ConvertService.ConvertToString(dt.Rows[0]["Status"]) != labelStatus ? "标签状态不符"
                    : ConvertService.ConvertToString(dt.Rows[0]["Supply_No"]) != supplyNo ? "非本供应商货品"
                    : labels.Select("Barcode = '" + barcode.Replace("'", "''") + "'").Length > 0 ? "条码重复" : null;
                if (message != null)
                {
                    error.Rows.Add(barcode, dr["Quantity"], message);
                    continue;
                }
                // The file quantity replaces the label's own quantity before the row is kept.
                dt.Rows[0]["Quantity"] = dr["Quantity"];
                labels.ImportRow(dt.Rows[0]);
            }
            return ds;
        }

        /// <summary>
        /// 采集的标签数据加入单据明细
        /// </summary>
        public static void BillGetDataByCJQ(DataTable goods, DataTable sizes, DataTable scan, string billId, string idField, string goodsDetailId,
            ref DataRow goodsRow, ref DataRow sizeRow, ref bool isNew, string priceField)
        {
            foreach (DataRow dr in scan.Rows)
            {
                // Each row goes through the single-scan path; afterwards the ref outputs describe
                // the last row processed.
                BillGetDataByBarcodeScan(goods, sizes, dr, false, billId, idField, goodsDetailId, ref goodsRow, ref sizeRow, ref isNew);
            }
        }

        /// <summary>
        /// 未有吊牌价的货品行取货品吊牌价
        /// </summary>
        public static void GetDpPriceByBatch(string s1, string s2, DataTable goods)
        {
            // Only rows without a price are looked up, one query per row; a null result is stored
            // as DBNull.
            foreach (DataRow dr in goods.Select("DpPrice IS NULL"))
            {
                dr["DpPrice"] = DbHelper.Scalar("SELECT DpPrice FROM Goods WHERE Goods_No = @p0", dr["Goods_No"]) ?? DBNull.Value;
            }
        }

        public static string GetExceptionMessage(string message)
        {
            return message;
        }

        /// <summary>
        /// 修改人或记账修改人及日期
        /// </summary>
        public static void SetOperatorAndDate(DataRow main, bool isJzModify)
        {
            // Booked-edits stamp JzOperator and Jz_Date, ordinary edits Modifier and Modify_Date;
            // the time comes from the database server, not the local clock.
            main[isJzModify ? "JzOperator" : "Modifier"] = GlobalObject.UserID;
            main[isJzModify ? "Jz_Date" : "Modify_Date"] = new RegentServer().GetServerDateTime();
        }

        public static void SetGirdViewFocusRow(GridView view, string field, string value)
        {
            DataTable dt = (DataTable)view.GridControl.DataSource;
            DataRow dr = dt.Select(field + " = '" + value.Replace("'", "''") + "'").FirstOrDefault();
            // The row's index in the data table is mapped to a view handle; nothing changes when
            // no row matches.
            if (dr != null) view.FocusedRowHandle = view.GetRowHandle(dt.Rows.IndexOf(dr));
        }

        /// <summary>
        /// 无权限看的价格字段打印时清空; 权限编号 → 字段
        /// </summary>
        public static void HidePriceFieldsValueByRightWhenPrint(DataSet ds, Dictionary<string, List<string>> rightsFields)
        {
            // An empty map is filled in place, so the caller's dictionary changes: right DpPrice
            // hides DpPrice and DpAmount, and right UnitPrice hides UnitPrice.
            if (rightsFields.Count == 0)
            {
                rightsFields.Add("DpPrice", new List<string> { "DpPrice", "DpAmount" });
                rightsFields.Add("UnitPrice", new List<string> { "UnitPrice" });
            }
            // For each right the user lacks, its fields are set to DBNull in every table of the
            // set.
            foreach (KeyValuePair<string, List<string>> pair in rightsFields.Where(p => !AccessRightManager.IsHaveRight(p.Key)))
            {
                foreach (DataTable dt in ds.Tables)
                {
                    pair.Value.ForEach(field => GenericCommon.SetDataTableFieldValue(field, DBNull.Value, dt));
                }
            }
        }

        /// <summary>
        /// 打印次数加一
        /// </summary>
        public static void BillPrintRePrintUpdate(DataSet ds, string moduleId, string billId)
        {
            DataTable main = ds.Tables[0];
            // The first table is taken as the main table: its name is used as the database table
            // and its first column as the bill id field.
            DbHelper.Execute("UPDATE " + main.TableName + " SET PrintCount = PrintCount + 1 WHERE " + main.Columns[0].ColumnName + " = @p0", billId.Trim());
        }

        /// <summary>
        /// 状态栏: 操作员、修改人、记账人及其日期
        /// </summary>
        public static void BillInitStatusBar(ToolbarManager manager, Bar statusBar, bool b)
        {
            // The three items are added in a fixed order; BillShowOperatInfo fills them by index,
            // so this order must match its field array.
            foreach (string caption in new[] { "操作员", "修改人", "记账人" })
            {
                BarButtonItem item = new BarButtonItem { Caption = caption + ":" };
                statusBar.InsertItem(statusBar.ItemLinks.Count, item);
                manager.StatusItems.Add(item);
            }
        }

        public static void BillShowOperatInfo(ToolbarManager manager, DataTable main, EditStatus status)
        {
            // Each row holds the caption, the person column and the date column.
            string[,] fields = { { "操作员", "Operator", "Operate_Date" }, { "修改人", "Modifier", "Modify_Date" }, { "记账人", "JzOperator", "Jz_Date" } };
            DataRow dr = main.Rows.Count > 0 ? main.Rows[0] : null;
            manager.MainTable = main;
            manager.SetBarItemStatus(status);
            for (int i = 0; i < manager.StatusItems.Count; i++)
            {
                // With no main row only the caption shows; a non-date value leaves just the name,
                // and dates are shown as yyyy-MM-dd HH:mm.
                manager.StatusItems[i].Caption = fields[i, 0] + ": " + (dr == null ? "" : dr[fields[i, 1]] + " "
                    + (dr[fields[i, 2]] is DateTime d ? d.ToString("yyyy-MM-dd HH:mm") : ""));
            }
        }

        public static bool BillIsShowDpPrice()
        {
            return AccessRightManager.IsHaveRight("DpPrice");
        }

        public static DataTable GetSupplierList(string userId, bool b, string s)
        {
            return DbHelper.Query("SELECT Supply_No, Supply_Abv, Supply_Name FROM Supplier ORDER BY Supply_No");
        }

        public static void InitSelectSupplier(string userId, bool b, string s, SelectControl select, DataTable suppliers)
        {
            select.ValueMember = "Supply_No";
            select.DisplayMember = "Supply_Abv";
            select.DataSource = suppliers;
        }

        /// <summary>
        /// 尺码类别的尺码名称, 按尺码序号
        /// </summary>
        public static string[] GetSizeNames(string sizeClass)
        {
            // Index i of the result belongs to column S(i+1) throughout this code; an unknown
            // class gives an empty array.
            return DbHelper.Query("SELECT Size FROM SizeClass WHERE Size_Class = @p0 ORDER BY SizeNo", sizeClass).Rows.Cast<DataRow>()
                .Select(r => (string)r[0]).ToArray();
        }

        /// <summary>
        /// 尺码明细只显示当前货品行的, 尺码列以该货品的尺码命名
        /// </summary>
        public static void BillShowDetail(GridView goodsView, GridView sizeView, string goodsDetailId)
        {
            DataTable sizes = sizeView.GridControl.DataSource as DataTable;
            if (sizes == null) return;
            DataRow goods = goodsView.GetFocusedDataRow();
            // With no focused goods row, the filter compares the id with an empty string.
            sizes.DefaultView.RowFilter = goodsDetailId + " = '" + (goods == null ? "" : ConvertService.ConvertToString(goods[goodsDetailId])) + "'";
            string[] names = GetSizeNames(goods == null ? "" : ConvertService.ConvertToString(goods["Size_Class"]));
            // Walks S1, S2 ... until a column is missing; e.g. with three names, S1 to S3 are
            // shown with those captions and S4 onward are hidden.
            for (int i = 1; sizeView.Columns["S" + i] != null; i++)
            {
                sizeView.Columns["S" + i].Visible = i <= names.Length;
                if (i <= names.Length) sizeView.Columns["S" + i].Caption = names[i - 1];
            }
        }

        public static decimal BillFormatPurchasePriceDecimal(decimal price)
        {
            // The number of decimal places comes from the PurchasePriceDecimal option; a midpoint
            // rounds away from zero, so 1.005 at 2 places gives 1.01.
            return Math.Round(price, int.Parse(CacheManager.GetOption("PurchasePriceDecimal")), MidpointRounding.AwayFromZero);
        }

        public static void BillDetailTableAppendQtyColumn(DataTable sizes, int maxSizeCount)
        {
            for (int i = 1; i <= maxSizeCount; i++)
            {
                // Existing columns are kept; only missing S columns up to maxSizeCount are added,
                // typed int.
                if (!sizes.Columns.Contains("S" + i)) sizes.Columns.Add("S" + i, typeof(int));
            }
        }

        /// <summary>
        /// 去掉空行(无货号或数量为零), 货品数量按尺码明细重算; 无明细时返回 true
        /// </summary>
        public static bool BillCheckEmptyRows(DataTable goods, DataTable sizes, string goodsDetailId, int maxSizeCount)
        {
            foreach (DataRow size in sizes.Select())
            {
                // Step one recomputes each size row's total from S1 to SmaxSizeCount, e.g. S1=2
                // and S3=1 give 3, then deletes rows whose total is zero.
                size["Quantity"] = Enumerable.Range(1, maxSizeCount).Sum(i => ConvertService.ConvertToDecimal(size["S" + i]));
                if (ConvertService.ConvertToDecimal(size["Quantity"]) == 0) size.Delete();
            }
            foreach (DataRow dr in goods.Select())
            {
                // Step two sums the remaining size rows into the goods quantity; Select skips
                // deleted rows, so rows removed in step one don't count. Goods rows with no goods
                // number or no size rows are deleted.
                DataRow[] lines = sizes.Select(goodsDetailId + " = '" + dr[goodsDetailId] + "'");
                dr["Quantity"] = lines.Sum(r => ConvertService.ConvertToDecimal(r["Quantity"]));
                if (ConvertService.ConvertToString(dr["Goods_No"]) == "" || lines.Length == 0) dr.Delete();
            }
            // Step three deletes size rows whose goods row is gone, which must come after step two
            // removes goods rows.
            foreach (DataRow size in sizes.Select().Where(s => goods.Select(goodsDetailId + " = '" + s[goodsDetailId] + "'").Length == 0))
            {
                size.Delete();
            }
            // True means no goods rows remain.
            return goods.Select().Length == 0;
        }

        /// <summary>
        /// 扫描的标签加入单据: 货品行(无则新增)与颜色/内长的尺码行, 数量按扫描数量增减
        /// </summary>
        public static void BillGetDataByBarcodeScan(DataTable goods, DataTable sizes, DataRow scan, bool neatCode, string billId, string idField,
            string goodsDetailId, ref DataRow goodsRow, ref DataRow sizeRow, ref bool isNew)
        {
            // Matching is by goods number only, so every scan of one goods number shares a goods
            // row.
            goodsRow = goods.Select("Goods_No = '" + scan["Goods_No"] + "'").FirstOrDefault();
            isNew = goodsRow == null;
            if (isNew)
            {
                goodsRow = goods.NewRow();
                goodsRow[goodsDetailId] = Guid.NewGuid().ToString();
                if (goods.Columns.Contains(idField)) goodsRow[idField] = billId;
                goodsRow["Goods_No"] = scan["Goods_No"];
                goodsRow["Goods_Name"] = scan["Goods_Name"];
                goodsRow["Size_Class"] = scan["Size_Class"];
                goods.Rows.Add(goodsRow);
            }
            // A size row is keyed by detail id, ColorID and Long; any new combination gets a new
            // row.
            sizeRow = sizes.Select(goodsDetailId + " = '" + goodsRow[goodsDetailId] + "' AND ColorID = '" + scan["ColorID"]
                + "' AND [Long] = '" + scan["Long"] + "'").FirstOrDefault();
            if (sizeRow == null)
            {
                sizeRow = sizes.NewRow();
                sizeRow[goodsDetailId] = goodsRow[goodsDetailId];
                sizeRow["ColorID"] = scan["ColorID"];
                sizeRow["Color"] = scan["Color"];
                sizeRow["Long"] = scan["Long"];
                sizes.Rows.Add(sizeRow);
            }
            // The quantity may be negative, which is how a deleted label is subtracted; e.g.
            // SizeNo 2 with quantity 3 adds 3 to S2, to the size row's Quantity and to the goods
            // row's Quantity.
            int quantity = Convert.ToInt32(scan["Quantity"]);
            string sizeField = "S" + scan["SizeNo"];
            sizeRow[sizeField] = ConvertService.ConvertToDecimal(sizeRow[sizeField]) + quantity;
            sizeRow["Quantity"] = ConvertService.ConvertToDecimal(sizeRow["Quantity"]) + quantity;
            goodsRow["Quantity"] = ConvertService.ConvertToDecimal(goodsRow["Quantity"]) + quantity;
        }

        /// <summary>
        /// 列出的列设为可否编辑, 其余列相反
        /// </summary>
        public static void GridViewSetColumnsEdit(GridView view, string[] fields, bool edit)
        {
            foreach (GridColumn column in view.Columns)
            {
                // With edit true only the listed columns are editable; with edit false only the
                // listed columns are read-only.
                column.OptionsColumn.AllowEdit = fields.Contains(column.FieldName) == edit;
            }
        }

        /// <summary>
        /// 货品须存在且属于该供应商
        /// </summary>
        public static bool BillCheckGoodsSuppier(string goodsNo, string supplyNo, GridView view)
        {
            object goodsSupply = DbHelper.Scalar("SELECT Supply_No FROM Goods WHERE Goods_No = @p0", goodsNo);
            // A null result means the goods number does not exist.
            if (goodsSupply == null)
            {
                ShowMessage("货号[" + goodsNo + "]不存在！", "");
                return false;
            }
            if (ConvertService.ConvertToString(goodsSupply) != supplyNo)
            {
                ShowMessage("货品[" + goodsNo + "]不属于供应商[" + supplyNo + "]！", "");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 单据日期大于今天时提示并返回 true
        /// </summary>
        public static bool CheckBillDateOverNow(DateTime date)
        {
            // Only dates are compared, using the database server's date, so any time today passes.
            if (date.Date <= new RegentServer().GetServerDateTime().Date) return false;
            ShowMessage("单据日期不能大于当前日期！", "");
            return true;
        }

        /// <summary>
        /// 单据日期不小于供应商的结存日期
        /// </summary>
        public static bool CheckBillDateStockDate(DateTime date, string supplyNo)
        {
            object stockDate = DbHelper.Scalar("SELECT StockDate FROM Supplier WHERE Supply_No = @p0", supplyNo);
            // No stock date, or no supplier row, allows any date; an equal date passes.
            return !(stockDate is DateTime d) || date.Date >= d;
        }
    }
}
