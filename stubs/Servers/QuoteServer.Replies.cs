// Stand-in for the quote server's answers to IStockQuote.Request: each reply is computed from the
// market data at the market clock, in the byte layout its caller parses (little-endian, codes as
// exchange byte + 12-byte UTF-16 id; records written in the order of the entity's Load):
//   90     quote list: 15-byte header echoed, int32 n, n x (code, QuoteSnapShot). Codes sent in the
//          request (StockGroup/Define/Pick, or the page when sorting by 代码) are answered as sent or
//          sorted; otherwise the category (exchange + instrument type, as JMarketReport lists it)
//          is sorted by the field (offset > 0 ascending, < 0 descending) and paged from |offset|-1.
//   20004  futures: int32 n, n x (code, FutureSnapShot) for the codes sent.
//   88     hot sectors: 13-byte header echoed, int32 n, n x HotPlate; the sectors of the category
//          (as HotPlateReport lists them) with figures from their member stocks, sorted and paged.
//   MsgID.MinuteLatestTimeAndBananaLine: code, int16 n, n x 20-byte order-ticket item (per minute slot).
//   MsgID.StockUpDownStatData: code, int32 date, int32 n, n x (HHmmss, up, down) counting the
//          A-share stocks above and below their previous close in each minute from the start time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;

namespace Stubs.Servers
{
    public partial class QuoteServer
    {
        /// <summary>
        /// 计算应答, 发布到界面线程(Responsed)
        /// </summary>
        public void Request(int command, byte[] blob)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            lock (this)
            {
                // Only these five commands get a reply; any other command returns without posting
                // anything to Responsed.
                if (command == 90)
                    QuoteList(blob, w);
                else if (command == 20004)
                    FutureList(blob, w);
                else if (command == 88)
                    HotPlates(blob, w);
                else if (command == (int)MsgID.MinuteLatestTimeAndBananaLine)
                    OrderTickets(blob, w);
                else if (command == (int)MsgID.StockUpDownStatData)
                    UpDownStat(blob, w);
                else
                    return;
            }
            // Each answered request is posted with its success flag set to true; no failure reply
            // is ever produced.
            Post("Responsed", new ResponseEventArgs<ResponseData>(new ResponseData(command, true, ms.ToArray())));
        }

        private void QuoteList(byte[] b, BinaryWriter w)
        {
            int field = b[0], offset = BitConverter.ToInt32(b, 1), count = BitConverter.ToInt32(b, 5), exchange = b[9], type = b[10];
            int n = BitConverter.ToInt32(b, 15);
            List<Security> list = new List<Security>();
            for (int i = 0; i < n; i++)
                list.Add(data.Find(ReadCode(b, 19 + i * 13)) ?? new Security { Code = ReadCode(b, 19 + i * 13) });
            // CategoryType: All = 0, Instrument = 1
            if (n == 0 && type <= 1)
                list = data.Securities.FindAll(s => type == 0 || InCategory(s, exchange, (InstrumentType)BitConverter.ToInt32(b, 11)));
            if (field != 0)
                list = Page(list, s => SortValue(s, field), offset, count);
            w.Write(b, 0, 15);
            w.Write(list.Count);
            foreach (Security s in list)
            {
                WriteCode(w, s.Code);
                QuoteSnapShot q = QuoteSnap(s);
                w.Write(q.TradeTime);
                foreach (float v in new[] { q.LastPx, q.OpenPx, q.HighPx, q.LowPx, q.AvgPx, q.NowHand, q.NumTrades, q.TotalVolumeTraded, q.TotalValueTraded,
                    q.TotalBuy, q.TotalSell, q.TotalBidQty, q.TotalOfferQty, q.QRatio, q.OneMinuteUpRate, q.ThreeMinuteUpRate, q.FiveMinuteUpRate })
                    w.Write(v);
                WriteLevels(w, q.Bids);
                WriteLevels(w, q.Offers);
            }
        }

