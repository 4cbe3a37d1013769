/*
 * Static services for the forms: text lookup, cached system options, user rights and per-user grid
 * layouts. All except text lookup read the database through DbHelper. Rights are keyed by
 * GlobalObject.UserID, so it must be set before any rights call. Options are loaded on first use
 * and kept for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Controls;
using Torvoza.Fgs.Agent;

namespace Torvoza.Common
{
    /// <summary>
    /// 多语言: 无翻译资源时取默认文字
    /// </summary>
    public static class LanguageManager
    {
        static readonly Dictionary<string, string> Texts = new Dictionary<string, string> { { "Message", "提示" } };

        public static string GetLanguage(string module, string key, string defaultText)
        {
            // Returns defaultText unchanged; module and key are not consulted.
            return defaultText;
        }

        public static string GetLanguage(string module, string key)
        {
            string text;
            // Only the Message key has a text; any other key is returned as its own text.
            return Texts.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>
        /// 设置列标题; hideOthers 时隐藏未列出的列
        /// </summary>
        public static void GridViewSetCaption(GridView view, string module, Dictionary<string, string> captions, bool hideOthers)
        {
            foreach (GridColumn column in view.Columns)
            {
                string caption;
                // A column missing from captions keeps its caption, and stays visible unless
                // hideOthers is set.
                if (captions.TryGetValue(column.FieldName, out caption)) column.Caption = caption;
                else if (hideOthers) column.Visible = false;
            }
        }

        public static void GridViewSetCaption(GridView view, string module, string[] fields, string[] captions)
        {
            // Fields and captions are paired by position; Zip stops at the shorter array, and a
            // duplicate field makes ToDictionary throw.
            GridViewSetCaption(view, module, fields.Zip(captions, (f, c) => new { f, c }).ToDictionary(x => x.f, x => x.c), false);
        }
    }

    /// <summary>
    /// 系统选项缓存
    /// </summary>
    public static class CacheManager
    {
        static Dictionary<string, string> options;

        public static int MaxSizeCount
        {
            // Throws FormatException when the option is missing, because a missing key yields an
            // empty string.
            get { return int.Parse(GetOption("MaxSizeCount")); }
        }

        public static string GetOption(string key)
        {
            // The Options table is read once, so later changes in the database are not seen while
            // the process runs.
            if (options == null)
            {
                options = DbHelper.Query("SELECT OptionKey, OptionValue FROM Options").Rows.Cast<DataRow>()
                    .ToDictionary(r => (string)r["OptionKey"], r => Convert.ToString(r["OptionValue"]));
            }
            string value;
            return options.TryGetValue(key, out value) ? value : "";
        }
    }

    /// <summary>
    /// 用户权限
    /// </summary>
    public static class AccessRightManager
    {
        static DataTable Rights(string moduleId)
        {
            // With a null moduleId the IS NULL branch bypasses the module test, so IsHaveRight
            // checks the user's rights in every module.
            return DbHelper.Query("SELECT RightCode FROM UserRight WHERE UserID = @p0 AND (ModuleID = @p1 OR @p1 IS NULL)", GlobalObject.UserID, moduleId);
        }

        /// <summary>
        /// 按用户在模块上的权限设置工具栏按钮
        /// </summary>
        public static void SetAccessRight(ToolbarManager manager, string moduleId)
        {
            HashSet<string> rights = new HashSet<string>(Rights(moduleId).Rows.Cast<DataRow>().Select(r => (string)r[0]));
            foreach (ToolbarItems item in Enum.GetValues(typeof(ToolbarItems)))
            {
                // Save and Cancel are always granted; every other button needs a right code equal
                // to its enum name, such as Print.
                manager.SetBarItemAccessRight(item, rights.Contains(item.ToString()) || item == ToolbarItems.Save || item == ToolbarItems.Cancel);
            }
        }

        public static bool IsHaveRight(string rightCode)
        {
            return Rights(null).Rows.Cast<DataRow>().Any(r => (string)r[0] == rightCode);
        }
    }

    /// <summary>
    /// 网格格式(列顺序、宽度、显示)按用户保存
    /// </summary>
    public static class PropertisManager
    {
        public static void GetGridViewPropertis(string formName, string userId, GridView view, string viewName)
        {
            string layout = Convert.ToString(DbHelper.Scalar("SELECT Layout FROM GridLayout WHERE FormName = @p0 AND UserID = @p1 AND ViewName = @p2",
                formName, userId, viewName));
            // Layout parts have the form "field,visibleIndex,width,visible", separated by ';', and
            // are applied in ascending visible-index order. A null or DBNull result becomes an
            // empty string and changes nothing.
            foreach (string[] part in layout.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(','))
                .OrderBy(p => int.Parse(p[1])))
            {
                GridColumn column = view.Columns[part[0]];
                // Stored fields that the view no longer has are skipped.
                if (column == null) continue;
                column.Visible = part[3] == "1";
                column.Width = int.Parse(part[2]);
                column.VisibleIndex = int.Parse(part[1]);
            }
        }

        public static void SaveGridViewPropertis(string formName, string userId, GridView view, string viewName)
        {
            // Writes the format that GetGridViewPropertis reads back, for example
            // "Goods_No,0,80,1;Remark,-1,100,0" for one visible and one hidden column.
            string layout = string.Join(";", view.Columns.Select(c => c.FieldName + "," + c.VisibleIndex + "," + c.Width + "," + (c.Visible ? 1 : 0)));
            DbHelper.Execute("REPLACE INTO GridLayout VALUES (@p0, @p1, @p2, @p3)", formName, userId, viewName, layout);
        }
    }
}
