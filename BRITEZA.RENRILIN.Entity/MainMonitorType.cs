namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 主力监控类型
    /// </summary>
    public enum MainMonitorType : byte
    {
        /// <summary>
        /// 未知
        /// </summary>
        mmtUnknown = 0,
        /// <summary>
        /// 主力买入(大买单进入)
        /// </summary>
        mmtMainBuy = 1,
        /// <summary>
        /// 主力卖出(大卖单进入)
        /// </summary>
        mmtMainSell = 2,
        /// <summary>
        /// 急速上升
        /// </summary>
        mmtSpeedUp = 3,
        /// <summary>
        /// 急速下降
        /// </summary>
        mmtSpeedDown = 4,
        /// <summary>
        /// 低位反弹
        /// </summary>
        mmtLowRebound = 5,
        /// <summary>
        /// 高台跳水
        /// </summary>
        mmtHighDown = 6,
        /// <summary>
        /// 突然拉高
        /// </summary>
        mmtPoleVault = 7,
        /// <summary>
        /// 突然打压
        /// </summary>
        mmtDiving = 8,
        /// <summary>
        /// 机构脉冲(一口价成交)
        /// </summary>
        mmtOneImpact = 9,
        /// <summary>
        /// 区域放量
        /// </summary>
        mmtAreaHeavyVolume = 10,
    }
}