        private void FutureList(byte[] b, BinaryWriter w)
        {
            int n = BitConverter.ToInt32(b, 0);
            w.Write(n);
            for (int i = 0; i < n; i++)
            {
                StockCode code = ReadCode(b, 4 + i * 13);
                WriteCode(w, code);
                Security s = data.Find(code);
                QuoteSnapShot q = s == null ? new QuoteSnapShot { Bids = new PriceLevel[0], Offers = new PriceLevel[0] } : QuoteSnap(s);
                Now now = s == null ? new Now() : Current(s);
                foreach (float v in new[] { q.LastPx, q.OpenPx, q.HighPx, q.LowPx, s == null ? 0 : s.Info.PrevClosePx, now.LastVolume, now.Volume, now.Hold })
                    w.Write(v);
                WriteLevels(w, q.Bids);
                WriteLevels(w, q.Offers);
            }
        }

        private void HotPlates(byte[] b, BinaryWriter w)
        {
            int field = b[0], offset = BitConverter.ToInt32(b, 1), count = BitConverter.ToInt32(b, 5), id = BitConverter.ToInt32(b, 9);
            List<StockGroupItem> items = data.Groups.Items;
            Func<int, List<StockGroupItem>> children = p => items.FindAll(g => g.ParentId == p);
            Func<int, List<StockGroupItem>> grandChildren = p => items.FindAll(g => children(p).Exists(c => c.ID == g.ParentId));
            // 与 HotPlateReport.InitData 相同: 0 为地域、概念的下级和行业的再下级, 14 为行业的再下级, 其它为下级
            List<StockGroupItem> groups = id == 0 ? children(3).Concat(children(5)).Concat(grandChildren(14)).ToList() : id == 14 ? grandChildren(14) : children(id);
            List<HotPlate> plates = Page(groups.ConvertAll(g => Plate(g.ID)), p => PlateValue(p, field), offset, count);
            w.Write(b, 0, 13);
            w.Write(plates.Count);
            foreach (HotPlate p in plates)
            {
                w.Write(p.SubCategoryId);
                w.Write(UnicodeUtility.GetBytes(p.UpStock, 12));
                foreach (float v in new[] { p.UpRange, p.AvgPrice, p.AvgUpDownRatio, p.TotalVolume, p.TotalValue, p.DealRate, p.TurnOverRate, p.PE })
                    w.Write(v);
                w.Write(p.StockNum);
                w.Write(p.UpsRatio);
                w.Write(p.ThreeMinuteUpRange);
            }
        }

        private void OrderTickets(byte[] b, BinaryWriter w)
        {
            Security s = data.Find(ReadCode(b, 0));
            Day d;
            List<float[]> tickets = new List<float[]>();
            if (s != null && s.Tickets != null && s.Days.TryGetValue(data.Date, out d))
            {
                for (int i = 0; i < Elapsed(s.Code.Exchange); i++)
                    tickets.Add(d.Tickets[i] ?? new float[] { DataUtility.RTMinTimes(s.Code.Exchange)[i], 0, 0, 0, 0 });
            }
            w.Write(b, 0, 13);
            w.Write((short)tickets.Count);
            foreach (float[] t in tickets)
            {
                w.Write((int)t[0]);
                for (int k = 1; k < 5; k++)
                    w.Write(t[k]);
            }
        }

        private void UpDownStat(byte[] b, BinaryWriter w)
        {
            int date = BitConverter.ToInt32(b, 13), from = BitConverter.ToInt32(b, 17);
            if (date == 0)
                date = data.Date;
            int[] times = DataUtility.RTMinTimes(ExchangeType.SHSE);
            int end = date == data.Date ? Elapsed(ExchangeType.SHSE) : times.Length;
            List<int[]> rows = new List<int[]>();
            for (int i = Array.FindIndex(times, t => t >= from); i >= 0 && i < end; i++)
            {
                int[] row = { times[i] * 100, 0, 0 };
                foreach (Security s in data.Securities)
                {
                    Day d;
                    InstrumentType t = s.Info.InstrumentType;
                    float prev = PrevClose(s, date);
                    if ((t == InstrumentType.CNAEquity || t == InstrumentType.CNGrowingEquity || t == InstrumentType.GEM) && prev > 0
                        && s.Days.TryGetValue(date, out d) && d.Items[i].LastPx > 0 && d.Items[i].LastPx != prev)
                        row[d.Items[i].LastPx > prev ? 1 : 2]++;
                }
                rows.Add(row);
            }
            w.Write(b, 0, 13);
            w.Write(date);
            w.Write(rows.Count);
            foreach (int[] row in rows)
                Array.ForEach(row, w.Write);
        }

