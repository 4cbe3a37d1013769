/*
 * WinForms helpers for bill forms. They provide a small progress window, a context menu for saving
 * layouts and toggling pictures, and link handling that opens supplier details in a GridViewerForm
 * from a link label or a grid double-click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Common;
using Torvoza.Core;
using Torvoza.Eip;
using Torvoza.Fgs.Agent;

namespace Torvoza.Controls
{
    /// <summary>
    /// 等待窗体(进度条)
    /// </summary>
    public class FormWaiting : Form
    {
        readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Fill };

        public FormWaiting()
        {
            Text = "请稍候...";
            Size = new Size(300, 70);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(progressBar);
        }

        /// <summary>
        /// Sets only the maximum; the value starts at 0, and SetProgressValue adds one step per
        /// call.
        /// </summary>
        public int ProgressBarLength { set { progressBar.Maximum = value; } }

        public void SetProgressValue()
        {
            // Math.Min holds the value at the maximum, since a value above Maximum would throw.
            progressBar.Value = Math.Min(progressBar.Value + 1, progressBar.Maximum);
            // Refresh repaints at once, so the bar moves even while the caller keeps the UI thread
            // busy.
            Refresh();
        }
    }

    /// <summary>
    /// 右键菜单: 保存网格格式、显示货品图片
    /// </summary>
    public class ContextMenuManager
    {
        readonly PopupMenu menu;

        public ContextMenuManager(PopupMenu menu, Form form)
        {
            this.menu = menu;
        }

        public void InitSavePropertis(string formName, string userId, GridView[] views, string[] viewNames)
        {
            BarButtonItem item = new BarButtonItem { Caption = "保存格式" };
            item.ItemClick += (s, e) =>
            {
                // Views and viewNames are parallel arrays; viewNames needs at least as many
                // entries as views.
                for (int i = 0; i < views.Length; i++)
                {
                    PropertisManager.SaveGridViewPropertis(formName, userId, views[i], viewNames[i]);
                }
                BusinessCommon.ShowMessage("格式保存成功！", "");
            };
            menu.AddItem(item);
        }

        public void InitShowPicture(GridView view)
        {
            BarButtonItem item = new BarButtonItem { Caption = "显示图片" };
            item.ItemClick += (s, e) =>
            {
                // Flips the shared PictureVisible flag before asking BusinessControlComm to show
                // pictures for this view.
                BusinessControlComm.PictureVisible = !BusinessControlComm.PictureVisible;
                BusinessControlComm.ShowPicture(true, view);
            };
            menu.AddItem(item);
        }
    }

    /// <summary>
    /// 连接控制: 点击连接标签或网格列打开对应资料
    /// </summary>
    public class LinkControlManager
    {
        public enum LinkType
        {
            供应商
        }

        readonly List<GridView> views = new List<GridView>();

        public void Add(LinkLabel label, SelectControl select, LinkType type)
        {
            // select.Value is read at click time, so the label opens whatever is selected at that
            // moment.
            label.LinkClicked += (s, e) => Open(type, select.Value);
        }

        /// <summary>
        /// 双击网格中的连接列打开该行的资料
        /// </summary>
        public void Add(GridView view, LinkType[] types, string[] fieldNames, Color color)
        {
            // A view is hooked at most once, so its double-click handler cannot be attached twice.
            if (views.Contains(view)) return;
            views.Add(view);
            view.DoubleClick += (s, e) =>
            {
                // Types and fieldNames are parallel arrays; a double-click on a column that is not
                // listed does nothing.
                int i = Array.IndexOf(fieldNames, view.FocusedColumn?.FieldName);
                if (i >= 0) Open(types[i], ConvertService.ConvertToString(view.GetFocusedRowCellValue(fieldNames[i])));
            };
        }

        static void Open(LinkType type, string id)
        {
            // An empty id opens nothing; otherwise the supplier with that number is shown for any
            // type, with the form titled by the type's name.
            if (id == "") return;
            using (GridViewerForm form = new GridViewerForm(DbHelper.Query("SELECT Supply_No AS 供应商编号, Supply_Abv AS 简称, "
                + "Supply_Name AS 名称, Linkman AS 联系人, Tel AS 电话, Address AS 地址 FROM Supplier WHERE Supply_No = @p0", id)) { Text = type.ToString() })
            {
                form.ShowDialog();
            }
        }
    }
}
