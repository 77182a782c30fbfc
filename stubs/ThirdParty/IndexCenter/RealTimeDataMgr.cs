// Stand-in for the vendor's BRITEZA.IRealTimeDataMgr: the data-supply interface a chart implements
// for the indicator engine (RTMinDiagram.cs implements it; its "客户端数据供应" region).
using BRITEZA.IndexCenterCore.Common;

namespace BRITEZA.IRealTimeDataMgr
{
    public interface IRealTimeDataMgr
    {
        HistoryKData CurrentBaseQuoteData { get; }
        HistoryKData GetCurrentQuoteData();
        RealTimeData GetCurrentQuoteLatestData();
        HistoryKData GetSpecifiedQuoteData(StockInfo info);
    }

    /// <summary>
    /// 最新一笔行情(无成员被调用)
    /// </summary>
    public class RealTimeData
    {
    }
}

// IndexPortionDiagram.cs imports BRITEZA.UniversalAddInCore.Common but uses nothing from it; a
// namespace exists only through a type in it.
namespace BRITEZA.UniversalAddInCore.Common
{
    internal static class NamespacePlaceholder { }
}
