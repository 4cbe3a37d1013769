/*
 * Helpers drive the bill form as a user would, through reflection and WinForms calls: Open clears
 * label rows in the database, hooks message boxes and shows the form, and the other helpers find
 * fields by name, click toolbar items, type into grids, answer modal dialogs from a timer and run
 * SQL directly. Each action ends with Pump, so queued UI work runs before the caller asserts.
 * Messages and Answer are static state reset by every Open; test parallelization is turned off
 * because these statics and the database are shared.
 */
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
using Torvoza.Controls;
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
        /// <summary>
        /// Holds the text of each message box shown since the last Open, filled by the hook set
        /// there.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Result handed to every message box; a test may change it before an action, and Open
        /// resets it to Yes.
        /// </summary>
        public static DialogResult Answer = DialogResult.Yes;

        public static FormScBackfactory Open()
        {
            // Runs before the form loads, so each test starts with label rows for just the one
            // bill.
            Db("DELETE FROM ScBackFactoryLabel WHERE BackID <> 'SB202612020001'");
            Messages.Clear();
            Answer = DialogResult.Yes;
            // The lambda reads Answer each time a box is raised, so changes made later in a test
            // still apply and no box blocks the test.
            XtraMessageBox.Answer = text => { Messages.Add(text); return Answer; };
            GlobalObject.UserID = ConfigurationManager.AppSettings["UserID"];
            // Enum.Parse throws if the setting is missing or is not a VersionMode name.
            GlobalObject.VersionMode = (VersionMode)Enum.Parse(typeof(VersionMode), ConfigurationManager.AppSettings["VersionMode"]);
            FormScBackfactory form = new FormScBackfactory();
            // Show rather than ShowDialog keeps the test in control; Pump then lets the form's
            // load work run.
            form.Show();
            Pump();
            return form;
        }

        public static void Pump()
        {
            // Fifteen rounds of DoEvents with a 10 ms sleep, about 150 ms, give timers and work
            // posted to the UI thread a chance to run.
            for (int i = 0; i < 15; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Get<T>(object owner, string name)
        {
            // Walks up the base types because a private field of a base class is not found through
            // the derived type; the most derived match wins, and a wrong T throws
            // InvalidCastException.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        public static ToolStripItem Button(Form form, string caption)
        {
            // First throws InvalidOperationException when no item has this caption.
            return Get<Bar>(form, "barNavigation").Items.Cast<ToolStripItem>().First(i => i.Text == caption);
        }

        public static void Click(Form form, string caption)
        {
            ToolStripItem item = Button(form, caption);
            // A split button runs its default action instead of opening its drop-down.
            if (item is ToolStripSplitButton split) split.PerformButtonClick();
            else item.PerformClick();
            Pump();
        }

        /// <summary>
        /// The cast throws if the caption does not belong to a split button.
        /// </summary>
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
            T seen = null;
            bool done = false;
            timer.Tick += (s, e) =>
            {
                // The timer stops on the first tick after the action has run.
                if (done)
                {
                    timer.Stop();
                    return;
                }
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
                // The same visible modal dialog has to be found on two ticks in a row, 50 ms
                // apart, before act runs, so it has had a tick to finish showing.
                if (dialog == null || dialog != seen)
                {
                    seen = dialog;
                    return;
                }
                done = true;
                act(dialog);
            };
            timer.Start();
        }

        public static DataGridView Grid(GridView view)
        {
            // Expects the grid control to host a DataGridView as its first child.
            return (DataGridView)view.GridControl.Controls[0];
        }

        /// <summary>
        /// Types text into a cell of the focused row, as the user does.
        /// </summary>
        public static void Type(GridView view, string field, string text)
        {
            DataGridView grid = Grid(view);
            // Picks the cell whose column binds to field; First throws if no column does.
            grid.CurrentCell = grid.CurrentRow.Cells.Cast<DataGridViewCell>().First(c => c.OwningColumn.DataPropertyName == field);
            // Editing through the editing control and EndEdit writes the value into the bound row,
            // as a user's edit would.
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
            Pump();
        }

        public static object Invoke(object owner, string method, params object[] args)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                // Overloads are matched on the runtime types of args, so a parameterless call
                // finds the parameterless overload; protected On handlers are reached this way.
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, args.Select(a => a.GetType()).ToArray(), null);
                if (info != null) return info.Invoke(owner, args);
            }
            throw new MissingMethodException(method);
        }

        /// <summary>
        /// Opens the supplier selector and double-clicks the supplier's row.
        /// </summary>
        public static void ChooseSupplier(Form form, string supplyNo)
        {
            // The handler is registered first because OnButtonClick shows a modal dialog and does
            // not return until it closes; the timer keeps ticking inside that modal loop.
            OnDialog<GridViewerForm>(d =>
            {
                DataGridView grid = (DataGridView)d.Controls[0];
                // The row is found by the supplier number in its first cell.
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == supplyNo).Cells[0];
                Invoke(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(0, grid.CurrentCell.RowIndex));
            });
            Invoke(Get<SelectControl>(form, "bteSupply_No"), "OnButtonClick");
            Pump();
        }

        /// <summary>
        /// Types a barcode (and quantity) into the scan inputer and presses Enter.
        /// </summary>
        public static void Scan(Form form, string barcode, int quantity = 1)
        {
            BarcodeScan scan = Get<GoodsIntegrateInputer>(form, "goodsIntegrateInputer1").barcodeScan1;
            // The quantity is set first so it is in place when the Enter handler runs.
            Get<NumericUpDown>(scan, "numQuantity").Text = quantity.ToString();
            TextBox box = Get<TextBox>(scan, "txtBarcode");
            box.Text = barcode;
            // Calling OnKeyDown directly runs the scan inside this call instead of through a
            // queued key message.
            Invoke(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Pump();
        }

        public static void DoubleClick(GridView view, string field)
        {
            DataGridView grid = Grid(view);
            grid.CurrentCell = grid.CurrentRow.Cells.Cast<DataGridViewCell>().First(c => c.OwningColumn.DataPropertyName == field);
            Invoke(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex));
            Pump();
        }

        /// <summary>
        /// New bill of the supplier with the scanned labels, saved; returns its 单号.
        /// </summary>
        public static string NewBill(Form form, string supplyNo, params string[] barcodes)
        {
            // Assumes the form shows the saved bill's number in txtBackID after saving.
            Click(form, "新增");
            ChooseSupplier(form, supplyNo);
            foreach (string barcode in barcodes) Scan(form, barcode);
            Click(form, "保存");
            return Get<TextEdit>(form, "txtBackID").Text;
        }

        public static DataTable Db(string sql)
        {
            // Each call opens its own connection; Fill opens and closes it, and a statement with
            // no result set leaves the table empty.
            using (MySqlConnector.MySqlConnection conn = new MySqlConnector.MySqlConnection(ConfigurationManager.ConnectionStrings["eip"].ConnectionString))
            {
                DataTable dt = new DataTable();
                new MySqlConnector.MySqlDataAdapter(sql, conn).Fill(dt);
                return dt;
            }
        }

        public static void Query(Form form, string billId)
        {
            // Fills the filter's bill number box and clicks the form's query button, as a user
            // would.
            Get<TextBox>(Get<ScBackfactoryFilter>(form, "scBackfactoryFilter1"), "txtBackID").Text = billId;
            Get<SimpleButton>(form, "btnQuery").PerformClick();
            Pump();
        }
    }
}
