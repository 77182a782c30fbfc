/*
 * Builds a small hierarchy of shapes whose subclasses describe their outline by adding figures to
 * one shared GraphicsPath in OnInitPath. The default OnDraw and Contains each reset and rebuild
 * that path before using it, so the outline follows current state instead of being cached.
 * BoundsDiagram supplies a rectangle outline and raises BoundsChanged on every SetBounds, and
 * JElement adds a typed container.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.IoC;

namespace BRITEZA.RENRILIN.AddIns {
    public abstract class Diagram : IDisposable {
        private GraphicsPath path = new GraphicsPath();
        private Style.DrawMode drawMode = Style.DrawMode.FrameText;
        /// <summary>
        /// 绘图方式
        /// </summary>
        public Style.DrawMode DrawMode {
            get { return drawMode; }
            set { drawMode = value; }
        }
        public virtual void Draw(Graphics g) {
            OnDraw(g);
        }
        protected virtual void OnDraw(Graphics g) {
            path.Reset();
            path.FillMode = FillMode.Winding;
            OnInitPath(path);
            // Any DrawMode other than FrameText or SolidText builds the path but draws nothing.
            switch(this.DrawMode) {
                case Style.DrawMode.FrameText:
                    g.DrawPath(Pens.White, path);
                    break;
                case Style.DrawMode.SolidText:
                    g.FillPath(Brushes.White, path);
                    break;
            }
        }
        protected virtual void OnInitPath(GraphicsPath path) {
        }
        /// <summary>
        /// Rebuilds the outline first, so the point is tested against the latest bounds even before
        /// any draw.
        /// </summary>
        public bool Contains(int x, int y) {
            path.Reset();
            OnInitPath(path);
            return path.IsVisible(x, y);
        }

        #region IDisposable 成员
        protected void Dispose(bool disposing) {
            if(disposing) {
                this.path.Dispose();
            }
        }
        public void Dispose() {
            Dispose(true);
        }
        #endregion

    }
    public abstract class BoundsDiagram : Diagram {
        private RectangleF bounds = RectangleF.Empty;
        public RectangleF Bounds { get { return bounds; } }
        public void SetBounds(RectangleF bounds) {
            SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }
        /// <summary>
        /// Updates the stored rectangle in place and raises BoundsChanged on every call, even when
        /// the values are unchanged.
        /// </summary>
        public void SetBounds(float x, float y, float w, float h) {
            this.bounds.X = x;
            this.bounds.Y = y;
            this.bounds.Width = w;
            this.bounds.Height = h;
            if(BoundsChanged != null) BoundsChanged(this.bounds);
        }
        public event BRITEZA.RENRILIN.Controls.BoundsChanged BoundsChanged;
        public bool Visible { get; set; }
        public float Top { get { return bounds.Top; } }
        public float Bottom { get { return bounds.Bottom; } }
        protected override void OnInitPath(GraphicsPath path) {
            path.AddRectangle(bounds);
        }
    }
    public abstract class JElement<T> : BoundsDiagram where T : IDisposable {
        private T container = default(T);
        public JElement(T container) {
            this.InitContainer(container);
        }
        public T Container { get { return container; } }
        /// <summary>
        /// Runs from the JElement constructor, so an override executes after the derived class's
        /// field initializers but before its constructor body.
        /// </summary>
        public virtual void InitContainer(T container) {
            this.container = container;
        }

    }
}
