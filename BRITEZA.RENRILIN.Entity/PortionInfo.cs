using System.Drawing;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 图中一个区域: 边界, 及数值到 y 的映射(见 XYUtility.GetY)
    /// </summary>
    public class PortionInfo
    {
        public RectangleF Bounds { get; set; }
        /// <summary>
        /// 区域高度所代表的数值跨度
        /// </summary>
        public float Range { get; set; }
        /// <summary>
        /// 区域底边的数值为 -Offset
        /// </summary>
        public float Offset { get; set; }
    }
}
