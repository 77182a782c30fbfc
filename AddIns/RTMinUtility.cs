/*
 * Static helpers for the minute chart: converting yyyyMMdd integers to dates, and computing an
 * index's lead bars, which also widen the caller's price range.
 */
using System;
using System.Collections.Generic;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 分时图的计算
    /// </summary>
    internal static class RTMinUtility
    {
        /// <summary>
        /// yyyyMMdd 转为日期
        /// </summary>
        public static DateTime ToDate(int date)
        {
            // The digits are split by integer division into year, month and day; an out-of-range
            // month or day makes the DateTime constructor throw.
            return new DateTime(date / 10000, date / 100 % 100, date % 100);
        }

        /// <summary>
        /// 指数的领先柱线：每分钟为 昨收 + (均价 - 最新价)，即不加权的领先指数相对加权指数的差，
        /// 画成昨收线上下的红绿柱；并以柱端扩展价格坐标。非指数(及分类指数)没有领先柱，返回 null。
        /// </summary>
        public static IList<float> GetLXItems(StockInfo info, StockCode stockCode, MinuteDataItem[] items, IndexData indexData, ref float max, ref float min)
        {
            if (!info.IsIndex || info.IsCategoryIndex || stockCode.Exchange == ExchangeType.HK)
                return null;
            float[] lx = new float[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                lx[i] = info.PrevClosePx;
                // Minutes without a last or an average price stay at the previous close and leave
                // max and min untouched. For example, a close of 3000, an average of 3010 and a
                // last of 3005 give 3005.
                if (items[i].LastPx > 0 && items[i].AveragePx > 0)
                {
                    lx[i] += items[i].AveragePx - items[i].LastPx;
                    max = Math.Max(max, lx[i]);
                    min = Math.Min(min, lx[i]);
                }
            }
            return lx;
        }
    }
}
