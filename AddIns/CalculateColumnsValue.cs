/*
 * Turns the cached data for one security code into display rows, with one builder for each of six
 * row types. Each typed builder asks StockDA for the code's StockData, fetches the parts it needs
 * by type, derives price changes, ratios and scaled totals, and returns a filled row object, or
 * null when nothing is cached. Each DataRowView overload calls the matching builder and copies the
 * row's values into named columns, writing fixed 0, 0m or "-" values for columns the builder has
 * no source for. The class has no fields, so the builders share no state and can be called in any
 * order.
 */
using System.Data;

using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Client.Common;

namespace BRITEZA.RENRILIN.AddIns
{
    public class CalculateColumnsValue
    {
        /// <summary>
        /// Builds the stock row from the cached snapshot, financial, quote and static data. It
        /// returns null when StockDA has no entry for the code, as the other builders do, and callers
        /// must check for that.
        /// </summary>
        public static JStockRow GetJStockRow(StockCode sc)
        {
            JStockRow row = new JStockRow();
            // Returns before any field is read when the code has nothing cached, so the row
            // created above is discarded.
            StockData data = StockDA.Get(sc);
            if (null == data)
            {
                return null;
            }
            // Each part is fetched by its type from the same StockData, and the assignments below
            // read all four of them.
            StockInfo stockInfoRow = data.Get<StockInfo>();
            FinancialInfo financialRow = data.Get<FinancialInfo>();
            QuoteInfo quoteInfoRow = data.Get<QuoteInfo>();
            QuoteSnapShot snapShotRow = data.Get<QuoteSnapShot>();
            

            row.SecurityId = sc.StockId;
            row.SecurityExchange = (byte)sc.Exchange;
            row.Symbol = stockInfoRow.Symbol;
            // The float rating becomes a run of star characters, one for each loop step that
            // starts below the rating; see GetStarString.
            row.Star = GetStarString(quoteInfoRow.Star);
            row.NowPrice = snapShotRow.LastPx;

            // While TradeTime is below 92500 the row is priced from the best bid instead of the
            // last trade. The same test is repeated for DownRange below, so the two fields switch
            // together and must be changed together.
            if (snapShotRow.TradeTime < 92500)
            {
                // The last price set just above is overwritten with the first bid level, or with 0
                // when the bid array is null, empty or its top price is 0.
                row.NowPrice = (snapShotRow.Bids == null || snapShotRow.Bids.Length == 0 || snapShotRow.Bids[0].Price == 0) ? 0 : snapShotRow.Bids[0].Price;
                // Percentage change against the previous close. For example, a best bid of 10.5
                // and a close of 10 gives 5. A zero close gives 0, as after the open.
                row.UpRange = (snapShotRow.Bids == null || snapShotRow.Bids.Length == 0 || snapShotRow.Bids[0].Price == 0 || stockInfoRow.PrevClosePx == 0) ? 0 : ((snapShotRow.Bids[0].Price - stockInfoRow.PrevClosePx) / stockInfoRow.PrevClosePx * 100);
            }
            else
            {
                // From 92500 on, the change is measured from the last trade price, and the 1.0f
                // factor forces float arithmetic. A last price of 11 over a previous close of 10
                // gives 10, and a zero on either side gives 0.
                row.UpRange = ((stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPx == 0) ? 0 : 1.0f * (snapShotRow.LastPx - stockInfoRow.PrevClosePx) / stockInfoRow.PrevClosePx) * 100;
            }

            // Absolute change from the previous close. In this branch only the bid is tested, so a
            // bid of 10.5 with a close of 0 gives 10.5.
            if (snapShotRow.TradeTime < 92500)
            {
                row.DownRange = (snapShotRow.Bids == null || snapShotRow.Bids.Length == 0 || snapShotRow.Bids[0].Price == 0) ? 0 : (snapShotRow.Bids[0].Price - stockInfoRow.PrevClosePx);
            }
            else
            {
                // A zero close or a zero last price gives 0; otherwise the result is the last
                // price minus the close, so 11 against 10 gives 1.
                row.DownRange = (stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPx == 0) ? 0 : (snapShotRow.LastPx - stockInfoRow.PrevClosePx);
            }
            // Volume is divided by 10000 for display, so 250000 becomes 25. Hand below divides by
            // 100 instead, and TurnOverRate uses the unscaled volume.
            row.TotalHandNum = snapShotRow.TotalVolumeTraded / 10000;
            row.NowHandNum = snapShotRow.NowHand;
            row.LastPrice = stockInfoRow.PrevClosePx;
            row.OPrice = snapShotRow.OpenPx;
            row.HPrice = snapShotRow.HighPx;
            row.LPrice = snapShotRow.LowPx;
            // Level-one prices fall back to 0 when that side's array is null or empty; unlike
            // NowPrice above, a top price of 0 is copied as it is.
            row.DBuyPrice = (snapShotRow.Bids == null || snapShotRow.Bids.Length == 0) ? 0 : snapShotRow.Bids[0].Price;
            row.DSellPrice = (snapShotRow.Offers == null || snapShotRow.Offers.Length == 0) ? 0 : snapShotRow.Offers[0].Price;
            row.OneMinuteUpRadio = snapShotRow.OneMinuteUpRate;
            row.ThreeMinuteUpRadio = snapShotRow.ThreeMinuteUpRate;
            row.FiveMinuteUpRadio = snapShotRow.FiveMinuteUpRate;
            // Traded value is also shown in units of 10000; the index builder divides by 100000000
            // instead.
            row.TotalValueTraded = snapShotRow.TotalValueTraded / 10000;
            // The day's high-to-low span as a percentage of the previous close, or 0 when that
            // close is not positive. A high of 20 and a low of 10 on a close of 10 give 100.
            row.AM = stockInfoRow.PrevClosePx > 0 ? (snapShotRow.HighPx - snapShotRow.LowPx) / stockInfoRow.PrevClosePx * 100 : 0;
            row.QRatio = snapShotRow.QRatio;
            row.APrice = snapShotRow.AvgPx;
            row.DRatio = GetDRatio(snapShotRow);
            row.DMinus = GetDelegateDif(snapShotRow);
            // GetPERadio turns the latest reported net profit into a full-year figure by report
            // month before dividing; it is public and can be called on its own.
            row.PE = GetPERadio(sc, snapShotRow, financialRow, stockInfoRow);
            // Volume is multiplied by 100 before it is divided by the float, and the result is
            // multiplied by 100 again. A volume of 1000000 over a float of 100000000 gives 1, then
            // 100. The fund and index builders leave out the inner factor of 100.
            row.TurnOverRate = (financialRow.PublicFloatShareQty == 0 ? 0 : (snapShotRow.TotalVolumeTraded * 100 / financialRow.PublicFloatShareQty)) * 100;
            // Market value is the last price times the share count, divided by 100000000, so 10
            // times 500000000 shares gives 50. A zero last price gives 0 here; there is no
            // fallback to the previous close as there is in GetPERadio.
            row.TotalPrice = snapShotRow.LastPx * financialRow.OutStandingShares / 100000000;
            row.CirculateTotalPrice = snapShotRow.LastPx * financialRow.PublicFloatShareQty / 100000000;
            // Buy volume minus sell volume as a percentage of total volume, or 0 when nothing
            // traded. A buy of 3000 and a sell of 1000 on a volume of 2000 give 100.
            row.Energy = (snapShotRow.TotalVolumeTraded == 0 ? 0 : ((snapShotRow.TotalBuy - snapShotRow.TotalSell) / snapShotRow.TotalVolumeTraded)) * 100;
            row.Hand = snapShotRow.TotalVolumeTraded / 100;
            row.TotalSell = snapShotRow.TotalSell;
            row.TotalBuy = snapShotRow.TotalBuy;
            row.ReportDate = financialRow.ReportDate;
            row.ListDate = quoteInfoRow.ListDate;
            row.EarningPerShare = financialRow.EarningPerShare;
            row.AvgValuePerShare = financialRow.AvgValuePerShare;
            row.NetProfitEarningRate = quoteInfoRow.NetProfitEarningRate;
            row.MoneyPerShare = quoteInfoRow.MoneyPerShare;
            row.AccuFundPerShare = quoteInfoRow.AccuFundPerShare;
            // The financial amounts from here on are divided by 10000, while the per-share values,
            // ratios, dates and holder counts are copied unscaled.
            row.TotalProperty = financialRow.TotalProperty / 10000;
            row.FlowProperty = financialRow.FlowProperty / 10000;
            row.MainIncoming = financialRow.MainIncoming / 10000;
            row.TotalProfit = financialRow.TotalProfit / 10000;
            row.NetProfit = financialRow.NetProfit / 10000;
            row.OutStandingShares = financialRow.OutStandingShares / 10000;
            row.PublicFloatShareQty = financialRow.PublicFloatShareQty / 10000;
            row.TotalHolders = financialRow.TotalHolders;
            row.CurrentRatio = financialRow.CurrentRatio;
            return row;
        }

