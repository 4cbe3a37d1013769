/*
 * Three dialogs built in code. One is a size-detail grid that lays out one goods row's size rows
 * by color and length. One is a booking prompt offering change price, book or cancel, shown only
 * to users with the given right. One is a print manager listing the module's report templates
 * beside the tables and columns of the print data.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torvoza.Common;
using Torvoza.Core;
using Torvoza.Fgs.Agent;

namespace Torvoza.Eip
{
    /// <summary>
    /// 尺码明细窗体: 每个颜色/内长一行, 每个尺码一列; 只显示, 不写回单据
    /// </summary>
    public class SizeDetailForm : Form
    {
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        /// <summary>
        /// Local table shown in the grid; edits stay here and are not copied back.
        /// </summary>
        readonly DataTable edit = new DataTable();
        readonly string[] sizeNames;

        public SizeDetailForm(DataRow goodsRow, DataTable sizes, string goodsDetailId)
        {
            Text = "尺码明细 - " + goodsRow["Goods_No"];
            Size = new Size(560, 300);
            StartPosition = FormStartPosition.CenterParent;
            sizeNames = BusinessCommon.GetSizeNames(ConvertService.ConvertToString(goodsRow["Size_Class"]));
            edit.Columns.Add("ColorID");
            edit.Columns.Add("Color");
            edit.Columns.Add("Long");
            // One int column per size of the goods' class, S1 to Sn, matching the numbering of the
            // bill's size table.
            for (int i = 1; i <= sizeNames.Length; i++) edit.Columns.Add("S" + i, typeof(int));
            foreach (DataRow dr in DbHelper.Query("SELECT gc.ColorID, c.Color, gc.`Long` FROM GoodsColor gc LEFT JOIN Color c ON c.ColorID = gc.ColorID "
                + "WHERE gc.Goods_No = @p0 ORDER BY gc.ColorID, gc.`Long`", goodsRow["Goods_No"]).Rows)
            {
                // Each query row has three values, which fill ColorID, Color and Long in order.
                edit.Rows.Add(dr.ItemArray);
            }
            foreach (DataRow size in sizes.Select(goodsDetailId + " = '" + goodsRow[goodsDetailId] + "'"))
            {
                // Bill size rows are matched to those rows by ColorID and Long; combinations not
                // defined for the goods are appended.
                DataRow dr = edit.Select("ColorID = '" + size["ColorID"] + "' AND [Long] = '" + size["Long"] + "'").FirstOrDefault()
                    ?? edit.Rows.Add(size["ColorID"], size["Color"], size["Long"]);
                // Only the first n size columns are copied, n being this class's size count.
                for (int i = 1; i <= sizeNames.Length; i++) dr["S" + i] = size["S" + i];
            }
            grid.DataSource = edit;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(new Button { Text = "取消", DialogResult = DialogResult.Cancel });
            Controls.Add(grid);
            Controls.Add(buttons);
        }

        /// <summary>
        /// 浏览状态时只读
        /// </summary>
        public EditStatus ViewState { get; set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // ViewState is read here, after the caller's initializer has set it. Size columns are
            // found by names starting with S; every other column is read-only, and size columns
            // are read-only too in view state. Column S2 is headed by sizeNames[1].
            foreach (DataGridViewColumn column in grid.Columns)
            {
                bool size = column.Name.StartsWith("S");
                column.ReadOnly = !size || ViewState == EditStatus.View;
                if (size) column.HeaderText = sizeNames[int.Parse(column.Name.Substring(1)) - 1];
            }
            grid.Columns["ColorID"].HeaderText = "颜色编号";
            grid.Columns["Color"].HeaderText = "颜色";
            grid.Columns["Long"].HeaderText = "内长";
        }
    }

    /// <summary>
    /// 记账对话框: 修改价格(Yes)、记账(No)、取消
    /// </summary>
    public class ChargeMessageBoxForm : Form
    {
        /// <summary>
        /// Private, so callers must go through Show and its right check.
        /// </summary>
        ChargeMessageBoxForm(string caption, string text)
        {
            Text = caption;
            Size = new Size(380, 160);
            StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            // Buttons flow right to left, so on screen they read change price, book, cancel;
            // Escape maps to cancel.
            buttons.Controls.Add(cancel);
            CancelButton = cancel;
            buttons.Controls.Add(new Button { Text = "记账", DialogResult = DialogResult.No });
            buttons.Controls.Add(new Button { Text = "修改价格", DialogResult = DialogResult.Yes });
            Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(10) });
            Controls.Add(buttons);
        }

        /// <summary>
        /// 无记账权限时不显示, 返回取消
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string caption, string text, string rightCode)
        {
            // Without the right the dialog is not shown, and Cancel is returned as if it had been
            // dismissed.
            if (!AccessRightManager.IsHaveRight(rightCode)) return DialogResult.Cancel;
            using (ChargeMessageBoxForm form = new ChargeMessageBoxForm(caption, text))
            {
                return form.ShowDialog(owner);
            }
        }
    }

    /// <summary>
    /// 打印管理: 模块的报表文件与打印数据的表和字段
    /// </summary>
    public static class PrintManager
    {
        public static void ShowBillPrintManageForm(string moduleId, DataSet ds)
        {
            using (Form form = new Form { Text = "打印管理", Size = new Size(520, 360), StartPosition = FormStartPosition.CenterParent })
            {
                ListBox reports = new ListBox { Dock = DockStyle.Left, Width = 200 };
                string folder = BusinessCommon.ReportSchemaPath;
                // The same file pattern as the print menu, listed here by file name with
                // extension.
                if (Directory.Exists(folder)) reports.Items.AddRange(Directory.GetFiles(folder, moduleId + "*.repx").Select(Path.GetFileName).ToArray());
                TreeView fields = new TreeView { Dock = DockStyle.Fill };
                foreach (DataTable dt in ds.Tables)
                {
                    // One node per table, with a child node per column.
                    fields.Nodes.Add(dt.TableName).Nodes.AddRange(dt.Columns.Cast<DataColumn>().Select(c => new TreeNode(c.ColumnName)).ToArray());
                }
                form.Controls.Add(fields);
                form.Controls.Add(reports);
                form.ShowDialog();
            }
        }
    }
}