        /// <summary>
        /// 当日到市场时钟为止的成交
        /// </summary>
        private class Now
        {
            public float Open, High, Low, Last, Volume, Amount, Buy, Sell, LastVolume, Hold, BidQty, OfferQty;
            public readonly List<float> Prices = new List<float>();
        }

        private Now Current(Security s)
        {
            Now q = new Now();
            Day d;
            if (!s.Days.TryGetValue(data.Date, out d))
                return q;
            for (int i = 0, n = Elapsed(s.Code.Exchange); i < n; i++)
            {
                MinuteDataItem m = d.Items[i];
                if (m.TimeStamp == 0)
                    continue;
                if (q.Prices.Count == 0)
                    q.Open = q.High = q.Low = m.LastPx;
                q.High = Math.Max(q.High, m.LastPx);
                q.Low = Math.Min(q.Low, m.LastPx);
                // 价格高于上一分钟的成交计为外盘, 低于的计为内盘, 持平的各半
                float buy = q.Prices.Count == 0 || m.LastPx == q.Last ? m.Volume / 2 : m.LastPx > q.Last ? m.Volume : 0;
                q.Buy += buy;
                q.Sell += m.Volume - buy;
                q.Last = m.LastPx;
                q.Volume += m.Volume;
                q.Amount += m.Amount;
                q.LastVolume = m.Volume;
                q.Hold = m.HoldVolume;
                q.Prices.Add(m.LastPx);
                if (d.Tickets[i] != null)
                {
                    q.BidQty = d.Tickets[i][3];
                    q.OfferQty = d.Tickets[i][4];
                }
            }
            return q;
        }

        private QuoteSnapShot QuoteSnap(Security s)
        {
            Now q = Current(s);
            int c = q.Prices.Count, close = s.Code.Exchange == ExchangeType.IndexFuture ? 1515 : 1500, minutes;
            float tick = (float)Math.Pow(0.1, s.Info.Decimals), lot = s.Info.InstrumentType == InstrumentType.IF ? 1 : 100;
            // Without order-ticket figures, the total bid and offer quantities are made up as one
            // twentieth of the day's volume; for example, a volume of 40,000 gives 2,000 each.
            float bidQty = q.BidQty > 0 ? q.BidQty : q.Volume / 20, offerQty = q.OfferQty > 0 ? q.OfferQty : q.Volume / 20;
            Func<int, float> rate = k => c > k && q.Prices[c - 1 - k] > 0 ? (q.Last - q.Prices[c - 1 - k]) / q.Prices[c - 1 - k] * 100 : 0;
            int day = s.Days.IndexOfKey(data.Date);
            Day prev = day > 0 ? s.Days.Values[day - 1] : null;
            minutes = DataUtility.RTMinTimes(s.Code.Exchange).Length - ((int)s.Code.Exchange < 3 ? 10 : 0);
            // NumTrades is not a count of trades but the volume divided by 1000 and rounded; for
            // example, 25,600 gives 26.
            return new QuoteSnapShot
            {
                TradeTime = Math.Min(clock, close) * 100, LastPx = q.Last, OpenPx = q.Open, HighPx = q.High, LowPx = q.Low,
                AvgPx = q.Volume > 0 ? q.Amount / q.Volume : 0, NowHand = q.LastVolume / lot, NumTrades = (float)Math.Round(q.Volume / 1000),
                TotalVolumeTraded = q.Volume, TotalValueTraded = q.Amount, TotalBuy = q.Buy, TotalSell = q.Sell, TotalBidQty = bidQty, TotalOfferQty = offerQty,
                // 量比: 今日每分钟均量 / 上一交易日每分钟均量
                QRatio = prev != null && prev.Volume > 0 && c > 0 ? q.Volume / c / (prev.Volume / minutes) : 0,
                OneMinuteUpRate = rate(1), ThreeMinuteUpRate = rate(3), FiveMinuteUpRate = rate(5),
                Bids = Levels(q.Last, -tick, bidQty, lot), Offers = Levels(q.Last + tick, tick, offerQty, lot),
            };
        }

