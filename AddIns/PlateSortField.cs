namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 排序字段
    /// </summary>
    public enum PlateSortField
    {
        /// <summary>
        /// 代码
        /// </summary>
        代码,
        /// <summary>
        /// 股票数
        /// </summary>
        股票数,
        /// <summary>
        /// 均价
        /// </summary>
        均价,
        /// <summary>
        /// 涨幅
        /// </summary>
        涨幅,
        /// <summary>
        /// 均复权涨幅
        /// </summary>
        均复权涨幅,
        /// <summary>
        /// 成交量
        /// </summary>
        成交量,
        /// <summary>
        /// 金额
        /// </summary>
        金额,
        /// <summary>
        /// 内外市场比
        /// </summary>
        内外市场比,
        /// <summary>
        /// 换手率
        /// </summary>
        换手率,
        /// <summary>
        /// 市盈率
        /// </summary>
        市盈率,
        /// <summary>
        /// 领涨股票
        /// </summary>
        领涨股票,
        /// <summary>
        /// 涨股比例
        /// </summary>
        涨股比例,
        /// <summary>
        /// 三分钟涨速
        /// </summary>
        三分钟涨速
    }
}
