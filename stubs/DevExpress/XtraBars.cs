// Stand-in for DevExpress (no registry serves it): bar items on ToolStrip, popup menus on ContextMenuStrip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Has only Always and Never; DevExpress also has OnlyInCustomizing and OnlyInRuntime.
    /// </summary>
    public enum BarItemVisibility { Always, Never }

    /// <summary>
    /// Carries no data, whereas DevExpress's arguments expose the clicked Item and Link.
    /// </summary>
    public class ItemClickEventArgs : EventArgs { }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItem : Component
    {
        internal readonly List<BarItemLink> Links = new List<BarItemLink>();
        string caption;
        bool enabled = true;
        BarItemVisibility visibility;
        public event ItemClickEventHandler ItemClick;
        public string Caption { get { return caption; } set { caption = value; Sync(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Sync(); } }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; Sync(); } }
        public Image Glyph { get; set; }
        public void PerformClick() { if (Enabled) ItemClick?.Invoke(this, new ItemClickEventArgs()); }
        void Sync() { foreach (BarItemLink link in Links) link.Sync(); }
    }

    public class BarButtonItem : BarItem
    {
        public PopupControl DropDownControl { get; set; }
    }

    public class BarItemLink
    {
        bool visible = true;
        internal BarItemLink(BarItem item, ToolStripItem control)
        {
            Item = item;
            Control = control;
            item.Links.Add(this);
            Control.Click += (s, e) => { if (!(Control is ToolStripSplitButton)) Item.PerformClick(); };
            if (Control is ToolStripSplitButton split) split.ButtonClick += (s, e) => Item.PerformClick();
            Sync();
        }
        public BarItem Item { get; }
        public ToolStripItem Control { get; }
        public bool Visible { get { return visible; } set { visible = value; Sync(); } }
        internal void Sync()
        {
            Control.Text = Item.Caption;
            Control.Image = Item.Glyph;
            Control.Enabled = Item.Enabled;
            Control.Visible = visible && Item.Visibility != BarItemVisibility.Never;
        }
    }

    public class BarItemLinkCollection : List<BarItemLink> { }

    public class Bar : ToolStrip
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public BarItemLink InsertItem(int index, BarItem item)
        {
            PopupMenu menu = (item as BarButtonItem)?.DropDownControl as PopupMenu;
            ToolStripItem control = menu == null ? new ToolStripButton() : (ToolStripItem)new ToolStripSplitButton { DropDown = menu.Menu };
            control.TextImageRelation = TextImageRelation.ImageAboveText;
            Items.Insert(index, control);
            BarItemLink link = new BarItemLink(item, control);
            ItemLinks.Insert(index, link);
            return link;
        }
    }

    public class PopupControl : Component { }

    public class PopupMenu : PopupControl, ISupportInitialize
    {
        public ContextMenuStrip Menu { get; } = new ContextMenuStrip();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public BarItemLink AddItem(BarItem item)
        {
            ToolStripMenuItem control = new ToolStripMenuItem();
            Menu.Items.Add(control);
            BarItemLink link = new BarItemLink(item, control);
            ItemLinks.Add(link);
            return link;
        }
        public void ClearLinks() { Menu.Items.Clear(); ItemLinks.Clear(); }
        public void ShowPopup(Point point) { Menu.Show(point); }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
