using System.Collections.Generic;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 交易时间表
    /// </summary>
    public static class DataUtility
    {
        // 沪深: 集合竞价 9:15-9:24 (10个), 9:30-11:30 (121个), 13:01-15:00 (120个), 共251个
        private static readonly int[] stockTimes = Times(915, 924, 930, 1130, 1301, 1500);
        // 股指期货: 9:15-11:30 (136个), 13:01-15:15 (135个), 共271个
        private static readonly int[] futureTimes = Times(915, 1130, 1301, 1515);

        /// <summary>
        /// 每个分钟位置的时间 HHmm: 交易所值小于3(沪深)的251个含10个集合竞价位置, 其它(HK)271个
        /// </summary>
        public static int[] RTMinTimes(ExchangeType exchange)
        {
            return exchange < ExchangeType.HK ? stockTimes : futureTimes;
        }

        /// <summary>
        /// 各段(起, 止)内的每一分钟, 含两端
        /// </summary>
        private static int[] Times(params int[] ranges)
        {
            List<int> times = new List<int>();
            for (int r = 0; r < ranges.Length; r += 2)
            {
                for (int t = ranges[r]; t <= ranges[r + 1]; t = t % 100 == 59 ? t + 41 : t + 1)
                    times.Add(t);
            }
            return times.ToArray();
        }
    }
}