        /// <summary>
        /// Builds a fund row from the same four data parts as the stock row, but without the
        /// TradeTime switch, the rating, PE or the order-book aggregates. It returns null when
        /// StockDA has nothing for the code.
        /// </summary>
        public static JFundRow GetJFundRow(StockCode sc)
        {
            JFundRow row = new JFundRow();
            StockData data = StockDA.Get(sc);
            if (null == data)
            {
                return null;
            }
            StockInfo stockInfoRow = data.Get<StockInfo>();
            FinancialInfo financialRow = data.Get<FinancialInfo>();
            QuoteInfo quoteInfoRow = data.Get<QuoteInfo>();
            QuoteSnapShot snapShotRow = data.Get<QuoteSnapShot>();

            row.SecurityId = sc.StockId;
            row.SecurityExchange = (byte)sc.Exchange;
            row.Symbol = stockInfoRow.Symbol;
            // YPrice holds the last trade price; the DataRowView overload writes it to the same
            // column that takes NowPrice in the stock row.
            row.YPrice = snapShotRow.LastPx;
            row.DownRange = (stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPx == 0) ? 0 : (snapShotRow.LastPx - stockInfoRow.PrevClosePx);
            row.UpRange = ((stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPx == 0) ? 0 : 1.0f * (snapShotRow.LastPx - stockInfoRow.PrevClosePx) / stockInfoRow.PrevClosePx) * 100;
            row.TotalHandNum = snapShotRow.TotalVolumeTraded / 10000;
            row.NowHandNum = snapShotRow.NowHand;
            row.LastPrice = stockInfoRow.PrevClosePx;
            row.OPrice = snapShotRow.OpenPx;
            row.HPrice = snapShotRow.HighPx;
            row.LPrice = snapShotRow.LowPx;
            row.DBuyPrice = (snapShotRow.Bids == null || snapShotRow.Bids.Length == 0) ? 0 : snapShotRow.Bids[0].Price;
            row.DSellPrice = (snapShotRow.Offers == null || snapShotRow.Offers.Length == 0) ? 0 : snapShotRow.Offers[0].Price;
            row.OneMinuteUpRadio = snapShotRow.OneMinuteUpRate;
            row.ThreeMinuteUpRadio = snapShotRow.ThreeMinuteUpRate;
            row.FiveMinuteUpRadio = snapShotRow.FiveMinuteUpRate;
            row.TotalValueTraded = snapShotRow.TotalValueTraded / 10000;
            row.AM = stockInfoRow.PrevClosePx > 0 ? (snapShotRow.HighPx - snapShotRow.LowPx) / stockInfoRow.PrevClosePx * 100 : 0;
            row.QRatio = snapShotRow.QRatio;
            row.APrice = snapShotRow.AvgPx;
            // Turnover here is volume over float, times 100, without the extra factor of 100 in
            // the stock and warrant builders. A zero float gives 0.
            row.TurnOverRate = (financialRow.PublicFloatShareQty == 0 ? 0 : (snapShotRow.TotalVolumeTraded / financialRow.PublicFloatShareQty)) * 100;
            // TotalPrice comes from the financial TotalProperty divided by 10000, not from price
            // times shares as in the stock builder.
            row.TotalPrice = financialRow.TotalProperty / 10000;
            row.DealDirection = "";
            return row;
        }

