/*
 * Holds a chart color palette, two fonts and a row height with built-in defaults, and writes them
 * out as an XML Style node. It also wraps GDI+ drawing calls so callers pass a color instead of
 * managing pens and brushes. Every drawing helper creates its pen or brush for one call and
 * disposes it at once. The shorter DrawString, DrawRectangle, DrawHLine and DrawVLine overloads
 * forward to the longest one, filling in DefaultFont, Near alignment or a solid dash style.
 * DrawStar falls back to DrawString for characters that have no icon.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 样式(颜色、字体、行高), 默认值为定制方案
    /// </summary>
    public class Style
    {
        /// <summary>
        /// 图形的绘制方式: 描边或填充
        /// </summary>
        public enum DrawMode
        {
            FrameText,
            SolidText,
        }

        /// <summary>
        /// Seven extra colors by default; SaveToXML writes them in array order as repeated Color
        /// elements inside DefineColors.
        /// </summary>
        public Color[] DefineColors { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color ShadowColor { get; set; }
        public Color TagColor { get; set; }
        public Color UpColor { get; set; }
        public Color DownColor { get; set; }
        public Color KDownColor { get; set; }
        public Color EqualColor { get; set; }
        public Color VolumeColor { get; set; }
        public Color VolumeUpColor { get; set; }
        public Color VolumeDownColor { get; set; }
        public Color VolumeFreezeColor { get; set; }
        public Color OtherColor { get; set; }
        public Color IndexColor { get; set; }
        public Color FlagColor { get; set; }
        public Color HotColor { get; set; }
        public Color TitleColor { get; set; }
        public Color BullOpenColor { get; set; }
        public Color BearOpenColor { get; set; }
        public Color BullChangeColor { get; set; }
        public Color BearChangeColor { get; set; }
        public Color BullCloseColor { get; set; }
        public Color BearCloseColor { get; set; }
        public Color DoubleOpenColor { get; set; }
        public Color DoubleCloseColor { get; set; }
        public Font DefaultFont { get; set; }
        public Font DefaultNumberFont { get; set; }
        public int RowHeight { get; set; }

        /// <summary>
        /// The defaults give a dark scheme: a black background, red for rises and green for falls.
        /// </summary>
        public Style()
        {
            DefineColors = new Color[] { Color.FromArgb(255, 255, 0), Color.FromArgb(238, 130, 238), Color.FromArgb(50, 205, 50),
                Color.FromArgb(0, 0, 255), Color.FromArgb(255, 165, 0), Color.FromArgb(0, 128, 128), Color.FromArgb(64, 224, 208) };
            BackColor = Color.FromArgb(0, 0, 0);
            ForeColor = Color.FromArgb(165, 42, 42);
            ShadowColor = Color.FromArgb(128, 0, 0);
            TagColor = Color.FromArgb(224, 224, 224);
            UpColor = Color.FromArgb(255, 0, 0);
            DownColor = Color.FromArgb(0, 255, 0);
            KDownColor = Color.FromArgb(0, 255, 255);
            EqualColor = Color.FromArgb(192, 192, 192);
            VolumeColor = Color.FromArgb(192, 192, 0);
            VolumeUpColor = Color.FromArgb(255, 0, 0);
            VolumeDownColor = Color.FromArgb(0, 192, 0);
            VolumeFreezeColor = Color.FromArgb(192, 192, 192);
            OtherColor = Color.FromArgb(192, 192, 192);
            IndexColor = Color.FromArgb(255, 255, 0);
            FlagColor = Color.FromArgb(0, 128, 128);
            HotColor = Color.FromArgb(0, 0, 139);
            TitleColor = Color.FromArgb(255, 255, 0);
            BullOpenColor = Color.FromArgb(161, 66, 255);
            BearOpenColor = Color.FromArgb(0, 191, 0);
            BullChangeColor = Color.FromArgb(47, 47, 255);
            BearChangeColor = Color.FromArgb(246, 207, 18);
            BullCloseColor = Color.FromArgb(165, 255, 165);
            BearCloseColor = Color.FromArgb(255, 167, 255);
            DoubleOpenColor = Color.FromArgb(142, 232, 232);
            DoubleCloseColor = Color.FromArgb(255, 85, 85);
            // Each Style creates its own Font objects, and DefaultFont returns that same object on
            // every read; text defaults to Arial 12 and numbers to Arial 10.
            DefaultFont = new Font("Arial", 12, FontStyle.Regular);
            DefaultNumberFont = new Font("Arial", 10, FontStyle.Regular);
            // Default row height of 20; SaveToXML writes it as the Value attribute of RowHeight.
            RowHeight = 20;
        }

        /// <summary>
        /// 保存为配色方案中的Style节点(StyleConfig的格式)
        /// </summary>
        public string SaveToXML()
        {
            // Builds the XML by hand in a fixed nesting: Style holds JColor (DefineColors first,
            // then one element per named color), then JFont, then JOther; each element name
            // matches its property name.
            StringBuilder sb = new StringBuilder("<Style><JColor><DefineColors>");
            foreach (Color c in DefineColors)
                AppendColor(sb, "Color", c);
            sb.Append("</DefineColors>");
            AppendColor(sb, "BackColor", BackColor);
            AppendColor(sb, "ForeColor", ForeColor);
            AppendColor(sb, "ShadowColor", ShadowColor);
            AppendColor(sb, "TagColor", TagColor);
            AppendColor(sb, "UpColor", UpColor);
            AppendColor(sb, "DownColor", DownColor);
            AppendColor(sb, "KDownColor", KDownColor);
            AppendColor(sb, "EqualColor", EqualColor);
            AppendColor(sb, "VolumeColor", VolumeColor);
            AppendColor(sb, "VolumeUpColor", VolumeUpColor);
            AppendColor(sb, "VolumeDownColor", VolumeDownColor);
            AppendColor(sb, "VolumeFreezeColor", VolumeFreezeColor);
            AppendColor(sb, "OtherColor", OtherColor);
            AppendColor(sb, "IndexColor", IndexColor);
            AppendColor(sb, "FlagColor", FlagColor);
            AppendColor(sb, "HotColor", HotColor);
            AppendColor(sb, "TitleColor", TitleColor);
            AppendColor(sb, "BullOpenColor", BullOpenColor);
            AppendColor(sb, "BearOpenColor", BearOpenColor);
            AppendColor(sb, "BullChangeColor", BullChangeColor);
            AppendColor(sb, "BearChangeColor", BearChangeColor);
            AppendColor(sb, "BullCloseColor", BullCloseColor);
            AppendColor(sb, "BearCloseColor", BearCloseColor);
            AppendColor(sb, "DoubleOpenColor", DoubleOpenColor);
            AppendColor(sb, "DoubleCloseColor", DoubleCloseColor);
            sb.Append("</JColor><JFont>");
            AppendFont(sb, "DefaultFont", DefaultFont);
            AppendFont(sb, "DefaultNumberFont", DefaultNumberFont);
            // RowHeight closes the node; for example, a height of 20 becomes a RowHeight element
            // with Value '20', and then JOther and Style are closed.
            sb.AppendFormat("</JFont><JOther><RowHeight Value='{0}' /></JOther></Style>", RowHeight);
            return sb.ToString();
        }

        /// <summary>
        /// 涨为 UpColor, 跌为 DownColor, 平为 EqualColor
        /// </summary>
        public Color GetUpDownColor(float upDown)
        {
            // Only the sign matters: 0.01 gives UpColor, -0.01 gives DownColor, and both 0 and NaN
            // give EqualColor because NaN fails both comparisons.
            return upDown > 0 ? UpColor : upDown < 0 ? DownColor : EqualColor;
        }

        public void DrawString(string s, Color color, RectangleF rect, Graphics g)
        {
            DrawString(s, color, rect, StringAlignment.Near, DefaultFont, g);
        }

        public void DrawString(string s, Color color, RectangleF rect, StringAlignment alignment, Graphics g)
        {
            DrawString(s, color, rect, alignment, DefaultFont, g);
        }

        /// <summary>
        /// 在 rect 中按 alignment 水平对齐、垂直居中画一行文字.
        /// rect 宽为0时以 rect.X 为锚点(Near 从 X 起, Far 止于 X, Center 以 X 居中); 高为0时文字顶端在 rect.Y
        /// </summary>
        public void DrawString(string s, Color color, RectangleF rect, StringAlignment alignment, Font font, Graphics g)
        {
            // Null or empty text draws nothing and creates no GDI objects.
            if (string.IsNullOrEmpty(s))
                return;
            // NoWrap keeps the text on one line; text wider than the layout box is clipped to it
            // rather than wrapped.
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (SolidBrush brush = new SolidBrush(color))
            {
                format.Alignment = alignment;
                // Vertical centering is fixed; only the horizontal alignment comes from the
                // caller.
                format.LineAlignment = StringAlignment.Center;
                // A zero width or height means rect is only an anchor, so the text is measured
                // once to build a real layout box.
                if (rect.Width == 0 || rect.Height == 0)
                {
                    SizeF size = g.MeasureString(s, font, PointF.Empty, format);
                    if (rect.Width == 0)
                    {
                        // Shifts X so the anchor lands where the alignment puts it: with X=100 and
                        // a measured width of 30, Far gives X=70 (text ends at 100), Center gives
                        // X=85, and Near keeps 100.
                        rect.X -= alignment == StringAlignment.Far ? size.Width : alignment == StringAlignment.Center ? size.Width / 2 : 0;
                        rect.Width = size.Width;
                    }
                    // With zero height the box is exactly one line tall, so vertical centering
                    // puts the top of the text at rect.Y.
                    if (rect.Height == 0)
                        rect.Height = size.Height;
                }
                // rect is a struct passed by value, so the adjustments above never change the
                // caller's rectangle.
                g.DrawString(s, font, brush, rect, format);
            }
        }

        public void DrawRectangle(RectangleF rect, Color color, Graphics g)
        {
            DrawRectangle(rect, color, DashStyle.Solid, g);
        }

        public void DrawRectangle(RectangleF rect, Color color, DashStyle dashStyle, Graphics g)
        {
            // Uses the float overload, so fractional coordinates are kept instead of being rounded
            // to a Rectangle.
            using (Pen pen = new Pen(color) { DashStyle = dashStyle })
                g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void FillRectangle(RectangleF rect, Color color, Graphics g)
        {
            using (SolidBrush brush = new SolidBrush(color))
                g.FillRectangle(brush, rect);
        }

        /// <summary>
        /// 在 y 处画一条横贯 rect 的水平线
        /// </summary>
        public void DrawHLine(float y, RectangleF rect, Color color, Graphics g)
        {
            DrawHLine(y, rect, color, DashStyle.Solid, g);
        }

        public void DrawHLine(float y, RectangleF rect, Color color, DashStyle dashStyle, Graphics g)
        {
            // Spans rect from Left to Right at the given y; y is not checked against rect's
            // vertical range.
            using (Pen pen = new Pen(color) { DashStyle = dashStyle })
                g.DrawLine(pen, rect.Left, y, rect.Right, y);
        }

        /// <summary>
        /// 在 x 处画一条纵贯 rect 的垂直线
        /// </summary>
        public void DrawVLine(float x, RectangleF rect, Color color, Graphics g)
        {
            DrawVLine(x, rect, color, DashStyle.Solid, g);
        }

        public void DrawVLine(float x, RectangleF rect, Color color, DashStyle dashStyle, Graphics g)
        {
            // Spans rect from Top to Bottom at the given x; x is not checked against rect's
            // horizontal range.
            using (Pen pen = new Pen(color) { DashStyle = dashStyle })
                g.DrawLine(pen, x, rect.Top, x, rect.Bottom);
        }

        public void DrawLine(PointF p1, PointF p2, Color color, float width, Graphics g)
        {
            // width sets the pen thickness; the other line helpers use the default one-unit pen.
            using (Pen pen = new Pen(color, width))
                g.DrawLine(pen, p1, p2);
        }

        public void DrawPath(Graphics g, GraphicsPath path, Color color)
        {
            using (Pen pen = new Pen(color))
                g.DrawPath(pen, path);
        }

        public void FillPolygon(PointF[] points, Color color, Graphics g)
        {
            using (SolidBrush brush = new SolidBrush(color))
                g.FillPolygon(brush, points);
        }

        /// <summary>
        /// 评级: value 中每个'★'画一个 star 图标, 其它字符画一个 stara 图标, 从 rect 左端起排列,
        /// 图标边长为 rect 的高度; 图标为 null 时画该字符
        /// </summary>
        public void DrawStar(string value, Icon star, Icon stara, RectangleF rect, Graphics g)
        {
            if (string.IsNullOrEmpty(value))
                return;
            // Icons are square, with a side equal to rect.Height.
            float size = rect.Height;
            // Stops at the first icon that would cross rect.Right: with X=0, Width=50 and
            // Height=20 only two icons fit, because the third would end at 60.
            for (int i = 0; i < value.Length && rect.X + (i + 1) * size <= rect.Right; i++)
            {
                // Only the '★' character selects star; every other character, spaces included,
                // selects stara.
                Icon icon = value[i] == '★' ? star : stara;
                RectangleF r = new RectangleF(rect.X + i * size, rect.Y, size, size);
                // Icons are drawn into the cell rounded to integers; a null icon falls back to the
                // character itself, centered in its cell in ForeColor.
                if (icon != null)
                    g.DrawIcon(icon, Rectangle.Round(r));
                else
                    DrawString(value[i].ToString(), ForeColor, r, StringAlignment.Center, DefaultFont, g);
            }
        }

        static void AppendColor(StringBuilder sb, string name, Color c)
        {
            // Writes all four ARGB channels as numbers from 0 to 255 in single-quoted attributes.
            sb.AppendFormat("<{0} A='{1}' R='{2}' G='{3}' B='{4}' />", name, c.A, c.R, c.G, c.B);
        }

        static void AppendFont(StringBuilder sb, string name, Font f)
        {
            // Prefers the font name as it was originally requested, falling back to Name; Style is
            // the enum's text form, such as Regular or 'Bold, Italic'.
            sb.AppendFormat("<{0} Name='{1}' Size='{2}' Style='{3}' />", name, f.OriginalFontName ?? f.Name, f.Size, f.Style);
        }
    }
}
