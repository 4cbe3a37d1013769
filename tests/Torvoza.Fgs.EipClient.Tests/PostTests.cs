/*
 * Tests deleting, posting and charging bills, one at a time or ticked in the list, and the rights
 * they need. Bills are saved through Ui.NewBill, and their stored fields are read back through
 * Field. Batch saves two fresh bills, ticks them in the list together with any extra IDs and
 * clicks the batch action. SB202612020001 is a posted bill of the test data. On charging, a
 * ChargeMessageBoxForm answered Yes only opens the prices for change, while No charges the bill.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Common;
using Torvoza.Eip;
using Torvoza.Report.Core;
using Xunit;

namespace Torvoza.Fgs.EipClient.Tests
{
    public class PostTests
    {
        /// <summary>
        /// Returns null when no bill has this ID, so a null BackID shows the bill was deleted,
        /// while a non-null value of any other field shows it still exists.
        /// </summary>
        static object Field(string id, string field)
        {
            DataTable dt = Ui.Db("SELECT " + field + " FROM ScBackFactory WHERE BackID = '" + id + "'");
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0];
        }

        /// <summary>
        /// Saves two bills, lists all bills, ticks the two and the given ones and clicks the button; returns the two.
        /// </summary>
        static string[] Batch(Form form, string caption, params string[] ticked)
        {
            string[] ids = { Ui.NewBill(form, "S001", "1001010001"), Ui.NewBill(form, "S001", "1001010002") };
            Ui.Get<DevExpress.XtraTab.XtraTabControl>(form, "xtraTabControl1").SelectedTabPageIndex = 0;
            Ui.Query(form, "SB");
            foreach (DataRow dr in Ui.Get<ReportControl>(form, "reportControl1").DataSource.Rows)
            {
                // Every listed row is set, so rows ticked earlier are unticked unless they are
                // among the new or given IDs.
                dr["Select"] = ids.Concat(ticked).Contains((string)dr["单号"]);
            }
            Ui.Click(form, caption);
            return ids;
        }

        [Fact]
        public void DeleteOneBillOrTheTickedOnesButNoPostedBill()
        {
            using (Form form = Ui.Open())
            {
                string id = Ui.NewBill(form, "S001", "1001010001");
                Ui.Click(form, "删除");
                Assert.Contains("请确认是否删除？", Ui.Messages);
                Assert.Null(Field(id, "BackID"));
                Assert.Empty(Ui.Db("SELECT * FROM ScBackFactoryGoods WHERE BackID = '" + id + "'").Rows);

                // The posted bill is ticked too but survives, while both new bills are deleted;
                // the confirmation and then the success message are the last two prompts.
                string[] ids = Batch(form, "删除", "SB202612020001");
                Assert.Equal(new[] { "请确认是否批量删除？", "批量删除成功!" }, Ui.Messages.Skip(Ui.Messages.Count - 2));
                Assert.Null(Field(ids[0], "BackID"));
                Assert.Null(Field(ids[1], "BackID"));
                Assert.NotNull(Field("SB202612020001", "BackID"));
            }
        }

        [Fact]
        public void PostOneBillOrTheTickedOnes()
        {
            using (Form form = Ui.Open())
            {
                string id = Ui.NewBill(form, "S001", "1001020003");
                Ui.Click(form, "审核");
                Assert.Equal("是否确认审核？", Ui.Messages.Last());
                // Posting writes Posted to the database and ticks chkPosted on the form.
                Assert.Equal(true, Field(id, "Posted"));
                Assert.True(Ui.Get<CheckEdit>(form, "chkPosted").Checked);

                string[] ids = Batch(form, "审核");
                Assert.Equal("批量审核成功!", Ui.Messages.Last());
                Assert.Equal(true, Field(ids[0], "Posted"));
                Assert.Equal(true, Field(ids[1], "Posted"));
            }
        }

        [Fact]
        public void ChargeOrChangeOnlyThePricesOfAPostedBill()
        {
            using (Form form = Ui.Open())
            {
                string id = Ui.NewBill(form, "S001", "1001010001");
                Ui.Click(form, "审核");
                // Answering Yes leaves the bill uncharged and opens only its prices for change.
                Ui.OnDialog<ChargeMessageBoxForm>(d => d.DialogResult = DialogResult.Yes);
                Ui.Click(form, "记账");
                // Of the seven toolbar buttons, only Save and Cancel remain enabled.
                Assert.Equal(new[] { "保存", "撤消" }, new[] { "新增", "修改", "删除", "保存", "撤消", "审核", "条码" }.Where(c => Ui.Button(form, c).Enabled));
                GridView goods = Ui.Get<GridView>(form, "gvGoodsDetail");
                Assert.Equal(new[] { "UnitPrice" }, goods.Columns.Where(c => c.OptionsColumn.AllowEdit).Select(c => c.FieldName));
                // The four ReadOnly flags are manual ID, remark, supplier and date, and the fifth
                // value is whether the barcode scanner is enabled: only the date stays editable
                // and scanning is off.
                Assert.Equal(new[] { true, true, true, false, false }, new[] { "txtManual_ID", "txtRemark", "bteSupply_No", "deBack_Date" }
                    .Select(n => Ui.Get<BaseEdit>(form, n).Properties.ReadOnly).Concat(new[] { Ui.Get<GoodsIntegrateInputer>(form, "goodsIntegrateInputer1").barcodeScan1.Enabled }));
                Ui.Type(goods, "UnitPrice", "66.6");
                Ui.Click(form, "保存");
                Assert.Equal(66.6m, Ui.Db("SELECT UnitPrice FROM ScBackFactoryGoods WHERE BackID = '" + id + "'").Rows[0][0]);
                // Saving the new price also stores the operator of the change in JzOperator.
                Assert.Equal("001", Field(id, "JzOperator"));

                // Answering No charges the bill, and a charged bill can no longer be modified.
                Ui.OnDialog<ChargeMessageBoxForm>(d => d.DialogResult = DialogResult.No);
                Ui.Click(form, "记账");
                Assert.Equal(true, Field(id, "JiZhang"));
                Ui.Click(form, "修改");
                Assert.Equal("单据已记账，不允许修改！", Ui.Messages.Last());
            }
        }

        [Fact]
        public void AChargedBillIsNotChargedAgainNorPostedOrDeletedInABatch()
        {
            using (Form form = Ui.Open())
            {
                string id = Ui.NewBill(form, "S001", "1001020003");
                // A bill can be charged without being posted; afterwards Charge is disabled for
                // it.
                Ui.OnDialog<ChargeMessageBoxForm>(d => d.DialogResult = DialogResult.No);
                Ui.Click(form, "记账");
                Assert.False(Ui.Button(form, "记账").Enabled);
                // Ticked in a batch delete and a batch post, the charged bill is neither deleted
                // nor posted: Field returns false, not null.
                Batch(form, "删除", id);
                Batch(form, "审核", id);
                Assert.Equal(false, Field(id, "Posted"));
            }
        }

        [Fact]
        public void GoodsGridRulesEndWithTheChargeModifyOrScanThatSetThem()
        {
            using (Form form = Ui.Open())
            {
                Ui.NewBill(form, "S001", "1001010001");
                Ui.OnDialog<ChargeMessageBoxForm>(d => d.DialogResult = DialogResult.Yes);
                Ui.Click(form, "记账");
                Ui.Click(form, "撤消");
                Ui.Click(form, "修改");
                GridView goods = Ui.Get<GridView>(form, "gvGoodsDetail");
                // After the price-only mode is cancelled, Modify opens the usual editable columns
                // again: price, repair days and explanation.
                Assert.Equal(new[] { "UnitPrice", "RepairDays", "Explain" }, goods.Columns.Where(c => c.OptionsColumn.AllowEdit).Select(c => c.FieldName));
                Ui.Click(form, "撤消");
                Ui.Click(form, "新增");
                Ui.ChooseSupplier(form, "S001");
                Ui.Type(goods, "Goods_No", "G1001");
                // A new bill accepts goods numbers again, so the price-only rules did not carry
                // over.
                Assert.Equal("G1001", goods.GetFocusedRowCellValue("Goods_No"));
            }
        }

        [Fact]
        public void ChargeAndDeleteNeedTheUsersRights()
        {
            // User 002 lacks the charge and delete rights; the form is built and shown directly,
            // and the pump lets it finish loading before the buttons are read.
            GlobalObject.UserID = "002";
            FormScBackfactory form = new FormScBackfactory();
            form.Show();
            Ui.Pump();
            Assert.False(Ui.Button(form, "记账").Enabled);
            Assert.False(Ui.Button(form, "删除").Enabled);
            Assert.True(Ui.Button(form, "新增").Enabled);
            form.Dispose();
        }
    }
}
