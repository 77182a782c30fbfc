/*
 * Maps slot indices to x and values to y, without rounding x. Example: n=10, offset=5, rect X=0,
 * Width=200. Slot 7 centers at x=50, and GetIndex(50) gives back 7. At x=200, the right edge, k=10
 * is clamped to the last slot, giving 14. GetData inverts GetY.
 */
using System.Drawing;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 同 XYUtility 的换算, x 不取整(画线分析用)
    /// </summary>
    public static class XYUtilityEx
    {
        public static float GetX(int i, int n, int offset, RectangleF rect)
        {
            return rect.X + (i - offset + 0.5f) * rect.Width / n;
        }

        public static int GetIndex(float x, int n, int offset, RectangleF rect)
        {
            if (n <= 0 || x < rect.Left || x > rect.Right)
                return -1;
            int k = (int)((x - rect.X) * n / rect.Width);
            return offset + (k < n ? k : n - 1);
        }

        public static float GetY(float v, float range, float offset, RectangleF rect)
        {
            return rect.Bottom - (v + offset) * rect.Height / range;
        }

        public static float GetData(float y, float range, float offset, RectangleF rect)
        {
            return (rect.Bottom - y) * range / rect.Height - offset;
        }
    }
}
