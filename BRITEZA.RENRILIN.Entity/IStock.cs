namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 证券接口
    /// </summary>
    public interface IStock
    {
        /// <summary>
        /// 代码以及交易所
        /// </summary>
        string StockId
        {
            // The value combines the code and the exchange in one string.
            get;
        }
    }
}
