// Stand-in for the free Office2007Renderer library (namespace Office2007Renderer), not served by
// NuGet. Only what 001/003 call: the ToolStrip renderer (BottomControl.cs) painting in the
// Office 2007 blue palette, and UseAntiAlias (IndexPortionDiagram.cs).
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Office2007Renderer
{
    public class Office2007Renderer : ToolStripProfessionalRenderer
    {
        public Office2007Renderer()
            : base(new Office2007ColorTable())
        {
        }

        private class Office2007ColorTable : ProfessionalColorTable
        {
            private static readonly Color border = Color.FromArgb(121, 153, 194);
            private static readonly Color selectedTop = Color.FromArgb(255, 248, 181);
            private static readonly Color selectedBottom = Color.FromArgb(255, 213, 103);
            private static readonly Color pressed = Color.FromArgb(253, 173, 17);

            public override Color ToolStripDropDownBackground { get { return Color.FromArgb(250, 250, 250); } }
            public override Color ImageMarginGradientBegin { get { return Color.FromArgb(233, 238, 238); } }
            public override Color ImageMarginGradientMiddle { get { return Color.FromArgb(233, 238, 238); } }
            public override Color ImageMarginGradientEnd { get { return Color.FromArgb(233, 238, 238); } }
            public override Color MenuBorder { get { return Color.FromArgb(134, 134, 134); } }
            public override Color MenuItemBorder { get { return border; } }
            public override Color MenuItemSelected { get { return selectedTop; } }
            public override Color MenuItemSelectedGradientBegin { get { return selectedTop; } }
            public override Color MenuItemSelectedGradientEnd { get { return selectedBottom; } }
            public override Color MenuItemPressedGradientBegin { get { return Color.FromArgb(227, 239, 255); } }
            public override Color MenuItemPressedGradientEnd { get { return Color.FromArgb(177, 211, 255); } }
            public override Color ButtonSelectedGradientBegin { get { return selectedTop; } }
            public override Color ButtonSelectedGradientEnd { get { return selectedBottom; } }
            public override Color ButtonPressedGradientBegin { get { return pressed; } }
            public override Color ButtonPressedGradientEnd { get { return selectedBottom; } }
            public override Color ButtonSelectedBorder { get { return border; } }
            public override Color ToolStripGradientBegin { get { return Color.FromArgb(227, 239, 255); } }
            public override Color ToolStripGradientMiddle { get { return Color.FromArgb(218, 234, 255); } }
            public override Color ToolStripGradientEnd { get { return Color.FromArgb(177, 211, 255); } }
            public override Color ToolStripBorder { get { return Color.FromArgb(111, 157, 217); } }
            public override Color SeparatorDark { get { return Color.FromArgb(154, 198, 255); } }
            public override Color SeparatorLight { get { return Color.White; } }
        }
    }

    /// <summary>
    /// Turns on anti-aliasing for the graphics until disposed, then restores the former mode.
    /// </summary>
    public class UseAntiAlias : System.IDisposable
    {
        private readonly Graphics g;
        private readonly SmoothingMode old;

        public UseAntiAlias(Graphics g)
        {
            this.g = g;
            old = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
        }

        public void Dispose()
        {
            g.SmoothingMode = old;
        }
    }
}
