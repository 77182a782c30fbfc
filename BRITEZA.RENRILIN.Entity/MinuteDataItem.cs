namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 一分钟的分时数据
    /// </summary>
    public struct MinuteDataItem
    {
        /// <summary>
        /// HHmm
        /// </summary>
        public int TimeStamp { get; set; }
        public float LastPx { get; set; }
        public float AveragePx { get; set; }
        /// <summary>
        /// 本分钟成交量
        /// </summary>
        public float Volume { get; set; }
        /// <summary>
        /// 本分钟成交额
        /// </summary>
        public float Amount { get; set; }
        /// <summary>
        /// 持仓量(期货)
        /// </summary>
        public float HoldVolume { get; set; }
        /// <summary>
        /// 增仓(期货)
        /// </summary>
        public float VolumeChanged { get; set; }
    }
}
