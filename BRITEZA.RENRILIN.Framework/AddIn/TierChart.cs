/*
 * Adds an optional overlay layer to a JChart. When Tier is off, OnDrawTier content is painted
 * straight into the main layer bitmap after each main redraw. When Tier is on, a separate
 * tierLayer bitmap is built from a copy of the main layer with OnDrawTier painted over it, and
 * active objects sit on that bitmap. Draw and DrawTier move themselves onto the UI thread and
 * share the drawingMain flag, so a request made during a main redraw is dropped and the main
 * redraw covers it.
 */
using System;
using System.Drawing;
using BRITEZA.RENRILIN.Controls;

namespace BRITEZA.RENRILIN.AddIn
{
    /// <summary>
    /// 带分层的 JChart：OnDrawTier 画的内容（如分析师画线）平时并入主层；Tier 为 true 时成为主层之上
    /// 单独缓存的一层，DrawTier() 只重画这一层，活动对象画在它上面。
    /// </summary>
    public class TierChart : JChart
    {
        /// <summary>
        /// Copy of the main layer plus tier content; used only while tier is true.
        /// </summary>
        private Bitmap tierLayer;
        private bool tier;
        /// <summary>
        /// Set for the duration of base.Draw; blocks re-entrant Draw and DrawTier calls.
        /// </summary>
        private bool drawingMain;

        public bool Tier
        {
            get { return tier; }
            set
            {
                // Setting the same value returns early and avoids a full redraw.
                if (tier == value)
                    return;
                tier = value;
                // 主层在含与不含分层内容之间切换
                Draw();
            }
        }

        /// <summary>
        /// 重画分层；Tier 为 false 时分层在主层中，即重画主层。
        /// </summary>
        public void DrawTier()
        {
            if (InvokeRequired)
            {
                // Invoke runs synchronously on the control's thread, and then this call returns.
                Invoke(new Action(DrawTier));
                return;
            }
            // 主层重画中(如 OnDraw 内的区域变化通知)请求的分层随主层一起画
            if (drawingMain)
                return;
            if (!tier)
            {
                Draw();
                return;
            }
            // With no main layer yet, there is nothing to copy under the tier content.
            if (MainLayer == null)
                return;
            // Active objects are redrawn only when DrawLayer returns true.
            if (DrawLayer(ref tierLayer, DrawOverMain))
                DrawActiveObjects();
        }

        public override void Draw()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(Draw));
                return;
            }
            if (drawingMain)
                return;
            drawingMain = true;
            try
            {
                base.Draw();
            }
            finally
            {
                // Reset in finally so that an exception during drawing does not leave every later
                // Draw ignored.
                drawingMain = false;
            }
        }

        /// <summary>
        /// 重画全部图层（主层与分层）。
        /// </summary>
        public void ReDraw()
        {
            Draw();
        }

        protected override void OnMainLayerDrawn()
        {
            if (tier)
            {
                DrawLayer(ref tierLayer, DrawOverMain);
            }
            else
            {
                // With Tier off, tier content goes directly onto MainLayer, with the whole control
                // area as bounds.
                using (Graphics g = Graphics.FromImage(MainLayer))
                {
                    OnDrawTier(g, new RectangleF(0, 0, Width, Height));
                }
            }
        }

        private void DrawOverMain(Graphics g, RectangleF bounds)
        {
            // Copies the main layer at 1:1 first, so the tier content is drawn on top of it.
            g.DrawImageUnscaled(MainLayer, 0, 0);
            OnDrawTier(g, bounds);
        }

        protected override Image ActiveLayerBase
        {
            get { return tier ? tierLayer : MainLayer; }
        }

        /// <summary>
        /// Empty by default; subclasses override it to paint their tier content.
        /// </summary>
        protected virtual void OnDrawTier(Graphics g, RectangleF bounds)
        {
        }
    }
}
