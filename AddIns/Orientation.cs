/*
 * Two-member enum with implicit values, Top = 0 and Bottom = 1.
 */
namespace BRITEZA.RENRILIN.AddIns
{
    public enum Orientation
    {
        Top,
        Bottom
    }
}
