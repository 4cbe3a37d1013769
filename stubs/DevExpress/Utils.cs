// Stand-in for DevExpress (no registry serves it): appearance, shortcuts, localizer and summary types.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
    }

    public class AppearanceObject
    {
        /// <summary>
        /// Setting ForeColor here leaves Options.UseForeColor unchanged; in DevExpress it also
        /// turns UseForeColor on.
        /// </summary>
        public Color ForeColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    public enum EditorShowMode { Default, Click }
}

namespace DevExpress.Utils.Localization
{
    public class XtraLocalizer<T> { }
}

namespace DevExpress.Data
{
    public enum SummaryItemType { None, Sum }
}
