// Stand-in for the quote server's market database: reads the market data file (Data\quote.xml).
//
// Format (XML, utf-8; numbers invariant culture; codes are "SH600000", "SZ000001", "CF"+id for CFFEX):
//   <QuoteData date="yyyyMMdd" time="HHmmss">   current trade date and the market clock at start
//     <TradeDates>yyyyMMdd yyyyMMdd ...</TradeDates>   ascending, ends with the current date
//     <Stock code name type decimals prev [limit] [top] [hold] [tickets] [star list roe undist reserve]
//            [report netProfit shares float assets flow income profit eps bps holders ratio]>
//       type: an InstrumentType name (CNIndex, CNAEquity, CNGrowingEquity, GEM, CNBEquity, CNFund, IF);
//       prev: previous close (futures: previous settlement) of the current date; limit: daily limit
//       as a fraction (default 0.1, none for indexes); top="1": main index; hold: previous open
//       interest (futures); tickets="spread bidQty offerQty": average order-book spread and queued
//       quantities (order-ticket items); star..reserve: QuoteInfo; report..ratio: FinancialInfo.
//       <Day date open high low close volume [hold] [seed]/>   one trade date of minute bars
//     </Stock>
//     <Group id parent name [members="SH600000 SZ000002 ..."]/>   stock group tree (root parent 0)
//   </QuoteData>
// A Day is expanded into one bar per minute (241 for SH/SZ, after 10 empty call-auction slots;
// 271 for CFFEX) deterministically: a random walk from `seed` (default: from code and date), pinned
// to open and close and stretched to touch high and low, rounded to `decimals`; volume is spread
// over the minutes in a U shape (lots of 100 shares, futures 1), amount = volume x price, open
// interest runs linearly from `hold` of the stock to `hold` of the day. Order-ticket items follow
// the minute prices with the stock's spread and quantities. A group's members also count as
// members of its ancestor groups.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using BRITEZA.RENRILIN.Entity;

namespace Stubs.Servers
{
    internal class Security
    {
        public StockCode Code;
        public StockInfo Info;
        public QuoteInfo Quote;
        public FinancialInfo Financial;
        public float[] Tickets;
        public readonly SortedList<int, Day> Days = new SortedList<int, Day>();
    }

    internal class Day
    {
        public int Date, Seed;
        public float Open, High, Low, Close, Volume, Hold;
        /// <summary>全天各分钟位置(DataUtility.RTMinTimes), 集合竞价位置为空</summary>
        public MinuteDataItem[] Items;
        /// <summary>与 Items 同位置的委托均价/委托量: TradeTime, AvgBid, AvgOffer, BidQty, OfferQty</summary>
        public float[][] Tickets;
    }

    internal class QuoteData
    {
        public int Date, Time;
        public int[] TradeDates;
        public readonly List<Security> Securities = new List<Security>();
        public readonly StockGroup Groups = new StockGroup();
        public readonly StockGroupMapping Mapping = new StockGroupMapping();

        /// <summary>
        /// 设置 key 给出的文件(相对于程序目录), 没有设置时为 fallback
        /// </summary>
        public static string DataPath(string key, string fallback)
        {
            string path = BRITEZA.RENRILIN.Client.ClientSettings.Get(key) ?? fallback;
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.Replace('\\', Path.DirectorySeparatorChar));
        }

        public static QuoteData Load(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlElement root = doc.DocumentElement;
            QuoteData data = new QuoteData();
            data.Date = Int(root, "date");
            data.Time = Int(root, "time");
            data.TradeDates = Array.ConvertAll(root["TradeDates"].InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries), int.Parse);
            foreach (XmlElement e in root.GetElementsByTagName("Stock"))
                data.Securities.Add(ReadSecurity(e));
            Dictionary<StockCode, StockGroupMappingItem> mapping = new Dictionary<StockCode, StockGroupMappingItem>();
            foreach (XmlElement e in root.GetElementsByTagName("Group"))
            {
                StockGroupItem item = new StockGroupItem { ID = Int(e, "id"), ParentId = Int(e, "parent"), Name = e.GetAttribute("name") };
                data.Groups.Items.Add(item);
                foreach (string code in e.GetAttribute("members").Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                {
                    StockGroupMappingItem m;
                    if (!mapping.TryGetValue(ParseCode(code), out m))
                    {
                        mapping.Add(ParseCode(code), m = new StockGroupMappingItem { StockCode = ParseCode(code) });
                        data.Mapping.Items.Add(m);
                    }
                    m.GroupIDs.Add(item.ID);
                }
            }
            // 成员也属于上级板块
            foreach (StockGroupMappingItem m in data.Mapping.Items)
            {
                for (int i = 0; i < m.GroupIDs.Count; i++)
                {
                    StockGroupItem g = data.Groups.FindStockGroupItem(m.GroupIDs[i]);
                    if (g != null && g.ParentId != 0 && !m.GroupIDs.Contains(g.ParentId))
                        m.GroupIDs.Add(g.ParentId);
                }
            }
            return data;
        }

        public Security Find(StockCode code)
        {
            return Securities.Find(s => s.Code.Equals(code));
        }

        public static StockCode ParseCode(string text)
        {
            ExchangeType ex = text.StartsWith("SH") ? ExchangeType.SHSE : text.StartsWith("SZ") ? ExchangeType.SZSE : ExchangeType.IndexFuture;
            return new StockCode(ex, text.Substring(2));
        }

