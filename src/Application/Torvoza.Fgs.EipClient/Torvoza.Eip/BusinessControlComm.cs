/*
 * Form-level helpers for bill windows. They open a modal size-detail viewer and add an optional
 * label-detail tab, whose rows go into the bill data set as GoodsLabel on save. A label is deleted
 * by replaying it with a negative quantity through BusinessCommon.BillGetDataByBarcodeScan. One
 * shared, always-on-top window shows the picture of the focused goods row.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Torvoza.Common;
using Torvoza.Core;

namespace Torvoza.Eip
{
    /// <summary>
    /// 单据控件公共方法
    /// </summary>
    public class BusinessControlComm
    {
        /// <summary>
        /// A single picture window for the whole process, created lazily and hidden instead of
        /// closed.
        /// </summary>
        static Form pictureForm;

        /// <summary>
        /// 是否显示货品图片(右键菜单切换)
        /// </summary>
        public static bool PictureVisible { get; set; }

        /// <summary>
        /// Raised just before the size form is shown, with the form as Value, so that handlers can
        /// adjust it.
        /// </summary>
        public event EventHandler<CommonCustomerEventArgs> OpenSizeDetailFormEvent;

        /// <summary>
        /// 打开当前货品行的尺码明细窗体(只能查看, 返回 false)
        /// </summary>
        public bool OpenSizeDetailForm(GridView goodsView, GridView sizeView, DataTable sizes, EditStatus status, string goodsDetailId)
        {
            DataRow goods = goodsView.GetFocusedDataRow();
            if (goods == null || ConvertService.ConvertToString(goods["Goods_No"]) == "") return false;
            using (SizeDetailForm form = new SizeDetailForm(goods, sizes, goodsDetailId) { ViewState = status })
            {
                OpenSizeDetailFormEvent?.Invoke(this, new CommonCustomerEventArgs { Value = form });
                form.ShowDialog(goodsView.GridControl.FindForm());
            }
            // Always false; nothing from the dialog is applied to the bill.
            return false;
        }

        /// <summary>
        /// 保存前把标签明细放入单据数据集(表 GoodsLabel)
        /// </summary>
        public static void BillSetGoodsLabel(DataSet ds, LabelViewer labelViewer)
        {
            // Any earlier GoodsLabel table is removed first, so repeated saves don't collide and
            // no stale table stays when there are no labels.
            if (ds.Tables.Contains("GoodsLabel")) ds.Tables.Remove("GoodsLabel");
            if (labelViewer == null || !labelViewer.IsInit) return;
            // A copy is added because a DataTable can belong to only one DataSet.
            DataTable labels = labelViewer.DataSource.Copy();
            labels.TableName = "GoodsLabel";
            ds.Tables.Add(labels);
        }

        /// <summary>
        /// 启用标签时在明细页签后加标签明细页
        /// </summary>
        public static LabelViewer InitLabelViewerControl(Form form)
        {
            // Only when the UseGoodsLabel option is "1"; otherwise callers get null, which
            // BillSetGoodsLabel treats as having no labels.
            if (CacheManager.GetOption("UseGoodsLabel") != "1") return null;
            // The form must contain a tab control named xtraTabControl2, or indexing the empty
            // Find result throws.
            XtraTabControl tabControl = (XtraTabControl)form.Controls.Find("xtraTabControl2", true)[0];
            LabelViewer labelViewer = new LabelViewer { Dock = DockStyle.Fill };
            XtraTabPage page = new XtraTabPage { Name = "xtraTabPageLableViewer", Text = "标签明细" };
            page.Controls.Add(labelViewer);
            tabControl.TabPages.Add(page);
            return labelViewer;
        }

        /// <summary>
        /// 删除标签: 货品和尺码明细减去该标签的数量
        /// </summary>
        public static void DeleteRowsFromGoodsDetail(KeyEventArgs e, DataTable goods, DataTable sizes, string goodsDetailId, LabelViewer labelViewer)
        {
            DataRow label = labelViewer.gridView1.GetFocusedDataRow();
            // Acts only on the Delete key, with a focused label, while the bill is not in view
            // mode.
            if (e.KeyCode != Keys.Delete || label == null || ((FormBillNormalEx)labelViewer.FindForm()).CurrentEditStatus == EditStatus.View) return;
            // The label is copied into a table with the same schema and its quantity negated, so
            // the scan path subtracts it from the size and goods totals; the negative row then
            // goes to the viewer's MergeDataSource.
            DataRow negative = labelViewer.DataSource.Clone().Rows.Add(label.ItemArray);
            negative["Quantity"] = -Convert.ToInt32(label["Quantity"]);
            DataRow goodsRow = null, sizeRow = null;
            bool isNew = false;
            BusinessCommon.BillGetDataByBarcodeScan(goods, sizes, negative, false, "", "", goodsDetailId, ref goodsRow, ref sizeRow, ref isNew);
            labelViewer.MergeDataSource(negative.Table);
        }

        /// <summary>
        /// 显示当前货品行的图片(程序目录 GoodsPicture\货号.jpg 或 .png), 无图片时空白
        /// </summary>
        public static void ShowPicture(bool refresh, GridView view)
        {
            if (!PictureVisible)
            {
                pictureForm?.Hide();
                return;
            }
            if (pictureForm == null || pictureForm.IsDisposed)
            {
                pictureForm = new Form { Text = "货品图片", Size = new Size(300, 320), TopMost = true, ShowInTaskbar = false };
                pictureForm.Controls.Add(new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom });
                // Closing is cancelled and turned into hiding, which also switches PictureVisible
                // off, so the static form is reused.
                pictureForm.FormClosing += (s, e) => { e.Cancel = true; PictureVisible = false; pictureForm.Hide(); };
            }
            string goodsNo = ConvertService.ConvertToString(view.GetFocusedRowCellValue("Goods_No"));
            // .jpg is tried before .png; an empty goods number finds no file.
            string file = new[] { ".jpg", ".png" }.Select(ext => Path.Combine(Application.StartupPath, "GoodsPicture", goodsNo + ext))
                .FirstOrDefault(f => goodsNo != "" && File.Exists(f));
            PictureBox pictureBox = (PictureBox)pictureForm.Controls[0];
            // The previous image is disposed before it is replaced, which releases the file that
            // Image.FromFile holds open.
            pictureBox.Image?.Dispose();
            pictureBox.Image = file == null ? null : Image.FromFile(file);
            pictureForm.Text = "货品图片 " + goodsNo;
            pictureForm.Show();
        }
    }
}
