using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Torvoza.Eip;
using Xunit;

namespace Torvoza.Fgs.EipClient.Tests
{
    public class ScanTests
    {
        static LabelViewer Labels(Form form)
        {
            XtraTabControl tabs = Ui.Get<XtraTabControl>(form, "xtraTabControl2");
            tabs.SelectedTabPageIndex = tabs.TabPages.Count - 1;
            return Ui.Get<LabelViewer>(form, "labelViewer1");
        }

        [Fact]
        public void J9_ScanAddsAndNegativeScanRemovesALabelOfTheSupplier()
        {
            using (Form form = Ui.Open())
            {
                Ui.Click(form, "新增");
                Ui.Scan(form, "1001010001");
                Assert.Equal("请选择供应商！", Ui.Messages.Last());
                Ui.ChooseSupplier(form, "S001");
                foreach (string[] refused in new[] { new[] { "999", "条码[999]不存在！" }, new[] { "1002030005", "标签[1002030005]状态不符，不能扫描！" },
                    new[] { "2001030006", "货品[G2001]不属于供应商[S001]！" } })
                {
                    Ui.Scan(form, refused[0]);
                    Assert.Equal(refused[1], Ui.Messages.Last());
                }
                Ui.Scan(form, "1001010001");
                Ui.Scan(form, "1001010001");
                Assert.Equal("标签[1001010001]已在本维修退厂单中！", Ui.Messages.Last());
                Ui.Scan(form, "1001010002", -1);
                Assert.Equal("标签[1001010002]不在本维修退厂单中，不能负扫！", Ui.Messages.Last());
                GridView goods = Ui.Get<GridView>(form, "gvGoodsDetail");
                Assert.Equal("G1001", goods.GetFocusedRowCellValue("Goods_No"));
                Assert.Equal(new[] { 1m, 199m, 75.50m }, new[] { "Quantity", "DpPrice", "UnitPrice" }.Select(f => System.Convert.ToDecimal(goods.GetFocusedRowCellValue(f))));
                Assert.Equal(1, Ui.Get<GridView>(form, "gvSizeDetail").GetFocusedRowCellValue("S2"));
                Assert.Single(Labels(form).DataSource.Rows);

                Ui.Scan(form, "1001010001", -1);
                Assert.Equal(0m, System.Convert.ToDecimal(goods.GetFocusedRowCellValue("Quantity")));
                Assert.Empty(Labels(form).DataSource.Rows);
            }
        }

        [Fact]
        public void J10_BarcodeFileAddsLinesAndListsTheBadOnes()
        {
            using (Form form = Ui.Open())
            {
                string file = Path.GetTempFileName();
                File.WriteAllLines(file, new[] { "1001010001,1", "1001020003,1", "bad line", "999,1" });
                Torvoza.Eip.BusinessCommon.ShowFileDialog = d => { d.FileName = file; return DialogResult.OK; };
                Ui.Click(form, "新增");
                Ui.ChooseSupplier(form, "S001");
                DataTable errors = null;
                Ui.OnDialog<GridViewerForm>(d => { errors = (DataTable)((DataGridView)d.Controls[0]).DataSource; d.DialogResult = DialogResult.OK; });
                Ui.Click(form, "条码");
                Assert.Equal(new[] { "格式错误", "条码不存在" }, errors.Rows.Cast<DataRow>().Select(r => r["Message"]));
                Assert.Equal(2m, System.Convert.ToDecimal(((DataTable)Ui.Get<GridView>(form, "gvGoodsDetail").GridControl.DataSource).Select("Goods_No = 'G1001'")[0]["Quantity"]));

                File.WriteAllLines(file, new[] { "1002030004,1" });
                Ui.Click(form, "条码");
                Assert.Equal(new[] { "1002030004" }, Labels(form).DataSource.Rows.Cast<DataRow>().Select(r => r["Barcode"]));
            }
        }

        [Fact]
        public void J11_LabelsAreSavedWithTheBillDeletedAndExported()
        {
            using (Form form = Ui.Open())
            {
                string id = Ui.NewBill(form, "S001", "1001010001", "1001010002");
                Assert.Equal(2, Labels(form).DataSource.Rows.Count);
                Ui.Click(form, "修改");
                LabelViewer labels = Labels(form);
                Ui.Grid(labels.gridView1).CurrentCell = Ui.Grid(labels.gridView1).Rows[0].Cells[0];
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(Ui.Grid(labels.gridView1), new object[] { new KeyEventArgs(Keys.Delete) });
                Assert.Equal(1m, System.Convert.ToDecimal(Ui.Get<GridView>(form, "gvGoodsDetail").GetFocusedRowCellValue("Quantity")));
                Ui.Click(form, "保存");
                Assert.Equal(new object[] { "1001010002" }, Ui.Db("SELECT Barcode FROM ScBackFactoryLabel WHERE BackID = '" + id + "'").Rows.Cast<DataRow>().Select(r => r[0]));

                string file = Path.GetTempFileName();
                Torvoza.Eip.BusinessCommon.ShowFileDialog = d => { d.FileName = file; return DialogResult.OK; };
                Ui.MenuClick(form, "导出", "标签导出");
                Assert.Equal(new[] { "1001010002,1" }, File.ReadAllLines(file));
            }
        }
    }
}