        private static Security ReadSecurity(XmlElement e)
        {
            Security s = new Security();
            s.Code = ParseCode(e.GetAttribute("code"));
            InstrumentType type = (InstrumentType)Enum.Parse(typeof(InstrumentType), e.GetAttribute("type"));
            float prev = Num(e, "prev"), limit = e.HasAttribute("limit") ? Num(e, "limit") : type == InstrumentType.CNIndex ? 0 : 0.1f;
            int decimals = Int(e, "decimals");
            s.Info = new StockInfo
            {
                StockId = s.Code.StockId, Symbol = e.GetAttribute("name"), InstrumentType = type, PrevClosePx = prev, Decimals = decimals,
                TodayTopPrice = limit == 0 ? 0 : (float)Math.Round(prev * (1 + limit), decimals),
                TodayBottomPrice = limit == 0 ? 0 : (float)Math.Round(prev * (1 - limit), decimals),
                Premium = Num(e, "hold"), IsTopIndex = e.GetAttribute("top") == "1",
            };
            s.Quote = new QuoteInfo { Star = Num(e, "star"), ListDate = Int(e, "list"), NetProfitEarningRate = Num(e, "roe"), MoneyPerShare = Num(e, "undist"), AccuFundPerShare = Num(e, "reserve") };
            s.Financial = new FinancialInfo
            {
                ReportDate = Int(e, "report"), NetProfit = Num(e, "netProfit"), OutStandingShares = Num(e, "shares"), PublicFloatShareQty = Num(e, "float"),
                TotalProperty = Num(e, "assets"), FlowProperty = Num(e, "flow"), MainIncoming = Num(e, "income"), TotalProfit = Num(e, "profit"),
                EarningPerShare = Num(e, "eps"), AvgValuePerShare = Num(e, "bps"), TotalHolders = Num(e, "holders"), CurrentRatio = Num(e, "ratio"),
            };
            if (e.HasAttribute("tickets"))
                s.Tickets = Array.ConvertAll(e.GetAttribute("tickets").Split(' '), t => float.Parse(t, CultureInfo.InvariantCulture));
            foreach (XmlElement d in e.GetElementsByTagName("Day"))
            {
                Day day = new Day
                {
                    Date = Int(d, "date"), Open = Num(d, "open"), High = Num(d, "high"), Low = Num(d, "low"), Close = Num(d, "close"),
                    Volume = Num(d, "volume"), Hold = Num(d, "hold"),
                };
                day.Seed = Int(d, "seed");
                if (!d.HasAttribute("seed"))
                    foreach (char c in s.Code.StockId)
                        day.Seed = day.Seed * 31 + c + day.Date;
                Expand(s, day);
                s.Days.Add(day.Date, day);
            }
            return s;
        }

        private static int Int(XmlElement e, string name)
        {
            string v = e.GetAttribute(name);
            return v.Length == 0 ? 0 : int.Parse(v, CultureInfo.InvariantCulture);
        }

        private static float Num(XmlElement e, string name)
        {
            string v = e.GetAttribute(name);
            return v.Length == 0 ? 0 : float.Parse(v, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 把一日的描述展开成每分钟的数据(见文件头)
        /// </summary>
        private static void Expand(Security s, Day d)
        {
            int[] times = DataUtility.RTMinTimes(s.Code.Exchange);
            int first = (int)s.Code.Exchange < 3 ? 10 : 0, n = times.Length - first;
            uint x = (uint)d.Seed;
            Func<double> next = () => (x = x * 1664525 + 1013904223) / 4294967296.0;
            double[] walk = new double[n], line = new double[n], weight = new double[n];
            for (int k = 1; k < n; k++)
                walk[k] = walk[k - 1] + next() * 2 - 1;
            double up = double.MaxValue, down = double.MaxValue, sum = 0;
            for (int k = 0; k < n; k++)
            {
                line[k] = d.Open + (d.Close - d.Open) * k / (n - 1);
                walk[k] -= walk[n - 1] * k / (n - 1);
                if (walk[k] > 0) up = Math.Min(up, (d.High - line[k]) / walk[k]);
                if (walk[k] < 0) down = Math.Min(down, (line[k] - d.Low) / -walk[k]);
                double m = (k - (n - 1) / 2.0) / ((n - 1) / 2.0);
                sum += weight[k] = (1 + 2 * m * m) * (0.5 + next());
            }
            float lot = s.Info.InstrumentType == InstrumentType.IF ? 1 : 100, hold = s.Info.Premium;
            double volume = 0, amount = 0;
            d.Items = new MinuteDataItem[times.Length];
            d.Tickets = new float[times.Length][];
            for (int k = 0; k < n; k++)
            {
                float px = (float)Math.Round(line[k] + walk[k] * (walk[k] > 0 ? up : down), s.Info.Decimals);
                float vol = (float)Math.Round(d.Volume * weight[k] / sum / lot) * lot;
                volume += vol;
                amount += vol * px;
                float h = (float)Math.Round(s.Info.Premium + (d.Hold - s.Info.Premium) * (k + 1) / n);
                d.Items[first + k] = new MinuteDataItem
                {
                    TimeStamp = times[first + k], LastPx = px, AveragePx = volume > 0 ? (float)(amount / volume) : px,
                    Volume = vol, Amount = vol * px, HoldVolume = h, VolumeChanged = h - hold,
                };
                hold = h;
                if (s.Tickets != null)
                    d.Tickets[first + k] = new float[] { times[first + k], px - s.Tickets[0] * (float)(0.5 + next()), px + s.Tickets[0] * (float)(0.5 + next()),
                        s.Tickets[1] * (float)(0.7 + 0.6 * next()), s.Tickets[2] * (float)(0.7 + 0.6 * next()) };
            }
        }
    }
}
