using System.Collections.Generic;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 板块分组(本地数据库)
    /// </summary>
    public class StockGroup
    {
        private readonly List<StockGroupItem> items = new List<StockGroupItem>();

        public List<StockGroupItem> Items { get { return items; } }

        /// <summary>
        /// 按 ID 查找, 没有时返回 null
        /// </summary>
        public StockGroupItem FindStockGroupItem(int id)
        {
            return items.Find(item => item.ID == id);
        }
    }
}
