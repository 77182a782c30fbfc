namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// Values are set explicitly and All is 0, so it is the default of an unset field; keep these
    /// numbers stable when adding entries.
    /// </summary>
    public enum CategoryType
    {
        /// <summary>
        /// 代码
        /// </summary>
        Instrument = 1,
        /// <summary>
        /// No summary here, unlike the other entries.
        /// </summary>
        StockGroup = 2,
        /// <summary>
        /// 自定义
        /// </summary>
        Define = 3,
        /// <summary>
        /// 选股
        /// </summary>
        Pick = 4,
        /// <summary>
        /// 全部
        /// </summary>
        All = 0,
    }
}
