/*
 * Passes chart data to the index engine and returns its results and index descriptions. Each
 * method is a single call into IndexEngine or a HistoryKData constructor.
 */
using System.Collections.Generic;
using BRITEZA.CoreManagement;
using BRITEZA.IndexCenterCore.Client;
using BRITEZA.IndexCenterCore.Common;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 图表与指标引擎之间的桥：把图表的K线交给引擎，取回指标说明和计算结果
    /// </summary>
    public static class Logic
    {
        /// <summary>
        /// 用图表(dataMgr)当前的K线计算指标 idxName；parms 为 null 时用缺省参数。
        /// 不认识的指标名(如"涨跌家数")或无数据时返回 null。
        /// </summary>
        public static IndexResultSet GetResults(string idxName, List<float> parms, IRealTimeDataMgr.IRealTimeDataMgr dataMgr)
        {
            // The quote data is read from dataMgr at the moment of the call, so the results
            // reflect what the chart holds at that time.
            return IndexEngine.Calculate(idxName, parms, dataMgr.GetCurrentQuoteData());
        }

        /// <summary>
        /// 把一只证券的K线包成引擎的数据，周期由 trans(baseData) 给出
        /// </summary>
        public static HistoryKData GetProvideKData(StockCode code, KLineData[] datas, TransFSPeriods trans, bool baseData)
        {
            // trans is called once with baseData, and its return value becomes the period.
            return new HistoryKData(datas, trans(baseData));
        }

        public static class SimpleIndexManager
        {
            /// <summary>
            /// 指标说明；不认识的指标名返回 null
            /// </summary>
            public static IndexInfo GetIndexInfo(string name)
            {
                return IndexEngine.GetIndexInfo(name);
            }
        }
    }
}
