// Stand-in for the quote server and the client's connection to it (IStockQuote): answers from the
// market data file (QuoteData.cs, setting "QuoteDataFile"). The connection's part is done as the
// real one would: LoadBaseData and minute data go into StockDA, and every reply is posted to the
// event broker, so it reaches the views on the UI thread after the request has returned.
// The market clock starts at the file's time and moves one minute every 3 s once connected
// (QuoteDataUpdate each time) until the close; the day's minute bars are revealed up to it.
using System;
using System.Diagnostics;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.MVC.EventBroker;

namespace Stubs.Servers
{
    public partial class QuoteServer : IStockQuote
    {
        private const string Topic = "topic://BRITEZA.RENRILIN.Interface/StockQuote/";
        private readonly string dataFile;
        private QuoteData data;
        /// <summary>
        /// 市场时钟 HHmm
        /// </summary>
        private int clock;
        private Timer timer;

        public QuoteServer()
        {
            dataFile = QuoteData.DataPath("QuoteDataFile", @"Data\quote.xml");
        }

        [Dependency]
        public EventBroker Broker { get; set; }

        private QuoteData Data
        {
            get
            {
                lock (this)
                {
                    if (data == null)
                    {
                        data = QuoteData.Load(dataFile);
                        clock = data.Time / 100;
                    }
                    return data;
                }
            }
        }

        public void Login(string userId, string password)
        {
            UserName = userId;
            Password = password;
            // The password is stored but never checked, so any non-empty user id signs in once the
            // data file loads.
            IsAuthenicated = !string.IsNullOrEmpty(userId) && Data != null;
        }

        public bool IsAuthenicated { get; private set; }

        public void Connect()
        {
            // No connection to Host, Port or the proxy is made; connecting only starts a WinForms
            // timer whose Tick advances the market clock every 3 s.
            timer = new Timer { Interval = 3000 };
            timer.Tick += (sender, e) => Tick();
            timer.Start();
        }

        public void Disconnect()
        {
            if (timer != null)
                timer.Stop();
            IsAuthenicated = false;
        }

        public string UserName { get; set; }
        public string Password { get; set; }
        public byte Proxy { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public string ProxyHost { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyUserName { get; set; }
        public string ProxyPassword { get; set; }

        public void FireError(Exception ex)
        {
            Trace.WriteLine(ex);
        }

        /// <summary>
        /// 证券列表与 StockInfo/QuoteInfo/FinancialInfo、市场信息、"TradeDates"、本地板块库
        /// </summary>
        public void LoadBaseData()
        {
            foreach (Security s in Data.Securities)
            {
                StockDA.Set(s.Code, s.Info);
                StockDA.Set(s.Code, s.Quote);
                StockDA.Set(s.Code, s.Financial);
            }
            foreach (ExchangeType ex in new[] { ExchangeType.SHSE, ExchangeType.SZSE, ExchangeType.IndexFuture })
                RequestMarketInfo(ex);
            StockDA.SetData("TradeDates", data.TradeDates);
            foreach (LocalDBType db in new[] { LocalDBType.System, LocalDBType.Basic, LocalDBType.Conceptual })
            {
                StockDA.Set(db, data.Groups);
                StockDA.Set(db, data.Mapping);
            }
        }

        /// <summary>
        /// 市场信息更新后发布 QuoteDataUpdate
        /// </summary>
        public void UpdateQuoteData()
        {
            foreach (ExchangeType ex in new[] { ExchangeType.SHSE, ExchangeType.SZSE, ExchangeType.IndexFuture })
                RequestMarketInfo(ex);
            Post("QuoteDataUpdate", EventArgs.Empty);
        }

        public void RequestMarketInfo(ExchangeType exchange)
        {
            int close = exchange == ExchangeType.IndexFuture ? 1515 : 1500;
            lock (this)
                StockDA.Set(exchange, new MarketInfo { OrigDate = Data.Date, OrigTime = Math.Min(clock, close) * 100, Closed = clock >= close });
        }

        /// <summary>
        /// 当日的最高最低(指数为 IndexData, 其它为 SnapShot)存入 StockDA
        /// </summary>
        public void RequestSnapShot(ExchangeType exchange, string stockId)
        {
            QuoteSnapShot q;
            Security s;
            lock (this)
            {
                s = Data.Find(new StockCode(exchange, stockId));
                if (s == null)
                    return;
                q = QuoteSnap(s);
            }
            if (s.Info.IsIndex)
                StockDA.Set(new StockCode(exchange, stockId), new IndexData { HighIndex = q.HighPx, LowIndex = q.LowPx });
            else
                StockDA.Set(new StockCode(exchange, stockId), new SnapShot { HighPx = q.HighPx, LowPx = q.LowPx });
        }

        /// <summary>
        /// 一日的分时数据存入证券的 StockData(当日 tradeDate 为 0; 历史日存为键 yyyyMMdd 的临时数据),
        /// 然后发布 MinuteDataResponsed(StockItem 的 Data 为 tradeDate)
        /// </summary>
        public void RequestMinuteData(ExchangeType exchange, string stockId, int tradeDate)
        {
            StockCode code = new StockCode(exchange, stockId);
            MinuteDataItem[] items = null;
            lock (this)
            {
                Security s = Data.Find(code);
                if (s == null)
                    return;
                Day d;
                if (s.Days.TryGetValue(tradeDate == 0 ? data.Date : tradeDate, out d))
                {
                    items = (MinuteDataItem[])d.Items.Clone();
                    if (tradeDate == 0)
                        Array.Clear(items, Elapsed(s.Code.Exchange), items.Length - Elapsed(s.Code.Exchange));
                }
            }
            if (items != null && tradeDate == 0)
            {
                StockDA.Set(code, items);
                RequestSnapShot(exchange, stockId);
            }
            else if (items != null)
                StockDA.Get(code).SetTempData(tradeDate.ToString(), items);
            Post("MinuteDataResponsed", new ResponseEventArgs<StockItem<int>>(new StockItem<int>(code, tradeDate)));
        }

        public void RequestKLineData(ExchangeType exchange, string stockId, byte klineType, byte mode, int beginDate, int n)
        {
            // Every K-line request throws NotSupportedException rather than returning bars, and
            // both RequestDayK overloads do the same.
            throw new NotSupportedException("样本行情数据没有K线");
        }

        public void RequestDayK(ExchangeType exchange, string stockId)
        {
            throw new NotSupportedException("样本行情数据没有K线");
        }

        public void RequestDayK(ExchangeType exchange, string stockId, int daycnt)
        {
            throw new NotSupportedException("样本行情数据没有K线");
        }

        /// <summary>
        /// 市场时钟走到下一分钟(股指期货的时间表包含沪深的), 收市后停止
        /// </summary>
        private void Tick()
        {
            lock (this)
            {
                // Each tick moves the clock to the next minute slot, so a trading minute passes
                // every 3 s rather than in real time.
                int next = Array.Find(DataUtility.RTMinTimes(ExchangeType.IndexFuture), t => t > clock);
                if (next == 0)
                {
                    timer.Stop();
                    return;
                }
                clock = next;
            }
            UpdateQuoteData();
        }

        /// <summary>
        /// 时钟之前(含)的分钟位置数
        /// </summary>
        private int Elapsed(ExchangeType exchange)
        {
            int[] times = DataUtility.RTMinTimes(exchange);
            int n = 0;
            while (n < times.Length && times[n] <= clock)
                n++;
            return n;
        }

        private void Post(string topic, EventArgs e)
        {
            if (Broker != null)
                Broker.Post(Topic + topic, this, e);
        }
    }
}