        /// <summary>
        /// Builds an index row. Besides the common price fields, it divides the last price by two
        /// per-share figures.
        /// </summary>
        public static JIndexRow GetJIndexRow(StockCode sc)
        {
            JIndexRow row = new JIndexRow();
            StockData data = StockDA.Get(sc);
            if (null == data)
            {
                return null;
            }
            StockInfo stockInfoRow = data.Get<StockInfo>();
            FinancialInfo financialRow = data.Get<FinancialInfo>();
            QuoteInfo quoteInfoRow = data.Get<QuoteInfo>();
            QuoteSnapShot snapShotRow = data.Get<QuoteSnapShot>();

            row.SecurityId = sc.StockId;
            row.SecurityExchange = (byte)sc.Exchange;
            row.Symbol = stockInfoRow.Symbol;
            row.NowPrice = snapShotRow.LastPx;
            row.DownRange = (stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPx == 0) ? 0 : (snapShotRow.LastPx - stockInfoRow.PrevClosePx);
            row.UpRange = ((stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPx == 0) ? 0 : 1.0f * (snapShotRow.LastPx - stockInfoRow.PrevClosePx) / stockInfoRow.PrevClosePx) * 100;
            row.TotalHandNum = snapShotRow.TotalVolumeTraded / 10000;
            row.NowHandNum = snapShotRow.NowHand;
            row.LastPrice = stockInfoRow.PrevClosePx;
            row.OPrice = snapShotRow.OpenPx;
            row.HPrice = snapShotRow.HighPx;
            row.LPrice = snapShotRow.LowPx;
            // Index traded value is divided by 100000000, not by 10000 as in the other builders,
            // so this shared column holds a different unit for index rows.
            row.TotalValueTraded = snapShotRow.TotalValueTraded / 100000000;
            row.AM = stockInfoRow.PrevClosePx > 0 ? (snapShotRow.HighPx - snapShotRow.LowPx) / stockInfoRow.PrevClosePx * 100 : 0;
            row.QRatio = snapShotRow.QRatio;
            row.TurnOverRate = (financialRow.PublicFloatShareQty == 0 ? 0 : (snapShotRow.TotalVolumeTraded / financialRow.PublicFloatShareQty)) * 100;
            // Both ratios divide the last price by a per-share figure and give 0 when that figure
            // is 0. A last price of 20 over 4 gives 5.
            row.PC = quoteInfoRow.MoneyPerShare == 0 ? 0 : snapShotRow.LastPx / quoteInfoRow.MoneyPerShare;
            row.PB = financialRow.AvgValuePerShare == 0 ? 0 : snapShotRow.LastPx / financialRow.AvgValuePerShare;
            row.TotalPrice = financialRow.TotalProperty / 10000;
            row.CirculateTotalPrice= financialRow.FlowProperty / 10000;
            return row;
        }

