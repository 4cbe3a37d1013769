/*
 * Edits supplier repair-return bills and lists them for lookup. btnQuery_Click has
 * billListController fill reportControl1 from the filter, and focusing a list row calls ShowData,
 * which loads the bill from ScBackfactory.SelectByID into the long-lived _DsMain (main,
 * goods-detail and size-detail tables) that the header controls and detail grids are bound to.
 * Goods rows come from typed goods numbers, single barcode scans or a barcode file import, and
 * Save sends _DsMain to ScBackfactory.Save and reloads the result. CurrentEditStatus, _IsJzModify
 * and the optional labelViewer1 are shared across handlers. FormScBackfactory_Load must run first,
 * because almost every handler uses the _BarManager it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Regent;
using Regent.Generic;
using Torvoza.Common;
using Torvoza.Controls;
using Torvoza.Core;
using Torvoza.Eip;
using Torvoza.Eip.BillExchange;
using Torvoza.Fgs.Agent;
using ReportManager;

namespace Torvoza.Eip
{
    public partial class FormScBackfactory : FormBillNormalEx
    {
        #region 成员变量

        /// <summary>
        /// 单据主表
        /// </summary>
        private const string MAINTABLE = "ScBackFactory";
        /// <summary>
        /// 单据货品明细表
        /// </summary>
        private const string GOODDETAILTABLE = "ScBackFactoryGoods";
        /// <summary>
        /// 单据尺码明细表
        /// </summary>
        private const string SIZEDETAIL = "ScBackFactoryDetail";
        /// <summary>
        /// 单据主键字段
        /// </summary>
        private const string BILLID = "BackID";
        /// <summary>
        /// 单据货品明细表主键
        /// </summary>
        private const string GOODSDETAILID = "BackGoodsID";

        /// <summary>
        /// 程序集
        /// </summary>
        private const string FileName = "Torvoza.Eip.ScBackfactory.dll";

        /// <summary>
        /// 模块名
        /// </summary>
        private const string ModuleName = "维修退厂";
        /// <summary>
        /// 模块编号
        /// </summary>
        private const string ModuleID = "ScBackfactory";

        /// <summary>
        /// 自定义菜单管理
        /// </summary>
        private ToolbarManager _BarManager = null;
        /// <summary>
        /// Language module key passed to LanguageManager for the charge prompt and the size-grid
        /// captions.
        /// </summary>
        private string LanguageModuleID = "ExportGoods";
        /// <summary>
        /// Set to true only in the Yes branch of the charge dialog. Reset does not clear it.
        /// </summary>
        private bool _IsJiZhang = false;
        /// <summary>
        /// True while the bill is opened for charge editing, where only prices may change. It skips
        /// every CheckBeforeSave test, is passed to BillCheckIsPosed and SetOperatorAndDate, and
        /// forces the size form into view mode. Reset clears it after save or cancel.
        /// </summary>
        private bool _IsJzModify = false;
        /// <summary>
        /// Read from CacheManager.MaxSizeCount in Load and passed to the size-column and empty-row
        /// helpers. It stays 0 until Load runs.
        /// </summary>
        int _MaxSizeCount = 0;

        /// <summary>
        /// 当前窗体的单据ID
        /// </summary>
        private string _BillID = "";
        /// <summary>
        /// Created once, by the first ShowData, as a copy of the server data. Later loads copy
        /// values into its existing tables instead of replacing it, so the bindings made by
        /// SetDataBinding keep pointing at live rows.
        /// </summary>
        private DataSet _DsMain = null;
        /// <summary>
        /// Mirrors the "FindFromServerOfLocalNoHave" option, assigned in Load together with the
        /// inputer's own property.
        /// </summary>
        private bool findFromServerOfLocalNoHave = false;
        /// <summary>
        /// Created in Load by InitLabelViewerControl and may stay null, which is why most uses test
        /// it first.
        /// </summary>
        private LabelViewer labelViewer1 = null;
        /// <summary>
        /// 单据列表显示控制类
        /// </summary>
        private BillListController billListController = new BillListController();
        #endregion

        #region 属性
        /// <summary>
        /// 获取独立查询界面程序集
        /// </summary>
        /// <returns></returns>
        public override string FindReportDll
        {
            get
            {
                // Assembly that hosts the standalone query screen for this bill type.
                return "Torvoza.Fgs.DAL.Servicing";
            }
        }
        /// <summary>
        /// 获取独立查询界面编号
        /// </summary>
        public override string FindReportModuleID
        {
            get
            {
                // Module key of the standalone query screen inside FindReportDll.
                return "Torvoza.Fgs.DAL.ScBackfactoryFind";
            }
        }
        /// <summary>
        /// 设置单据ID
        /// </summary>
        public string BillID
        {
            set
            {
                // Only the setter exists. Load reads the value once to add and focus that bill in
                // the list, so it has to be set before the form is shown.
                _BillID = value;
            }
        }
        #endregion
        #region 连接控制
        /// <summary>
        /// 连接控制对象
        /// </summary>
        LinkControlManager linkManager = new LinkControlManager();
        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public FormScBackfactory()
        {
            // Must come first, because every line below subscribes to controls that
            // InitializeComponent creates.
            InitializeComponent();
            // Each focus change in the bill list reloads the detail tab through ShowData.
            this.reportControl1.FocusedRowChanged += new Report.Core.ReportControl.FocusedRowChangedEvent(reportControl1_FocusedRowChanged);
            this.billListController.Bill = this;
            this.billListController.ReportControl = this.reportControl1;
            // Batch delete and batch post read the user's selection from a column named "Select"
            // in the list data.
            this.billListController.IsAddSelectField = true;
            // Lets the controller drop its temporary list data when the form closes.
            this.FormClosing += FormScBackfactory_FormClosing;
            // Single scans from the goods inputer are merged into the bill by
            // barcodeScan1_ScanCompleted.
            this.goodsIntegrateInputer1.barcodeScan1.ScanCompleted += new EventHandler<EventArgs>(barcodeScan1_ScanCompleted);
        }
        #endregion

        #region 控件事件
        /// <summary>
        /// 单据列表分组行变化
        /// </summary>
        void reportControl1_FocusedRowChanged(object sender, EventArgs e)
        {
            // With an empty id, ShowData falls back to the 单号 of the focused list row, or to ""
            // when the list is empty.
            ShowData("");
            // Needs _BarManager, so this handler depends on ToolbarSetting having run in Load.
            BusinessCommon.SetPrintManageButtonEnable(CurrentEditStatus, (PopupMenu)((BarButtonItem)_BarManager.GetBarItem(ToolbarItems.Print)).DropDownControl);
        }

        #region 打印
        /// <summary>
        /// 工具栏定义
        /// </summary>
        private void ToolbarSetting()
        {
            // Builds the navigation toolbar. Every later _BarManager call in the form relies on
            // this instance.
            _BarManager = new ToolbarManager(barNavigation, imageList1, barStatus);
            _BarManager.InitToolbarNormal();
            // Adds the Charge button next to FreightPrice. FreightPrice itself is hidden below, so
            // only Charge stays visible.
            _BarManager.InsertToolBarItem(ToolbarItems.FreightPrice, ToolbarItems.Charge);
            _BarManager.GetBarItem(ToolbarItems.Save).ItemClick += new ItemClickEventHandler(ToolbarSave_Click);
            _BarManager.GetBarItem(ToolbarItems.New).ItemClick += new ItemClickEventHandler(ToolbarNew_Click);
            _BarManager.GetBarItem(ToolbarItems.Modify).ItemClick += new ItemClickEventHandler(ToolbarModify_Click);
            _BarManager.GetBarItem(ToolbarItems.Delete).ItemClick += new ItemClickEventHandler(ToolbarDelete_Click);
            _BarManager.GetBarItem(ToolbarItems.Cancel).ItemClick += new ItemClickEventHandler(ToolbarCancel_Click);
            _BarManager.GetBarItem(ToolbarItems.Post).ItemClick += new ItemClickEventHandler(ToolbarPost_Click);
            _BarManager.GetBarItem(ToolbarItems.Print).ItemClick += new ItemClickEventHandler(ToolbarPrintPreview_Click);
            _BarManager.GetBarItem(ToolbarItems.Charge).ItemClick += new ItemClickEventHandler(ToolbarCharge_Click);
            _BarManager.GetBarItem(ToolbarItems.Barcode).ItemClick += new ItemClickEventHandler(ToolbarBarcode_Click);
            
            // This value is replaced at the Export lookup below before it is used. The print
            // dropdown is filled by InitButtonItemPrint.
            PopupMenu printmenu = (PopupMenu)((BarButtonItem)_BarManager.GetBarItem(ToolbarItems.Print)).DropDownControl;
            // Builds the print dropdown: preview goes to ToolbarPrintPreview_Click, and the
            // management entry goes to barButtonItem_ItemClick.
            BusinessCommon.InitButtonItemPrint(ModuleID, _BarManager, ToolbarPrintPreview_Click, barButtonItem_ItemClick);

            _BarManager.GetBarItem(ToolbarItems.Export).ItemClick += new ItemClickEventHandler(ToolbarVerticalExport_Click);
            printmenu = (PopupMenu)((BarButtonItem)_BarManager.GetBarItem(ToolbarItems.Export)).DropDownControl;

            // Appended as the third link of the Export dropdown, so the two existing export
            // entries keep indexes 0 and 1.
            BarButtonItem ToolbarLabelExport = new BarButtonItem();
            ToolbarLabelExport.Caption = "标签导出";
            printmenu.AddItem(ToolbarLabelExport);
            // Hides label export when no label viewer was created, so ToolbarLabelExport_Click
            // only runs with a viewer.
            if (this.labelViewer1 == null)
                printmenu.ItemLinks[2].Visible = false;

            if (printmenu != null)
            {
                // Link 0 is horizontal export, link 1 vertical, link 2 label export. Their order
                // has to match the dropdown built above.
                printmenu.ItemLinks[0].Item.ItemClick += new ItemClickEventHandler(ToolbarHorizontalExport_Click);
                printmenu.ItemLinks[1].Item.ItemClick += new ItemClickEventHandler(ToolbarVerticalExport_Click);
                printmenu.ItemLinks[2].Item.ItemClick += new ItemClickEventHandler(ToolbarLabelExport_Click);
            }

            _BarManager.GetBarItem(ToolbarItems.FreightPrice).Visibility = BarItemVisibility.Never;
            // General module rights come first. The Charge button is then switched separately by
            // the "jzScBackfactory" right.
            AccessRightManager.SetAccessRight(_BarManager, ModuleID);
            _BarManager.SetBarItemAccessRight(ToolbarItems.Charge, AccessRightManager.IsHaveRight("jzScBackfactory"));
        }
        void barButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens print-template management with the print data of an empty bill id, so only the
            // data layout is provided.
            PrintManager.ShowBillPrintManageForm(ModuleID, Torvoza.Fgs.Agent.ScBackfactory.GetPrintDataByID(""));
            // Rebuilds the print dropdown so templates changed in the management form show up
            // right away.
            BusinessCommon.InitButtonItemPrint(ModuleID, _BarManager, ToolbarPrintPreview_Click, barButtonItem_ItemClick);
        }

        #endregion

        #region 工具栏
        /// <summary>
        /// 删除
        /// </summary>
        private void ToolbarDelete_Click(object sender, ItemClickEventArgs e)
        { 
            // Commits a pending checkbox edit in the list grid, so the "Select" column in
            // DataSource matches what is on screen.
            this.reportControl1.GridView.PostEditor();
            this.reportControl1.GridView.UpdateCurrentRow();
            DataTable dtReport = this.reportControl1.DataSource;
            DataTable dtSelectReport = GenericCommon.GetDataTableSelectData(dtReport, "Select");
            string BackID = txtBackID.Text;
            // The single-bill path runs when the detail tab is open or when at most one list row
            // is checked. In that case the bill deleted is the one in txtBackID: if row A is
            // checked but bill B is on display, B is the one removed.
            if (this.xtraTabControl1.SelectedTabPageIndex == 1 || dtSelectReport.Rows.Count == 0 || dtSelectReport.Rows.Count == 1)
            {
                if (XtraMessageBox.Show(LanguageManager.GetLanguage("", "PleaseConfirmIsDelete", "请确认是否删除？"),
                    LanguageManager.GetLanguage("Common", "Message"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // Stops when the bill may not be changed. The false argument means this is not
                    // a charge edit.
                    if (!BusinessCommon.BillCheckIsPosed(MAINTABLE, BILLID, BackID, false))
                    {
                        return;
                    }
                    // The log entry is written before the delete call.
                    BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "删除", BackID.Trim(), "");
                    Torvoza.Fgs.Agent.ScBackfactory.DeleteByID(BackID, GlobalObject.UserID);
                    // Removes the list row by 单号 without querying again, then shows whatever row
                    // is now focused.
                    BusinessCommon.DeleteListRow(this.reportControl1.GridView, "单号", BackID);
                    ShowData("");
                }
            }
            else
            {
                if (XtraMessageBox.Show(LanguageManager.GetLanguage("", "PleaseConfirmIsDelete", "请确认是否批量删除？"),
                    LanguageManager.GetLanguage("Common", "Message"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    FormWaiting formWaiting = null;
                    try
                    {
                        formWaiting = new FormWaiting();
                        formWaiting.Show();
                        formWaiting.Refresh();
                        formWaiting.ProgressBarLength = dtSelectReport.Rows.Count;

                        // Saves the focused row handle so it can be restored after the list is
                        // queried again.
                        int currFocusRowIndex = this.reportControl1.GridView.FocusedRowHandle;
                        foreach (DataRow dr in dtSelectReport.Rows)
                        {
                            BackID = ConvertService.ConvertToString(dr["单号"]);
                            // Posted bills are skipped without a message, yet they still advance
                            // the progress bar and are included in the success message.
                            if (!Torvoza.Fgs.Agent.Generic.IsPosted(MAINTABLE, BILLID, BackID.Trim()))
                            {
                                BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "删除", BackID.Trim(), "");
                                Torvoza.Fgs.Agent.ScBackfactory.DeleteByID(BackID, GlobalObject.UserID);
                            }
                            formWaiting.SetProgressValue();
                        }

                        XtraMessageBox.Show("批量删除成功!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Re-queries the list and restores the old row handle. If the list got
                        // shorter, that handle may land on a different bill.
                        btnQuery_Click(null, null);
                        this.reportControl1.GridView.FocusedRowHandle = currFocusRowIndex;
                    }
                    finally
                    {
                        // The waiting form closes even when a delete throws. The exception still
                        // propagates to the caller.
                        if (formWaiting != null)
                        {
                            formWaiting.Close();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 标签导出
        /// </summary>
        private void ToolbarLabelExport_Click(object sender, ItemClickEventArgs e)
        {
            // Moves the detail tab control to its last page before reading the viewer's data
            // source.
            xtraTabControl2.SelectedTabPageIndex = xtraTabControl2.TabPages.Count - 1;
            DataTable dtLabel = labelViewer1.DataSource;
            BusinessCommon.LabelExport(dtLabel);
        }
        /// <summary>
        /// 记账
        /// </summary>
        private void ToolbarCharge_Click(object sender, ItemClickEventArgs e)
        {
            // Cancel is the default, so if the dialog throws before returning, neither the charge
            // branch nor the price-edit branch runs.
            DialogResult dr = DialogResult.Cancel;

            DevExpress.Utils.Localization.XtraLocalizer<DevExpress.XtraEditors.Controls.StringId> activeLocalizer = DevExpress.XtraEditors.Controls.Localizer.Active;
            try
            {
                dr = ChargeMessageBoxForm.Show(this, this.Text,
                    LanguageManager.GetLanguage(LanguageModuleID, "", "请选择修改价格, 或进行记账 !" + Environment.NewLine + "(注意: 记账后不允许再修改单据)"), "jzScBackfactory");
            }
            finally
            {
                // Puts back the DevExpress localizer that was active before the dialog opened, so
                // nothing the dialog changes there carries over to the rest of the UI.
                DevExpress.XtraEditors.Controls.Localizer.Active = activeLocalizer;
            }

            // No charges the bill at once and reloads it. Yes opens the bill for price-only
            // editing, which is charged later.
            if (dr == DialogResult.No)
            {
                GenericCommon.WriteTextLog("记账");
                Torvoza.Fgs.Agent.ScBackfactory.JiZhang(txtBackID.Text, GlobalObject.UserID);
                BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "记账", txtBackID.Text.Trim(), "");
                ShowData(txtBackID.Text.Trim());
            }
            else if (dr == DialogResult.Yes)
            {
                _IsJzModify = true;
                _IsJiZhang = true;
                // Modify runs with _IsJzModify already true, so BillCheckIsPosed is told this is a
                // charge edit.
                ToolbarModify_Click(null, null);
                _BarManager.SetBarItemStatusChargeModify();
                // Makes every header control read-only except chkPosted. The date is reopened on
                // the next lines.
                GenericCommon.SetControlStatus(tableLayoutPanel2.Controls, false, new Control[] { chkPosted });
                goodsIntegrateInputer1.SetControlStatus(false);
                this.deBack_Date.Properties.ReadOnly = false;
                // UnitPrice stays the only editable goods column. Because rows can be neither
                // added nor deleted, quantities cannot change.
                foreach (GridColumn dc in this.gvGoodsDetail.Columns)
                {
                    if (dc.FieldName != "UnitPrice")
                    {
                        dc.OptionsColumn.AllowEdit = false;
                    }
                }
                this.gvGoodsDetail.AllowAddRow = false;
                this.gvGoodsDetail.AllowDeleteRow = false;
                BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "记账修改", txtBackID.Text.Trim(), "");
            }
        }

        /// <summary>
        /// 条码数据采集
        /// </summary>
        void ToolbarBarcode_Click(object sender, ItemClickEventArgs e)
        {
            // File import only works while creating or modifying a bill.
            if (this.CurrentEditStatus != EditStatus.View)
            {
                // The supplier is required because the label lookup below is filtered by
                // bteSupply_No.Value.
                if (string.IsNullOrEmpty(bteSupply_No.Value))
                {
                    BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", "请选择供应商"), "");
                    bteSupply_No.Focus();
                    return;
                }

                string mergeSizeClass = "";
                // A null result ends the import, for example when no file was chosen.
                DataSet dsFromFile = BusinessCommon.GetDataFromBacodeFile("", false, ref mergeSizeClass);
                if (dsFromFile == null)
                {
                    return;
                }

                // Looks up the file's barcodes in batch against the ScBackStore label status and
                // the chosen supplier.
                DataSet dsPWMXBarcode = BusinessCommon.GetLabelDataByBatch(dsFromFile, "", "",
                    false, false, false, false, mergeSizeClass, false, 
                    EipConstant.GoodsLabelStatus_ScBackStore, bteSupply_No.Value);

                // When no barcode is usable, the error table is shown if it has rows and nothing
                // is merged. The error table has Barcode, Quantity and Message columns.
                if (dsPWMXBarcode == null || dsPWMXBarcode.Tables[0].Rows.Count <= 0)
                {
                    if (dsPWMXBarcode != null && dsPWMXBarcode.Tables["ErrorInfo"].Rows.Count != 0)
                    {
                        GridViewerForm formGridViewer = new GridViewerForm(dsPWMXBarcode.Tables["ErrorInfo"]);
                        formGridViewer.FieldCaptionListStrings = "条码,数量,出错信息";
                        formGridViewer.FieldListStrings = "Barcode,Quantity,Message";
                        formGridViewer.ShowDialog();
                    }
                    return;
                }
                if (labelViewer1 != null)
                {
                    // Label rows are merged before the goods rows, so the viewer already holds the
                    // scanned labels.
                    this.labelViewer1.MergeDataSource(dsPWMXBarcode, _DsMain.Tables[GOODDETAILTABLE],
                        _DsMain.Tables[SIZEDETAIL], GOODSDETAILID);
                }

                DataRow barcordNoRow = null;
                DataRow drSize = null;
                bool isNewRow = false;
                // Merges the valid barcode rows into the goods and size tables, using DpPrice as
                // the price field.
                BusinessCommon.BillGetDataByCJQ(_DsMain.Tables[GOODDETAILTABLE], _DsMain.Tables[SIZEDETAIL], 
                    dsPWMXBarcode.Tables["Table"], this.txtBackID.Text, BILLID, GOODSDETAILID, ref barcordNoRow, ref drSize, ref isNewRow,
                    "DpPrice");
                // Fills DpPrice for the goods table in one batch call.
                BusinessCommon.GetDpPriceByBatch("", "", _DsMain.Tables[GOODDETAILTABLE]);

                // Recomputes UnitPrice only for goods numbers that appear in this import.
                this.RecalPrice(dsPWMXBarcode.Tables["Table"]);

                // After a partial success the rejected barcodes are still listed.
                if (dsPWMXBarcode.Tables["ErrorInfo"].Rows.Count != 0)
                {
                    GridViewerForm formGridViewer = new GridViewerForm(dsPWMXBarcode.Tables["ErrorInfo"]);
                    formGridViewer.FieldCaptionListStrings = "条码,数量,出错信息";
                    formGridViewer.FieldListStrings = "Barcode,Quantity,Message";
                    formGridViewer.ShowDialog();
                }
                if (labelViewer1 != null)
                {
                    // Rebuilds viewer rows for the focused goods row, then refreshes the appended
                    // fields (such as DpPrice) for every goods row.
                    labelViewer1.AddRowsFromGoodsDetail(gvGoodsDetail.GetFocusedDataRow(), 
                        _DsMain.Tables[GOODDETAILTABLE], _DsMain.Tables[SIZEDETAIL], GOODSDETAILID, false);
                    foreach (DataRow dr in _DsMain.Tables[GOODDETAILTABLE].Rows)
                    {
                        labelViewer1.UpdateAppendFields(dr);
                    }
                    // Once labels exist, editing is limited to RepairDays, Explain and UnitPrice,
                    // and rows can no longer be added or deleted.
                    if (labelViewer1.IsHaveLabelRow())
                    {
                        this.SetGoodsDetailColumnsEdit();
                    }
                }

                // Refreshes the size grid and the picture for the current goods row.
                gvGoodsDetail_FocusedRowChanged(null, null);
                BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "数据采集", txtBackID.Text.Trim(), "");
            }
        }

        /// <summary>
        /// For each goods row whose Goods_No appears in dtCalGoods, sets UnitPrice from the plan
        /// price through SetPrice. A null dtCalGoods changes nothing.
        /// </summary>
        private void RecalPrice(DataTable dtCalGoods)
        {
            foreach (DataRow row in _DsMain.Tables[GOODDETAILTABLE].Rows)
            {
                // Deleted rows are skipped because reading the current version of a deleted
                // DataRow throws.
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }
                string goodsNo = GenericObject.ConvertToString(row["Goods_No"]);
                if (dtCalGoods != null)
                {
                    // Single quotes are doubled for the filter expression, so a goods number like
                    // A'1 becomes 'A''1'.
                    DataRow drSelectGoods = GenericObject.GetDataRowByDataTableSelect(dtCalGoods, "Goods_No = '" + goodsNo.Replace("'", "''") + "'");
                    if (drSelectGoods == null)
                    {
                        continue;
                    }

                    SetPrice(row, goodsNo, -1, -1);
                }
            }
        }
        /// <summary>
        /// 新增
        /// </summary>
        private void ToolbarNew_Click(object sender, ItemClickEventArgs e)
        {
            // Clears the supplier selector's remembered row so it carries nothing from the
            // previous bill.
            bteSupply_No.CurrentRow = null;
            // The first new bill before any load calls ShowData, which creates and binds _DsMain.
            if (_DsMain == null)
            {
                ShowData("");
            }
            xtraTabControl1.SelectedTabPageIndex = 1;
            CurrentEditStatus = EditStatus.New;
            SetControlStatus(CurrentEditStatus);
            // Leaves exactly one blank main row for the header controls to bind to, and empties
            // both detail tables.
            _DsMain.Tables[MAINTABLE].Rows.Clear();
            DataRow dr = _DsMain.Tables[MAINTABLE].NewRow();
            _DsMain.Tables[MAINTABLE].Rows.Add(dr);
            _DsMain.Tables[GOODDETAILTABLE].Clear();
            _DsMain.Tables[SIZEDETAIL].Clear();

            if (labelViewer1 != null)
            {
                // Clears labels that belong to the previous bill.
                labelViewer1.Reset();
            }

            dr["Operator"] = GlobalObject.UserID;
            dr["Posted"] = false;
            // Save looks for this placeholder text to decide whether to copy back the id the
            // server returns.
            txtBackID.Text = "新增状态";
            // The bill date comes from the server clock, not from the local machine.
            deBack_Date.Text = new RegentServer().GetServerDateTime().ToShortDateString();
            // Opens a blank goods row so entry can start in Goods_No (see
            // gvGoodsDetail_InitNewRow).
            gvGoodsDetail.NewRow();
        }
        /// <summary>
        /// 审核
        /// </summary>
        void ToolbarPost_Click(object sender, ItemClickEventArgs e)
        {
            // Posting follows the same single-bill and batch split as ToolbarDelete_Click.
            this.reportControl1.GridView.PostEditor();
            this.reportControl1.GridView.UpdateCurrentRow();
            DataTable dtReport = this.reportControl1.DataSource;
            DataTable dtSelectReport = GenericCommon.GetDataTableSelectData(dtReport, "Select");
            string BackID = txtBackID.Text;
            if (this.xtraTabControl1.SelectedTabPageIndex == 1 || dtSelectReport.Rows.Count == 0 || dtSelectReport.Rows.Count == 1)
            {
                if (XtraMessageBox.Show(LanguageManager.GetLanguage("", "PleaseConfirmIsPosted", "是否确认审核？"),
                    LanguageManager.GetLanguage("Common", "Message"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    if (!BusinessCommon.BillCheckIsPosed(MAINTABLE, BILLID, BackID, false))
                    {
                        return;
                    }
                    try
                    {
                        // Posts and reloads. The log entry is written only after both succeed, and
                        // a failure shows a message instead of propagating.
                        Torvoza.Fgs.Agent.ScBackfactory.Post(BackID, GlobalObject.UserID);
                        ShowData(BackID);
                        BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "审核", BackID.Trim(), "");
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.ShowMessage(BusinessCommon.GetExceptionMessage(ex.Message), LanguageManager.GetLanguage("", "", "错误"), ex.ToString());
                    }
                }
            }
            else
            {
                if (XtraMessageBox.Show(LanguageManager.GetLanguage("", "PleaseConfirmIsPosted", "请确定是否批量审核？"),
                    LanguageManager.GetLanguage("Common", "Message"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    FormWaiting formWaiting = null;
                    try
                    {
                        formWaiting = new FormWaiting();
                        formWaiting.Show();
                        formWaiting.Refresh();
                        formWaiting.ProgressBarLength = dtSelectReport.Rows.Count;

                        int currFocusRowIndex = this.reportControl1.GridView.FocusedRowHandle;
                        foreach (DataRow dr in dtSelectReport.Rows)
                        {
                            BackID = ConvertService.ConvertToString(dr["单号"]);
                            // Posted bills are skipped. This loop has no catch, so a failing Post
                            // leaves it, and the finally block closes the waiting form.
                            if (!Torvoza.Fgs.Agent.Generic.IsPosted(MAINTABLE, BILLID, BackID.Trim()))
                            {
                                Torvoza.Fgs.Agent.ScBackfactory.Post(BackID, GlobalObject.UserID);
                                BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "审核", BackID.Trim(), "");
                            }
                            formWaiting.SetProgressValue();
                        }

                        XtraMessageBox.Show("批量审核成功!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        btnQuery_Click(null, null);
                        this.reportControl1.GridView.FocusedRowHandle = currFocusRowIndex;
                    }
                    finally
                    {
                        if (formWaiting != null)
                        {
                            formWaiting.Close();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void ToolbarSave_Click(object sender, ItemClickEventArgs e)
        {
            // Pushes the open grid editor and the pending header binding edit into _DsMain before
            // anything is checked.
            gvGoodsDetail.PostEditor();
            this.BindingContext[_DsMain.Tables[MAINTABLE]].EndCurrentEdit();
            if (!CheckBeforeSave()) return;
            // Relies on ShowData or ToolbarNew_Click having left a main row at index 0.
            DataRow dr = _DsMain.Tables[MAINTABLE].Rows[0];
            bool bIsModify = false;
            if (CurrentEditStatus == EditStatus.Modify)
            {
                bIsModify = true;
                // Only updates stamp the operator and date, and _IsJzModify is passed along so
                // charge edits are stamped as such.
                BusinessCommon.SetOperatorAndDate(dr, _IsJzModify);
            }

            // Writes label data into _DsMain before the changes are accepted.
            BusinessControlComm.BillSetGoodsLabel(_DsMain, labelViewer1);
            // Marks every row unchanged before the dataset goes to Save. bIsModify and the bill id
            // tell the server whether this is an insert or an update.
            _DsMain.AcceptChanges();

            String id = Torvoza.Fgs.Agent.ScBackfactory.Save(_DsMain, bIsModify, txtBackID.Text, GlobalObject.UserID);
            if (this.txtBackID.Text.Trim() == "新增状态")
            {
                // Replaces the placeholder with the id the server generated.
                this.txtBackID.Text = id;
            }
            this.ShowData(id);

            if (this.CurrentEditStatus == EditStatus.New)
            {
                // Adds the new bill to the list without a new query. The captions and values are
                // matched by position, and "单据状态#审核" takes chkPosted.
                DataTable billList = billListController.BillListAddNewRow(this.DataSource, id, BILLID,
                    new string[] {"单号", "手工单号", "供应商编号", "日期", "单据状态#审核"},
                    new object[] { id, this.txtManual_ID.Text, bteSupply_No.Value, deBack_Date.DateTime, chkPosted.Checked});
                if (billList != null) this.DataSource = billList;
                if (this.reportControl1.GridView.Columns["单号"] != null)
                    BusinessCommon.SetGirdViewFocusRow(this.reportControl1.GridView, "单号", id);
            }

            this.CurrentEditStatus = EditStatus.View;
            SetControlStatus(CurrentEditStatus);
            // Checked before Reset, because Reset clears _IsJzModify.
            if (this._IsJzModify || bIsModify) ShowOperatInfo();
            Reset();
            BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "保存", txtBackID.Text.Trim(), "");
        }

        /// <summary>
        /// Packs the table names, key fields and current bill id that both export helpers need.
        /// </summary>
        private BillInfo GetBillData()
        {
            BillInfo billInfo = new BillInfo();
            billInfo.DsMain = _DsMain;
            billInfo.BillDateFieldName = "Back_Date";
            billInfo.BillIDFieldName = BILLID;
            billInfo.BillID = this.txtBackID.Text.Trim();
            billInfo.GoodsDetailIDFieldName = GOODSDETAILID;
            billInfo.GoodsDetailTableName = GOODDETAILTABLE;
            billInfo.MainTableName = MAINTABLE;
            billInfo.SizeDetailTableName = SIZEDETAIL;
            // Caption that the exports use for this bill.
            billInfo.BillCaption = LanguageManager.GetLanguage("", "", "维修退仓");
            return billInfo;
        }

        /// <summary>
        /// 导出
        /// </summary>
        private void ToolbarVerticalExport_Click(object sender, ItemClickEventArgs e)
        {
            ExportHelper.BillExportVertical(GetBillData());
        }

        /// <summary>
        /// 导出
        /// </summary>
        private void ToolbarHorizontalExport_Click(object sender, ItemClickEventArgs e)
        {
            ExportHelper.BillExportHorz(GetBillData());
        }

        /// <summary>
        /// 打印预览
        /// </summary>
        private void ToolbarPrintPreview_Click(object sender, ItemClickEventArgs e)
        {
            // The layout file is read from PrintSchema\ReportSchema under the application folder.
            string reportName = Application.StartupPath + @"\PrintSchema\ReportSchema\ScBackfactory.repx";
            DataSet dsPrint = Torvoza.Fgs.Agent.ScBackfactory.GetPrintDataByID(txtBackID.Text.Trim());
            // When the tag-price column is hidden in the grid, the tag price is printed as 0 in
            // both detail tables. The column must already exist, which
            // dgGoodsDetail_DataSourceChanged ensures.
            if (!gvGoodsDetail.Columns["DpPrice"].Visible)
            {
                GenericCommon.SetDataTableFieldValue("DpPrice", 0, dsPrint.Tables[GOODDETAILTABLE]);//吊牌价
                GenericCommon.SetDataTableFieldValue("DpPrice", 0, dsPrint.Tables[SIZEDETAIL]);
            }
            Dictionary<string, List<string>> rightsFieldValues = new Dictionary<string, List<string>>();
            // Hides price fields the user has no right to see. An empty dictionary is passed.
            BusinessCommon.HidePriceFieldsValueByRightWhenPrint(dsPrint, rightsFieldValues);
            // Records the print of this bill for reprint tracking before the preview opens.
            BusinessCommon.BillPrintRePrintUpdate(dsPrint, ModuleID, txtBackID.Text);
            ReportManager.SizeManager.Preview(reportName, dsPrint);
        }
        /// <summary>
        /// 撤消
        /// </summary>
        private void ToolbarCancel_Click(object sender, ItemClickEventArgs e)
        {
            if (XtraMessageBox.Show("数据未保存，是否撤消？", "提示",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                bteSupply_No.CurrentRow = null;
                // Returns _DsMain to its state at the last AcceptChanges, which ShowData or Save
                // leaves as the loaded bill.
                _DsMain.RejectChanges();
                Reset();
                CurrentEditStatus = EditStatus.View;
                SetControlStatus(CurrentEditStatus);
                // Reloads the bill focused in the list, which also covers undoing a new bill.
                reportControl1_FocusedRowChanged(null, null);
            }
        }
        /// <summary>
        /// 修改
        /// </summary>
        private void ToolbarModify_Click(object sender, ItemClickEventArgs e)
        {
            // A posted bill cannot be modified. The charge-edit flag lets a charge edit through
            // this check.
            if (!BusinessCommon.BillCheckIsPosed(MAINTABLE, BILLID, txtBackID.Text, this._IsJzModify))
            {
                return;
            }
            CurrentEditStatus = EditStatus.Modify;
            SetControlStatus(CurrentEditStatus);
            xtraTabControl1.SelectedTabPageIndex = 1;
            // Editing starts in the manual number field.
            txtManual_ID.Focus();
            BusinessCommon.RecordOperateLogData(0, FileName, ModuleName, "修改", txtBackID.Text.Trim(), "");
        }


        #endregion

        /// <summary>
        /// 状态栏初始化
        /// </summary>
        private void InitStatusBar()
        { 
            // Builds the status bar, which needs the _BarManager created by ToolbarSetting.
            BusinessCommon.BillInitStatusBar(_BarManager, barStatus, true);
        }

        #region 窗体上的事件
        /// <summary>
        /// 窗体载入
        /// </summary>
        private void FormScBackfactory_Load(object sender, EventArgs e)
        {
            // Returns null when no label viewer is created, so all wiring below is skipped in that
            // case.
            labelViewer1 = BusinessControlComm.InitLabelViewerControl(this);
            if (labelViewer1 != null)
            {
                labelViewer1.gridView1.KeyDown +=new KeyEventHandler(LabelViewerGridView1_KeyDown);
                labelViewer1.GetGoodsLabelData += new EventHandler<CommonCustomerEventArgs>(labelViewer1_GetGoodsLabelData);

                Dictionary<string, string> appendFields = new Dictionary<string, string>();
                // Tag price is added to the label viewer only when tag prices are shown.
                if (BusinessCommon.BillIsShowDpPrice())
                {
                    appendFields.Add("DpPrice", "吊牌价");
                }
                labelViewer1.AppendFieldList = appendFields;
                
            }
            // ToolbarSetting has to run before InitStatusBar, SetControlStatus and any handler
            // that uses _BarManager.
            ToolbarSetting();
            InitStatusBar();
            InitContextMenu();
            _MaxSizeCount = CacheManager.MaxSizeCount;
            CurrentEditStatus = EditStatus.View;
            // Starts the supplier list loading in the background. The supplier selector is filled
            // when it finishes.
            SetData();
            SetControlStatus(CurrentEditStatus);
            // A preset bill id is added to and focused in the list. The header values are read
            // from the controls as they are at this point in loading.
            if (_BillID != "")
            {
                DataTable billList = billListController.BillListAddNewRow(this.DataSource, _BillID, BILLID,
                    new string[] { "单号", "手工单号", "供应商编号", "日期", "单据状态#审核" },
                    new object[] { _BillID, this.txtManual_ID.Text, bteSupply_No.Value, deBack_Date.DateTime, chkPosted.Checked });
                if (billList != null) this.DataSource = billList;
                if (this.reportControl1.GridView.Columns["单号"] != null)
                    BusinessCommon.SetGirdViewFocusRow(this.reportControl1.GridView, "单号", _BillID);
                xtraTabControl1.SelectedTabPageIndex = 1;
            }
            // The field and the inputer get the same value: true only when the option is exactly
            // "1".
            this.goodsIntegrateInputer1.FindFromServerOfLocalNoHave = this.findFromServerOfLocalNoHave = 
                CacheManager.GetOption("FindFromServerOfLocalNoHave") == "1";
            // Sets up the scanner for this bill type: barcode scans only, label status always
            // checked, the SCBACK scan type and the ScBackStore label status.
            goodsIntegrateInputer1.barcodeScan1.OnlyBarcodeScan = true;
            goodsIntegrateInputer1.barcodeScan1.ForceCheckLabelStatus = true;
            goodsIntegrateInputer1.barcodeScan1.ScanType = BarcodeScan.ScanEnum.SCBACK;
            goodsIntegrateInputer1.barcodeScan1.ScanLabelStatus = EipConstant.GoodsLabelStatus_ScBackStore;
        }
        
        /// <summary>
        /// 数据有关事件
        /// </summary>
        private void SetData()
        {
            // in new thread init
            System.ComponentModel.BackgroundWorker backWorkerInitData = new BackgroundWorker();
            // The supplier list is fetched on a worker thread. The completion handler runs back on
            // the UI thread, where the selector can be touched safely.
            backWorkerInitData.DoWork += new DoWorkEventHandler(backWorkerInitData_DoWork);
            backWorkerInitData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backWorkerInitData_RunWorkerCompleted);
            backWorkerInitData.RunWorkerAsync();

            // Links the 供应商 label to the supplier selector.
            linkManager.Add(this.linkLabel1, this.bteSupply_No, LinkControlManager.LinkType.供应商);
            // The size-form handler reads this flag when deciding to open the form read-only.
            this.goodsIntegrateInputer1.barcodeScan1.OnlyLabelScan = true;
        }

        /// <summary>
        /// 标签明细按键="DELETE"事件
        /// </summary>
        private void LabelViewerGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            // A delete key in the label grid also removes the matching goods and size rows.
            BusinessControlComm.DeleteRowsFromGoodsDetail(e, _DsMain.Tables[GOODDETAILTABLE],
                _DsMain.Tables[SIZEDETAIL], GOODSDETAILID, labelViewer1);
        }

        /// <summary>
        /// 获取供货商标签明细记录
        /// </summary>
        private void labelViewer1_GetGoodsLabelData(object sender, CommonCustomerEventArgs e)
        {
            String id = this.txtBackID.Text;
            if (CurrentEditStatus == EditStatus.New)
            {
                // A new bill has only placeholder text as its id, so a freshly generated GUID is
                // used for the lookup instead.
                id = Guid.NewGuid().ToString();
            }

            DataSet ds = Torvoza.Fgs.Agent.ScBackfactory.SelectGoodsLabelDataByID(id);
            labelViewer1.DataSource = ds.Tables[0];
        }

        private void backWorkerInitData_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread and only builds data. The result is handed over through
            // e.Result.
            DataTable dt = BusinessCommon.GetSupplierList(GlobalObject.UserID, true, null);
            DataSet ds = GenericCommon.GetDataTableDataSet(dt);
            e.Result = ds;
        }

        void backWorkerInitData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If DoWork threw, reading e.Result here rethrows that error.
            DataSet ds = (DataSet)e.Result;
            BusinessCommon.InitSelectSupplier(GlobalObject.UserID, true, null, bteSupply_No, ds.Tables[0]);
        }

        /// <summary>
        /// 工具栏菜单
        /// </summary>
        private void InitContextMenu()
        {
            ContextMenuManager contextMenuManager = new ContextMenuManager(this.popupMenuContext, this);
            // Saves and restores the layout of the list, goods and size grids, keyed by form name,
            // user and grid name.
            contextMenuManager.InitSavePropertis(this.Name, GlobalObject.UserID, 
                new GridView[] { this.reportControl1.GridView, this.gvGoodsDetail, this.gvSizeDetail },
                new String[] { this.reportControl1.GridView.Name, this.gvGoodsDetail.Name, this.gvSizeDetail.Name });
            // Enables picture preview from the goods grid's context menu.
            contextMenuManager.InitShowPicture(this.gvGoodsDetail);
        }

        private void gvGoodsDetail_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            ShowDetail();
            BusinessControlComm.ShowPicture(true ,gvGoodsDetail);
        }

        private void ShowDetail()
        {
            // Fills the size grid for the focused goods row, using the goods-detail key field.
            BusinessCommon.BillShowDetail(gvGoodsDetail, gvSizeDetail, GOODSDETAILID);
        }

        private void gvGoodsDetail_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // Validation depends on the focused column: goods numbers are checked and priced, and
            // purchase prices are formatted.
            DataRow currentRow = gvGoodsDetail.GetFocusedDataRow();
            if (gvGoodsDetail.FocusedColumn.FieldName == "Goods_No")
            {
               
                // Checks the supplier selector's text. When it is empty, the typed goods number is
                // thrown away.
                if (bteSupply_No.Text.Trim() == "")
                {
                    BusinessCommon.ShowMessage("请输入店铺！", "");
                    e.Value = "";
                }
                else
                {
                    string goodsNo = ConvertService.ConvertToString(e.Value);
                    BusinessCommon businessCommon = new BusinessCommon();
                    businessCommon.BillGoodsNoValidatingEditorEvent += new EventHandler<CommonCustomerEventArgs>(businessCommon_BillGoodsNoValidatingEditorEvent);
                    // The shared validator handles the goods lookup and row filling. A false
                    // result stops before the price lookup.
                    if (!businessCommon.BillGoodsNoValidatingEditor(e, gvGoodsDetail,
                        _DsMain.Tables[GOODDETAILTABLE], _DsMain.Tables[SIZEDETAIL], txtBackID.Text,
                        BILLID, GOODSDETAILID, false, this.bteSupply_No.Value
                        ))
                    {
                        return;
                    }
                    // Tag price is looked up by goods number and supplier, and written only when a
                    // row comes back.
                    DataTable dtGetGoodsPrice = Torvoza.Fgs.Agent.Price.GetPriceByRetail(goodsNo, null, bteSupply_No.Value, null, "Goods_No,DpPrice");
                    if (dtGetGoodsPrice != null && dtGetGoodsPrice.Rows.Count > 0)
                    {
                        currentRow["DpPrice"] = ConvertService.ConvertToDecimal(dtGetGoodsPrice.Rows[0]["DpPrice"]);
                    }
                    BusinessControlComm.ShowPicture(true, gvGoodsDetail);
                }
            }
            else if (gvGoodsDetail.FocusedColumn.FieldName == "UnitPrice")
            {
                decimal UnitPrice = ConvertService.ConvertToDecimal(e.Value);
                // Rounds the typed price with the same formatter SetPrice uses. Writing it back to
                // e.Value makes the grid store the formatted value.
                UnitPrice = BusinessCommon.BillFormatPurchasePriceDecimal(UnitPrice);
                e.Value = UnitPrice;
            }
        }

        /// <summary>
        /// 货品编号输入客户化
        /// </summary>
        void businessCommon_BillGoodsNoValidatingEditorEvent(object sender, CommonCustomerEventArgs e)
        {
        }

        private void gvGoodsDetail_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // The field name is lower-cased, so any casing of Goods_No matches. Enter only
                // closes the editor in that column.
                if (gvGoodsDetail.FocusedColumn.FieldName.ToLower() == "goods_no")
                {
                    gvGoodsDetail.HideEditor();
                }
            }
        }

        private void gvGoodsDetail_DoubleClick(object sender, EventArgs e)
        {
            // A double-click before any bill is loaded is ignored. Only the Quantity column opens
            // the size form.
            if (dgGoodsDetail.DataSource == null) return;
            if (gvGoodsDetail.FocusedColumn.FieldName.Equals("Quantity"))
            {
                OpenSizeDetailForm();
            }
        }
        /// <summary>
        /// 打开尺码明细窗体
        /// </summary>
        public void OpenSizeDetailForm()
        {
            BusinessControlComm businessControlComm = new BusinessControlComm();
            businessControlComm.OpenSizeDetailFormEvent += 
                new EventHandler<CommonCustomerEventArgs>(businessControlComm_OpenSizeDetailFormEvent);
            // A true result means the size form changed the sizes. The label viewer is then
            // rebuilt for the focused row in label-scan mode.
            if (businessControlComm.OpenSizeDetailForm(gvGoodsDetail, gvSizeDetail,
                _DsMain.Tables[SIZEDETAIL], CurrentEditStatus, GOODSDETAILID))
            {
                if (goodsIntegrateInputer1.barcodeScan1.IsLableScanMode())
                {
                    labelViewer1.AddRowsFromGoodsDetail(gvGoodsDetail.GetFocusedDataRow(), _DsMain.Tables[GOODDETAILTABLE],
                    _DsMain.Tables[SIZEDETAIL], GOODSDETAILID, false);
                }
            }
        }

        /// <summary>
        /// 尺码检查数量
        /// </summary>
        void businessControlComm_OpenSizeDetailFormEvent(object sender, CommonCustomerEventArgs e)
        {
            // The size form opens read-only when labels exist, when only label scans are allowed,
            // or during a charge edit, so quantities cannot drift from labels or change after
            // charging.
            if ((labelViewer1 != null && labelViewer1.IsHaveLabelRow()) || goodsIntegrateInputer1.barcodeScan1.OnlyLabelScan || _IsJzModify)
            {
                ((SizeDetailForm)e.Value).ViewState = EditStatus.View;
            }
        }

        /// <summary>
        /// 界面刷新
        /// </summary>
        private void Reset()
        {
            // Ends any charge edit and turns the scanner's label-status messages back on.
            _IsJzModify = false;
            goodsIntegrateInputer1.barcodeScan1.ShowCheckLabelStatusMsg = true;
        }
        #endregion

        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="id">单号</param>
        private void ShowData(string id)
        {
            // The id comes from the argument if one is given, otherwise from the focused list
            // row's 单号, otherwise it is "".
            String strID = "";
            if (!string.IsNullOrEmpty(id))
            {
                strID = id;
            }
            else
            {
                if (this.reportControl1.GridView.RowCount > 0)
                {
                    strID = ConvertService.ConvertToString(this.reportControl1.GridView.GetFocusedRowCellValue("单号"));
                }
            }
            DataSet ds = Torvoza.Fgs.Agent.ScBackfactory.SelectByID(strID);

            // On the first load the server result is copied and bound once. Later loads reuse the
            // same tables, because SetDataBinding cannot run twice.
            if (_DsMain == null || _DsMain.Tables[MAINTABLE] == null)
            {
                _DsMain = ds.Copy();
                SetDataBinding();
            }
            else
            {
                // Copies values into row 0 so the bound controls update. If the server returns no
                // main row, the main table is emptied.
                if (ds.Tables[MAINTABLE].Rows.Count > 0)
                {
                    if (_DsMain.Tables[MAINTABLE].Rows.Count == 0)
                    {
                        DataRow drNew = _DsMain.Tables[MAINTABLE].NewRow();
                        _DsMain.Tables[MAINTABLE].Rows.Add(drNew);
                    }
                    GenericCommon.CopyDataRow(_DsMain.Tables[MAINTABLE].Rows[0], ds.Tables[MAINTABLE].Rows[0]);
                }
                else
                {
                    _DsMain.Tables[MAINTABLE].Rows.Clear();
                }
            }
            ShowOperatInfo();//显示操作人员和操作日期

            // Adds size quantity columns up to _MaxSizeCount.
            BusinessCommon.BillDetailTableAppendQtyColumn(_DsMain.Tables[SIZEDETAIL], _MaxSizeCount);
            // Adds DpAmount once as an expression column: a DpPrice of 120 and a Quantity of 3
            // give 360. It must exist before binding, because the grid setup sums it.
            if (!_DsMain.Tables[GOODDETAILTABLE].Columns.Contains("DpAmount"))
            {
                _DsMain.Tables[GOODDETAILTABLE].Columns.Add("DpAmount", typeof(decimal),
                    String.Format("DpPrice * Quantity"));
            }

            if (_DsMain.Tables[GOODDETAILTABLE].Columns.Contains("size_class"))
            {
                // Renames the column to Size_Class, the key used in the goods caption map.
                _DsMain.Tables[GOODDETAILTABLE].Columns["size_class"].ColumnName = "Size_Class";
            }
            // Clear plus Merge keeps the same DataTable objects, so the grids and the label viewer
            // stay attached to them.
            _DsMain.Tables[GOODDETAILTABLE].Clear();
            _DsMain.Tables[GOODDETAILTABLE].Merge(ds.Tables[GOODDETAILTABLE]);
            dgGoodsDetail.DataSource = _DsMain.Tables[GOODDETAILTABLE];

            _DsMain.Tables[SIZEDETAIL].Clear();
            _DsMain.Tables[SIZEDETAIL].Merge(ds.Tables[SIZEDETAIL]);
            dgSizeDetail.DataSource = _DsMain.Tables[SIZEDETAIL];

            if (labelViewer1 != null)
            {
                labelViewer1.Reset();
            }

            // Loads label data now if the label page is already selected.
            xtraTabControl2_SelectedPageChanged(null, null);
            // Makes the freshly loaded bill the baseline that Cancel returns to.
            _DsMain.AcceptChanges();

        }

        private void xtraTabControl2_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // Label data is fetched only when the label page is selected, and only until the
            // viewer reports it is initialized.
            if (xtraTabControl2.SelectedTabPage.Name.Equals("xtraTabPageLableViewer", StringComparison.OrdinalIgnoreCase))
            {
                if (!labelViewer1.IsInit)
                {
                    DataSet ds = Torvoza.Fgs.Agent.ScBackfactory.SelectGoodsLabelDataByID(txtBackID.Text);
                    labelViewer1.DataSource = ds.Tables[0];
                }
            }
        }
        /// <summary>
        /// 设置数据绑定
        /// </summary>
        private void SetDataBinding()
        {
            // Table 0 of _DsMain is taken to be the main table.
            DataTable dt = _DsMain.Tables[0];
            // Binds the header controls to the main row. Binding the same control property a
            // second time throws ArgumentException, which is why ShowData calls this once.
            txtBackID.DataBindings.Add("EditValue", dt, BILLID);
            this.deBack_Date.DataBindings.Add("EditValue", dt, "Back_Date");
            this.txtManual_ID.DataBindings.Add("EditValue", dt, "Manual_ID");
            bteSupply_No.DataBindings.Add("Display", dt, "Supply_Abv");
            // The supplier selector shows Supply_Abv and stores Supply_No.
            bteSupply_No.DataBindings.Add("Value", dt, "Supply_No");
            txtRemark.DataBindings.Add("EditValue", dt, "Remark");
            this.chkPosted.DataBindings.Add("EditValue", dt, "Posted");
        }
        /// <summary>
        /// 显示操纵人员
        /// </summary>
        private void ShowOperatInfo()
        {
            BusinessCommon.BillShowOperatInfo(_BarManager, _DsMain.Tables[MAINTABLE], CurrentEditStatus);
        }

        /// <summary>
        /// 设置控件播控
        /// </summary>
        /// <param name="currentEditStatus">当前编辑状态</param>
        private void SetControlStatus(EditStatus currentEditStatus)
        {
            // View locks the header and the goods grid. Modify and New unlock them, and in Eplus
            // version mode the supplier selector stays read-only.
            switch (currentEditStatus)
            {
                case EditStatus.View:
                    SetControlStatus(false);
                    break;
                case EditStatus.Modify:
                    SetControlStatus(true);
                    if (GlobalObject.VersionMode == VersionMode.Eplus)
                        GenericCommon.SetButtonEditReadOnly(bteSupply_No, true);
                    break;
                case EditStatus.New:
                    SetControlStatus(true);
                    if (GlobalObject.VersionMode == VersionMode.Eplus)
                        GenericCommon.SetButtonEditReadOnly(bteSupply_No, true);
                    break;
            }
            // Toolbar buttons follow the same edit status.
            _BarManager.SetBarItemStatus(currentEditStatus);
        }
        /// <summary>
        /// 设置控件播控的具体设置
        /// </summary>
        private void SetControlStatus(bool edit)
        {
            // These controls are left alone by the header switch. The grids and inputer are
            // handled on the lines below, and chkPosted and txtBackID keep their own state.
            Control[] exceptControl = new Control[] {chkPosted, dgGoodsDetail, dgSizeDetail, txtBackID
                , reportControl1, goodsIntegrateInputer1, scBackfactoryFilter1};
            GenericCommon.SetControlStatus(tableLayoutPanel2.Controls, edit, exceptControl);
            this.gvGoodsDetail.OptionsBehavior.Editable = edit ;
            // The list and query button are disabled during editing, so the user cannot switch
            // bills mid-edit.
            reportControl1.Enabled = !edit;
            btnQuery.Enabled = !edit;
            goodsIntegrateInputer1.SetControlStatus(edit);
        }
        /// <summary>
        /// 扫描完成事件
        /// </summary>
        void barcodeScan1_ScanCompleted(object sender, EventArgs e)
        {
            // Only label scans with a viewer are checked. A positive quantity is rejected if the
            // label is already on this kind of bill, and a negative one is rejected unless the
            // label may be reversed. A quantity of 0 passes both checks.
            if (labelViewer1 != null && goodsIntegrateInputer1.barcodeScan1.IsLabelScan)
            {
                String currBillID = this.txtBackID.Text;
                if (goodsIntegrateInputer1.barcodeScan1.Quantity > 0)
                {
                    //正条码
                    if (labelViewer1.IsLabelExist(goodsIntegrateInputer1.barcodeScan1.Barcode, "维修退厂单", currBillID))
                    {
                        ((CommonCustomerEventArgs)e).Cancel = true;
                        return;
                    }
                }
                else if (goodsIntegrateInputer1.barcodeScan1.Quantity < 0)
                {
                    //负条码
                    if (!labelViewer1.IsLabelCanNegative(goodsIntegrateInputer1.barcodeScan1.Barcode, "维修退厂单", currBillID))
                    {
                        ((CommonCustomerEventArgs)e).Cancel = true;
                        return;
                    }
                }
            }

            DataRow barcordNoRow = null;
            DataRow drSize = null;
            bool isNewRow = false;
            string goodsNo = goodsIntegrateInputer1.barcodeScan1.GetScanGoodsNo();
            // The supplier must be set and the goods must belong to that supplier before any row
            // is touched.
            if (!CheckInputGoods(goodsNo))
                return;

            // Run on the detail tables before the scan is merged in.
            BusinessCommon.BillCheckEmptyRows(_DsMain.Tables[GOODDETAILTABLE], _DsMain.Tables[SIZEDETAIL],
                GOODSDETAILID, _MaxSizeCount);
            
            // Merges the scanned row into the goods and size tables. It returns the affected goods
            // row and size row, and whether a new goods row was created.
            BusinessCommon.BillGetDataByBarcodeScan(_DsMain.Tables[GOODDETAILTABLE], _DsMain.Tables[SIZEDETAIL],
                                                    goodsIntegrateInputer1.barcodeScan1.Row, goodsIntegrateInputer1.barcodeScan1.IsByNeatCodeScan,
                                                    this.txtBackID.Text, BILLID, GOODSDETAILID, ref barcordNoRow, ref drSize, ref isNewRow);
            if (barcordNoRow != null)
            {
                // Converts the row's index in the DataTable into a grid row handle so the scanned
                // goods get focus.
                gvGoodsDetail.FocusedRowHandle = gvGoodsDetail.GetRowHandle(_DsMain.Tables[GOODDETAILTABLE].Rows.IndexOf(barcordNoRow));
            }

            if (isNewRow)
            {
                // Only new goods rows get a tag price from the scan and a plan-based purchase
                // price. Existing rows keep their prices.
                barcordNoRow["DpPrice"] = goodsIntegrateInputer1.barcodeScan1.GetScanGoodsDpPrice();
                SetPrice(barcordNoRow, GenericObject.ConvertToString(barcordNoRow["Goods_No"]), -1, -1);
            }

            if (labelViewer1 != null && goodsIntegrateInputer1.barcodeScan1.IsLabelScan)
            {
                // Label scans merge the label rows and then lock editing to the three label-safe
                // columns.
                labelViewer1.MergeDataSource(goodsIntegrateInputer1.barcodeScan1.DtLable);
                SetGoodsDetailColumnsEdit();
                labelViewer1.UpdateAppendFields(barcordNoRow);
            }
            else
            {
                if (labelViewer1 != null && goodsIntegrateInputer1.barcodeScan1.IsLableScanMode())
                {
                    // In label-scan mode without a label scan, the viewer rows are rebuilt from
                    // the goods row instead.
                    labelViewer1.AddRowsFromGoodsDetail(barcordNoRow, _DsMain.Tables[GOODDETAILTABLE],
                        _DsMain.Tables[SIZEDETAIL], GOODSDETAILID, false);
                }
            }
        }

        /// <summary>
        /// Any priceInput other than -1 is used as given. With -1 the plan price is looked up: a
        /// MachiningPrice of 35.5 and a MaterialPrice of 12 give 47.5. Without a plan the price is
        /// 0, and the result is formatted before it is stored.
        /// </summary>
        private void SetPrice(DataRow currentRow, string goodsNo, decimal priceInput, decimal discountInput)
        {
            decimal price = 0;
            DataTable dtPlan = null;
            if (priceInput != -1)
            {
                price = priceInput;
            }
            else
            {
                dtPlan = Torvoza.Fgs.Agent.Plan.SelectPlanByGoodsNo(goodsNo);
                if (dtPlan != null && dtPlan.Rows.Count > 0)
                {
                    price = ConvertService.ConvertToDecimal(dtPlan.Rows[0]["MachiningPrice"]) +
                            ConvertService.ConvertToDecimal(dtPlan.Rows[0]["MaterialPrice"]);
                }
            }
            currentRow["UnitPrice"] = BusinessCommon.BillFormatPurchasePriceDecimal(price);
        }

        /// <summary>
        /// 设置货品明细表单记账修改时为可编辑(设置完后，如果要修改其他列：要在判断标签修改记录数时同时修改)
        /// </summary>
        private void SetGoodsDetailColumnsEdit()
        {
            // Without a viewer nothing is restricted.
            if (labelViewer1 == null)
                return;
            // Only these three columns stay editable, and rows can be neither added nor deleted.
            BusinessCommon.GridViewSetColumnsEdit(this.gvGoodsDetail,
                new string[] { "RepairDays", "Explain", "UnitPrice" }, true);
            this.gvGoodsDetail.AllowAddRow = false;
            this.gvGoodsDetail.AllowDeleteRow = false;
        }

		private bool CheckInputGoods(string goodsNo)
		{
            // Whitespace counts as empty here. The selector gets focus so the user can pick a
            // supplier.
            if (string.IsNullOrWhiteSpace(bteSupply_No.Value))
            {
                BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", "请选择供应商！"), "");
                bteSupply_No.Focus();
                return false;
            }
            // Rejects goods that do not belong to the chosen supplier.
            if (!BusinessCommon.BillCheckGoodsSuppier(goodsNo, bteSupply_No.Value, gvGoodsDetail))
            {
                return false;
            }
			return true;
		}
		#endregion

        #region 查询列表
        private void btnQuery_Click(object sender, EventArgs e)
        {
            // Queries with the current filter. The list is then re-styled, because the query
            // rebuilds its columns.
            this.billListController.Query(scBackfactoryFilter1.GetFilter());
            BusinessCommon.SetPrintManageButtonEnable(CurrentEditStatus, (PopupMenu)((BarButtonItem)_BarManager.GetBarItem(ToolbarItems.Print)).DropDownControl);
            PropertisManager.GetGridViewPropertis(this.Name, GlobalObject.UserID, this.reportControl1.GridView,
                this.reportControl1.GridView.Name);
            String[] fieldNames = new String[] { "供应商编号" };
            // Supplier links are attached to the 供应商编号 column again after each query.
            linkManager.Add(this.reportControl1.GridView, new LinkControlManager.LinkType[] { LinkControlManager.LinkType.供应商 }, fieldNames, System.Drawing.Color.Black);
        }
        #endregion
        #region 右键菜单
        /// <summary>
        /// 鼠标弹起事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tableLayoutPanel2_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)    //判断鼠标右键
            {
                // The context menu is not shown in the designer, or when ShowContextMenu is off.
                if (!DesignMode && ShowContextMenu)
                {
                    popupMenuContext.ShowPopup(Control.MousePosition);  //菜单显示
                }
            }
        }
        #endregion

        #region 保存前的检查
        /// <summary>
        /// 保存前的检查
        /// </summary>
        /// <returns></returns>
        private bool CheckBeforeSave()
        {
            // Charge edits change only prices, so every other check is skipped.
            if (_IsJzModify)
            {
                return true;
            }
            // The supplier must be selected.
            if (bteSupply_No.Value == "")
            {
                XtraMessageBox.Show("店铺编号为空，不允许保存。",
                            "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.bteSupply_No.Focus();
                return false;
            }
            // Rejects a bill date later than now. This method shows no message of its own for it.
            if (BusinessCommon.CheckBillDateOverNow(deBack_Date.DateTime))
            {
                return false;
            }
            // A date before the supplier's stock-closing date is rejected.
            if (!BusinessCommon.CheckBillDateStockDate(deBack_Date.DateTime, this.bteSupply_No.Value))
            {
                XtraMessageBox.Show("单据日期不能小于结存日期",
                            "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.deBack_Date.Focus();
                return false;
            }
            // A true result means the bill has no usable detail rows.
            if (BusinessCommon.BillCheckEmptyRows(_DsMain.Tables[GOODDETAILTABLE], _DsMain.Tables[SIZEDETAIL],
                GOODSDETAILID, _MaxSizeCount))
            {
                XtraMessageBox.Show("请输入明细资料",
                            "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }
        #endregion
        #region 输入位置切换
        /// <summary>
        /// 按键控制输入位置切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormScBackfactory_KeyDown(object sender, KeyEventArgs e)
        {
            // Receives every key first, because the form has KeyPreview enabled.
            this.goodsIntegrateInputer1.SwitchInput(e);
            // F8 shows or hides the size panel, and F7 shows or hides the goods inputer.
            if (e.KeyCode == Keys.F8)
            {
                if (this.splitContainerControl1.PanelVisibility == DevExpress.XtraEditors.SplitPanelVisibility.Panel1)
                {
                    this.splitContainerControl1.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Both;
                }
                else
                {
                    this.splitContainerControl1.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
                }
            }
            else if(e.KeyCode == Keys.F7)
            {
                if (this.goodsIntegrateInputer1.Visible)
                    this.goodsIntegrateInputer1.Visible = false;
                else
                    this.goodsIntegrateInputer1.Visible = true;
            }
        }

        #endregion

        #region 货品、内层列网格初始化
        /// <summary>
        /// 设置货品明细样式
        /// </summary>
        private void dgGoodsDetail_DataSourceChanged(object sender, EventArgs e)
        {
            // The user's saved layout is applied first, then the captions.
            PropertisManager.GetGridViewPropertis(this.Name, GlobalObject.UserID, gvGoodsDetail, gvGoodsDetail.Name);
            Dictionary<String, String> goodsDetailCaptionList = new Dictionary<string, string>()
            {
                { "Goods_No", "货号" },
                { "Goods_Name", "货品名称" },
                { "DpPrice", "吊牌价" },
                { "Quantity", "数量" },
                { "DpAmount", "吊牌额" },
                { "UnitPrice", "采购价" },
                { "RepairDays", "维修天数" },
                { "Item", "项目" },
                { "Size_Class", "尺码类别" },
                { "Explain", "说明" }
            };
            LanguageManager.GridViewSetCaption(this.gvGoodsDetail, "", goodsDetailCaptionList, true);
            // Only RepairDays, Explain and UnitPrice are editable. Every other column, Quantity
            // included, can only be changed through scans, imports or the size form.
            foreach (GridColumn gc in gvGoodsDetail.Columns)
            {
                if (gc.FieldName == "RepairDays"
                    || gc.FieldName == "Explain"
                    || gc.FieldName == "UnitPrice")
                {
                    gc.OptionsColumn.AllowEdit = true;
                }
                else
                {
                    gc.OptionsColumn.AllowEdit = false;
                }
            }
            // DpAmount must already have been added by ShowData, or this lookup finds no column.
            gvGoodsDetail.Columns["Quantity"].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            gvGoodsDetail.Columns["DpAmount"].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            gvGoodsDetail.Columns.ColumnByFieldName("DpPrice").Visible = BusinessCommon.BillIsShowDpPrice();
            // Tag amount follows the visibility of tag price.
            gvGoodsDetail.Columns.ColumnByFieldName("DpAmount").Visible = gvGoodsDetail.Columns.ColumnByFieldName("DpPrice").Visible;
        }


        /// <summary>
        /// 设置内层明细样式
        /// </summary>
        private void dgSizeDetail_DataSourceChanged(object sender, EventArgs e)
        {
            PropertisManager.GetGridViewPropertis(this.Name, GlobalObject.UserID, gvSizeDetail, gvSizeDetail.Name);
            LanguageManager.GridViewSetCaption(this.gvSizeDetail, LanguageModuleID, new String[] { "ColorID", "Color", "Long", "Quantity" },
                new String[] { "颜色编号", "颜色说明", "内长", "数量" });
            gvSizeDetail.Columns["Quantity"].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // Internal key columns are hidden. Both have to be in the size table.
            gvSizeDetail.Columns["AutoID"].Visible = false;
            gvSizeDetail.Columns[GOODSDETAILID].Visible = false;
            GenericCommon.GridViewBestFitColumns(gvSizeDetail);
        }
        #endregion

        private void gvGoodsDetail_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            // Each new goods row starts in Goods_No, where validation fills the rest of the row.
            this.gvGoodsDetail.FocusedColumn = this.gvGoodsDetail.Columns["Goods_No"];
        }

        private void FormScBackfactory_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Releases the list's temporary data when the form closes.
            billListController.DropTempData();
        }
        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components before the base form cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
