namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 股票状态
    /// </summary>
    public enum StockStatus
    {
        /// <summary>
        /// 正常
        /// </summary>
        Outer,
        /// <summary>
        /// 上市连续交易状态
        /// </summary>
        Listed,
        /// <summary>
        /// 停牌状态
        /// </summary>
        Paused,
        /// <summary>
        /// 退市
        /// </summary>
        Delisted,
        /// <summary>
        /// 未上市
        /// </summary>
        Prelisting,
        /// <summary>
        /// 上市首日
        /// </summary>
        FirstDay = 10,
        /// <summary>
        /// 增发首日
        /// </summary>
        Append,
    }
}