        /// <summary>
        /// Builds a bond row from the StockInfo prices and the quote snapshot, and adds the trade
        /// count.
        /// </summary>
        public static JBondRow GetJBondRow(StockCode sc)
        {
            JBondRow row = new JBondRow();
            StockData data = StockDA.Get(sc);
            if (null == data)
            {
                return null;
            }
            StockInfo stockInfoRow = data.Get<StockInfo>();
            FinancialInfo financialRow = data.Get<FinancialInfo>();
            QuoteInfo quoteInfoRow = data.Get<QuoteInfo>();
            QuoteSnapShot snapShotRow = data.Get<QuoteSnapShot>();

            row.SecurityId = sc.StockId;
            row.SecurityExchange = (byte)sc.Exchange;
            row.Symbol = stockInfoRow.Symbol;
            row.NowPrice = snapShotRow.LastPx;
            row.LastPrice = stockInfoRow.PrevClosePx;
            row.OPrice = snapShotRow.OpenPx;
            row.HPrice = snapShotRow.HighPx;
            row.LPrice = snapShotRow.LowPx;
            row.APrice = snapShotRow.AvgPx;
            row.UpRange = ((stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPx == 0) ? 0 : 1.0f * (snapShotRow.LastPx - stockInfoRow.PrevClosePx) / stockInfoRow.PrevClosePx) * 100;
            row.DownRange = (stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPx == 0) ? 0 : (snapShotRow.LastPx - stockInfoRow.PrevClosePx);
            // Bond volume is copied unscaled, unlike the division by 10000 in the stock, fund and
            // index builders.
            row.TotalHandNum = snapShotRow.TotalVolumeTraded;
            row.TotalValueTraded = snapShotRow.TotalValueTraded / 10000;
            row.QRatio = snapShotRow.QRatio;
            row.TradesNum = snapShotRow.NumTrades;
            // These four level-one fields are set to the constant 0, not read from the order book.
            row.OneBuyPrice = 0;
            row.OneSellPrice = 0;
            row.OneBuyNum = 0;
            row.OneSellNum=0;
            return row;
        }

        /// <summary>
        /// Builds a warrant row. NowPrice is filled from the opening price and LatestPrice from the
        /// last trade, and the DataRowView overload maps them to their columns in that way.
        /// </summary>
        public static JWarrantRow GetJWarrantRow(StockCode sc)
        {
            JWarrantRow row = new JWarrantRow();
            StockData data = StockDA.Get(sc);
            if (null == data)
            {
                return null;
            }
            StockInfo stockInfoRow = data.Get<StockInfo>();
            FinancialInfo financialRow = data.Get<FinancialInfo>();
            QuoteInfo quoteInfoRow = data.Get<QuoteInfo>();
            QuoteSnapShot snapShotRow = data.Get<QuoteSnapShot>();

            row.SecurityId = sc.StockId;
            row.SecurityExchange = (byte)sc.Exchange;
            row.Symbol = stockInfoRow.Symbol;
            row.NowPrice = snapShotRow.OpenPx;
            row.LatestPrice = snapShotRow.LastPx;
            row.DownRange = (stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPx == 0) ? 0 : (snapShotRow.LastPx - stockInfoRow.PrevClosePx);
            // Warrant volume is kept unscaled, while turnover below uses the stock formula with
            // both factors of 100.
            row.TotalHandNum = snapShotRow.TotalVolumeTraded;
            row.NowHandNum = snapShotRow.NowHand;
            row.HPrice = snapShotRow.HighPx;
            row.LPrice = snapShotRow.LowPx;
            row.DBuyPrice = (snapShotRow.Bids == null || snapShotRow.Bids.Length == 0) ? 0 : snapShotRow.Bids[0].Price;
            row.DSellPrice = (snapShotRow.Offers == null || snapShotRow.Offers.Length == 0) ? 0 : snapShotRow.Offers[0].Price;
            row.UpRange = ((stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPx == 0) ? 0 : 1.0f * (snapShotRow.LastPx - stockInfoRow.PrevClosePx) / stockInfoRow.PrevClosePx) * 100;
            row.TurnOverRate = (financialRow.PublicFloatShareQty == 0 ? 0 : (snapShotRow.TotalVolumeTraded * 100 / financialRow.PublicFloatShareQty)) * 100;
            row.AM = stockInfoRow.PrevClosePx > 0 ? (snapShotRow.HighPx - snapShotRow.LowPx) / stockInfoRow.PrevClosePx * 100 : 0;
            row.TotalValueTraded = snapShotRow.TotalValueTraded / 10000;
            row.QRatio = snapShotRow.QRatio;
            row.DRatio = snapShotRow.QRatio;
            row.LastPrice = stockInfoRow.PrevClosePx;
            return row;
        }

