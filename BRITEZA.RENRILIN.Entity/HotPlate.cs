using BRITEZA.RENRILIN.Entity.Interface;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 热点板块的一条统计(命令88的应答记录).
    /// 记录格式(小端), 按声明顺序: int32 SubCategoryId, UpStock 为12字节 UTF-16 代码('\0'补齐),
    /// StockNum 为 int32, 其余 float32
    /// </summary>
    public class HotPlate : ILoad
    {
        /// <summary>
        /// 板块 ID
        /// </summary>
        public int SubCategoryId;
        /// <summary>
        /// 领涨股票代码
        /// </summary>
        public string UpStock;
        /// <summary>
        /// 涨幅
        /// </summary>
        public float UpRange;
        public float AvgPrice;
        /// <summary>
        /// 均复权涨幅
        /// </summary>
        public float AvgUpDownRatio;
        public float TotalVolume;
        public float TotalValue;
        /// <summary>
        /// 内外市场比
        /// </summary>
        public float DealRate;
        public float TurnOverRate;
        public float PE;
        /// <summary>
        /// 股票数
        /// </summary>
        public int StockNum;
        /// <summary>
        /// 涨股比例
        /// </summary>
        public float UpsRatio;
        /// <summary>
        /// 三分钟涨速
        /// </summary>
        public float ThreeMinuteUpRange;

        public void Load(byte[] blob, ref int i)
        {
            SubCategoryId = Blob.ReadInt32(blob, ref i);
            UpStock = Blob.ReadCode(blob, ref i);
            UpRange = Blob.ReadSingle(blob, ref i);
            AvgPrice = Blob.ReadSingle(blob, ref i);
            AvgUpDownRatio = Blob.ReadSingle(blob, ref i);
            TotalVolume = Blob.ReadSingle(blob, ref i);
            TotalValue = Blob.ReadSingle(blob, ref i);
            DealRate = Blob.ReadSingle(blob, ref i);
            TurnOverRate = Blob.ReadSingle(blob, ref i);
            PE = Blob.ReadSingle(blob, ref i);
            StockNum = Blob.ReadInt32(blob, ref i);
            UpsRatio = Blob.ReadSingle(blob, ref i);
            ThreeMinuteUpRange = Blob.ReadSingle(blob, ref i);
        }
    }
}
