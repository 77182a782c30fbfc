/*
 * Declares the two add-in contracts of the minute chart: IDiagram items get stock and minute data
 * through Reset and Init, then draw per minute slot and on the cursor layer, while IRTMinDiagram
 * items draw in a single call.
 */
using System;
using System.Drawing;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 分时图上按分钟绘制的附加图元(信息地雷、十字光标)
    /// </summary>
    internal interface IDiagram
    {
        /// <summary>证券切换时调用</summary>
        void Reset(StockData sd);
        /// <summary>每次重画主层之前，以当前的分钟数据调用</summary>
        void Init(MinuteDataItem[] md, StockData sd, XYStatus xyStatus);
        /// <summary>主层上画第 i 个分钟位置(x 为像素位置，w 为每分钟宽度)</summary>
        void DrawElement(int i, float x, float w, Style style, Graphics g);
        /// <summary>活动层(光标层)上画；先以 cacheRectangle 报告要画的区域</summary>
        void DrawActiveObject(Action<Rectangle> cacheRectangle, Style style, Graphics g);
    }

    /// <summary>
    /// 分时图主层上整体绘制的附加图元(如价位预警线)
    /// </summary>
    internal interface IRTMinDiagram
    {
        /// <summary>
        /// Gets only the stock code, with no minute data or cursor state, so an implementer draws
        /// from state it holds itself.
        /// </summary>
        void Draw(StockCode stockCode, Style style, Graphics g);
    }
}
