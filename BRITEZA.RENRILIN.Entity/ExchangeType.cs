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
        /// 分时图按此名处理股指期货: 271个分钟(9:15-11:30, 13:01-15:15), 无集合竞价段, 有持仓量
        /// </summary>
        HK = IndexFuture,
    }
}
