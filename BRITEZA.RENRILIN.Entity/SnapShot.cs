/*
 * Reads two float32 values, 8 bytes in all, moving the cursor i past them; IsEmpty treats a record
 * where both values are exactly zero as having no trades yet.
 */
using BRITEZA.RENRILIN.Entity.Interface;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 个股快照(分时图的最高/最低价).
    /// 记录格式(小端): float32 HighPx, float32 LowPx
    /// </summary>
    public struct SnapShot : ILoad
    {
        public float HighPx;
        public float LowPx;

        /// <summary>
        /// 尚无成交(最高最低都为0)
        /// </summary>
        public bool IsEmpty { get { return HighPx == 0 && LowPx == 0; } }

        public void Load(byte[] blob, ref int i)
        {
            HighPx = Blob.ReadSingle(blob, ref i);
            LowPx = Blob.ReadSingle(blob, ref i);
        }
    }
}
