/*
 * Decodes one reply record into a quote snapshot. Each Blob read takes its field at the shared
 * cursor i and moves i past it, so Load must read the fields in exactly the record's byte order.
 * After Load returns, i points at the first byte after the record, which lets a caller decode
 * consecutive records from one buffer by passing the same i again. The level arrays are read last
 * because their length varies from record to record.
 */
using BRITEZA.RENRILIN.Entity.Interface;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 报价表用的行情快照(命令90的应答记录).
    /// 记录格式(小端): 下列字段按声明顺序, int32 TradeTime, 其余 float32;
    /// 然后 Bids、Offers, 各为 int32 档数 n 加 n × (float32 Price, int32 Size)
    /// </summary>
    public struct QuoteSnapShot : ILoad
    {
        /// <summary>
        /// HHmmss
        /// </summary>
        public int TradeTime;
        public float LastPx;
        public float OpenPx;
        public float HighPx;
        public float LowPx;
        /// <summary>
        /// 均价
        /// </summary>
        public float AvgPx;
        /// <summary>
        /// 现手
        /// </summary>
        public float NowHand;
        /// <summary>
        /// 成交笔数
        /// </summary>
        public float NumTrades;
        public float TotalVolumeTraded;
        public float TotalValueTraded;
        /// <summary>
        /// 外盘
        /// </summary>
        public float TotalBuy;
        /// <summary>
        /// 内盘
        /// </summary>
        public float TotalSell;
        /// <summary>
        /// 委买总量
        /// </summary>
        public float TotalBidQty;
        /// <summary>
        /// 委卖总量
        /// </summary>
        public float TotalOfferQty;
        /// <summary>
        /// 量比
        /// </summary>
        public float QRatio;
        public float OneMinuteUpRate;
        public float ThreeMinuteUpRate;
        public float FiveMinuteUpRate;
        public PriceLevel[] Bids;
        public PriceLevel[] Offers;

        public void Load(byte[] blob, ref int i)
        {
            // TradeTime is the only int32 in the fixed part and it starts the record, so moving
            // any of these reads shifts every later field.
            TradeTime = Blob.ReadInt32(blob, ref i);
            LastPx = Blob.ReadSingle(blob, ref i);
            OpenPx = Blob.ReadSingle(blob, ref i);
            HighPx = Blob.ReadSingle(blob, ref i);
            LowPx = Blob.ReadSingle(blob, ref i);
            AvgPx = Blob.ReadSingle(blob, ref i);
            NowHand = Blob.ReadSingle(blob, ref i);
            NumTrades = Blob.ReadSingle(blob, ref i);
            TotalVolumeTraded = Blob.ReadSingle(blob, ref i);
            TotalValueTraded = Blob.ReadSingle(blob, ref i);
            TotalBuy = Blob.ReadSingle(blob, ref i);
            TotalSell = Blob.ReadSingle(blob, ref i);
            TotalBidQty = Blob.ReadSingle(blob, ref i);
            TotalOfferQty = Blob.ReadSingle(blob, ref i);
            QRatio = Blob.ReadSingle(blob, ref i);
            OneMinuteUpRate = Blob.ReadSingle(blob, ref i);
            ThreeMinuteUpRate = Blob.ReadSingle(blob, ref i);
            FiveMinuteUpRate = Blob.ReadSingle(blob, ref i);
            // The fixed part is 72 bytes (one int32 and seventeen float32). Each level list then
            // takes 4 + 8n bytes, so 5 bids and 5 offers make a 72 + 44 + 44 = 160-byte record; a
            // count of zero gives an empty array.
            Bids = Blob.ReadLevels(blob, ref i);
            Offers = Blob.ReadLevels(blob, ref i);
        }
    }
}
