/*
 * One security's group membership: a StockCode plus a list of group IDs that is created once and
 * filled through GroupIDs.
 */
using System.Collections.Generic;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 一只证券所属的板块 ID
    /// </summary>
    public class StockGroupMappingItem
    {
        private readonly List<int> groupIDs = new List<int>();

        public StockCode StockCode { get; set; }
        public IList<int> GroupIDs { get { return groupIDs; } }
    }
}
