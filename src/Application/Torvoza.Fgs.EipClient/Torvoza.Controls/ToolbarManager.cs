/*
 * Builds and controls the bill form toolbar. One button is created per ToolbarItems value and kept
 * by key, and access rights are remembered in a denied set. SetBarItemStatus recomputes which
 * buttons are enabled from the edit status, the denied set and the bill in MainTable. Rights
 * should be set before the status call, because granting a right does not by itself re-enable a
 * button.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Torvoza.Common;

namespace Torvoza.Controls
{
    /// <summary>
    /// 工具栏按钮
    /// </summary>
    public enum ToolbarItems
    {
        New, Modify, Delete, Save, Cancel, Post, Print, Export, Barcode, Charge, FreightPrice
    }

    /// <summary>
    /// 工具栏管理: 按钮、权限与编辑状态
    /// </summary>
    public class ToolbarManager
    {
        static readonly Dictionary<ToolbarItems, string> Captions = new Dictionary<ToolbarItems, string>
        {
            { ToolbarItems.New, "新增" }, { ToolbarItems.Modify, "修改" }, { ToolbarItems.Delete, "删除" },
            { ToolbarItems.Save, "保存" }, { ToolbarItems.Cancel, "撤消" }, { ToolbarItems.Post, "审核" },
            { ToolbarItems.Print, "打印" }, { ToolbarItems.Export, "导出" }, { ToolbarItems.Barcode, "条码" },
            { ToolbarItems.Charge, "记账" }, { ToolbarItems.FreightPrice, "运费" }
        };
        readonly Bar navigation;
        readonly ImageList images;
        readonly Dictionary<ToolbarItems, BarItem> items = new Dictionary<ToolbarItems, BarItem>();
        readonly HashSet<ToolbarItems> denied = new HashSet<ToolbarItems>();

        public ToolbarManager(Bar navigation, ImageList images, Bar status)
        {
            this.navigation = navigation;
            this.images = images;
        }

        /// <summary>
        /// 状态栏项(操作员、日期)
        /// </summary>
        public List<BarItem> StatusItems { get; } = new List<BarItem>();

        /// <summary>
        /// 显示的单据主表: 无单据时不能修改、删除、审核、打印、导出、记账; 已记账时不能再记账
        /// </summary>
        public DataTable MainTable { get; set; }

        public void InitToolbarNormal()
        {
            foreach (ToolbarItems item in Captions.Keys)
            {
                // FreightPrice is left out here; it can be placed with InsertToolBarItem.
                if (item != ToolbarItems.FreightPrice) navigation.InsertItem(navigation.ItemLinks.Count, Create(item));
            }
        }

        BarItem Create(ToolbarItems item)
        {
            BarButtonItem button = new BarButtonItem { Caption = Captions[item], Glyph = images.Images[item.ToString()] };
            // Print and Export get a drop-down menu, but only Export gets entries here.
            if (item == ToolbarItems.Print || item == ToolbarItems.Export)
            {
                PopupMenu menu = new PopupMenu();
                button.DropDownControl = menu;
                if (item == ToolbarItems.Export)
                {
                    menu.AddItem(new BarButtonItem { Caption = "横向导出" });
                    menu.AddItem(new BarButtonItem { Caption = "纵向导出" });
                }
            }
            // Creating the same item again replaces the stored button for that key.
            items[item] = button;
            return button;
        }

        public void InsertToolBarItem(ToolbarItems item, ToolbarItems before)
        {
            // The before item must already have been created, or the lookup throws
            // KeyNotFoundException.
            navigation.InsertItem(navigation.ItemLinks.FindIndex(l => l.Item == items[before]), Create(item));
        }

        public BarItem GetBarItem(ToolbarItems item)
        {
            return items[item];
        }

        public void SetBarItemAccessRight(ToolbarItems item, bool hasRight)
        {
            if (hasRight) denied.Remove(item);
            else denied.Add(item);
            // A denial disables the button at once; a grant only clears the denial and waits for
            // the next status update.
            if (!hasRight && items.ContainsKey(item)) items[item].Enabled = false;
        }

        /// <summary>
        /// 浏览时可新增、修改、删除、审核、打印、导出、记账; 编辑时可保存、撤消、条码
        /// </summary>
        public void SetBarItemStatus(EditStatus status)
        {
            DataRow bill = MainTable == null || MainTable.Rows.Count == 0 ? null : MainTable.Rows[0];
            foreach (KeyValuePair<ToolbarItems, BarItem> pair in items)
            {
                bool editItem = pair.Key == ToolbarItems.Save || pair.Key == ToolbarItems.Cancel || pair.Key == ToolbarItems.Barcode;
                // Bill buttons need a first row in MainTable. Charge is also off once that row's
                // JiZhang is true, while DBNull or false leave it on.
                bool billItem = bill != null && !(pair.Key == ToolbarItems.Charge && Equals(bill["JiZhang"], true));
                // A button is on when it is not denied, when its edit-ness matches whether the
                // status is New or Modify, and when it is an edit button, New or a usable bill
                // button. In View with an uncharged bill, New, Modify and Charge are on and Save
                // is off. In Modify, Save, Cancel and Barcode are on and New is off.
                pair.Value.Enabled = !denied.Contains(pair.Key) && editItem == (status != EditStatus.View)
                    && (editItem || pair.Key == ToolbarItems.New || billItem);
            }
        }

        /// <summary>
        /// 记账修改: 只能保存或撤消
        /// </summary>
        public void SetBarItemStatusChargeModify()
        {
            foreach (KeyValuePair<ToolbarItems, BarItem> pair in items)
            {
                // Only Save and Cancel are enabled, and the denied set is not consulted.
                pair.Value.Enabled = pair.Key == ToolbarItems.Save || pair.Key == ToolbarItems.Cancel;
            }
        }
    }
}
