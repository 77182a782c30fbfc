/*
 * Draws the current security's alarm upper and lower prices as dashed horizontal lines with price
 * labels in the chart's first portion, and draws nothing when a past trade date is shown. The two
 * prices are read from AlarmStockManage once per security and cached in fields. The Reset handler
 * clears the cached security, so the next Draw reads them again.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Controls;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 价位预警：在价格区画出当前证券的预警上限价(UpColor)和下限价(DownColor)虚线及标注；
    /// 历史分时不画。预警改变(AlarmStockManage.Reset)后重读。
    /// </summary>
    internal class AlarmDiagram : IRTMinDiagram
    {
        private RTMinDiagram diagram;
        private StockCode loaded;
        private float high, low;

        public AlarmDiagram(JChart chart, RTMinDiagram diagram)
        {
            this.diagram = diagram;
            AlarmStockManage.Reset += (sender, e) => loaded = default(StockCode);
        }

        public void Draw(StockCode stockCode, Style style, Graphics g)
        {
            if (diagram.TradeDate.Date > 0)
                return;
            if (!loaded.Equals(stockCode))
            {
                AlarmStockManage.GetAlarm(stockCode, out high, out low);
                loaded = stockCode;
            }
            PortionInfo pi = diagram.Portions[0];
            if (pi.Range <= 0)
                return;
            DrawLine("预警上限 ", high, style.UpColor, pi, style, g);
            DrawLine("预警下限 ", low, style.DownColor, pi, style, g);
        }

        private static void DrawLine(string name, float price, Color color, PortionInfo pi, Style style, Graphics g)
        {
            float y = XYUtility.GetY(price, pi.Range, pi.Offset, pi.Bounds);
            // Skips an unset price (zero or below) and any price whose line would fall outside the
            // portion's bounds.
            if (price <= 0 || y < pi.Bounds.Top || y > pi.Bounds.Bottom)
                return;
            style.DrawHLine(y, pi.Bounds, color, DashStyle.Dash, g);
            // The label sits one row height above its line.
            style.DrawString(name + price.ToString("F2"), color, new RectangleF(pi.Bounds.X + 2, y - style.RowHeight, 0, 0), g);
        }
    }
}
