namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 行情相关的基本数据(评级、上市日期、每股指标)
    /// </summary>
    public struct QuoteInfo
    {
        /// <summary>
        /// 评级(星数)
        /// </summary>
        public float Star { get; set; }
        /// <summary>
        /// 上市日期 yyyyMMdd
        /// </summary>
        public int ListDate { get; set; }
        /// <summary>
        /// 净资产收益率
        /// </summary>
        public float NetProfitEarningRate { get; set; }
        /// <summary>
        /// 每股未分配利润
        /// </summary>
        public float MoneyPerShare { get; set; }
        /// <summary>
        /// 每股公积金
        /// </summary>
        public float AccuFundPerShare { get; set; }
    }
}
