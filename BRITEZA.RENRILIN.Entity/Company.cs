/*
 * Four company identifiers, stored as byte-sized values numbered 0 to 3.
 */
namespace BRITEZA.RENRILIN.Entity
{
    public enum Company : byte
    {
        BRITEZA = 0,
        StockStar = 1,
        DGS = 2,
        GTI =3
    }
}
