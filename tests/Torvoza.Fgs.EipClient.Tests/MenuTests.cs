/*
 * Covers the form's menus and shortcuts: print and print management, CSV export in two layouts,
 * keys and context-menu items that change the layout, and the supplier links. Tests query the
 * stored bill SB202612010001 of supplier S001. File dialogs are replaced through
 * BusinessCommon.ShowFileDialog and modal forms through Ui.OnDialog handlers, so nothing waits for
 * a user. Printing reads report files from a PrintSchema folder under the startup path, which the
 * first test removes and then rebuilds.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Eip;
using Torvoza.Report.Core;
using Xunit;

namespace Torvoza.Fgs.EipClient.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// A stored bill of supplier S001 with goods G1001, whose colour 01 has sizes M and L and
        /// colour 02 has size M.
        /// </summary>
        const string Bill = "SB202612010001";

        [Fact]
        public void PrintPreviewsTheBillRaisesItsPrintCountAndManageListsTheReports()
        {
            using (Form form = Ui.Open())
            {
                Ui.Query(form, Bill);
                Func<object> printCount = () => Ui.Db("SELECT PrintCount FROM ScBackFactory WHERE BackID = '" + Bill + "'").Rows[0][0];
                object before = printCount();
                string schema = Path.Combine(Application.StartupPath, "PrintSchema");
                // Without the PrintSchema folder the first print can only report a missing report
                // file; copying ScBackfactory.repx from the test output folder lets the second
                // print open the preview.
                if (Directory.Exists(schema)) Directory.Delete(schema, true);
                Ui.Click(form, "打印");
                Assert.StartsWith("报表文件[", Ui.Messages.Last());
                Directory.CreateDirectory(Path.Combine(schema, "ReportSchema"));
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrintSchema", "ReportSchema", "ScBackfactory.repx"), Path.Combine(schema, "ReportSchema", "ScBackfactory.repx"));
                string title = null;
                Ui.OnDialog<Form>(d => { title = d.Text; d.DialogResult = DialogResult.Cancel; });
                Ui.Click(form, "打印");
                Assert.Equal("维修退厂单 - 打印预览", title);
                // The count rises by 2 over the two clicks, so the print that failed for lack of a
                // report file is counted too.
                Assert.Equal((int)before + 2, printCount());

                string[] reports = null, tables = null;
                Ui.OnDialog<Form>(d =>
                {
                    // In the print management dialog, control 1 lists the report files and control
                    // 0 holds one tree node per table of the bill.
                    reports = ((ListBox)d.Controls[1]).Items.Cast<string>().ToArray();
                    tables = ((TreeView)d.Controls[0]).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                    d.DialogResult = DialogResult.Cancel;
                });
                Ui.MenuClick(form, "打印", "打印管理");
                Assert.Equal(new[] { "ScBackfactory.repx" }, reports);
                Assert.Equal(new[] { "ScBackFactory", "ScBackFactoryGoods", "ScBackFactoryDetail" }, tables);
            }
        }

        [Fact]
        public void ExportWritesSizesAsColumnsOrAsLines()
        {
            using (Form form = Ui.Open())
            {
                Ui.Query(form, Bill);
                ((DataTable)Ui.Get<GridView>(form, "gvSizeDetail").GridControl.DataSource).Rows[1]["Color"] = "白,灰";
                string file = Path.GetTempFileName();
                // Every file dialog now answers OK with the temp file, so each export overwrites
                // the same file.
                BusinessCommon.ShowFileDialog = d => { d.FileName = file; return DialogResult.OK; };
                string[] header = { "维修退仓", "单号," + Bill + ",日期,2026-12-01,供应商,S001,华美" };
                Ui.MenuClick(form, "导出", "横向导出");
                // The horizontal export gives one line per goods and colour with a column per
                // size: colour 01 has M 1 and L 1, so its line shows quantity 2.
                Assert.Equal(header.Concat(new[] { "货号,货品名称,颜色编号,颜色,内长,S,M,L,XL,数量,单价",
                    "G1001,男式衬衫,01,黑色,,,1,1,,2,75.50", "G1001,男式衬衫,02,\"白,灰\",,,1,,,1,75.50" }), File.ReadAllLines(file));
                // The plain Export button writes one line per size instead, so colour 01 becomes
                // two lines, M and L, of quantity 1 each.
                Ui.Click(form, "导出");
                Assert.Equal(header.Concat(new[] { "货号,货品名称,颜色编号,颜色,内长,尺码,数量,单价",
                    "G1001,男式衬衫,01,黑色,,M,1,75.50", "G1001,男式衬衫,01,黑色,,L,1,75.50", "G1001,男式衬衫,02,\"白,灰\",,M,1,75.50" }), File.ReadAllLines(file));
            }
        }

        /// <summary>
        /// Raises a right mouse-up on tableLayoutPanel2 to bring up popupMenuContext, clicks the
        /// item with the given caption, then pumps messages so the handler's work is done before
        /// the caller checks it.
        /// </summary>
        static void ContextMenu(Form form, string caption)
        {
            Ui.Invoke(Ui.Get<TableLayoutPanel>(form, "tableLayoutPanel2"), "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            Ui.Get<PopupMenu>(form, "popupMenuContext").Menu.Items.Cast<ToolStripItem>().First(i => i.Text == caption).PerformClick();
            Ui.Pump();
        }

        [Fact]
        public void KeysToggleTheSizeGridAndInputerAndASavedLayoutComesBack()
        {
            using (Form form = Ui.Open())
            {
                Ui.Query(form, Bill);
                SplitContainerControl split = Ui.Get<SplitContainerControl>(form, "splitContainerControl1");
                // F8 switches the split between showing only Panel1 and showing both panels; F7
                // hides the goods inputer.
                Ui.Invoke(form, "OnKeyDown", new KeyEventArgs(Keys.F8));
                Assert.Equal(SplitPanelVisibility.Panel1, split.PanelVisibility);
                Ui.Invoke(form, "OnKeyDown", new KeyEventArgs(Keys.F8));
                Assert.Equal(SplitPanelVisibility.Both, split.PanelVisibility);
                Ui.Invoke(form, "OnKeyDown", new KeyEventArgs(Keys.F7));
                Assert.False(Ui.Get<GoodsIntegrateInputer>(form, "goodsIntegrateInputer1").Visible);

                ContextMenu(form, "显示图片");
                // PictureVisible is static, so this setting is shared by every form in the test
                // run.
                Assert.True(BusinessControlComm.PictureVisible);
                ContextMenu(form, "显示图片");
                Ui.Get<GridView>(form, "gvGoodsDetail").Columns["Goods_Name"].Width = 222;
                ContextMenu(form, "保存格式");
                Assert.Equal("格式保存成功！", Ui.Messages.Last());
            }
            // A second form opened after Save Format still shows the width of 222, so the layout
            // is stored outside the form instance.
            using (Form form = Ui.Open())
            {
                Ui.Query(form, Bill);
                Assert.Equal(222, Ui.Get<GridView>(form, "gvGoodsDetail").Columns["Goods_Name"].Width);
            }
        }

        [Fact]
        public void SupplierLinkAndListColumnOpenTheSuppliersRecord()
        {
            using (Form form = Ui.Open())
            {
                Ui.Query(form, Bill);
                string shown = null;
                // Reads the 名称 column of the first row the record viewer shows, then closes the
                // viewer.
                Action<GridViewerForm> read = d => { shown = (string)((DataTable)((DataGridView)d.Controls[0]).DataSource).Rows[0]["名称"]; d.DialogResult = DialogResult.Cancel; };
                Ui.OnDialog(read);
                LinkLabel link = Ui.Get<LinkLabel>(form, "linkLabel1");
                Ui.Invoke(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
                Assert.Equal("华美制衣厂", shown);

                // Clearing shown keeps the second check from passing on the value left by the link
                // click.
                shown = null;
                Ui.OnDialog(read);
                Ui.DoubleClick(Ui.Get<ReportControl>(form, "reportControl1").GridView, "供应商编号");
                Assert.Equal("华美制衣厂", shown);
            }
        }
    }
}