        /// <summary>
        /// 五档, 数量按 5:4:3:2:1 分配总委托量
        /// </summary>
        private static PriceLevel[] Levels(float first, float step, float qty, float lot)
        {
            if (first + 4 * step <= 0 || qty <= 0)
                return new PriceLevel[0];
            PriceLevel[] levels = new PriceLevel[5];
            for (int j = 0; j < 5; j++)
                levels[j] = new PriceLevel { Price = first + j * step, Size = (int)(Math.Round(qty * (5 - j) / 15 / lot) * lot) };
            return levels;
        }

        /// <summary>
        /// 与 JMarketReport.InitData 相同的分类: 全部交易所或深证的A股含中小板、创业板
        /// </summary>
        private static bool InCategory(Security s, int exchange, InstrumentType type)
        {
            InstrumentType t = s.Info.InstrumentType;
            bool a = t == type || type == InstrumentType.CNAEquity && (t == InstrumentType.CNGrowingEquity || t == InstrumentType.GEM);
            if (exchange == 0)
                return a;
            return (exchange == 2 ? a : t == type) && (int)s.Code.Exchange == exchange;
        }

        /// <summary>
        /// 按 MarketDataField(数值)取排序值, 与报价表各列的算法相同
        /// </summary>
        private float SortValue(Security s, int field)
        {
            QuoteSnapShot q = QuoteSnap(s);
            Now now = Current(s);
            float prev = s.Info.PrevClosePx, last = q.LastPx, vol = q.TotalVolumeTraded;
            float bid = q.Bids.Length > 0 ? q.Bids[0].Price : 0, offer = q.Offers.Length > 0 ? q.Offers[0].Price : 0;
            switch (field)
            {
                case 2: return last;
                case 3: return prev == 0 || last == 0 ? 0 : last - prev;
                case 4: return prev == 0 || last == 0 ? 0 : (last - prev) / prev * 100;
                case 5: case 30: return vol;
                case 6: return q.NowHand;
                case 7: case 34: return q.OpenPx;
                case 8: return q.HighPx;
                case 9: return q.LowPx;
                case 10: case 26: return bid;
                case 11: case 27: return offer;
                case 12: return q.TotalValueTraded;
                case 13: case 35: return prev > 0 ? (q.HighPx - q.LowPx) / prev * 100 : 0;
                case 14: return q.QRatio;
                case 15: return q.AvgPx;
                case 16: return q.TotalBidQty + q.TotalOfferQty == 0 ? 0 : (q.TotalBidQty - q.TotalOfferQty) / (q.TotalBidQty + q.TotalOfferQty) * 100;
                case 17: return q.TotalBidQty - q.TotalOfferQty;
                case 18: return s.Financial.PublicFloatShareQty == 0 ? 0 : vol / s.Financial.PublicFloatShareQty * 100;
                case 19: return vol == 0 ? 0 : (q.TotalBuy - q.TotalSell) / vol * 100;
                case 20: return vol / 100;
                case 21: return q.TotalSell;
                case 22: return q.TotalBuy;
                case 23: return q.OneMinuteUpRate;
                case 24: return q.ThreeMinuteUpRate;
                case 25: return q.FiveMinuteUpRate;
                case 28: return q.Bids.Length > 0 ? q.Bids[0].Size : 0;
                case 29: return q.Offers.Length > 0 ? q.Offers[0].Size : 0;
                case 31: return now.Hold;
                case 32: return now.Hold - s.Info.Premium;
                case 33: return prev;
                default: return 0;
            }
        }

