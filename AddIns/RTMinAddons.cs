/*
 * Keeps the stocks overlaid on an intraday minute chart, each with a 251-slot price buffer, plus
 * an optional main index identified only by an exchange value. Calc rescales every series to the
 * reference stock's previous close: each minute price is turned into a percentage change from that
 * series' own previous close. It stores the results and widens the caller's max/min range, and
 * GetData then reads these stored values by minute index. The main index is never in the
 * dictionary, so Contains, Count, ForEach, GetData, Remove and Add check its code separately.
 */
namespace BRITEZA.RENRILIN.AddIns
{
    using BRITEZA.RENRILIN.Entity;
    using BRITEZA.RENRILIN.Client.Common;
    using System;
    using System.Collections.Generic;

    internal class RTMinAddons
    {
        /// <summary>
        /// Maps each overlay stock to its buffer, where the index is the minute position.
        /// </summary>
        private Dictionary<StockCode, float[]> items = new Dictionary<StockCode, float[]>();
        /// <summary>
        /// The default value means no main index is set.
        /// </summary>
        private ExchangeType exchange = default(ExchangeType);
        /// <summary>
        /// The main index's buffer. Clear and SetMainIndex leave its contents unchanged; only Calc
        /// overwrites them.
        /// </summary>
        private float[] idxData = new float[251];

        //从分钟数据计算指数最大/最小
        public void Calc(StockCode stockCode, ref float max, ref float min)
        {
            // If the reference stock is not found, nothing is computed and max/min are unchanged.
            StockData sd = StockDA.Get(stockCode);
            if (sd != null)
            {
                float prevClosePx = sd.Get<StockInfo>().PrevClosePx;
                if (MainIndex)
                {
                    // The index code comes from the exchange of the stock passed in, not from the
                    // stored exchange field.
                    StockData indexStock = StockDA.Get(StockCode.IndexStockCode(stockCode.Exchange));
                    if (indexStock != null)
                    {
                        float indexPrevPx = indexStock.Get<StockInfo>().PrevClosePx;
                        MinuteDataItem[] indexItems = indexStock.Get<MinuteDataItem[]>();
                        if (indexItems != null)
                        {
                            for (int i = 0; i < indexItems.Length; i++)
                            {
                                // Example: index previous close 2000 and LastPx 2020 give a ratio
                                // of 1.01; with prevClosePx 10 the price is 10.1. A zero previous
                                // close gives a ratio of 1, so the price equals prevClosePx. The
                                // loop assumes no more than 251 minute items.
                                float price = (indexPrevPx == 0f ? 1f : (indexItems[i].LastPx - indexPrevPx) / indexPrevPx + 1f) * prevClosePx;
                                // Only positive prices widen the range; the caller supplies the
                                // starting max and min.
                                if (price > max && price > 0)
                                {
                                    max = price;
                                }
                                if (price < min && price > 0)
                                {
                                    min = price;
                                }
                                idxData[i] = price;
                            }
                        }
                    }
                }
                foreach (StockCode sc in items.Keys)
                {
                    StockData addonStock = StockDA.Get(sc);
                    if (addonStock != null)
                    {
                        float[] data = items[sc];
                        float prevPx = addonStock.Get<StockInfo>().PrevClosePx;
                        MinuteDataItem[] addonItems = addonStock.Get<MinuteDataItem[]>();

                        if (addonItems != null)
                        {
                            for (int i = 0; i < addonItems.Length; i++)
                            {
                                float price = (prevPx == 0f ? 1f : (addonItems[i].LastPx - prevPx) / prevPx + 1f) * prevClosePx;
                                if (price > max && price > 0)
                                {
                                    max = price;
                                }
                                if (price < min && price > 0)
                                {
                                    min = price;
                                }
                                // Slots past this stock's item count keep whatever values they
                                // held before.
                                data[i] = price;
                            }
                        }
                    }
                }
            }
        }

        public void Clear()
        {
            // Resets both the main index and the overlay list.
            exchange = default(ExchangeType);
            items.Clear();
        }

        public bool Contains(StockCode stock)
        {
            if (MainIndex && StockCode.IndexStockCode(exchange).Equals(stock)) return true;
            return items.ContainsKey(stock);
        }

        public int Count
        {
            get
            {
                // The main index counts as one extra entry.
                if (MainIndex) return items.Count + 1;
                else return items.Count;
            }
        }

        public void ForEach(Action<StockCode> action)
        {
            if (MainIndex)
            {
                // The main index, when set, is visited before the overlay stocks.
                action(StockCode.IndexStockCode(exchange));
            }
            foreach (StockCode sc in items.Keys)
            {
                action(sc);
            }
        }

        public float GetData(StockCode stock, int i)
        {
            // Returns 0 for a stock that is neither the main index nor an overlay.
            if (MainIndex && StockCode.IndexStockCode(exchange).Equals(stock)) return idxData[i];
            else if (items.ContainsKey(stock)) return items[stock][i];
            return 0f;
        }

        public bool MainIndex
        {
            // Relies on ExchangeType's ordering: any value above the default means a main index is
            // set.
            get { return exchange > default(ExchangeType); }
        }


        public void Remove(StockCode stock)
        {
            // Removing the main index's code clears the exchange; any other code is removed from
            // the dictionary, and unknown codes are ignored.
            if (MainIndex && StockCode.IndexStockCode(exchange).Equals(stock)) exchange = default(ExchangeType);
            else items.Remove(stock);
        }

        public void Add(StockCode stock)
        {
            // The main index's code and duplicate codes are ignored; a new stock gets a zeroed
            // buffer.
            if (MainIndex && StockCode.IndexStockCode(exchange).Equals(stock)) return;
            if (!items.ContainsKey(stock))
            {
                items.Add(stock, new float[251]);
            }
        }

        public void SetMainIndex(StockCode stock, bool main)
        {
            // When main is false the index is cleared, whatever stock is passed.
            exchange = main ? stock.Exchange : default(ExchangeType);
        }
    }
}
