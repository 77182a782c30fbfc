namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 证券基本信息; default(StockInfo) 为空信息
    /// </summary>
    public struct StockInfo
    {
        public string StockId { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Symbol { get; set; }
        public InstrumentType InstrumentType { get; set; }
        /// <summary>
        /// 昨收
        /// </summary>
        public float PrevClosePx { get; set; }
        /// <summary>
        /// 价格小数位数
        /// </summary>
        public int Decimals { get; set; }
        /// <summary>
        /// 涨停价
        /// </summary>
        public float TodayTopPrice { get; set; }
        /// <summary>
        /// 跌停价
        /// </summary>
        public float TodayBottomPrice { get; set; }
        /// <summary>
        /// 期货: 昨持仓(持仓差 = 持仓 - Premium)
        /// </summary>
        public float Premium { get; set; }
        /// <summary>
        /// 板块指数(有均价线)
        /// </summary>
        public bool IsCategoryIndex { get; set; }
        /// <summary>
        /// 大盘指数(不再叠加大盘)
        /// </summary>
        public bool IsTopIndex { get; set; }

        public bool IsIndex { get { return InstrumentType == InstrumentType.CNIndex; } }
        /// <summary>
        /// 普通指数(非板块指数, 无均价)
        /// </summary>
        public bool IsNormalIndex { get { return IsIndex && !IsCategoryIndex; } }
    }
}
