/*
 * Returns a copy of the codes in the user plate with the given id, read from the shared
 * UserDefineFactory. An unknown id gives an empty list.
 */
using System.Collections.Generic;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 用户自定义板块(含自选股)的证券列表
    /// </summary>
    public static class UserDefinedStockGroupManager
    {
        public static IEnumerable<StockCode> GetStockListById(int id)
        {
            return UserDefineFactory.GetInstance().GetStockListById(id);
        }
    }
}