        /// <summary>
        /// Builds a futures row from StockInfo and FutureSnapShot only; it is the one builder that
        /// reads FutureSnapShot instead of QuoteSnapShot.
        /// </summary>
        public static JFutureRow GetJFutureRow(StockCode sc)
        {
            JFutureRow row = new JFutureRow();
            StockData data = StockDA.Get(sc);
            if (null == data)
            {
                return null;
            }
            StockInfo stockInfoRow = data.Get<StockInfo>();
            FutureSnapShot snapShotRow = data.Get<FutureSnapShot>();

            row.SecurityId = sc.StockId;
            row.SecurityExchange = (byte)sc.Exchange;
            row.Symbol = stockInfoRow.Symbol;
            row.NowPrice = snapShotRow.LastPrice;
            // LastVolume is cast to int. The bid price on the same line, like the other level-one
            // fields here, falls back to 0 when that side's array is null or empty.
            row.NowHand = (int)snapShotRow.LastVolume; row.BuyPrice = (snapShotRow.Bids == null || snapShotRow.Bids.Length == 0) ? 0 : snapShotRow.Bids[0].Price;
            row.SellPrice = (snapShotRow.Offers == null || snapShotRow.Offers.Length == 0) ? 0 : snapShotRow.Offers[0].Price;
            row.BuyHand = (snapShotRow.Bids == null || snapShotRow.Bids.Length == 0) ? 0 : snapShotRow.Bids[0].Size;
            row.SellHand = (snapShotRow.Offers == null || snapShotRow.Offers.Length == 0) ? 0 : snapShotRow.Offers[0].Size;
            row.TotalVolume = (int)snapShotRow.TotalVolume;
            row.DownUp = (stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPrice == 0) ? 0 : (snapShotRow.LastPrice - stockInfoRow.PrevClosePx);
            row.HoldVolume = (int)snapShotRow.HoldVolume;
            // HoldVolume minus StockInfo.Premium, truncated to int, so 1500 and 1200 give 300.
            row.HoldLack = (int)(snapShotRow.HoldVolume - stockInfoRow.Premium);
            row.ResultPrice = snapShotRow.LastResult;
            row.OPrice = snapShotRow.OpenPx;
            row.HPrice = snapShotRow.HighPx;
            row.LPrice = snapShotRow.LowPx;
            row.LastPrice = stockInfoRow.PrevClosePx;
            // Uses the same percentage rule as the other builders, with LastPrice: 11 over a close
            // of 10 gives 10, and a zero on either side gives 0.
            row.UpRange = (stockInfoRow.PrevClosePx == 0) || (snapShotRow.LastPrice == 0) ? 0 : 1.0f * (snapShotRow.LastPrice - stockInfoRow.PrevClosePx) / stockInfoRow.PrevClosePx * 100;
            return row;
        }

