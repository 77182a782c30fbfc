// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.VScrollBar / HScrollBar), which no
// registry serves here. Only what 003 calls: real WinForms scroll bars whose Value is kept
// between Minimum and Maximum (a DevExpress bar clamps instead of throwing).
using System;

namespace DevExpress.XtraEditors
{
    public class VScrollBar : System.Windows.Forms.VScrollBar
    {
        public new int Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }

    public class HScrollBar : System.Windows.Forms.HScrollBar
    {
        public new int Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }
}

// 003 imports these namespaces (JMarketReport.cs, HotPlateReport.cs) but uses nothing from them;
// a namespace exists only through a type in it.
namespace DevExpress.Data
{
    internal static class NamespacePlaceholder { }
}

namespace DevExpress.Utils
{
    internal static class NamespacePlaceholder { }
}
