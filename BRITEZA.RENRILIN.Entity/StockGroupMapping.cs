/*
 * Holds the security-to-group table; the list is created once, and Items returns that same list
 * for callers to fill and read.
 */
using System.Collections.Generic;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 证券与板块的对应表(本地数据库)
    /// </summary>
    public class StockGroupMapping
    {
        private readonly List<StockGroupMappingItem> items = new List<StockGroupMappingItem>();

        public IList<StockGroupMappingItem> Items { get { return items; } }
    }
}
