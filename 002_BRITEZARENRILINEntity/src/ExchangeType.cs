namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 交易所类型
    /// </summary>
    public enum ExchangeType : byte
    {
        /// <summary>
        /// 上海证券交易所
        /// </summary>
        SHSE = 1,
        /// <summary>
        /// 深圳证券交易所
        /// </summary>
        SZSE = 2,
        /// <summary>
        /// 中国金融期货交易所
        /// </summary>
        IndexFuture = 3,
    }
}
