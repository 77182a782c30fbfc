using BRITEZA.RENRILIN.Entity.Interface;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 期货行情快照(命令20004的应答记录).
    /// 记录格式(小端): 下列 float32 字段按声明顺序;
    /// 然后 Bids、Offers, 各为 int32 档数 n 加 n × (float32 Price, int32 Size)
    /// </summary>
    public struct FutureSnapShot : ILoad
    {
        public float LastPrice;
        public float OpenPx;
        public float HighPx;
        public float LowPx;
        /// <summary>
        /// 昨结算
        /// </summary>
        public float LastResult;
        /// <summary>
        /// 现手
        /// </summary>
        public float LastVolume;
        public float TotalVolume;
        /// <summary>
        /// 持仓量
        /// </summary>
        public float HoldVolume;
        public PriceLevel[] Bids;
        public PriceLevel[] Offers;

        public void Load(byte[] blob, ref int i)
        {
            LastPrice = Blob.ReadSingle(blob, ref i);
            OpenPx = Blob.ReadSingle(blob, ref i);
            HighPx = Blob.ReadSingle(blob, ref i);
            LowPx = Blob.ReadSingle(blob, ref i);
            LastResult = Blob.ReadSingle(blob, ref i);
            LastVolume = Blob.ReadSingle(blob, ref i);
            TotalVolume = Blob.ReadSingle(blob, ref i);
            HoldVolume = Blob.ReadSingle(blob, ref i);
            Bids = Blob.ReadLevels(blob, ref i);
            Offers = Blob.ReadLevels(blob, ref i);
        }
    }
}
