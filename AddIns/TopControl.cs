/*
 * A two-tab toolbar fills the control. When the toolbar's current item changes, that tab's label
 * looks up a PriceGroup in QuoteConst.PGS, and TopControlHandler is raised with it. Init applies
 * the style's background and redraws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 报价表顶部的 行情/财务 切换. 切换时以 QuoteConst.PGS 中该标签的 PriceGroup 发出 TopControlHandler.
    /// </summary>
    public class TopControl : UserControl
    {
        private Toolbar toolbar = new Toolbar();
        /// <summary>
        /// The order here is the tab order, and ItemChanged's index points back into this array.
        /// </summary>
        private string[] items = { "行情", "财务" };

        public event EventHandler<TopControlEventArgs> TopControlHandler;

        public TopControl()
        {
            toolbar.Alignment = Orientation.Top;
            toolbar.TextSpace = 5;
            toolbar.Dock = DockStyle.Fill;
            toolbar.Items = items;
            toolbar.ItemChanged += (sender, e) =>
            {
                if (null != TopControlHandler)
                {
                    // The tab's label, not its index, is the key into PGS.
                    TopControlHandler(this, new TopControlEventArgs(QuoteConst.PGS[items[e.Index]]));
                }
            };
            this.Controls.Add(toolbar);
        }

        public void Init(Style style)
        {
            toolbar.BackColor = style.BackColor;
            toolbar.Draw();
        }

        public void SetCurrentItem(int index)
        {
            toolbar.Current = index;
        }
    }

    public class TopControlEventArgs : EventArgs
    {
        private PriceGroup group;
        public TopControlEventArgs(PriceGroup group)
        {
            this.group = group;
        }

        public PriceGroup Group { get { return this.group; } }
    }
}
