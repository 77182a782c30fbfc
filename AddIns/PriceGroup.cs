using System;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 可以分条件选择的数据格子群组
    /// </summary>
    public enum PriceGroup
    {
        /// <summary>
        /// All is 0 and is the default for an unset group.
        /// </summary>
        All,
        /// <summary>
        /// 市场数据
        /// </summary>
        Market,
        /// <summary>
        /// 财务数据
        /// </summary>
        Finance,
        /// <summary>
        /// 行情统计
        /// </summary>
        Statistics,
        /// <summary>
        /// 指数
        /// </summary>
        Index,
        /// <summary>
        /// DDE信息
        /// </summary>
        DDE,
        /// <summary>
        /// None comes last, so new groups added before it change its numeric value.
        /// </summary>
        None
    }
}
