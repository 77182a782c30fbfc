namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// K线数据(一根K线)
    /// </summary>
    public class KLineData
    {
        /// <summary>
        /// 时间(日期或HHmm)
        /// </summary>
        public int TradeTime { get; set; }
        public float OpenPx { get; set; }
        public float HighPx { get; set; }
        public float LowPx { get; set; }
        public float LastPx { get; set; }
        /// <summary>
        /// 成交量
        /// </summary>
        public double TradeQty { get; set; }
        /// <summary>
        /// 成交额
        /// </summary>
        public double TradeValue { get; set; }
    }
}
