/*
 * Holds the client's in-memory market data in static collections guarded by one lock. These are
 * per-security StockData, exchange MarketInfo, keyed shared values, local group databases keyed by
 * database type and CLR type, and two security orderings. stockList records securities in the
 * order Set first saw them, while orderList is whatever the quote table last passed to
 * ResetStockCodeList; Next walks one of the two. List readers receive new lists, so callers never
 * iterate the internal lists.
 */
using System;
using System.Collections.Generic;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 客户端的行情数据仓库:证券列表及各证券的 StockData、市场信息、公共数据(如 "TradeDates")、
    /// 本地板块库,以及报价表当前的证券顺序
    /// </summary>
    public static class StockDA
    {
        private static readonly object sync = new object();
        /// <summary>
        /// Every key here also appears in stockList, and the reverse, because Set adds to both
        /// together. GetStockList relies on this when it indexes stocks.
        /// </summary>
        private static readonly Dictionary<StockCode, StockData> stocks = new Dictionary<StockCode, StockData>();
        private static readonly List<StockCode> stockList = new List<StockCode>();
        private static readonly Dictionary<ExchangeType, MarketInfo> markets = new Dictionary<ExchangeType, MarketInfo>();
        private static readonly Dictionary<string, object> data = new Dictionary<string, object>();
        private static readonly Dictionary<Tuple<LocalDBType, Type>, object> localDBs = new Dictionary<Tuple<LocalDBType, Type>, object>();
        /// <summary>
        /// Not readonly because ResetStockCodeList swaps in a new copy instead of editing the list
        /// in place.
        /// </summary>
        private static List<StockCode> orderList = new List<StockCode>();

        /// <summary>
        /// 证券的数据,未知证券返回 null
        /// </summary>
        public static StockData Get(StockCode stockCode)
        {
            StockData stockData;
            lock (sync)
                return stocks.TryGetValue(stockCode, out stockData) ? stockData : null;
        }

        /// <summary>
        /// 市场信息,没有时为 default(MarketInfo)
        /// </summary>
        public static MarketInfo Get(ExchangeType exchange)
        {
            MarketInfo info;
            lock (sync)
                return markets.TryGetValue(exchange, out info) ? info : default(MarketInfo);
        }

        public static void Set(ExchangeType exchange, MarketInfo info)
        {
            lock (sync)
                markets[exchange] = info;
        }

        /// <summary>
        /// 保存证券的一项数据;新证券加到证券列表末尾
        /// </summary>
        public static void Set<T>(StockCode stockCode, T value)
        {
            StockData stockData;
            lock (sync)
            {
                // A security not seen before gets an empty StockData and joins the end of
                // stockList, which fixes its place in Next and GetStockList.
                if (!stocks.TryGetValue(stockCode, out stockData))
                {
                    stockData = new StockData();
                    stocks.Add(stockCode, stockData);
                    stockList.Add(stockCode);
                }
            }
            stockData.Set<T>(value);
        }

        /// <summary>
        /// 公共数据(如 "TradeDates" 为 int[] 交易日),没有时为 default(T)
        /// </summary>
        public static T GetData<T>(string key)
        {
            object value;
            lock (sync)
                return data.TryGetValue(key, out value) ? (T)value : default(T);
        }

        public static void SetData<T>(string key, T value)
        {
            lock (sync)
                data[key] = value;
        }

        /// <summary>
        /// 本地板块库(StockGroup 或 StockGroupMapping);未载入时为空库
        /// </summary>
        public static T Load<T>(LocalDBType type) where T : new()
        {
            object db;
            lock (sync)
                return localDBs.TryGetValue(Tuple.Create(type, typeof(T)), out db) ? (T)db : new T();
        }

        /// <summary>
        /// 保存本地板块库(每种库的 StockGroup 与 StockGroupMapping 各一份)
        /// </summary>
        public static void Set<T>(LocalDBType type, T db)
        {
            lock (sync)
                localDBs[Tuple.Create(type, typeof(T))] = db;
        }

        /// <summary>
        /// 按列表顺序列出符合条件的证券
        /// </summary>
        public static IEnumerable<StockItem<StockData>> GetStockList(Func<StockItem<StockData>, bool> match)
        {
            List<StockItem<StockData>> result = new List<StockItem<StockData>>();
            lock (sync)
            {
                foreach (StockCode code in stockList)
                {
                    StockItem<StockData> item = new StockItem<StockData>(code, stocks[code]);
                    // A null match lists every security. match is called while the lock is held.
                    if (match == null || match(item))
                        result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// 设置报价表当前的证券顺序
        /// </summary>
        public static void ResetStockCodeList(List<StockCode> list)
        {
            lock (sync)
                orderList = new List<StockCode>(list);
        }

        public static IEnumerable<StockCode> GetOrderStockCodeList()
        {
            lock (sync)
                return new List<StockCode>(orderList);
        }

        /// <summary>
        /// 前后第 step 只证券(负数向前),首尾相接;顺序取报价表的顺序,
        /// 证券不在其中时取证券列表的顺序;都不在时返回原代码
        /// </summary>
        public static StockCode Next(StockCode stockCode, int step)
        {
            lock (sync)
            {
                // The quote table order is used only when it contains the code; otherwise the
                // order of first arrival is used.
                List<StockCode> list = orderList.Contains(stockCode) ? orderList : stockList;
                int i = list.IndexOf(stockCode);
                if (i < 0)
                    return stockCode;
                int n = list.Count;
                // Wraps in both directions. With 5 codes, i = 0 and step = -1 give ((-1 % 5) + 5)
                // % 5 = 4, the last code; i = 4 and step = 7 give (11 % 5 + 5) % 5 = 1.
                return list[((i + step) % n + n) % n];
            }
        }
    }
}
