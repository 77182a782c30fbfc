/*
 * Reads a high/low index pair from a little-endian blob via Blob.ReadSingle. An unloaded or
 * default instance reports IsEmpty.
 */
using BRITEZA.RENRILIN.Entity.Interface;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 指数快照(分时图的最高/最低指数).
    /// 记录格式(小端): float32 HighIndex, float32 LowIndex
    /// </summary>
    public struct IndexData : ILoad
    {
        public float HighIndex;
        public float LowIndex;

        /// <summary>
        /// 尚无数据(最高最低都为0)
        /// </summary>
        public bool IsEmpty { get { return HighIndex == 0 && LowIndex == 0; } }

        /// <summary>
        /// Expects i at the record start; on return i is 8 bytes further, at the next field.
        /// </summary>
        public void Load(byte[] blob, ref int i)
        {
            HighIndex = Blob.ReadSingle(blob, ref i);
            LowIndex = Blob.ReadSingle(blob, ref i);
        }
    }
}
