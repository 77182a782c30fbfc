/*
 * Contract for a quote client. It covers login and an authentication flag, connect and disconnect,
 * host and proxy settings, and error reporting. It also has a raw command request and typed
 * requests for market info, snapshots, minute data and K-lines, each keyed by exchange and code.
 */
using System;

namespace BRITEZA.RENRILIN.Entity.Interface
{
    /// <summary>
    /// 行情接口
    /// </summary>
    public interface IStockQuote
    {
        /// <summary>
        /// 登录服务器
        /// </summary>
        /// <param name="userId">登录名</param>
        /// <param name="password">密码</param>
        void Login(string userId, string password);

        /// <summary>
        /// Read-only here; the interface gives callers no way to set it, so only an implementation
        /// changes it.
        /// </summary>
        bool IsAuthenicated { get; }
        void Connect();
        void Disconnect();
        // properties
        string UserName { get; set; }
        string Password { get; set; }
        byte Proxy { get; set; }
        string Host { get; set; }
        int Port { get; set; }
        string ProxyHost { get; set; }
        int ProxyPort { get; set; }
        string ProxyUserName { get; set; }
        string ProxyPassword { get; set; }

        void FireError(System.Exception ex);
        /// <summary>
        /// Takes a numeric command and a raw byte payload, unlike the typed requests that follow.
        /// </summary>
        void Request(int command, byte[] blob);
        void LoadBaseData();
        void UpdateQuoteData();
        void RequestMarketInfo(ExchangeType exchange);
        /// <summary>
        /// 请求分时走势(快照)
        /// </summary>
        /// <param name="exchange">交易所</param>
        /// <param name="stockId">代码</param>
        void RequestSnapShot(ExchangeType exchange, string stockId);
        void RequestMinuteData(ExchangeType exchange, string stockId, int tradeDate);
        /// <summary>
        /// Besides exchange and code, takes a K-line type byte, a mode byte, a starting date and a
        /// count n.
        /// </summary>
        void RequestKLineData(ExchangeType exchange, string stockId, byte klineType, byte mode, int beginDate, int n);
        /// <summary>
        /// 请求日K线数据
        /// </summary>
        /// <param name="exchange">交易所类型</param>
        /// <param name="stockId">股票代码</param>
        void RequestDayK(ExchangeType exchange, string stockId);
        /// <summary>
        /// 请求日K线数据
        /// </summary>
        /// <param name="exchange">交易所类型</param>
        /// <param name="stockId">股票代码</param>
        /// <param name="daycnt">天数</param>
        void RequestDayK(ExchangeType exchange, string stockId, int daycnt);
    }
}
