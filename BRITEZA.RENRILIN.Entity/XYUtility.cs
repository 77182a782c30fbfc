using System.Drawing;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 横轴位置与 x、数值与 y 的换算. 从 offset 起的 n 个位置等分 rect 的宽度, 位置 i 居于第 i - offset 格的中点;
    /// 数值 v 的 y 为 rect.Bottom - (v + offset) * rect.Height / range
    /// </summary>
    public static class XYUtility
    {
        /// <summary>
        /// 每格宽度
        /// </summary>
        public static float GetSpaceX(int n, RectangleF rect)
        {
            return rect.Width / n;
        }

        public static int GetX(int i, int n, int offset, RectangleF rect)
        {
            return (int)XYUtilityEx.GetX(i, n, offset, rect);
        }

        /// <summary>
        /// x 所在格的位置; x 在 rect 左右边之外时为 -1(右边线属于最后一格)
        /// </summary>
        public static int GetIndex(float x, int n, int offset, RectangleF rect)
        {
            return XYUtilityEx.GetIndex(x, n, offset, rect);
        }

        public static float GetY(float v, float range, float offset, RectangleF rect)
        {
            return XYUtilityEx.GetY(v, range, offset, rect);
        }

        /// <summary>
        /// y 处的数值(GetY 的逆运算)
        /// </summary>
        public static float GetData(float y, float range, float offset, RectangleF rect)
        {
            return XYUtilityEx.GetData(y, range, offset, rect);
        }
    }
}
