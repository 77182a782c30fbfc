/*
 * Holds a panel's top and bottom padding in pixels, both settable after construction.
 */
namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 面板上下留白(像素)
    /// </summary>
    public class Space
    {
        public Space(int top, int bottom)
        {
            Top = top;
            Bottom = bottom;
        }

        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}
