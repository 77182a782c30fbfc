namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 行情服务的请求命令号(IStockQuote.Request 的 command)
    /// </summary>
    public enum MsgID
    {
        /// <summary>
        /// 分时最新时间与香蕉线(盘口委托均价/委托量)
        /// </summary>
        MinuteLatestTimeAndBananaLine = 20010,
        /// <summary>
        /// 涨跌家数统计
        /// </summary>
        StockUpDownStatData = 20011,
    }
}