        /// <summary>
        /// Fills a data-bound row in place from GetJStockRow. Each column name written below must
        /// exist in the view's table.
        /// </summary>
        public static void GetJStockRow(StockCode sc, DataRowView r)
        {
            JStockRow row = GetJStockRow(sc);
            if (row == null)
            {
                // When the builder returns null, the view keeps whatever values it already held.
                return;
            }
            r["代码"] = row.SecurityId;
            r["交易所"] = row.SecurityExchange;
            r["名称"] = row.Symbol;
            r["评级"] = row.Star;
            r["最新"] = row.NowPrice;
            r["涨跌"] = row.DownRange;
            r["涨跌幅"] = row.UpRange;
            r["总手"] = row.TotalHandNum;
            r["现手"] = row.NowHandNum;
            r["昨收"] = row.LastPrice;
            r["今开"] = row.OPrice;
            r["最高"] = row.HPrice;
            r["最低"] = row.LPrice;
            r["委买价"] = row.DBuyPrice;
            r["委卖价"] = row.DSellPrice;
            r["一分钟涨速"] = row.OneMinuteUpRadio;
            r["三分钟涨速"] = row.ThreeMinuteUpRadio;
            r["五分钟涨速"] = row.FiveMinuteUpRadio;
            r["总额"] = row.TotalValueTraded;
            r["振幅"] = row.AM;
            r["量比"] = row.QRatio;
            r["均价"] = row.APrice;
            r["委比"] = row.DRatio;
            r["委差"] = row.DMinus;
            r["市盈率"] = row.PE;
            r["换手率"] = row.TurnOverRate;
            r["总市值"] = row.TotalPrice;
            r["流通市值"] = row.CirculateTotalPrice;
            r["多空能量"] = row.Energy;
            r["手笔"] = row.Hand;
            r["内盘"] = row.TotalSell;
            r["外盘"] = row.TotalBuy;
            r["报表日期"] = row.ReportDate;
            r["上市日期"] = row.ListDate;
            r["每股收益"] = row.EarningPerShare;
            r["每股净值"] = row.AvgValuePerShare;
            r["净资产收益率"] = row.NetProfitEarningRate;
            r["每股经营现金"] = row.MoneyPerShare;
            r["每股公积金"] = row.AccuFundPerShare;
            r["总资产"] = row.TotalProperty;
            r["流动资产"] = row.FlowProperty;
            r["主营收入"] = row.MainIncoming;
            r["利润总额"] = row.TotalProfit;
            r["净利润"] = row.NetProfit;
            r["总股本"] = row.OutStandingShares;
            r["流通股本"] = row.PublicFloatShareQty;
            r["股东总数"] = row.TotalHolders;
            r["流动比率"] = row.CurrentRatio;
        }
        /// <summary>
        /// Fills the fund columns from GetJFundRow. Columns that the builder has no source for get
        /// fixed 0, 0m or "-" values.
        /// </summary>
        public static void GetJFundRow(StockCode sc, DataRowView r)
        {
            JFundRow row = GetJFundRow(sc);
            r["代码"] = row.SecurityId;
            r["交易所"] = row.SecurityExchange;
            r["名称"] = row.Symbol;
            r["最新"] = row.YPrice;
            r["涨跌"] = row.DownRange;
            r["涨跌幅"] = row.UpRange;
            r["总手"] = row.TotalHandNum;
            r["现手"] = row.NowHandNum;
            r["昨收"] = row.LastPrice;
            r["今开"] = row.OPrice;
            r["最高"] = row.HPrice;
            r["最低"] = row.LPrice;
            r["委买价"] = row.DBuyPrice;
            r["委卖价"] = row.DSellPrice;
            r["一分钟涨速"] = row.OneMinuteUpRadio;
            r["三分钟涨速"] = row.ThreeMinuteUpRadio;
            r["五分钟涨速"] = row.FiveMinuteUpRadio;
            r["总额"] = row.TotalValueTraded;
            r["振幅"] = row.AM;
            r["量比"] = row.QRatio;
            r["均价"] = row.APrice;
            r["委比"] = 0;
            r["委差"] = row.DMinus;
            r["换手率"] = row.TurnOverRate;
            r["总市值"] = row.TotalPrice;
            r["成交方向"] = "-";
            r["上市日期"] =0;
            r["总份数"] = 0m;
            r["总资产"] = 0m;
            r["投资风格"] = 0m;
            r["投资收益"] = 0m;
            r["股票投资收益"] = 0m;
            r["债券投资收益"] = 0m;
            r["衍生工具收益"] = 0m;
            r["股利收益"] = 0m;
            r["管理人报酬"] = 0m;
        }

