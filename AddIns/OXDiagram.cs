/*
 * Draws a crosshair over a minute chart as an IDiagram add-in. It draws a vertical line at the
 * current minute with a time tag, a horizontal line at that minute's last price with price and
 * percent-change tags on both axes, and a floating panel of that minute's data. The mouse and key
 * handlers on the chart only set the active flag. Init must supply the minute array, the stock
 * data and the XYStatus, whose Current index selects the minute, before DrawActiveObject draws
 * anything. DrawElement draws nothing per element.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Controls;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 十字光标：鼠标在图内移动或用 Left/Right/Home/End 移动光标时，在光标分钟处画竖线、在该分钟价位画横线，
    /// 左右轴标出价格和涨跌幅、下轴标出时间，并在光标另一侧的浮动框(RTMinFloat)中列出该分钟的数据。
    /// Vernier 为十字光标的开关。
    /// </summary>
    internal class OXDiagram : IDiagram
    {
        private JChart chart;
        private RTMinDiagram diagram;
        private StockData sd;
        private MinuteDataItem[] md;
        private XYStatus xyStatus;
        private RTMinFloat readout;
        private bool vernier = true;
        // 鼠标在图内，或用键移动过光标
        private bool active;

        public OXDiagram(JChart chart, RTMinDiagram diagram)
        {
            this.chart = chart;
            this.diagram = diagram;
            readout = new RTMinFloat(chart) { Width = 124 };
            // The active flag follows whether the pointer is inside the diagram bounds, so moving
            // off the plot hides the crosshair on the next redraw.
            chart.MouseMove += (sender, e) => active = diagram.Bounds.Contains(e.Location);
            chart.MouseLeave += (sender, e) =>
            {
                active = false;
                // Redraws at once so the crosshair and panel disappear when the pointer leaves.
                chart.DrawActiveObjects();
            };
            chart.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Home || e.KeyCode == Keys.End)
                    active = true;
            };
        }

        public bool Vernier
        {
            get { return vernier; }
            set { vernier = value; }
        }

        public void Reset(StockData sd)
        {
            this.sd = sd;
        }

        public void Init(MinuteDataItem[] md, StockData sd, XYStatus xyStatus)
        {
            this.md = md;
            this.sd = sd;
            this.xyStatus = xyStatus;
        }

        public void DrawElement(int i, float x, float w, Style style, Graphics g)
        {
        }

        public void DrawActiveObject(Action<Rectangle> cacheRectangle, Style style, Graphics g)
        {
            // A missing XYStatus becomes -1, which the guard treats like an out-of-range index:
            // the panel is hidden and nothing is drawn.
            int i = xyStatus == null ? -1 : xyStatus.Current;
            if (!vernier || !active || md == null || sd == null || i < 0 || i >= md.Length)
            {
                readout.Visible = false;
                return;
            }
            MinuteDataItem item = diagram.GetCurrentItemData();
            StockInfo info = sd.Get<StockInfo>();
            RectangleF b = diagram.Bounds;
            PortionInfo pi = diagram.Portions[0];
            float x = XYUtility.GetX(i, xyStatus.N, xyStatus.Offset, b);
            float h = style.RowHeight;
            // The reference price is the trade date's previous price when a trade date is set,
            // otherwise the stock's previous close. It sets the up/down colours and the percent
            // tag.
            float pre = diagram.TradeDate.Date > 0 ? diagram.TradeDate.PrePrice : info.PrevClosePx;

            style.DrawVLine(x, b, style.TagColor, g);
            RectangleF t = new RectangleF(x - 30, b.Bottom, 60, h);
            style.FillRectangle(t, style.BackColor, g);
            style.DrawRectangle(t, style.TagColor, g);
            // TimeStamp is HHmm, so 935 is shown as 09:35.
            style.DrawString(string.Format("{0:00}:{1:00}", item.TimeStamp / 100, item.TimeStamp % 100), style.TagColor, t, StringAlignment.Center, g);
            if (item.LastPx > 0 && pi.Range > 0)
            {
                float y = XYUtility.GetY(item.LastPx, pi.Range, pi.Offset, pi.Bounds);
                RectangleF left = new RectangleF(b.X - 60, y - h / 2, 60, h);
                RectangleF right = new RectangleF(b.Right, y - h / 2, 60, h);
                style.DrawHLine(y, b, style.TagColor, g);
                foreach (RectangleF r in new[] { left, right })
                {
                    style.FillRectangle(r, style.BackColor, g);
                    style.DrawRectangle(r, style.TagColor, g);
                }
                style.DrawString(item.LastPx.ToString("F" + info.Decimals), style.GetUpDownColor(item.LastPx - pre), left, StringAlignment.Center, g);
                // A reference price of 0 shows 0%; for example, a last price of 10.5 against 10
                // gives 5.00%.
                style.DrawString(string.Format("{0:F2}%", pre == 0 ? 0 : (item.LastPx - pre) / pre * 100), style.GetUpDownColor(item.LastPx - pre), right, StringAlignment.Center, g);
            }

            // 画在主层缓存的复本上(JChart 每次整体复制)，故不必先恢复区域；没有成交的分钟不列数据
            readout.Visible = item.LastPx > 0;
            // The panel goes to the half away from the cursor: a cursor in the left half puts it
            // against the right edge, otherwise it goes to the left edge, one pixel inside and at
            // the top of the first portion.
            readout.Location = Point.Round(new PointF(x < b.X + b.Width / 2 ? b.Right - readout.Width - 1 : b.X + 1, pi.Bounds.Y + 1));
            readout.Draw(style, sd, item, diagram.TradeDate.Date > 0 ? diagram.TradeDate.Date : diagram.GetCurrentDate(), pre);
        }
    }
}
