/*
 * Pairs a StockCode with a value of any type; both are set once in the constructor and cannot be
 * reassigned afterwards.
 */
namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 证券代码及其附带数据(如 StockData, 或分时应答的交易日)
    /// </summary>
    public class StockItem<T>
    {
        public StockItem(StockCode stockCode, T data)
        {
            StockCode = stockCode;
            Data = data;
        }

        public StockCode StockCode { get; private set; }
        public T Data { get; private set; }
    }
}
