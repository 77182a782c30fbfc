namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 交易所类型
    /// </summary>
    public enum ExchangeType : byte
    {
        /// <summary>
        /// 全部(沪深合并)
        /// </summary>
        All = 0,
        /// <summary>
        /// 上海证券交易所
        /// </summary>
        SHSE = 1,
        SH = SHSE,
        SSE = SHSE,
        ShangHai = SHSE,
        Shanghai = SHSE,
        CNSESH = SHSE,
        /// <summary>
        /// 深圳证券交易所
        /// </summary>
        SZSE = 2,
        Shenzhen = SZSE,
        /// <summary>
        /// 中国金融期货交易所
        /// </summary>
        IndexFuture = 3,
        CFFEX = IndexFuture,
        /// <summary>
        /// 香港联合交易所(无集合竞价段, 271个分钟)
        /// </summary>
        HK = 4,
    }
}
