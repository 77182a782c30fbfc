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
        /// 文档参数 "yyyyMMdd" 或 "yyyyMMdd,昨收"
        /// </summary>
        public static TradeDate Parse(string text)
        {
            string[] parts = text.Split(',');
            return new TradeDate(int.Parse(parts[0].Trim()), parts.Length > 1 ? float.Parse(parts[1].Trim(), System.Globalization.CultureInfo.InvariantCulture) : 0);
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
