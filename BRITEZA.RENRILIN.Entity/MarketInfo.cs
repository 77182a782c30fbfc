namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 市场(交易所)状态
    /// </summary>
    public struct MarketInfo
    {
        /// <summary>
        /// 交易日 yyyyMMdd
        /// </summary>
        public int OrigDate { get; set; }
        /// <summary>
        /// 市场时间 HHmmss
        /// </summary>
        public int OrigTime { get; set; }
        /// <summary>
        /// 已收市
        /// </summary>
        public bool Closed { get; set; }
    }
}
