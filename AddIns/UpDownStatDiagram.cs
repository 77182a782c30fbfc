/*
 * Draws the advance/decline panel as vertical bars around a centered zero line. A first pass finds
 * the largest count up to currentEnd and rescales the caller's PortionInfo from it. A second pass
 * draws an up bar and a down bar for each minute in the visible window.
 */
using System;
using System.Drawing;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 指标面板的“涨跌家数”：每分钟上涨家数画在零线之上(UpColor)，下跌家数画在零线之下(DownColor)
    /// </summary>
    internal static class UpDownStatDiagram
    {
        /// <summary>
        /// datas 与分钟位置一一对应(前 10 个集合竞价位置为空)，画到 currentEnd 为止。
        /// 面板的 Range/Offset 取自数据：零线居中，上下各为最大家数。
        /// </summary>
        public static void Draw(StockUpDownStatData[] datas, XYStatus xyStatus, PortionInfo pi, Style style, int currentEnd, Graphics g)
        {
            float max = 0;
            for (int i = 0; i < datas.Length && i <= currentEnd; i++)
            {
                max = Math.Max(max, Math.Max(datas[i].UpCount, datas[i].DownCount));
            }
            if (max <= 0)
                return;
            // Example: a max of 500 gives Range 1050 and Offset 525, so the panel spans -525 to
            // 525 and the tallest bar stops 5% short of the edge.
            pi.Range = max * 2.1f;
            pi.Offset = pi.Range / 2;
            float y0 = XYUtility.GetY(0, pi.Range, pi.Offset, pi.Bounds);
            style.DrawHLine(y0, pi.Bounds, style.ForeColor, g);
            // Starts at the visible window's left edge, clamped to 0, and stops at the window end,
            // the data end or currentEnd, whichever comes first.
            for (int i = Math.Max(xyStatus.Offset, 0); i <= xyStatus.End && i < datas.Length && i <= currentEnd; i++)
            {
                if (datas[i].UpCount == 0 && datas[i].DownCount == 0)
                    continue;
                float x = XYUtility.GetX(i, xyStatus.N, xyStatus.Offset, pi.Bounds);
                style.DrawLine(new PointF(x, y0), new PointF(x, XYUtility.GetY(datas[i].UpCount, pi.Range, pi.Offset, pi.Bounds)), style.UpColor, 1, g);
                style.DrawLine(new PointF(x, y0), new PointF(x, XYUtility.GetY(-datas[i].DownCount, pi.Range, pi.Offset, pi.Bounds)), style.DownColor, 1, g);
            }
        }
    }
}
