/*
 * Builds and shows a print preview from a report XML file and a DataSet. Header fields come from
 * the first row of the header table and are set out three to a line. A caption row follows, then
 * one line per detail row. These text rows are drawn onto fixed-size bitmap pages, and each page
 * is shown in a scrolling panel inside a modal form that is disposed when closed.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Torvoza.Eip;

namespace ReportManager
{
    /// <summary>
    /// 报表预览: 按报表文件(标题、表头字段、明细列)把打印数据排成页, 在预览窗体中显示
    /// </summary>
    public static class SizeManager
    {
        public static void Preview(string reportName, DataSet ds)
        {
            // Backslashes in the report path become the platform's directory separator, so the
            // same report name resolves on either kind of system.
            string file = reportName.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(file))
            {
                BusinessCommon.ShowMessage("报表文件[" + file + "]不存在！", "");
                return;
            }
            XElement report = XElement.Load(file);
            XElement header = report.Element("Header");
            XElement detail = report.Element("Detail");
            DataTable main = ds.Tables[(string)header.Attribute("Table")];
            List<string[]> rows = new List<string[]>();
            if (main.Rows.Count > 0)
            {
                // Each header field becomes "Caption: value" taken from the first row only; the
                // next line groups them three per row, so seven fields give rows of 3, 3 and 1.
                string[] fields = header.Elements("Field").Select(f => f.Attribute("Caption").Value + ": " + Format(main.Rows[0][f.Attribute("Name").Value])).ToArray();
                for (int i = 0; i < fields.Length; i += 3) rows.Add(fields.Skip(i).Take(3).ToArray());
            }
            rows.Add(detail.Elements("Field").Select(f => f.Attribute("Caption").Value).ToArray());
            foreach (DataRow dr in ds.Tables[(string)detail.Attribute("Table")].Rows)
            {
                rows.Add(detail.Elements("Field").Select(f => Format(dr[f.Attribute("Name").Value])).ToArray());
            }
            string title = (string)report.Attribute("Title");
            using (Form preview = new Form { Text = title + " - 打印预览", Size = new Size(860, 700), StartPosition = FormStartPosition.CenterScreen })
            {
                FlowLayoutPanel pages = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Gray };
                // The next == 0 test guarantees a first page; each pass fills one page, and the
                // loop ends once every row has been drawn.
                for (int next = 0; next == 0 || next < rows.Count;)
                {
                    Bitmap page = new Bitmap(794, 1123);
                    using (Graphics g = Graphics.FromImage(page))
                    using (Font titleFont = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
                    using (Font font = new Font(FontFamily.GenericSansSerif, 9))
                    {
                        g.Clear(Color.White);
                        g.DrawString(title, titleFont, Brushes.Black, 340, 60);
                        // Rows start at y 110 and move down by the font height plus 6 until y
                        // reaches 1060, so a row that does not fit starts the next page.
                        for (float y = 110; next < rows.Count && y < 1060; next++, y += font.Height + 6)
                        {
                            // The 700 pixels are split equally among the row's cells, so a
                            // three-cell header row gives about 233 per cell while detail rows
                            // give 700 divided by their field count.
                            float width = 700f / rows[next].Length;
                            for (int i = 0; i < rows[next].Length; i++)
                            {
                                g.DrawString(rows[next][i], font, Brushes.Black, new RectangleF(47 + i * width, y, width, font.Height + 4));
                            }
                        }
                    }
                    pages.Controls.Add(new PictureBox { Image = page, Size = page.Size, Margin = new Padding(10) });
                }
                preview.Controls.Add(pages);
                preview.ShowDialog();
            }
        }

        /// <summary>
        /// Dates print as yyyy-MM-dd and decimals with at most two places (12.50 gives 12.5);
        /// DBNull prints as empty text.
        /// </summary>
        static string Format(object value)
        {
            return value is System.DateTime d ? d.ToString("yyyy-MM-dd") : value is decimal m ? m.ToString("0.##") : value.ToString();
        }
    }
}
