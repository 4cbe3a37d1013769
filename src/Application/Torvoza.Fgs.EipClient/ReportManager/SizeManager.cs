using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Torvoza.Eip;

namespace ReportManager
{
    /// <summary>
    /// 报表预览: 按报表文件(标题、表头字段、明细列)排出打印数据, 以打印预览显示
    /// </summary>
    public static class SizeManager
    {
        public static void Preview(string reportName, DataSet ds)
        {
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
                rows.Add(header.Elements("Field").Select(f => f.Attribute("Caption").Value + ": " + Format(main.Rows[0][f.Attribute("Name").Value])).ToArray());
            }
            rows.Add(detail.Elements("Field").Select(f => f.Attribute("Caption").Value).ToArray());
            foreach (DataRow dr in ds.Tables[(string)detail.Attribute("Table")].Rows)
            {
                rows.Add(detail.Elements("Field").Select(f => Format(dr[f.Attribute("Name").Value])).ToArray());
            }
            PrintDocument document = new PrintDocument { DocumentName = (string)report.Attribute("Title") };
            int next = 0;
            document.BeginPrint += (s, e) => next = 0;
            document.PrintPage += (s, e) =>
            {
                using (Font titleFont = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
                using (Font font = new Font(FontFamily.GenericSansSerif, 9))
                {
                    Rectangle area = e.MarginBounds;
                    e.Graphics.DrawString(document.DocumentName, titleFont, Brushes.Black, area.Left + area.Width / 2 - 60, area.Top);
                    float y = area.Top + 40;
                    for (; next < rows.Count && y < area.Bottom; next++, y += font.Height + 6)
                    {
                        float width = (float)area.Width / rows[next].Length;
                        for (int i = 0; i < rows[next].Length; i++)
                        {
                            e.Graphics.DrawString(rows[next][i], font, Brushes.Black, new RectangleF(area.Left + i * width, y, width, font.Height + 4));
                        }
                    }
                    e.HasMorePages = next < rows.Count;
                }
            };
            using (PrintPreviewDialog dialog = new PrintPreviewDialog { Document = document, Width = 800, Height = 600 })
            {
                dialog.ShowDialog();
            }
        }

        static string Format(object value)
        {
            return value is System.DateTime d ? d.ToString("yyyy-MM-dd") : value is decimal m ? m.ToString("0.##") : value.ToString();
        }
    }
}
