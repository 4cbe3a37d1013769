/*
 * Drives the repair return-to-factory bill form end to end through the Ui helper. Each test opens
 * the form, clicks toolbar buttons by caption, types into grid cells and reads the prompts the
 * form raised from Ui.Messages, the newest last. Stored results are checked with raw SQL through
 * Ui.Db. The bills SB202612010001 and SB202612020001, supplier S001 and the labels used here come
 * from the test database.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Common;
using Torvoza.Controls;
using Torvoza.Eip;
using Torvoza.Report.Core;
using Xunit;

namespace Torvoza.Fgs.EipClient.Tests
{
    public class BillEntryTests
    {
        [Fact]
        public void NewBillTakesGoodsOfItsSupplierOnly()
        {
            using (Form form = Ui.Open())
            {
                Ui.Click(form, "新增");
                GridView goods = Ui.Get<GridView>(form, "gvGoodsDetail");
                // A new bill shows a placeholder text in place of an ID, dates itself today and
                // starts with one empty goods row to type into.
                Assert.Equal("新增状态", Ui.Get<TextEdit>(form, "txtBackID").Text);
                Assert.Equal(DateTime.Today, Ui.Get<DateEdit>(form, "deBack_Date").DateTime);
                Assert.Equal(1, goods.RowCount);

                Ui.Type(goods, "Goods_No", "G1001");
                // A goods number typed before a supplier is chosen is refused, and the cell is
                // cleared back to "" rather than kept.
                Assert.Equal("请输入店铺！", Ui.Messages.Last());
                Assert.Equal("", goods.GetFocusedRowCellValue("Goods_No"));

                Ui.ChooseSupplier(form, "S001");
                Ui.Type(goods, "Goods_No", "G2001");
                // Once S001 is chosen, goods of another supplier and unknown goods numbers are
                // both refused with their own message, and each time the cell is cleared.
                Assert.Equal("货品[G2001]不属于供应商[S001]！", Ui.Messages.Last());
                Ui.Type(goods, "Goods_No", "NOPE");
                Assert.Equal("货号[NOPE]不存在！", Ui.Messages.Last());
                Assert.Equal("", goods.GetFocusedRowCellValue("Goods_No"));

                Ui.Type(goods, "Goods_No", "G1001");
                // A goods number of the supplier fills name, size class and the retail price
                // DpPrice from the goods record.
                Assert.Equal("男式衬衫", goods.GetFocusedRowCellValue("Goods_Name"));
                Assert.Equal("A", goods.GetFocusedRowCellValue("Size_Class"));
                Assert.Equal(199m, goods.GetFocusedRowCellValue("DpPrice"));
                Ui.Type(goods, "UnitPrice", "12.345");
                // UnitPrice keeps two decimals: 12.345 is stored as 12.35.
                Assert.Equal(12.35m, goods.GetFocusedRowCellValue("UnitPrice"));

                bool readOnly = false;
                // The handler is set before the double-click that opens the size dialog. It
                // records whether the dialog came up in View mode and cancels it, so the test goes
                // on.
                Ui.OnDialog<SizeDetailForm>(d => { readOnly = d.ViewState == EditStatus.View; d.DialogResult = DialogResult.Cancel; });
                Ui.DoubleClick(goods, "Quantity");
                Assert.True(readOnly);
            }
        }

        [Fact]
        public void SaveStoresTheBillUnderANewIdAndListsIt()
        {
            using (Form form = Ui.Open())
            {
                Ui.Query(form, "NO-SUCH-BILL");
                // The three labels all end up on one G1001 line: quantity 3 at 75.50, and the size
                // detail rows under it also sum to 3.
                string id = Ui.NewBill(form, "S001", "1001010001", "1001010002", "1001020003");
                // New IDs are "SB" followed by today's date as yyyyMMdd.
                Assert.StartsWith("SB" + DateTime.Today.ToString("yyyyMMdd"), id);
                DataTable goods = Ui.Db("SELECT Goods_No, Quantity, UnitPrice FROM ScBackFactoryGoods WHERE BackID = '" + id + "'");
                Assert.Equal(new object[] { "G1001", 3, 75.50m }, goods.Rows[0].ItemArray);
                Assert.Equal(3m, Ui.Db("SELECT SUM(d.Quantity) FROM ScBackFactoryDetail d JOIN ScBackFactoryGoods g ON g.BackGoodsID = d.BackGoodsID WHERE BackID = '" + id + "'").Rows[0][0]);
                // After saving, the list report focuses the new bill, Save is disabled again and
                // exactly one save entry is written to OperateLog.
                Assert.Equal(id, Ui.Get<ReportControl>(form, "reportControl1").GridView.GetFocusedRowCellValue("单号"));
                Assert.False(Ui.Button(form, "保存").Enabled);
                Assert.Single(Ui.Db("SELECT * FROM OperateLog WHERE Action = '保存' AND BillID = '" + id + "'").Rows);
            }
        }

        [Fact]
        public void SaveIsRefusedWithoutSupplierLinesOrAValidDate()
        {
            using (Form form = Ui.Open())
            {
                // The checks run in a fixed order, each one blocking the next: supplier, date not
                // after today, date not before the closing date, then at least one detail line.
                Ui.Click(form, "新增");
                Ui.Click(form, "保存");
                Assert.Equal("店铺编号为空，不允许保存。", Ui.Messages.Last());
                Ui.ChooseSupplier(form, "S001");
                Ui.Get<DateEdit>(form, "deBack_Date").Text = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
                Ui.Click(form, "保存");
                Assert.Equal("单据日期不能大于当前日期！", Ui.Messages.Last());
                Ui.Get<DateEdit>(form, "deBack_Date").Text = "2025-12-31";
                Ui.Click(form, "保存");
                // 2025-12-31 is refused and 2026-01-01 passes the date checks, so the closing date
                // in the test data lies between them.
                Assert.Equal("单据日期不能小于结存日期", Ui.Messages.Last());
                Ui.Get<DateEdit>(form, "deBack_Date").Text = "2026-01-01";
                Ui.Click(form, "保存");
                Assert.Equal("请输入明细资料", Ui.Messages.Last());
                // A refused save leaves the bill in edit mode with Save still enabled.
                Assert.True(Ui.Button(form, "保存").Enabled);
            }
        }

        [Fact]
        public void ModifyIsRefusedForAPostedBillAndCancelRestoresTheBill()
        {
            using (Form form = Ui.Open())
            {
                // SB202612020001 is posted in the test data, so Modify is refused and the form
                // stays out of edit mode.
                Ui.Query(form, "SB202612020001");
                Ui.Click(form, "修改");
                Assert.Equal("单据已审核，不允许操作！", Ui.Messages.Last());
                Assert.False(Ui.Button(form, "保存").Enabled);

                string id = Ui.NewBill(form, "S001", "1001010001");
                Ui.Click(form, "修改");
                Ui.Get<TextEdit>(form, "txtManual_ID").Text = "M-修改";
                Ui.Click(form, "保存");
                Assert.Equal("M-修改", Ui.Db("SELECT Manual_ID FROM ScBackFactory WHERE BackID = '" + id + "'").Rows[0][0]);

                Ui.Click(form, "修改");
                Ui.Get<MemoEdit>(form, "txtRemark").Text = "作废";
                // Cancel after an unsaved change asks for confirmation, restores the remark to its
                // saved empty value and leaves the bill viewable, with Modify enabled.
                Ui.Click(form, "撤消");
                Assert.Equal("数据未保存，是否撤消？", Ui.Messages.Last());
                Assert.Equal("", Ui.Get<MemoEdit>(form, "txtRemark").Text);
                Assert.True(Ui.Button(form, "修改").Enabled);
            }
        }
    }
}