        /// <summary>
        /// Fills the index columns from GetJIndexRow. The valuation, market-value and speed columns
        /// from 市盈率 onward are written as fixed 0m values, followed by fixed 0 and "-" entries.
        /// </summary>
        public static void GetJIndexRow(StockCode sc, DataRowView r)
        {
            JIndexRow row = GetJIndexRow(sc);
            r["代码"] = row.SecurityId;
            r["交易所"] = row.SecurityExchange;
            r["名称"] = row.Symbol;
            r["最新"] = row.NowPrice;
            r["涨跌"] = row.DownRange;
            r["涨跌幅"] = row.UpRange;
            r["总手"] = row.TotalHandNum;
            r["现手"] = row.NowHandNum;
            r["昨收"] = row.LastPrice;
            r["今开"] = row.OPrice;
            r["最高"] = row.HPrice;
            r["最低"] = row.LPrice;
            r["总额"] = row.TotalValueTraded;
            r["振幅"] = row.AM;
            r["量比"] = row.QRatio;
            r["换手率"] = row.TurnOverRate;
            r["市盈率"] = 0m;
            r["市现率"] = 0m;
            r["市净率"] = 0m;
            r["总市值"] = 0m;
            r["流通市值"] = 0m;
            r["一分钟涨速"] = 0m;
            r["三分钟涨速"] = 0m;
            r["五分钟涨速"] = 0m;
            r["发布日期"] = 0;
            r["成份证券数量"] = 0;
            r["加权方式"] = "-";
        }
        /// <summary>
        /// Fills the bond columns. Only the price, change, volume, value, volume-ratio and
        /// trade-count columns come from the builder; the rest get fixed 0, 0m or "-" values.
        /// </summary>
        public static void GetJBondRow(StockCode sc, DataRowView r)
        {
            JBondRow row = GetJBondRow(sc);
            r["代码"] = row.SecurityId;
            r["交易所"] = row.SecurityExchange;
            r["名称"] = row.Symbol;
            r["最新"] = row.NowPrice;
            r["昨收"] = row.LastPrice;
            r["今开"] = row.OPrice;
            r["最高"] = row.HPrice;
            r["最低"] = row.LPrice;
            r["均价"] = row.APrice;
            r["涨跌"] = row.DownRange;
            r["涨跌幅"] = row.UpRange;
            r["总手"] = row.TotalHandNum;
            r["总额"] = row.TotalValueTraded;
            r["量比"] = row.QRatio;
            r["委比"] = 0m;
            r["成交笔数"] = row.TradesNum;
            r["买一价"] = 0m;
            r["卖一价"] = 0m;
            r["买一量"] = 0m;
            r["卖一量"] = 0m;
            r["上市日期"] = 0;
            r["发行人"] = "-";
            r["基础利率"] =0m;
            r["基本利差"] = 0m;
            r["每年付息日"] = 0;
            r["转换价格"] = 0m;
            r["转换比率"] = 0m;
            r["转换平价"] = 0m;
            r["转换溢价率"] = 0m;
            r["可转债最小价值"] = 0m;
            r["久期"] = 0m;
            r["修正久期"] = 0m;
            r["基点价值"] = 0m;
            r["凸性"] = 0m;
            r["总规模"] = 0m;
            r["交易所规模"] = 0m;
            r["银行间规模"] = 0m;
            r["固定收益平台规模"] = 0m;
            r["柜台规模"] = 0m;
        }

        /// <summary>
        /// Fills the warrant columns. The derived fields come from GetJWarrantRow, and the
        /// warrant-specific columns get fixed 0, 0m or "-" values.
        /// </summary>
        public static void GetJWarrantRow(StockCode sc, DataRowView r)
        {
            JWarrantRow row = GetJWarrantRow(sc);
            r["代码"] = row.SecurityId;
            r["交易所"] = row.SecurityExchange;
            r["名称"] = row.Symbol;
            // NowPrice, which the builder filled from OpenPx, is written here, and LatestPrice
            // goes to the next column.
            r["今开"] = row.NowPrice;
            r["现价"] = row.LatestPrice;
            r["涨跌"] = row.DownRange;
            r["总量"] = row.TotalHandNum;
            r["现量"] = row.NowHandNum;
            r["最高"] = row.HPrice;
            r["最低"] = row.LPrice;
            r["买入价"] = row.DBuyPrice;
            r["卖出价"] = row.DSellPrice;
            r["涨跌幅"] = row.UpRange;
            r["溢价"] = 0m;
            r["杠杆比率"] = 0m;
            r["内在价值"] = 0m;
            r["等价比率"] = 0m;
            r["换手率"] = row.TurnOverRate;
            r["振幅"] = row.AM;
            r["成交金额"] = row.TotalValueTraded;
            r["量比"] = row.QRatio;
            r["委比"] = 0m;
            r["昨收"] = row.LastPrice;
            r["行权价"] =  0m;
            r["行权比例"] = 0m;
            r["权证流通总量"] = 0m;
            r["隐含波动率"] =  0m;
            r["权证类别"] = "-";
            r["上市日期"] = 0;
            r["最后交易日"] =  0;
            r["行权起始日"] = 0;
            r["行权终止日"] =0;
            r["行权方式"] = "-";
            r["标的证券"] = "-";
            r["累计创设量"] = 0m;
            r["累计注销量"] = 0m;
        }

        /// <summary>
        /// Fills the futures columns. Unlike the other overloads, every column here comes from the
        /// built row, with no fixed values.
        /// </summary>
        public static void GetJFutureRow(StockCode sc, DataRowView r)
        {
            JFutureRow row = GetJFutureRow(sc);
            r["代码"] = row.SecurityId;
            r["交易所"] = row.SecurityExchange;
            r["名称"] = row.Symbol;
            r["最新"] = row.NowPrice;
            r["现手"] = row.NowHand;
            r["买价"] = row.BuyPrice;
            r["卖价"] = row.SellPrice;
            r["买量"] = row.BuyHand;
            r["卖量"] = row.SellHand;
            r["成交量"] = row.TotalVolume;
            r["涨跌"] = row.DownUp;
            r["持仓量"] = row.HoldVolume;
            r["仓差"] = row.HoldLack;
            r["结算价"] = row.ResultPrice;
            r["开盘"] = row.OPrice;
            r["最高"] = row.HPrice;
            r["最低"] = row.LPrice;
            r["昨收"] = row.LastPrice;
            r["幅度"] = row.UpRange;
        }

