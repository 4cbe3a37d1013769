/*
 * Barcode entry for goods, in which GoodsIntegrateInputer wraps one BarcodeScan and moves focus
 * between its boxes. Pressing Enter in the barcode box looks the label up through Generic.LabelSql
 * and, if required, checks its status against ScanLabelStatus. It then writes the entered quantity
 * into the first result row, stores the scan results and raises ScanCompleted. Handlers read
 * Barcode, Row and DtLable, which only a successful scan sets.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Torvoza.Common;
using Torvoza.Core;
using Torvoza.Fgs.Agent;

namespace Torvoza.Eip
{
    /// <summary>
    /// 常量
    /// </summary>
    public static class EipConstant
    {
        /// <summary>
        /// 可维修退厂的标签状态(维修退仓)
        /// </summary>
        public const string GoodsLabelStatus_ScBackStore = "ScBackStore";
    }

    /// <summary>
    /// 货品综合录入: 条码扫描; F2 条码框, F3 数量框
    /// </summary>
    public class GoodsIntegrateInputer : UserControl
    {
        public BarcodeScan barcodeScan1 = new BarcodeScan { Dock = DockStyle.Fill };

        public GoodsIntegrateInputer()
        {
            Controls.Add(barcodeScan1);
        }

        public bool FindFromServerOfLocalNoHave { get; set; }
        public bool UseBoxScan { get; set; }

        public void SetControlStatus(bool edit)
        {
            // Passing false disables both the barcode box and the quantity box.
            barcodeScan1.Enabled = edit;
        }

        public void SwitchInput(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2) barcodeScan1.FocusBox(false);
            else if (e.KeyCode == Keys.F3) barcodeScan1.FocusBox(true);
        }
    }

    /// <summary>
    /// 条码扫描: 回车后按条码取标签, 检查标签状态, 触发扫描完成
    /// </summary>
    public class BarcodeScan : UserControl
    {
        public enum ScanEnum
        {
            SCBACK
        }

        readonly TextBox txtBarcode = new TextBox { Width = 180 };
        /// <summary>
        /// Quantity is limited to -999 through 999 and starts at 1; negative counts are allowed.
        /// </summary>
        readonly NumericUpDown numQuantity = new NumericUpDown { Width = 60, Minimum = -999, Maximum = 999, Value = 1 };

        public BarcodeScan()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { new Label { Text = "条码", AutoSize = true, Margin = new Padding(3, 6, 0, 0) }, txtBarcode,
                new Label { Text = "数量", AutoSize = true, Margin = new Padding(3, 6, 0, 0) }, numQuantity });
            Controls.Add(panel);
            txtBarcode.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                // SuppressKeyPress stops the Enter from being passed on, and SelectAll lets the
                // next scan overwrite the old code.
                e.SuppressKeyPress = true;
                Scan(txtBarcode.Text.Trim());
                txtBarcode.SelectAll();
            };
        }

        public event EventHandler<EventArgs> ScanCompleted;
        public bool OnlyBarcodeScan { get; set; }
        public bool ForceCheckLabelStatus { get; set; }
        public ScanEnum ScanType { get; set; }
        public string ScanLabelStatus { get; set; }
        public bool OnlyLabelScan { get; set; }
        public bool ShowCheckLabelStatusMsg { get; set; } = true;
        public bool IsLabelScan { get; private set; }
        public bool IsByNeatCodeScan { get { return false; } }
        /// <summary>
        /// Read from the box text and truncated, so text that is not a number gives 0 and blocks
        /// scanning.
        /// </summary>
        public int Quantity { get { return (int)ConvertService.ConvertToDecimal(numQuantity.Text); } }
        public string Barcode { get; private set; }

        /// <summary>
        /// 扫描到的标签行(含数量)
        /// </summary>
        public DataRow Row { get; private set; }
        public DataTable DtLable { get; private set; }

        public bool IsLableScanMode()
        {
            return OnlyLabelScan;
        }

        public string GetScanGoodsNo()
        {
            // Needs a completed scan, because Row is null before the first one.
            return ConvertService.ConvertToString(Row["Goods_No"]);
        }

        public decimal GetScanGoodsDpPrice()
        {
            return ConvertService.ConvertToDecimal(Row["DpPrice"]);
        }

        internal void FocusBox(bool quantity)
        {
            if (quantity) numQuantity.Select();
            else txtBarcode.Select();
        }

        void Scan(string barcode)
        {
            // Empty codes and a zero quantity are ignored without a message.
            if (barcode == "" || Quantity == 0) return;
            // LabelSql is joined directly to the WHERE clause, so it must end with whitespace and
            // define the alias l.
            DataTable dt = DbHelper.Query(Generic.LabelSql + "WHERE l.Barcode = @p0", barcode);
            if (dt.Rows.Count == 0)
            {
                BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", "条码[" + barcode + "]不存在！"), "");
                return;
            }
            // With the check on, a status other than ScanLabelStatus (for example EipConstant's
            // ScBackStore value) rejects the scan; the message can be turned off.
            if (ForceCheckLabelStatus && ConvertService.ConvertToString(dt.Rows[0]["Status"]) != ScanLabelStatus)
            {
                if (ShowCheckLabelStatusMsg) BusinessCommon.ShowMessage("标签[" + barcode + "]状态不符，不能扫描！", "");
                return;
            }
            // The read-only flag is cleared so that the entered quantity can be written into the
            // first result row.
            dt.Columns["Quantity"].ReadOnly = false;
            dt.Rows[0]["Quantity"] = Quantity;
            // All results are stored before ScanCompleted fires; a failed scan leaves the previous
            // values in place.
            Barcode = barcode;
            Row = dt.Rows[0];
            DtLable = dt;
            IsLabelScan = true;
            ScanCompleted?.Invoke(this, new CommonCustomerEventArgs());
        }
    }
}
