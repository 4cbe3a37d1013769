/*
 * Base form for bill screens: a tab control with a list page and a detail page, plus top and
 * bottom bars and menus that subclasses and managers such as ToolbarManager fill in. Subclasses
 * override FindReportModuleID to name the list query that BillListController runs.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Torvoza.Common;

namespace Torvoza.Eip
{
    /// <summary>
    /// 单据窗体基类: 工具栏、状态栏、列表页与单据页
    /// </summary>
    public class FormBillNormalEx : XtraForm
    {
        protected XtraTabControl xtraTabControl1 = new XtraTabControl { Dock = DockStyle.Fill };
        protected XtraTabPage xtraTabPage1 = new XtraTabPage { Text = "单据列表" };
        protected XtraTabPage xtraTabPage2 = new XtraTabPage { Text = "单据明细" };
        protected ImageList imageList1 = new ImageList();
        protected PopupMenu popupMenu1 = new PopupMenu();
        protected PopupMenu popupMenuContext = new PopupMenu();
        protected Bar barNavigation = new Bar { Dock = DockStyle.Top };
        protected Bar barStatus = new Bar { Dock = DockStyle.Bottom };

        public FormBillNormalEx()
        {
            xtraTabControl1.TabPages.AddRange(new[] { xtraTabPage1, xtraTabPage2 });
            Controls.Add(xtraTabControl1);
            Controls.Add(barNavigation);
            Controls.Add(barStatus);
        }

        public EditStatus CurrentEditStatus { get; set; }

        /// <summary>
        /// 单据列表数据
        /// </summary>
        public DataTable DataSource { get; set; }

        /// <summary>
        /// Always true, and since it is not virtual, subclasses cannot turn it off.
        /// </summary>
        public bool ShowContextMenu { get { return true; } }

        /// <summary>
        /// 独立查询界面程序集
        /// </summary>
        public virtual string FindReportDll { get { return ""; } }

        /// <summary>
        /// 独立查询界面编号(单据列表的查询定义)
        /// </summary>
        public virtual string FindReportModuleID { get { return ""; } }
    }
}
