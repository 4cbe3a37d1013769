/*
 * Writes one bill to a CSV file the user picks. The file starts with the caption and a header line
 * holding the bill number, the date and the supplier, taken from the first main-table row. A
 * column header line follows, then one line per size-detail row in horizontal layout, or one line
 * per non-zero size of each row in vertical layout. BillInfo names the tables and fields inside
 * DsMain. Both public entry points share Export and differ only in the layout flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Torvoza.Core;

namespace Torvoza.Eip.BillExchange
{
    /// <summary>
    /// 导出的单据
    /// </summary>
    public class BillInfo
    {
        public DataSet DsMain { get; set; }
        public string BillDateFieldName { get; set; }
        public string BillIDFieldName { get; set; }
        public string BillID { get; set; }
        public string GoodsDetailIDFieldName { get; set; }
        public string GoodsDetailTableName { get; set; }
        public string MainTableName { get; set; }
        public string SizeDetailTableName { get; set; }
        public string BillCaption { get; set; }
    }

    /// <summary>
    /// 单据导出(CSV): 横向每个尺码一列, 纵向每个尺码一行
    /// </summary>
    public static class ExportHelper
    {
        public static void BillExportVertical(BillInfo bill)
        {
            Export(bill, false);
        }

        public static void BillExportHorz(BillInfo bill)
        {
            Export(bill, true);
        }

        static void Export(BillInfo bill, bool horizontal)
        {
            DataTable main = bill.DsMain.Tables[bill.MainTableName];
            // An empty main table ends the export before any dialog is shown.
            if (main.Rows.Count == 0) return;
            SaveFileDialog dialog = new SaveFileDialog { Filter = "CSV 文件|*.csv", FileName = bill.BillID + ".csv" };
            // Going through BusinessCommon.ShowFileDialog lets the dialog be replaced; any result
            // other than OK writes nothing.
            if (BusinessCommon.ShowFileDialog(dialog) != DialogResult.OK) return;
            DataRow m = main.Rows[0];
            List<string> lines = new List<string>
            {
                bill.BillCaption,
                "单号," + bill.BillID + ",日期," + (m[bill.BillDateFieldName] is DateTime d ? d.ToString("yyyy-MM-dd") : "") + ",供应商," + m["Supply_No"] + "," + Csv(m["Supply_Abv"])
            };
            List<DataRow> goods = bill.DsMain.Tables[bill.GoodsDetailTableName].Select().ToList();
            // Size names are fetched once per distinct size class, not once per goods row.
            Dictionary<string, string[]> sizeNames = goods.Select(g => ConvertService.ConvertToString(g["Size_Class"])).Distinct()
                .ToDictionary(c => c, BusinessCommon.GetSizeNames);
            // The horizontal header is the union of every class's size names in first-seen order;
            // e.g. classes {S,M,L} and {M,XL} give S,M,L,XL.
            List<string> columns = sizeNames.Values.SelectMany(n => n).Distinct().ToList();
            lines.Add("货号,货品名称,颜色编号,颜色,内长," + (horizontal ? string.Join(",", columns) : "尺码") + ",数量,单价");
            foreach (DataRow g in goods)
            {
                string[] names = sizeNames[ConvertService.ConvertToString(g["Size_Class"])];
                // Only size rows whose goods-detail id equals this goods row's id are written
                // under it.
                foreach (DataRow s in bill.DsMain.Tables[bill.SizeDetailTableName].Select(bill.GoodsDetailIDFieldName + " = '" + g[bill.GoodsDetailIDFieldName] + "'"))
                {
                    string line = g["Goods_No"] + "," + Csv(g["Goods_Name"]) + "," + s["ColorID"] + "," + Csv(s["Color"]) + "," + s["Long"] + ",";
                    if (horizontal)
                    {
                        // For each header column, that name's position in this row's own class
                        // picks field S(i+1), and names absent from the class leave an empty cell;
                        // e.g. with class names {M,XL} the column XL has index 1 and reads S2.
                        lines.Add(line + string.Join(",", columns.Select(c => Array.IndexOf(names, c) is int i && i >= 0 ? ConvertService.ConvertToString(s["S" + (i + 1)]) : ""))
                            + "," + s["Quantity"] + "," + g["UnitPrice"]);
                        continue;
                    }
                    for (int i = 0; i < names.Length; i++)
                    {
                        // Vertical layout skips sizes whose value converts to zero, so a size row
                        // with all zeros adds no lines.
                        if (ConvertService.ConvertToDecimal(s["S" + (i + 1)]) != 0) lines.Add(line + names[i] + "," + s["S" + (i + 1)] + "," + g["UnitPrice"]);
                    }
                }
            }
            File.WriteAllLines(dialog.FileName, lines, Encoding.UTF8);
        }

        /// <summary>
        /// 含逗号、引号或换行的字段加引号
        /// </summary>
        static string Csv(object value)
        {
            string text = value.ToString();
            // Text containing a comma, quote, CR or LF is wrapped in quotes with inner quotes
            // doubled; e.g. a"b becomes "a""b".
            return text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}
