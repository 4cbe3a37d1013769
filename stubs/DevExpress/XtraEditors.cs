// Stand-in for DevExpress (no registry serves it): editors, panels and the message box on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Localization;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum SplitPanelVisibility { Both, Panel1 }
    public enum SplitFixedPanel { None, Panel2 }
    public enum ImageLocation { Default, MiddleCenter }

    public static class XtraMessageBox
    {
        /// <summary>Set by a test: answers in place of the modal box.</summary>
        public static Func<string, DialogResult> Answer;

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            return Answer != null ? Answer(text) : MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }

    public class XtraForm : Form
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class XtraUserControl : UserControl
    {
        public bool EnableIXtraResizeableControlInterfaceProxy { get; set; }
    }

    public class BaseEdit : Control
    {
        object editValue;
        public BaseEdit()
        {
            Properties = CreateProperties();
            Properties.Owner = this;
            // Each added binding is switched to OnPropertyChanged and re-read on every column
            // change of its source. That source must be a DataTable here, where DevExpress binds
            // to any list.
            DataBindings.CollectionChanged += (s, e) =>
            {
                Binding b = e.Element as Binding;
                if (b == null) return;
                b.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
                ((DataTable)b.DataSource).ColumnChanged += (t, c) => b.ReadValue();
            };
        }
        public RepositoryItem Properties { get; }
        public bool EnterMoveNextControl { get; set; }
        public event EventHandler EditValueChanged;
        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                OnEditValueChanged();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        protected virtual RepositoryItem CreateProperties() { return new RepositoryItem(); }
        protected virtual void OnEditValueChanged() { }
        protected internal virtual void OnPropertiesChanged() { }
        protected void MoveNext(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && EnterMoveNextControl) Parent?.SelectNextControl(this, true, true, true, true);
        }
    }

    public class TextEdit : BaseEdit
    {
        protected readonly TextBox Box = new TextBox { Dock = DockStyle.Fill };
        bool typing;
        public TextEdit()
        {
            Controls.Add(Box);
            Box.TextChanged += (s, e) => { typing = true; EditValue = ParseText(Box.Text); typing = false; };
            Box.KeyDown += (s, e) => { OnKeyDown(e); MoveNext(e); };
        }
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }
        public override string Text { get { return Box.Text; } set { Box.Text = value; } }
        protected override RepositoryItem CreateProperties() { return new RepositoryItemTextEdit(); }
        protected virtual object ParseText(string text) { return text; }
        protected virtual string FormatValue(object value) { return Convert.ToString(value); }
        protected override void OnEditValueChanged() { if (!typing) Box.Text = FormatValue(EditValue); }
        protected internal override void OnPropertiesChanged() { Box.ReadOnly = Properties.ReadOnly; }
    }

    public class ButtonEdit : TextEdit
    {
        /// <summary>
        /// One fixed "…" button whatever Properties.Buttons holds; DevExpress draws a button per
        /// collection entry.
        /// </summary>
        readonly Button button = new Button { Dock = DockStyle.Right, Width = 22, Text = "…" };
        public ButtonEdit()
        {
            Controls.Add(button);
            button.Click += (s, e) => OnButtonClick();
            Box.KeyDown += (s, e) =>
            {
                if (Properties.Buttons.Exists(b => b.Shortcut != null && b.Shortcut.Key == e.KeyCode)) OnButtonClick();
            };
        }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
        protected override RepositoryItem CreateProperties() { return new RepositoryItemButtonEdit(); }
        protected virtual void OnButtonClick() { }
        protected internal override void OnPropertiesChanged() { base.OnPropertiesChanged(); button.Enabled = !Properties.ReadOnly; }
    }

    public class DateEdit : ButtonEdit
    {
        public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }
        public DateTime DateTime { get { return EditValue is DateTime d ? d : DateTime.MinValue; } }
        protected override RepositoryItem CreateProperties() { return new RepositoryItemDateEdit(); }
        protected override object ParseText(string text) { return DateTime.TryParse(text, out DateTime d) ? (object)d : DBNull.Value; }
        /// <summary>
        /// Always shows yyyy-MM-dd; DevExpress formats by the editor's display format settings.
        /// </summary>
        protected override string FormatValue(object value) { return value is DateTime d ? d.ToString("yyyy-MM-dd") : ""; }
        protected override void OnButtonClick()
        {
            if (Properties.ReadOnly) return;
            MonthCalendar calendar = new MonthCalendar { MaxSelectionCount = 1 };
            ToolStripDropDown drop = new ToolStripDropDown();
            drop.Items.Add(new ToolStripControlHost(calendar));
            calendar.DateSelected += (s, e) => { EditValue = e.Start; drop.Close(); };
            drop.Show(this, 0, Height);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Box.Multiline = true; }
        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }
        protected override RepositoryItem CreateProperties() { return new RepositoryItemMemoEdit(); }
    }

    public class CheckEdit : BaseEdit
    {
        readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill };
        public CheckEdit()
        {
            Controls.Add(box);
            box.CheckedChanged += (s, e) => EditValue = box.Checked;
        }
        public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }
        /// <summary>
        /// Read-only here; in DevExpress, Checked can be set.
        /// </summary>
        public bool Checked { get { return box.Checked; } }
        protected override RepositoryItem CreateProperties() { return new RepositoryItemCheckEdit(); }
        protected override void OnEditValueChanged() { box.Checked = EditValue is bool b && b; }
        protected internal override void OnPropertiesChanged() { box.Text = Properties.Caption; box.AutoCheck = !Properties.ReadOnly; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class SplitGroupPanel : Panel { }

    public class SplitContainerControl : Control, ISupportInitialize
    {
        readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
        int position;
        public SplitContainerControl()
        {
            Controls.Add(split);
            split.SizeChanged += (s, e) => SplitterPosition = position;
            split.Panel1.Controls.Add(Panel1);
            split.Panel2.Controls.Add(Panel2);
        }
        public SplitGroupPanel Panel1 { get; } = new SplitGroupPanel { Dock = DockStyle.Fill };
        public SplitGroupPanel Panel2 { get; } = new SplitGroupPanel { Dock = DockStyle.Fill };
        public SplitFixedPanel FixedPanel { set { split.FixedPanel = value == SplitFixedPanel.Panel2 ? System.Windows.Forms.FixedPanel.Panel2 : System.Windows.Forms.FixedPanel.None; } }
        public bool Horizontal { set { split.Orientation = value ? Orientation.Vertical : Orientation.Horizontal; } }
        public int SplitterPosition
        {
            set
            {
                position = value;
                int size = split.Orientation == Orientation.Horizontal ? split.Height : split.Width;
                // Always sizes Panel2 to the value, whatever FixedPanel says, while DevExpress
                // sizes the fixed panel. Example: width 600, splitter 4 and value 200 give
                // SplitterDistance 396.
                split.SplitterDistance = Math.Max(split.Panel1MinSize, size - value - split.SplitterWidth);
            }
        }
        public SplitPanelVisibility PanelVisibility
        {
            get { return split.Panel2Collapsed ? SplitPanelVisibility.Panel1 : SplitPanelVisibility.Both; }
            set { split.Panel2Collapsed = value == SplitPanelVisibility.Panel1; }
        }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class SimpleButton : Button { }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        bool readOnly;
        internal BaseEdit Owner;
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; Owner?.OnPropertiesChanged(); } }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { Owner?.OnPropertiesChanged(); }
    }

    public class RepositoryItemTextEdit : RepositoryItem { }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit { }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit { }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Combo }
    public enum EditValueChangedFiringMode { Default }
    public enum StringId { None }

    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { }
        /// <summary>
        /// Keeps only the shortcut; kind, caption, width, visibility and the rest are dropped,
        /// while DevExpress builds the button from them.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip,
            object tag, object superTip, bool enableImageTransparency)
        {
            Shortcut = shortcut;
        }
        public KeyShortcut Shortcut { get; }
    }

    public class EditorButtonCollection : List<EditorButton> { }

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class Localizer : XtraLocalizer<StringId>
    {
        public static XtraLocalizer<StringId> Active { get; set; }
    }
}
