namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 交易日; default(TradeDate)(Date 为 0)表示当前交易日
    /// </summary>
    public struct TradeDate
    {
        public TradeDate(int date, float prePrice) : this()
        {
            Date = date;
            PrePrice = prePrice;
        }

        /// <summary>
        /// yyyyMMdd, 0 为当前交易日
        /// </summary>
        public int Date { get; set; }
        /// <summary>
        /// 该日的昨收
        /// </summary>
        public float PrePrice { get; set; }
    }
}
