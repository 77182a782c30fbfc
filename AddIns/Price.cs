/*
 * Enum naming row kinds for JTable, with values from 0 (All) to 7 (Future).
 */
using System;

namespace BRITEZA.RENRILIN.AddIns
{
    public enum Price
    {
        All,
        Stock,
        Fund,
        Index,
        Bond,
        Warrant,
        Plate,
        Future
    }
}