        /// <summary>
        /// 板块的统计: 涨幅(均涨幅)为成员涨幅的平均, 均复权涨幅(权涨幅)按流通市值加权, 领涨股为涨幅最大的成员
        /// </summary>
        private HotPlate Plate(int id)
        {
            HotPlate p = new HotPlate { SubCategoryId = id };
            float cap = 0, prevCap = 0, rates = 0, prices = 0, rates3 = 0, buy = 0, sell = 0, floatQty = 0, value = 0, profit = 0, best = float.MinValue;
            foreach (StockGroupMappingItem m in data.Mapping.Items.Where(m => m.GroupIDs.Contains(id)))
            {
                Security s = data.Find(m.StockCode);
                if (s == null)
                    continue;
                QuoteSnapShot q = QuoteSnap(s);
                float prev = s.Info.PrevClosePx, rate = prev > 0 && q.LastPx > 0 ? (q.LastPx - prev) / prev * 100 : 0;
                p.StockNum++;
                prices += q.LastPx;
                rates += rate;
                rates3 += q.ThreeMinuteUpRate;
                if (rate > 0)
                    p.UpsRatio++;
                if (rate > best)
                {
                    best = rate;
                    p.UpStock = s.Code.StockId;
                }
                cap += q.LastPx * s.Financial.PublicFloatShareQty;
                prevCap += prev * s.Financial.PublicFloatShareQty;
                floatQty += s.Financial.PublicFloatShareQty;
                value += q.LastPx * s.Financial.OutStandingShares;
                profit += s.Financial.NetProfit;
                buy += q.TotalBuy;
                sell += q.TotalSell;
                p.TotalVolume += q.TotalVolumeTraded;
                p.TotalValue += q.TotalValueTraded;
            }
            if (p.StockNum > 0)
            {
                p.AvgPrice = prices / p.StockNum;
                p.UpRange = rates / p.StockNum;
                p.ThreeMinuteUpRange = rates3 / p.StockNum;
                p.UpsRatio = p.UpsRatio * 100 / p.StockNum;
            }
            p.AvgUpDownRatio = prevCap > 0 && cap > 0 ? (cap / prevCap - 1) * 100 : 0;
            p.DealRate = buy > 0 ? sell / buy : 0;
            p.TurnOverRate = floatQty > 0 ? p.TotalVolume / floatQty * 100 : 0;
            p.PE = profit > 0 ? value / profit : 0;
            return p;
        }

        /// <summary>
        /// 按 PlateSortField(数值)取排序值
        /// </summary>
        private static float PlateValue(HotPlate p, int field)
        {
            int code;
            float[] values = { p.SubCategoryId, p.StockNum, p.AvgPrice, p.UpRange, p.AvgUpDownRatio, p.TotalVolume, p.TotalValue, p.DealRate,
                p.TurnOverRate, p.PE, int.TryParse(p.UpStock, out code) ? code : 0, p.UpsRatio, p.ThreeMinuteUpRange };
            return field < values.Length ? values[field] : 0;
        }

        /// <summary>
        /// 排序(offset 正为升序, 负为降序, 值相同时保持原顺序)后取从 |offset|-1 起的 count 项
        /// </summary>
        private static List<T> Page<T>(List<T> list, Func<T, float> key, int offset, int count)
        {
            IEnumerable<T> sorted = offset > 0 ? list.OrderBy(key) : list.OrderByDescending(key);
            return sorted.Skip(Math.Abs(offset) - 1).Take(count).ToList();
        }

        private float PrevClose(Security s, int date)
        {
            int i = s.Days.IndexOfKey(date);
            return date == data.Date ? s.Info.PrevClosePx : i > 0 ? s.Days.Values[i - 1].Close : 0;
        }

        private static StockCode ReadCode(byte[] b, int i)
        {
            return new StockCode((ExchangeType)b[i], Encoding.Unicode.GetString(b, i + 1, 12));
        }

        private static void WriteCode(BinaryWriter w, StockCode code)
        {
            w.Write((byte)code.Exchange);
            w.Write(UnicodeUtility.GetBytes(code.StockId, 12));
        }

        private static void WriteLevels(BinaryWriter w, PriceLevel[] levels)
        {
            w.Write(levels.Length);
            foreach (PriceLevel l in levels)
            {
                w.Write(l.Price);
                w.Write(l.Size);
            }
        }
    }
}
