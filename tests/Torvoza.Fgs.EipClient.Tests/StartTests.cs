/*
 * Two UI tests open the bill form through Ui and check it against the test database: which toolbar
 * buttons are enabled on start, that the supplier selector fills after loading finishes, and that
 * a query by bill number fills the list and loads the focused bill's header and detail grids,
 * while an unknown number empties the list.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Controls;
using Torvoza.Report.Core;
using Xunit;

namespace Torvoza.Fgs.EipClient.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsToolbarTabsAndLoadsSuppliers()
        {
            using (Form form = Ui.Open())
            {
                // The Where keeps every caption whose button is enabled, so the assertion fails
                // and names any extra button that is enabled besides the first one.
                Assert.Equal(new[] { "新增" }, new[] { "新增", "修改", "删除", "保存", "撤消", "审核", "打印", "导出", "记账", "条码" }.Where(c => Ui.Button(form, c).Enabled));
                SelectControl supplier = Ui.Get<SelectControl>(form, "bteSupply_No");
                // The supplier data arrives after the form is shown, so this pumps up to 100 times
                // (about 150 ms each, roughly 15 s in all) until the data source is set.
                for (int i = 0; i < 100 && supplier.DataSource == null; i++) Ui.Pump();
                Assert.Equal(new[] { "S001", "S002" }, ((DataTable)supplier.DataSource).Rows.Cast<DataRow>().Select(r => r["Supply_No"]));
            }
        }

        [Fact]
        public void QueryListsBillsAndFocusShowsTheBill()
        {
            using (Form form = Ui.Open())
            {
                Ui.Query(form, "SB202612010001");
                DataTable list = Ui.Get<ReportControl>(form, "reportControl1").DataSource;
                // Column names and their order are both asserted, so any change to the list
                // query's columns breaks this test.
                Assert.Equal(new[] { "Select", "单号", "手工单号", "供应商编号", "日期", "单据状态#审核" }, list.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Single(list.Rows);
                // The single result row is focused, which loads that bill into the header fields
                // and both detail grids checked below.
                Assert.Equal("SB202612010001", Ui.Get<TextEdit>(form, "txtBackID").Text);
                Assert.Equal("S001", Ui.Get<SelectControl>(form, "bteSupply_No").Value);
                Assert.Equal("G1001", Ui.Get<GridView>(form, "gvGoodsDetail").GetFocusedRowCellValue("Goods_No"));
                Assert.Equal(2, Ui.Get<GridView>(form, "gvSizeDetail").RowCount);

                Ui.Query(form, "NO-SUCH-BILL");
                Assert.Empty(Ui.Get<ReportControl>(form, "reportControl1").DataSource.Rows);
                // With no bill in the list, the buttons that act on a bill stay disabled.
                Assert.False(Ui.Button(form, "修改").Enabled || Ui.Button(form, "打印").Enabled);
            }
        }
    }
}
