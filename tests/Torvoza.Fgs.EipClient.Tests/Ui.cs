using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Common;
using Torvoza.Eip;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torvoza.Fgs.EipClient.Tests
{
    /// <summary>
    /// Drives the form as a user: toolbar clicks, typing, answers to message boxes and dialogs.
    /// </summary>
    static class Ui
    {
        public static readonly List<string> Messages = new List<string>();
        public static DialogResult Answer = DialogResult.Yes;

        public static FormScBackfactory Open()
        {
            Messages.Clear();
            Answer = DialogResult.Yes;
            XtraMessageBox.Answer = text => { Messages.Add(text); return Answer; };
            GlobalObject.UserID = ConfigurationManager.AppSettings["UserID"];
            GlobalObject.VersionMode = (VersionMode)Enum.Parse(typeof(VersionMode), ConfigurationManager.AppSettings["VersionMode"]);
            FormScBackfactory form = new FormScBackfactory();
            form.Show();
            Pump();
            return form;
        }

        public static void Pump()
        {
            for (int i = 0; i < 15; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Get<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        public static ToolStripItem Button(Form form, string caption)
        {
            return Get<Bar>(form, "barNavigation").Items.Cast<ToolStripItem>().First(i => i.Text == caption);
        }

        public static void Click(Form form, string caption)
        {
            ToolStripItem item = Button(form, caption);
            if (item is ToolStripSplitButton split) split.PerformButtonClick();
            else item.PerformClick();
            Pump();
        }

        public static void MenuClick(Form form, string caption, string menuCaption)
        {
            ((ToolStripSplitButton)Button(form, caption)).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == menuCaption).PerformClick();
            Pump();
        }

        /// <summary>
        /// Acts on the next dialog of type T once it is shown.
        /// </summary>
        public static void OnDialog<T>(Action<T> act) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                timer.Stop();
                act(dialog);
            };
            timer.Start();
        }

        public static DataGridView Grid(GridView view)
        {
            return (DataGridView)view.GridControl.Controls[0];
        }

        /// <summary>
        /// Types text into a cell of the focused row, as the user does.
        /// </summary>
        public static void Type(GridView view, string field, string text)
        {
            DataGridView grid = Grid(view);
            grid.CurrentCell = grid.CurrentRow.Cells.Cast<DataGridViewCell>().First(c => c.OwningColumn.DataPropertyName == field);
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
            Pump();
        }

        public static void Query(Form form, string billId)
        {
            Get<TextBox>(Get<ScBackfactoryFilter>(form, "scBackfactoryFilter1"), "txtBackID").Text = billId;
            Get<SimpleButton>(form, "btnQuery").PerformClick();
            Pump();
        }
    }
}