        /// <summary>
        /// Order imbalance: bid quantity minus offer quantity, as a percentage of their sum.
        /// </summary>
        private static float GetDRatio(QuoteSnapShot snapShot)
        {
            // When both totals are zero this returns 0 and so avoids dividing by zero. A bid total
            // of 100 against 0 offered gives 100, and the reverse gives -100.
            return (snapShot.TotalOfferQty == 0 && snapShot.TotalBidQty == 0) ? 0 : (snapShot.TotalBidQty - snapShot.TotalOfferQty) / (snapShot.TotalBidQty + snapShot.TotalOfferQty) * 100;
        }

        /// <summary>
        /// Sums Size over every level on both sides of the book and returns bids minus offers. A
        /// null side counts as 0.
        /// </summary>
        private static float GetDelegateDif(QuoteSnapShot snapShot)
        {
            float bidTotal = 0;
            float offerTotal = 0;

            if (null != snapShot.Offers)
            {
                for (int i = 0; i < snapShot.Offers.Length; i++)
                {
                    offerTotal += snapShot.Offers[i].Size;
                }
            }
            if (null != snapShot.Bids)
            {
                for (int i = 0; i < snapShot.Bids.Length; i++)
                {
                    bidTotal += snapShot.Bids[i].Size;
                }
            }
            // Bid sizes of 100 and 200 against one offer of 150 give 150.
            return (bidTotal == 0 && offerTotal == 0) ? 0 : bidTotal - offerTotal;
        }

        /// <summary>
        /// Price-to-earnings from the latest report. NetProfit is scaled to a full-year figure by
        /// the report's month-day, and then price times OutStandingShares is divided by it. A last
        /// price of 0 falls back to the previous close; a NetProfit of 0 or a ReportDate of 0 gives
        /// 0.
        /// </summary>
        public static float GetPERadio(StockCode sc, QuoteSnapShot snapShot, FinancialInfo financialInfo, StockInfo stockInfo)
        {
            if (financialInfo.ReportDate != 0)
            {
                // Takes the four digits starting at index 4 of the decimal text, so ReportDate
                // needs at least eight digits. A value ending in 0930 gives 930.
                string monthDayText = financialInfo.ReportDate.ToString().Substring(4, 4);
                int monthDay = System.Convert.ToInt32(monthDayText);
                // NetProfit is multiplied by 4 up to 331, by 2 up to 630, by 4/3 up to 930, and
                // left as it is after that. A price of 10, 1000 shares and a NetProfit of 500 at
                // month-day 630 give 10*1000/1000 = 10.
                if (monthDay <= 331)
                    return financialInfo.NetProfit == 0 ? 0 : snapShot.LastPx == 0 ? stockInfo.PrevClosePx * financialInfo.OutStandingShares / (financialInfo.NetProfit * 4) : snapShot.LastPx * financialInfo.OutStandingShares / (financialInfo.NetProfit * 4);
                else if (monthDay <= 630)
                    return financialInfo.NetProfit == 0 ? 0 : snapShot.LastPx == 0 ? stockInfo.PrevClosePx * financialInfo.OutStandingShares / (financialInfo.NetProfit * 2) : snapShot.LastPx * financialInfo.OutStandingShares / (financialInfo.NetProfit * 2);
                else if (monthDay <= 930)
                    return financialInfo.NetProfit == 0 ? 0 : snapShot.LastPx == 0 ? stockInfo.PrevClosePx * financialInfo.OutStandingShares / (financialInfo.NetProfit * 4 / 3) : snapShot.LastPx * financialInfo.OutStandingShares / (financialInfo.NetProfit * 4 / 3);
                else
                    return financialInfo.NetProfit == 0 ? 0 : snapShot.LastPx == 0 ? stockInfo.PrevClosePx * financialInfo.OutStandingShares / financialInfo.NetProfit : snapShot.LastPx * financialInfo.OutStandingShares / financialInfo.NetProfit;
            }
            // Reached only when ReportDate is 0, so rows with no report show a PE of 0.
            return 0;
        }

        /// <summary>
        /// Builds the rating text by appending the first character of the two-symbol literal once
        /// per loop step while i is below star. A rating of 3 gives three characters, and 2.5 also
        /// gives three.
        /// </summary>
        private static string GetStarString(float star)
        {
            string s = null;
            for (int i = 0; i < star; i++)
            {
                s += "★☆"[0].ToString();
            }
            // A rating of 0 or less leaves s null, so the second symbol is returned on its own and
            // the result is never null or empty.
            if (string.IsNullOrEmpty(s))
            {
                s = "☆";
            }
            return s;
        }
    }
}
