/*
 * Gives a user control two-layer buffered drawing. Draw paints the background and the OnDraw
 * content into a cached bitmap, puts a copy in BackgroundImage and then calls DrawActiveObjects.
 * DrawActiveObjects copies the cached bitmap back over that copy, adds the OnDrawActiveObjects
 * overlay and paints the result straight onto the control, so a subclass can refresh its overlay
 * by calling DrawActiveObjects without redrawing the static content.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BRITEZA.RENRILIN.AddIns
{
    public class JStyleChart:UserControl
    {
        /// <summary>
        /// Holds the static layer only, without overlays; it is kept at the control's size.
        /// </summary>
        private Image cacheImage = null;

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Every resize redraws the whole control, which also resizes the cached bitmap.
            Draw();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);
            }
            catch (InvalidOperationException)
            {
                OnPaint(e);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            try
            {
                base.OnPaintBackground(e);
            }
            catch (InvalidOperationException)
            {
                OnPaintBackground(e);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual void Draw()
        {
            // Calls from other threads are run on the control's thread through Invoke, and the
            // caller waits until the draw is done.
            if (this.InvokeRequired)
            {
                this.Invoke(new DrawDelegate(Draw));
            }
            else
            {
                // A zero width or height is skipped, since a bitmap cannot be created with that
                // size.
                if (this.Width > 0 && this.Height > 0)
                {
                    if (cacheImage == null)
                    {
                        // The bitmap is created on first use and recreated, with the old one
                        // disposed, whenever the control's size changes.
                        cacheImage = new Bitmap(this.Width, this.Height);
                    }
                    else if (!cacheImage.Size.Equals(this.Size))
                    {
                        cacheImage.Dispose();
                        cacheImage = new Bitmap(this.Width, this.Height);
                    }
                    OnDrawToBitmap(cacheImage as Bitmap);
                    if (this.BackgroundImage != null)
                    {
                        this.BackgroundImage.Dispose();
                    }
                    // BackgroundImage gets its own copy, so disposing or drawing on it leaves the
                    // cached bitmap intact.
                    this.BackgroundImage = cacheImage.Clone() as Image;
                    DrawActiveObjects();
                }
            }
        }

        public void DrawActiveObjects()
        {         
            try
            {
                if (this.BackgroundImage != null)
                {
                    // Copying the cached bitmap back first erases the overlay from the previous
                    // call before the new one is drawn.
                    using(Graphics g = Graphics.FromImage(this.BackgroundImage))
                    {
                        g.DrawImage(cacheImage, 0, 0);
                        OnDrawActiveObjects(g);
                    }
                    // Painting through CreateGraphics shows the result at once instead of waiting
                    // for the next paint event.
                    using (Graphics g = this.CreateGraphics())
                    {
                        g.DrawImage(this.BackgroundImage, 0, 0);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                DrawActiveObjects();
            }
            catch (Exception ex)
            {
                throw ex;
            }      
        }

        public virtual void Draw(float x, float y, float wScale, float hScale, Graphics g)
        {

        }

        protected virtual void OnDrawToBitmap(Bitmap bmp)
        {
            using (Graphics g = Graphics.FromImage(bmp))
            {
                OnDrawBackground(g);
                // On a bitmap, VisibleClipBounds covers the whole image, so OnDraw receives the
                // full bitmap area.
                OnDraw(g, g.VisibleClipBounds);
            }
        }

        protected virtual void OnDrawBackground(Graphics g)
        {
            g.Clear(this.BackColor);
        }
        protected virtual void OnDraw(Graphics g, RectangleF bounds)
        {

        }
        protected virtual void OnDrawActiveObjects(Graphics g)
        {

        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Focus moves to the control when the pointer enters it.
            this.Focus();
        }

        delegate void DrawDelegate();
    }
}
