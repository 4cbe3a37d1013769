/*
 * Covers adding goods by label: scanning a barcode, negative scans that take a label back out, and
 * reading a data-collector file of "barcode,quantity" lines. Scans add quantity to the goods grid
 * and a row to the label viewer on the last page of xtraTabControl2. Refused entries raise a
 * message on a scan; from a file they are collected into an error grid shown at the end. One test
 * turns the UseGoodsLabel option off through reflection and restores it in a finally block.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Torvoza.Common;
using Torvoza.Eip;
using Torvoza.Report.Core;
using Xunit;

namespace Torvoza.Fgs.EipClient.Tests
{
    public class ScanTests
    {
        static LabelViewer Labels(Form form)
        {
            XtraTabControl tabs = Ui.Get<XtraTabControl>(form, "xtraTabControl2");
            // The label viewer is on the last page of the lower tab control, which is selected
            // before the viewer is returned.
            tabs.SelectedTabPageIndex = tabs.TabPages.Count - 1;
            return Ui.Get<LabelViewer>(form, "labelViewer1");
        }

        /// <summary>
        /// Reads the lines as a data-collector file into the bill; returns the messages of the error grid, which must show.
        /// </summary>
        static string[] ReadFile(Form form, params string[] lines)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            BusinessCommon.ShowFileDialog = d => { d.FileName = file; return DialogResult.OK; };
            DataTable errors = null;
            // The error grid is a GridViewerForm whose first control is a DataGridView; its table
            // is kept and the dialog is closed with OK.
            Ui.OnDialog<GridViewerForm>(d => { errors = (DataTable)((DataGridView)d.Controls[0]).DataSource; d.DialogResult = DialogResult.OK; });
            Ui.Click(form, "条码");
            return errors.Rows.Cast<DataRow>().Select(r => (string)r["Message"]).ToArray();
        }

        static object[] Goods(Form form, string field)
        {
            // Only rows with a goods number are kept, which leaves out the empty entry row of the
            // grid.
            return ((DataTable)Ui.Get<GridView>(form, "gvGoodsDetail").GridControl.DataSource).Select("Goods_No <> ''").Select(r => r[field]).ToArray();
        }

        [Fact]
        public void ScanAddsAndNegativeScanRemovesALabelOfTheSupplier()
        {
            using (Form form = Ui.Open())
            {
                Ui.Click(form, "新增");
                Ui.Scan(form, "1001010001");
                // A scan before a supplier is chosen is refused.
                Assert.Equal("请选择供应商！", Ui.Messages.Last());
                Ui.ChooseSupplier(form, "S001");
                // Each pair is a barcode and the message that refuses it: unknown barcode, label
                // in the wrong status, label of another supplier's goods.
                foreach (string[] refused in new[] { new[] { "999", "条码[999]不存在！" }, new[] { "1002030005", "标签[1002030005]状态不符，不能扫描！" },
                    new[] { "2002010007", "货品[G2002]不属于供应商[S001]！" } })
                {
                    Ui.Scan(form, refused[0]);
                    Assert.Equal(refused[1], Ui.Messages.Last());
                }
                Ui.Scan(form, "1001010001");
                Ui.Scan(form, "1001010001");
                // The same label cannot be added twice, and a label that is not in the bill cannot
                // be scanned negatively.
                Assert.Equal("标签[1001010001]已在本维修退厂单中！", Ui.Messages.Last());
                Ui.Scan(form, "1001010002", -1);
                Assert.Equal("标签[1001010002]不在本维修退厂单中，不能负扫！", Ui.Messages.Last());
                GridView goods = Ui.Get<GridView>(form, "gvGoodsDetail");
                Assert.Equal("G1001", goods.GetFocusedRowCellValue("Goods_No"));
                // One label gives quantity 1 on its goods line, with the retail and unit prices
                // filled in, and puts 1 in size column S2.
                Assert.Equal(new[] { 1m, 199m, 75.50m }, new[] { "Quantity", "DpPrice", "UnitPrice" }.Select(f => System.Convert.ToDecimal(goods.GetFocusedRowCellValue(f))));
                Assert.Equal(1, Ui.Get<GridView>(form, "gvSizeDetail").GetFocusedRowCellValue("S2"));
                Assert.Single(Labels(form).DataSource.Rows);

                // A negative scan takes the label out and brings the quantity down to 0, while the
                // goods line stays in the grid.
                Ui.Scan(form, "1001010001", -1);
                Assert.Equal(0m, System.Convert.ToDecimal(goods.GetFocusedRowCellValue("Quantity")));
                Assert.Empty(Labels(form).DataSource.Rows);
                Ui.Scan(form, "1001010001");
                Assert.Single(Labels(form).DataSource.Rows);
            }
        }

        [Fact]
        public void BarcodeFileAddsTheGoodLinesAndListsTheOthers()
        {
            using (Form form = Ui.Open())
            {
                Ui.Click(form, "新增");
                Ui.ChooseSupplier(form, "S001");
                // Of the six lines only "1001010001,1" is added; the other five are listed in file
                // order: a zero quantity, a malformed line, an unknown barcode and two negative
                // scans of labels not in the bill.
                Assert.Equal(new[] { "格式错误", "数量为零", "条码不存在", "标签[1001010002]不在本维修退厂单中，不能负扫！", "标签[1002030004]不在本维修退厂单中，不能负扫！" },
                    ReadFile(form, "1001010001,1", "1001020003,0", "bad line", "999,1", "1001010002,-1", "1002030004,-1"));
                Assert.Equal(new[] { "1001010001" }, Labels(form).DataSource.Rows.Cast<DataRow>().Select(r => r["Barcode"]));
                // Reading a file writes a data-collection entry to OperateLog.
                Assert.Equal("数据采集", Ui.Db("SELECT Action FROM OperateLog ORDER BY LogID DESC LIMIT 1").Rows[0][0]);
                // Reading the same label again is refused as a duplicate, and the quantity stays
                // 1.
                Assert.Equal(new[] { "标签[1001010001]已在本维修退厂单中！" }, ReadFile(form, "1001010001,1"));
                Assert.Equal(new object[] { 1 }, Goods(form, "Quantity"));
            }
            // The private static options dictionary of CacheManager is changed in place; the
            // finally block sets UseGoodsLabel back to "1" so later tests run with labels on.
            Dictionary<string, string> options = (Dictionary<string, string>)typeof(CacheManager).GetField("options", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            options["UseGoodsLabel"] = "0";
            try
            {
                using (Form form = Ui.Open())
                {
                    Ui.Click(form, "新增");
                    Ui.ChooseSupplier(form, "S001");
                    Ui.Scan(form, "1001010001");
                    ReadFile(form, "1001010002,1", "999,1");
                    // With labels off, scanning 1001010001 and reading 1001010002 are added up:
                    // two labels give one line of quantity 2, and the unknown barcode adds
                    // nothing.
                    Assert.Equal(new object[] { 2 }, Goods(form, "Quantity"));
                }
            }
            finally
            {
                options["UseGoodsLabel"] = "1";
            }
        }

        [Fact]
        public void ALabelOnAnotherBillIsRefusedInAScanOrAFile()
        {
            using (Form form = Ui.Open())
            {
                Ui.Click(form, "新增");
                Ui.ChooseSupplier(form, "S002");
                Ui.Scan(form, "2001030006");
                // A label already on the stored bill SB202612020001 is refused with the same
                // message by a scan and by a file, and no goods line is added.
                Assert.Equal("标签[2001030006]已在维修退厂单[SB202612020001]中！", Ui.Messages.Last());
                Assert.Equal(new[] { Ui.Messages.Last() }, ReadFile(form, "2001030006,1"));
                Assert.Empty(Goods(form, "Goods_No"));
            }
        }

        [Fact]
        public void LabelsKeepTheirQuantitiesAreExportedAndDeletedOnlyWhileEdited()
        {
            using (Form form = Ui.Open())
            {
                Ui.Click(form, "新增");
                Ui.ChooseSupplier(form, "S001");
                Ui.Scan(form, "1001010001");
                // The second label adds 3, so the goods line holds 4.
                Ui.Scan(form, "1001010002", 3);
                Ui.Click(form, "保存");
                string id = Ui.Get<TextEdit>(form, "txtBackID").Text;
                LabelViewer labels = Labels(form);
                DataGridView grid = Ui.Grid(labels.gridView1);
                // Both passes delete the second label row. The first runs after the save, outside
                // edit mode, so the quantity stays 4; Modify then opens the bill, and the second
                // pass removes the label, leaving 4 - 3 = 1.
                for (int i = 0; i < 2; i++)
                {
                    grid.CurrentCell = grid.Rows[1].Cells[0];
                    Ui.Invoke(grid, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                    Assert.Equal(new object[] { 4 - 3 * i }, Goods(form, "Quantity"));
                    Ui.Click(form, "修改");
                }
                Ui.Click(form, "保存");
                // After saving, only the first label is stored for the bill.
                Assert.Equal(new object[] { "1001010001" }, Ui.Db("SELECT Barcode FROM ScBackFactoryLabel WHERE BackID = '" + id + "'").Rows.Cast<DataRow>().Select(r => r[0]));

                Ui.Click(form, "修改");
                Ui.Scan(form, "1001010002", 3);
                Ui.Click(form, "保存");
                string file = Path.GetTempFileName();
                BusinessCommon.ShowFileDialog = d => { d.FileName = file; return DialogResult.OK; };
                Ui.MenuClick(form, "导出", "标签导出");
                // Label export writes one "barcode,quantity" line per label, and the second label
                // keeps its quantity of 3.
                Assert.Equal(new[] { "1001010001,1", "1001010002,3" }, File.ReadAllLines(file));
            }
        }

        [Fact]
        public void LabelsTabShowsTheFocusedBillsLabels()
        {
            using (Form form = Ui.Open())
            {
                Ui.Query(form, "SB");
                Labels(form);
                Ui.NewBill(form, "S002", "2002010007");
                // After a new bill is saved, focusing the stored bill SB202612010001 in the list
                // makes the label tab show that bill, which has no labels.
                BusinessCommon.SetGirdViewFocusRow(Ui.Get<ReportControl>(form, "reportControl1").GridView, "单号", "SB202612010001");
                Assert.Empty(Labels(form).DataSource.Rows);
            }
        }
    }
}
