/*
 * Paints a tab-like button. Draw sizes the button to its title, outlines a closed seven-point
 * polygon whose top or bottom corners are cut according to Alignment, fills it with a color that
 * depends on focus, and centers the title inside it. Draw also records the width and rectangle it
 * used, so Width and Bounds describe the last draw and are empty before the first one. Colors come
 * from overridable methods that read the shared Style, and JToolbarButtonDiagram overrides two of
 * them.
 */
using System.Drawing;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns {
    public class JButtonDiagram {
        
        /// <summary>
        /// Passed to BackColor on each draw to choose the fill color.
        /// </summary>
        private bool focus = false;
        
        /// <summary>
        /// Pixel size of each cut corner and the title's offset below the button's top. It has no
        /// setter, so every button uses 2.
        /// </summary>
        private int cornerSize = 2;
        
        private string title = string.Empty;
        
        private Orientation align = Orientation.Top;
        
        /// <summary>
        /// Written only by Draw, so it reads 0 until the first Draw has run.
        /// </summary>
        private float width = 0f;
        
        private Style style = new Style();
        
        /// <summary>
        /// Padding added on each side of the measured title, so the button is as wide as the text
        /// plus twice this value.
        /// </summary>
        private int textSpace = 2;
        
        /// <summary>
        /// The last rectangle Draw laid out. It stays an empty rectangle until Draw runs.
        /// </summary>
        private RectangleF bounds;
        
        public string Title {
            get {
                return this.title;
            }
            set {
                this.title = value;
            }
        }
        
        public float Width {
            get {
                return this.width;
            }
        }
        
        public bool Focus {
            get {
                return this.focus;
            }
            set {
                this.focus = value;
            }
        }
        
        public Orientation Alignment {
            get {
                return this.align;
            }
            set {
                this.align = value;
            }
        }
        
        public int TextSpace {
            get {
                return this.textSpace;
            }
            set {
                this.textSpace = value;
            }
        }
        
        public BRITEZA.RENRILIN.Entity.Style Style {
            get {
                return this.style;
            }
            set {
                this.style = value;
            }
        }
        
        public RectangleF Bounds {
            get {
                return this.bounds;
            }
        }
        
        public void Draw(Graphics g, RectangleF bounds) {
            // Font is three points smaller than the style default; a default size of 3 or less
            // gives a size the Font constructor rejects. It is disposed after each draw.
            using (Font f = new Font(style.DefaultFont.FontFamily.Name, style.DefaultFont.Size-3))
            using (GraphicsPath gp = new GraphicsPath()) {
                // The parameter is a struct copy, so widening it here leaves the caller's
                // rectangle unchanged; only its origin and height are kept. Example: a title
                // measuring 40 with TextSpace 2 gives a width of 44, stored both in the width
                // field and in the local rectangle.
                bounds.Width = width = g.MeasureString(this.title, f).Width + this.textSpace + this.textSpace;
                // The field needs this. because the parameter of the same name hides it.
                this.bounds = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                // Six corners plus a repeat of the first, so AddLines traces a closed outline. For
                // an Alignment other than Top or Bottom, every point stays at (0,0).
                PointF[] points = new PointF[7];
                switch (this.align) {
                    case Orientation.Top:
                        // Top cuts the two upper corners and keeps the bottom edge square. For
                        // example, with X 0, width 44 and cornerSize 2, the top edge runs from x 2
                        // to x 42.
                        points[0] = new PointF(bounds.X + this.cornerSize, bounds.Y);
                        points[1] = new PointF(bounds.Right - this.cornerSize, bounds.Y);
                        points[2] = new PointF(bounds.Right, bounds.Top + this.cornerSize);
                        points[3] = new PointF(bounds.Right, bounds.Bottom);
                        points[4] = new PointF(bounds.X, bounds.Bottom);
                        points[5] = new PointF(bounds.X, bounds.Top + this.cornerSize);
                        points[6] = points[0];
                        break;
                        
                    case Orientation.Bottom:
                        // Bottom keeps the top edge square and cuts the lower corners, with the
                        // bottom edge one pixel above bounds.Bottom.
                        points[0] = new PointF(bounds.X, bounds.Y);
                        points[1] = new PointF(bounds.Right, bounds.Y);
                        points[2] = new PointF(bounds.Right, bounds.Bottom - 1 - this.cornerSize);
                        points[3] = new PointF(bounds.Right - this.cornerSize, bounds.Bottom - 1);
                        points[4] = new PointF(bounds.X + this.cornerSize, bounds.Bottom - 1);
                        points[5] = new PointF(bounds.X, bounds.Bottom - 1 - this.cornerSize);
                        points[6] = points[0];
                        break;
                }
                gp.AddLines(points);
                // The fill is painted first so the title lands on top of it.
                using (Brush brush = new SolidBrush(BackColor(focus))) {
                    g.FillPath(brush, gp);
                }
                using (Brush brush = new SolidBrush(ForeColor(focus))) {
                    using (StringFormat sf = new StringFormat()) {
                        sf.Alignment = StringAlignment.Center;
                        // With Center alignment the x given is the text's midpoint, so the title
                        // is centered over the button's width; its top sits cornerSize below the
                        // button's top.
                        g.DrawString(this.title, f, brush, bounds.X + bounds.Width / 2, bounds.Y + this.cornerSize, sf);
                    }
                }
                if (this.Focus) {
                    float y = bounds.Y;
                    switch (this.Alignment) {
                        case Orientation.Top:
                            y = bounds.Bottom - 1;
                            break;
                        case Orientation.Bottom:
                            y = bounds.Y;
                            break;
                    }
                }
            }
        }
        
        protected virtual void DrawBorder(Graphics g, RectangleF bounds) {
            // Outlines the rectangle through the style, using the color from BolderColor.
            this.style.DrawRectangle(bounds, BolderColor(), g);
        }
        
        protected virtual Color TextColor(bool focus) {
            return focus ? this.style.TagColor : this.style.TagColor;
        }
        
        protected virtual Color BolderColor() {
            return Color.FromArgb(201, 201, 201);
        }
        
        protected virtual Color BackColor(bool focus) {
            // A focused button fills with the style's ForeColor, any other with its ShadowColor.
            return focus ? style.ForeColor : style.ShadowColor;
        }
        
        protected virtual Color ForeColor(bool focus) {
            // The title color ignores focus and always comes from the style's TagColor.
            return style.TagColor;
        }
    }
    
    /// <summary>
    /// Reads the style through the Style property. Its BackColor override picks ForeColor when
    /// focused and ShadowColor otherwise, as the base does.
    /// </summary>
    public class JToolbarButtonDiagram : JButtonDiagram {
        
        protected override Color BackColor(bool focus) {
            return focus ? this.Style.ForeColor : this.Style.ShadowColor;
        }
        
        protected override Color TextColor(bool focus) {
            return focus ? this.Style.TagColor: this.Style.TagColor;
        }
    }
}
