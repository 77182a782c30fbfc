/*
 * Computes the layout and scales for a minute-by-minute price and volume chart of one stock code,
 * then paints it. The chart can cover several trade dates, a half session or one historical date,
 * and can add an index pane below. Init(bounds, style) has to run before Draw. It splits the area
 * into panes, sets the XYStatus window (Count, N, Offset), builds items from today's data and
 * cached earlier days, and derives each pane's Range and Offset from price extremes, order-book
 * averages and add-on series. Draw uses ForEach to walk every visible slot, adds each slot to
 * GraphicsPath figures and strokes them in finally blocks. DrawCoordinate draws the grid and
 * labels. The cursor calls only change XYStatus.Current, which GetCurrentItemData and
 * GetCurrentDate read back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using BRITEZA.RENRILIN.Entity;
using System.Windows.Forms;
using Point = System.Drawing.Point;
using BRITEZA.RENRILIN.Controls;

using BRITEZA.RENRILIN.Client.Common;
namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// Passes itself to IndexPortionDiagram.CalculateIdx in InitData. The index pane can then read
    /// the K data built there through CurrentBaseQuoteData and GetCurrentQuoteData.
    /// </summary>
    class RTMinDiagram: BRITEZA.IRealTimeDataMgr.IRealTimeDataMgr
    {
        /// <summary>
        /// Target pixel height of one horizontal grid row in the price and volume panes.
        /// DrawCoordinateBase divides a pane's height by it. Init uses it to limit how tall a
        /// single price step may appear.
        /// </summary>
        const int RowSpace = 30;
        /// <summary>
        /// Row height used only by the three-argument DrawCoordinateBase overload, which draws the
        /// index pane's horizontal grid.
        /// </summary>
        const int IndexRowSpace = 40;

        /// <summary>
        /// Holds the Graphics passed to the latest Draw call.
        /// </summary>
        private Graphics lastGraphics;

        /// <summary>
        /// Overlays that are reset, initialised and drawn once per slot. Draw and DrawActiveObjects
        /// cast diagramList[2] to OXDiagram, so the order of the Add calls in the constructor has
        /// to stay as it is.
        /// </summary>
        List<IDiagram> diagramList = new List<IDiagram>();
        OXDiagram oxDiagram = null;
        public IndexPortionDiagram indexPortionDiagram = null;

        /// <summary>
        /// Assigned only by Init(bounds, style). Draw and every drawing helper use it, so Init must
        /// come first.
        /// </summary>
        Style style = null;
        StockData sd = null;

        /// <summary>
        /// The plot area left after the margins Init subtracts. SetXY and ForEach map slot indexes
        /// to pixels against this rectangle.
        /// </summary>
        RectangleF bounds = RectangleF.Empty;
        /// <summary>
        /// Holds three entries: price scale at 0, volume scale at 1 and index pane at 2. Init
        /// replaces entry 2 with indexPortionDiagram.Portion.
        /// </summary>
        List<PortionInfo> portions = new List<PortionInfo>();

        /// <summary>
        /// Window state shared with every overlay diagram: Count, N, Offset, Current, X, Y and End.
        /// The StockCode setter and Init rewrite Count, N and Offset. The cursor methods move only
        /// Current.
        /// </summary>
        XYStatus xyStatus = new XYStatus(251, 251, 0);

        /// <summary>
        /// Diagrams drawn after all price and volume paths, each given the stock code, style and
        /// Graphics.
        /// </summary>
        List<IRTMinDiagram> minDiagramList = new List<IRTMinDiagram>();
        /// <summary>
        /// Extra stock series overlaid on the price pane. DrawHeader and Draw both assign colours
        /// from style.DefineColors starting at index 1, in ForEach order, so a header name and its
        /// line share a colour.
        /// </summary>
        RTMinAddons addons = new RTMinAddons();

        /// <summary>
        /// The stock displayed current
        /// </summary>
        StockCode stockCode = new StockCode(ExchangeType.ShangHai, "600000");

        /// <summary>
        /// When set, a live single-day view of a non-HK code uses a 251-slot window from offset 0.
        /// Index codes still use 241 slots from offset 10 in Init.
        /// </summary>
        bool beforeOrder = false;
        bool orderTicketsPrice = false;
        bool orderTicketsVolume = false;

        /// <summary>
        /// When true, Init gives the bottom quarter of the plot to the index pane and prepares its
        /// data through InitData.
        /// </summary>
        bool isShowIndex = false;

        /// <summary>
        /// Range and Offset for the HoldVolume line, which is drawn inside the volume pane and
        /// labelled on its right side for HK codes only.
        /// </summary>
        PortionInfo piHold = new PortionInfo();
        /// <summary>
        /// Per-slot values returned by RTMinUtility.GetLXItems for live data, or null. Draw indexes
        /// it with the raw slot index ii and draws a bar from each value to the previous close.
        /// </summary>
        IList<float> lxItems = null;
        /// <summary>
        /// Slot array built by Init. In a multi-day view, day block d covers items[d*N .. d*N+N-1],
        /// with the newest trade date in the last block.
        /// </summary>
        MinuteDataItem[] items = null;

        public bool Vernier
        {
            get
            {
                return oxDiagram.Vernier;
            }
            set
            {
                oxDiagram.Vernier = value;
            }
        }

        /// <summary>
        /// Kept as a float so that 0.5 can mean half session. A value of 1 means one full day, and
        /// larger whole values mean a multi-day view.
        /// </summary>
        float days = 1;
        /// <summary>
        /// Trade dates from oldest to newest, one per day block. The Days setter builds it, and it
        /// stays null until Days is first assigned.
        /// </summary>
        int[] tradeDateList = null;

        /// <summary>
        /// A Date of 0 means the live view. A nonzero Date selects one cached historical day, which
        /// Init loads with GetTempData.
        /// </summary>
        TradeDate tradeDate;
        bool priceLimit;
        /// <summary>
        /// Raised with the current tradeDateList when Days is set to 1 or more, and when StockCode
        /// changes while a list already exists.
        /// </summary>
        public event EventHandler<Entity.Interface.ResponseEventArgs<int[]>> DaysChanged;

        public XYStatus XYStatus
        {
            get
            {
                return xyStatus;
            }
        }

        public StockCode StockCode
        {
            get
            {
                return stockCode;
            }
            set
            {
                // Assigning the code already shown does nothing, so no window reset, reload or
                // event happens.
                if (!stockCode.Equals(value))
                {
                    // The window is reset only when the change crosses between HK and any other
                    // exchange. Moving to HK forces one day with 271 slots from offset 0. Moving
                    // away from HK sets Count 251, N 241, Offset 10 and keeps days. A change
                    // between two non-HK exchanges keeps the current window.
                    if ((stockCode.Exchange == ExchangeType.HK || value.Exchange == ExchangeType.HK) && (stockCode.Exchange != value.Exchange))
                    {
                        if (value.Exchange == ExchangeType.HK)
                        {
                            days = 1;
                            xyStatus.Count = 271;
                            xyStatus.N = 271;
                            xyStatus.Offset = 0;
                        }
                        else
                        {
                            xyStatus.Count = 251;
                            xyStatus.N = 241;
                            xyStatus.Offset = 10;
                        }
                    }
                    stockCode = value;
                    // Points the main-index add-on at the new code, but only while that add-on is
                    // enabled.
                    if (addons.MainIndex)
                    {
                        addons.SetMainIndex(stockCode, true);
                    }
                    // Returns to the live view. The default Date is 0, so the TradeDate setter
                    // leaves days unchanged.
                    TradeDate = default(TradeDate);
                    // The list raised here was built for the previous code's exchange, because the
                    // Days setter is not run again.
                    if (DaysChanged != null && tradeDateList!=null)
                    {
                        DaysChanged(this, new Entity.Interface.ResponseEventArgs<int[]>(tradeDateList));
                    }
                    // Reloads the overlay diagrams for the new code. The window and pane scales
                    // are only recomputed on the next Init(bounds, style).
                    InitDiagramList();
                }
            }
        }

        public void Init()
        {
            InitDiagramList();
        }

        /// <summary>
        /// Gets the data for stockCode and resets each overlay and the index pane with it. When no
        /// data is found, nothing is reset. priceLimit is cleared for HK and index codes and is
        /// never set back to true here.
        /// </summary>
        void InitDiagramList()
        {
            var stockData = StockDA.Get(stockCode);
            if (stockData != null)
            {
                foreach (var diagram in diagramList)
                {
                    diagram.Reset(stockData);
                }
                indexPortionDiagram.Reset();
                if (stockCode.Exchange == ExchangeType.HK || stockData.Get<StockInfo>().IsIndex)
                {
                    priceLimit = false;
                }
            }
        }

        public bool IsShowIndex
        {
            get
            {
                return isShowIndex;
            }
            set
            {
                isShowIndex = value;
            }
        }

        public RectangleF Bounds
        {
            get
            {
                return bounds;
            }
        }

        public IList<PortionInfo> Portions
        {
            get
            {
                return portions;
            }
        }

        public RTMinAddons Addons
        {
            get
            {
                return addons;
            }
        }

        /// <summary>
        /// Creates the three pane entries before any Init, then adds the overlays so that OXDiagram
        /// sits at index 2 of diagramList, where Draw and DrawActiveObjects cast it.
        /// </summary>
        public RTMinDiagram(JChart chart)
        {
            portions.Add(new PortionInfo());
            portions.Add(new PortionInfo());
            portions.Add(new PortionInfo());

            diagramList.Add(new NewsMineDiagram(chart, this));
            diagramList.Add(new DefineNewsMineDiagram(chart, this));

            oxDiagram = new OXDiagram(chart, this);
            diagramList.Add(oxDiagram);

            minDiagramList.Add(new AlarmDiagram(chart, this));
            indexPortionDiagram = new IndexPortionDiagram(chart);

            AlarmStockManage.Reset += (sender, e) =>
            {
            };
        }

		/// <summary>
		/// Read by N and by Init. It takes effect on the window only at the next Init(bounds,
		/// style).
		/// </summary>
		public bool BeforeOrder
		{
			get
			{
				return beforeOrder;
			}
			set
			{
				beforeOrder = value;
			}
		}

        /// <summary>
        /// When set, Init widens the price axis to the order-book average ask and bid, and Draw
        /// plots those averages, both for live data only.
        /// </summary>
        public bool OrderTicketsPrice
        {
            get
            {
                return orderTicketsPrice;
            }
            set
            {
                orderTicketsPrice = value;
            }
        }

        /// <summary>
        /// When set, Init widens the volume axis to total bid and ask quantities, and Draw plots
        /// both as lines in the volume pane.
        /// </summary>
        public bool OrderTicketsVolume
        {
            get
            {
                return orderTicketsVolume;
            }
            set
            {
                orderTicketsVolume = value;
            }
        }

        /// <summary>
        /// Setting a historical date (Date &gt; 0) forces days to 1, so half-session and multi-day
        /// views are dropped. Setting Date 0 leaves days as it was.
        /// </summary>
        public TradeDate TradeDate
        {
            get
            {
                return tradeDate;
            }
            set
            {
                tradeDate = value;
                if (tradeDate.Date > 0)
                {
                    days = 1;
                }
            }
        }

        /// <summary>
        /// When set in the live view, Init uses the day's limit prices as the price extremes, and
        /// for a single day minute prices no longer widen them. InitDiagramList clears it for HK
        /// and index codes.
        /// </summary>
        public bool PriceLimit
        {
            get
            {
                return priceLimit;
            }
            set
            {
                priceLimit = value;
            }
        }



        /// <summary>
        /// Half session is marked by days == 0.5. Setting false always writes 1, which also ends a
        /// multi-day view. Draw forces it off for HK codes.
        /// </summary>
        public bool Half
        {
            get
            {
                return days == 0.5f;
            }
            set
            {
                if (value)
                {
                    days = 0.5f;
                }
                else
                {
                    days = 1f;
                }
            }
        }

        /// <summary>
        /// The getter reports whole days only in the live view. days 3 with Date 0 gives 3. A half
        /// session (0.5) gives 1, and any historical date gives 1 whatever days holds.
        /// </summary>
        public int Days
        {
            get
            {
                if (days >= 1 && TradeDate.Date == 0)
                {
                    return (int)days;
                }
                else
                {
                    return 1;
                }
            }
            set
            {
                // A value below 1 leaves days unchanged, replaces tradeDateList with a single zero
                // entry and raises no event.
                if (value >= 1)
                {
                    days = value;



                    // The list is sized by the getter, so while a historical TradeDate is set it
                    // holds a single date.
                    tradeDateList = new int[Days];
                    var mi = StockDA.Get(stockCode.Exchange);
                    var tradeDates = StockDA.GetData<int[]>("TradeDates");
                    // Searches TradeDates from the end for the exchange's OrigDate, so the newest
                    // matching entry is used.
                    var i = Array.FindLastIndex<int>(tradeDates, (d) => d == mi.OrigDate);
                    // When OrigDate is not in TradeDates, it is placed last and the newest Days-1
                    // entries fill the rest. With 100 dates and Days 3, the copy starts at 100+1-3
                    // = 98 and takes tradeDates[98] and tradeDates[99].
                    if (i < 0)
                    {
                        tradeDateList[Days - 1] = mi.OrigDate;
                        Array.Copy(tradeDates, tradeDates.Length + 1 - tradeDateList.Length, tradeDateList, 0, tradeDateList.Length - 1);
                    }
                    else
                    {
                        // When the current date is found, the window is the Days dates ending at
                        // it. For example, with Days = 3 and i = 99 it copies tradeDates[97..99].
                        Array.Copy(tradeDates, i + 1 - tradeDateList.Length, tradeDateList, 0, tradeDateList.Length);
                    }

                    // Raised only after the list is complete, so handlers see the final dates.
                    if (DaysChanged != null)
                    {
                        DaysChanged(this, new Entity.Interface.ResponseEventArgs<int[]>(tradeDateList));
                    }
                }
                else
                {
                    tradeDateList = new int[1];
                }
            }
        }

        /// <summary>
        /// Linear search through tradeDateList. Array.Exists throws on a null array, so Days must
        /// have been set at least once before this is called.
        /// </summary>
        public bool ContainsTradeDate(int tradeDate)
        {
            return Array.Exists<int>(tradeDateList, (d) => d == tradeDate);
        }


        /// <summary>
        /// Slots per day, used for day arithmetic such as i / N and i % N. HK gives 271. Other
        /// exchanges give 241, or 251 for a single day with BeforeOrder. It can differ from
        /// xyStatus.N, which Init narrows for half sessions and index codes.
        /// </summary>
        int N
        {
            get
            {
                if (stockCode.Exchange == ExchangeType.HK)
                {
                    return 271;
                }
                else
                {
                    if(Days>1)
                    {
                        return 241;
                    }
                    else
                    {
                        if (BeforeOrder)
                        {
                            return 251;
                        }
                        else
                        {
                            return 241;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In a multi-day view, the day block under the cursor is Current / N. With N 241 and
        /// Current 500 this gives block 2, and tradeDateList[2] is returned. A single day returns
        /// 0.
        /// </summary>
        public int GetCurrentDate()
        {
            if (Days > 1)
            {
                return tradeDateList[xyStatus.Current / N];
            }
            return 0;
        }

        /// <summary>
        /// Gives a usable date in every mode by falling back to the exchange's OrigDate when
        /// GetCurrentDate returns 0.
        /// </summary>
        public int GetCurrentDateEx()
        {
            var date = GetCurrentDate();
            if (date == 0)
            {
                var mi = StockDA.Get(StockCode.Exchange);
                date = mi.OrigDate;
            }
            return date;
        }

        /// <summary>
        /// Returns the item under the cursor, or a default item when items is null or too short. A
        /// zero TimeStamp is filled from the exchange's minute-time table before returning.
        /// </summary>
        public MinuteDataItem GetCurrentItemData()
        {
            if (items != null && items.Length > xyStatus.Current)
            {
                var item = items[xyStatus.Current];
                if (item.TimeStamp == 0)
                {
                    var i = xyStatus.Current;
                    // In a multi-day view on an exchange whose enum value is below 3, each day
                    // block is mapped onto the same time table by Current % N + 10. With N 241 and
                    // Current 300 this gives 59 + 10 = 69.
                    if (Days > 1 && (int)stockCode.Exchange < 3)
                    {
                        i = (xyStatus.Current % N) + 10;
                    }
                    if (DataUtility.RTMinTimes(stockCode.Exchange).Length > i)
                    {
                        item.TimeStamp = DataUtility.RTMinTimes(stockCode.Exchange)[i];
                    }
                }
                return item;
            }
            return default(MinuteDataItem);
        }

        /// <summary>
        /// Only works in the live view. Zoom in removes one day down to 1, and zoom out adds one up
        /// to 10. It returns true only when Days changed, and the caller must run Init again for
        /// the window to follow.
        /// </summary>
        public bool Zoom(bool zoom)
        {
            if (tradeDate.Date == 0)
            {
                if (zoom)
                {
                    if (Days > 1)
                    {
                        Days -= 1;
                        return true;
                    }
                }
                else
                {
                    if (Days < 10)
                    {
                        Days += 1;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Selects which arrow DrawHideTag paints inside hideBounds.
        /// </summary>
        bool isHideFlow = false;
        /// <summary>
        /// A 15 by 10 rectangle at the top-right corner of the full area passed to Init. It is set
        /// there and used as the place for the hide tag.
        /// </summary>
        public RectangleF HideBound
        {
            get
            {
                return hideBounds;
            }
        }
        bool isShowHideFlowTag = true;

        public bool IsHideFlow
        {
            get
            {
                return isHideFlow;
            }
            set
            {
                isHideFlow = value;
            }
        }

        public bool IsShowHideFlowTag
        {
            get
            {
                return isShowHideFlowTag;
            }
            set
            {
                isShowHideFlowTag = value;
            }
        }


        RectangleF hideBounds = RectangleF.Empty;

        /// <summary>
        /// Returns the array built by the latest Init. In multi-day mode this is a new concatenated
        /// array.
        /// </summary>
        public MinuteDataItem[] Data
        {
            get
            {
                return items;
            }
        }


        /// <summary>
        /// Raised once in every Init that gets past the data check, with the new price pane
        /// rectangle.
        /// </summary>
        public event BoundsChanged portions0BoundChanged;

        /// <summary>
        /// Recomputes layout and scales from the current code, days, date and flags. Draw, SetXY
        /// and ForEach read the results. It should run again after any of those inputs or the size
        /// changes.
        /// </summary>
        public void Init(RectangleF bounds, Style style)
        {
            hideBounds = new RectangleF(bounds.Right - 15, bounds.Top, 15, 10);
            this.style = style;
            sd = StockDA.Get(stockCode);

            // Reserves 60 px on the left and right for axis labels, and one text row at the top
            // and bottom for the header and time tags. An 800 by 400 area with RowHeight 20 leaves
            // a 680 by 360 plot at (60, 20).
            float railLeftWidth = 60;
            float railBottomHeight = this.style.RowHeight;

            this.bounds = new RectangleF(bounds.X + railLeftWidth, bounds.Y + railBottomHeight, bounds.Width - railLeftWidth - railLeftWidth, bounds.Height - railBottomHeight - railBottomHeight);
            RectangleF priceBounds, volumeBounds, indexBounds;
            // Without the index pane, price takes two thirds and volume one third of the height.
            // The index rectangle is zero-sized at the bottom.
            priceBounds = new RectangleF(this.bounds.X, this.bounds.Y, this.bounds.Width, this.bounds.Height / 3 * 2);
            volumeBounds = new RectangleF(this.bounds.X, priceBounds.Bottom, this.bounds.Width, this.bounds.Height / 3);
            indexBounds = new RectangleF(this.bounds.X, volumeBounds.Bottom, 0, 0);
            if (isShowIndex)
            {
                // With the index pane, price takes half, volume a quarter and index a quarter of
                // the height. A height of 360 gives 180, 90 and 90.
                priceBounds = new RectangleF(this.bounds.X, this.bounds.Y, this.bounds.Width, this.bounds.Height * 3 / 4 / 3 * 2);
                volumeBounds = new RectangleF(this.bounds.X, priceBounds.Bottom, this.bounds.Width, this.bounds.Height * 3 / 4 / 3);
                indexBounds = new RectangleF(this.bounds.X, volumeBounds.Bottom, this.bounds.Width, this.bounds.Height / 4);
            }
            // This runs before the data check, so the index pane is resized even when the code has
            // no data.
            indexPortionDiagram.SetBounds(indexBounds);

            float priceRange = 0;
            float offset = 0;
            float volMax = 0;

            // With no data the method stops here. Portions, items and the window keep the values
            // from the previous Init, and Draw will return early.
            if (sd == null)
                return;
            StockInfo info = sd.Get<StockInfo>();

            if (days == 1)
            {
                if (stockCode.Exchange == ExchangeType.HK)
                {
                    xyStatus.Count = 271;
                    xyStatus.N = 271;
                    xyStatus.Offset = 0;
                }
                else
                {
                    xyStatus.Count = 251;

                    // Index codes, and codes without BeforeOrder, start 10 slots into the 251-slot
                    // count and show 241 of them.
                    if (info.IsIndex || !beforeOrder)
                    {
                        xyStatus.N = 241;
                        xyStatus.Offset = 10;
                    }
                    else
                    {
                        xyStatus.N = 251;
                        xyStatus.Offset = 0;
                    }
                }
            }
            else if (days == 0.5f)
            {
                // HK codes read OrigTime from the ShangHai entry. An OrigTime at or past 130000
                // shows the later slice of the day, and an earlier time shows the first slice. For
                // non-HK codes that is 120 slots from 131, or 121 slots from 10.
                var mi = StockDA.Get(stockCode.Exchange == ExchangeType.HK ? ExchangeType.ShangHai : stockCode.Exchange);

                if (stockCode.Exchange == ExchangeType.HK)
                {
                    xyStatus.Count = 271;

                        if (!(mi.OrigTime < 130000))
                        {
                            xyStatus.N = 135;
                            xyStatus.Offset = 136;
                        }
                        else
                        {
                            xyStatus.N = 136;
                            xyStatus.Offset = 0;
                        }
                }
                else
                {
                    xyStatus.Count = 251;

                        if (!(mi.OrigTime < 130000))
                        {
                            xyStatus.N = 120;
                            xyStatus.Offset = 131;
                        }
                        else
                        {
                            xyStatus.N = 121;
                            xyStatus.Offset = 10;
                        }
                }
            }
            else if (days > 1)
            {
                // All days share one window with no offset. With N 241 and Days 3, Count and N
                // become 723.
                xyStatus.Count = N * Days;
                xyStatus.N = xyStatus.Count;
                xyStatus.Offset = 0;
            }

            // Days reads as more than 1 only in the live view, so historical data is always loaded
            // as one day.
            if (Days > 1)
            {
                items = new MinuteDataItem[Days * N];
                var dayItems = sd.Get<MinuteDataItem[]>();
                if (dayItems != null)
                {
                    // Each day's source array is copied from index 10, N slots long. Today's array
                    // fills the last block. With N 241 and Days 3 it lands at items[482..722].
                    Array.Copy(dayItems, 10, items, (Days - 1) * N, N);
                }
                // Earlier days come from the cache keyed by the date's string form. Block i
                // matches tradeDateList[i]. A missing day leaves default items with zero LastPx,
                // so nothing is plotted in its block.
                for (int i = tradeDateList.Length - 2; i >= 0; i--)
                {
                    dayItems = sd.GetTempData<MinuteDataItem[]>(tradeDateList[i].ToString());
                    if (dayItems != null)
                    {
                        Array.Copy(dayItems, 10, items, (i) * N, N);
                    }
                }
            }
            else
            {
                // A single day uses today's live array, or the cached array of the chosen
                // historical date.
                items = TradeDate.Date == 0 ? sd.Get<MinuteDataItem[]>() : sd.GetTempData<MinuteDataItem[]>(TradeDate.Date.ToString());
            }

            // The centre of the price axis. Historical views use the PrePrice stored with the
            // chosen date.
            float prevClosePx = tradeDate.Date == 0 ? info.PrevClosePx : tradeDate.PrePrice;
            if (items != null && items.Length > 0)
            {
                // The minimum starts at float.MaxValue and the maximum at 0, so the first positive
                // price replaces both.
                float priceMin = float.MaxValue;
                float volumeMax = 0;
                float priceMinHold = float.MaxValue;
                float priceMaxHold = 0;
                float priceMax = 0;
                // In the live view, the extremes start from the day's high and low, taken from the
                // index data or the snapshot. Empty records are skipped.
                if (TradeDate.Date == 0)
                {
                    if (info.IsIndex)
                    {
                        var indexData = sd.Get<IndexData>();
                        if (!indexData.IsEmpty)
                        {
                            if (priceMax < indexData.HighIndex)
                                priceMax = indexData.HighIndex;
                            if (priceMin > indexData.LowIndex)
                                priceMin = indexData.LowIndex;
                        }
                    }
                    else
                    {
                        var snapShot = sd.Get<SnapShot>();
                        if (!snapShot.IsEmpty)
                        {
                            if (priceMax < snapShot.HighPx)
                                priceMax = snapShot.HighPx;
                            if (priceMin > snapShot.LowPx)
                                priceMin = snapShot.LowPx;
                        }
                    }
                    // The limit prices override the extremes. Minute prices below then stop
                    // widening them for a single day.
                    if (priceLimit)
                    {
                        priceMin = info.TodayBottomPrice;
                        priceMax = info.TodayTopPrice;
                    }
                }
                var orderTickets = sd.Get<OrderTicketsAverageItem[]>();
                // The loop starts at xyStatus.Offset, so slots before the window do not affect the
                // scale.
                for (int i = xyStatus.Offset; i < items.Length; i++)
                {
                    var item = items[i];
                    // Average prices widen the axis only for category indexes and the listed
                    // instrument types, and only after the first slot of the newest day block.
                    if ((i > (Days - 1) * N) && (info.IsCategoryIndex || info.InstrumentType == InstrumentType.环球 || info.InstrumentType == InstrumentType.TW || info.InstrumentType == InstrumentType.环球指数 || info.InstrumentType == InstrumentType.QH || info.InstrumentType == InstrumentType.QY)
                        && item.AveragePx > 0)
                    {
                        if (priceMax < item.AveragePx)
                            priceMax = item.AveragePx;
                        if (priceMin > item.AveragePx)
                            priceMin = item.AveragePx;
                    }

                    // Only traded slots, those with positive LastPx, count toward price, volume
                    // and hold extremes.
                    if (item.LastPx > 0)
                    {
                        if (!priceLimit || Days>1)//考虑多日分时的情况
                        {
                            if (priceMax < item.LastPx)
                                priceMax = item.LastPx;
                            if (priceMin > item.LastPx)
                                priceMin = item.LastPx;
                        }
                        if (volumeMax < item.Volume)
                            volumeMax = item.Volume;

                        // HK hold volumes get their own range, so the hold line can be scaled
                        // independently inside the volume pane.
                        if (stockCode.Exchange == ExchangeType.HK)
                        {
                            if (priceMaxHold < item.HoldVolume)
                                priceMaxHold = item.HoldVolume;
                            if (priceMinHold > item.HoldVolume)
                                priceMinHold = item.HoldVolume;
                        }
                        if (TradeDate.Date == 0)
                        {
                            // Order-book averages widen the axes only for live data. Slots map to
                            // ticket items as in ForEach, and a zero bid average is ignored so it
                            // cannot pull the minimum to 0.
                            var ii = (stockCode.Exchange == ExchangeType.HK ? (Days > 1 ? i % N : i) :(Days > 1 ? i % N + 10 : i));
                            if (orderTicketsPrice)
                            {
                                if (orderTickets != null && orderTickets.Length > ii)
                                {
                                    var orderTicket = orderTickets[ii];
                                    if (orderTicket.AvgOfferPrice > priceMax)
                                    {
                                        priceMax = orderTicket.AvgOfferPrice;
                                    }
                                    if (orderTicket.AvgBidPrice > 0 && orderTicket.AvgBidPrice < priceMin)
                                    {
                                        priceMin = orderTicket.AvgBidPrice;
                                    }
                                }
                            }
                            if (orderTicketsVolume)
                            {
                                if (orderTickets != null && orderTickets.Length > ii)
                                {
                                    var orderTicket = orderTickets[ii];
                                    if (orderTicket.TotalBidQty > volumeMax)
                                    {
                                        volumeMax = orderTicket.TotalBidQty;
                                    }
                                    if (orderTicket.TotalOfferQty > volumeMax)
                                    {
                                        volumeMax = orderTicket.TotalOfferQty;
                                    }
                                }
                            }
                        }
                    }
                }

                // In the live view, add-on series (non-HK only) and then GetLXItems may widen the
                // extremes through the ref parameters. Without today's array both extremes are
                // zeroed, which forces the fallback range below.
                if (TradeDate.Date == 0)
                {
                    if (stockCode.Exchange != ExchangeType.HK)
                    {
                        addons.Calc(stockCode, ref priceMax, ref priceMin);
                    }

                    var todayItems = sd.Get<MinuteDataItem[]>();
                    if (todayItems != null)
                    {
                        lxItems = RTMinUtility.GetLXItems(info, stockCode, todayItems, sd.Get<IndexData>(), ref priceMax, ref priceMin);
                    }
                    else
                    {
                        lxItems = null;
                        priceMax = 0;
                        priceMin = 0;
                    }
                }
                else
                {
                    // Historical views draw no lx bars.
                    lxItems = null;
                }

                if (priceMax > 0 && priceMin > 0)
                {
                    // The price axis is symmetric around the previous close and spans twice the
                    // largest deviation. For example, prev 10.00, max 10.50 and min 9.80 give priceRange
                    // = 0.50 * 2 = 1.00. A zero max or min means no usable extremes, so the
                    // fallback applies.
                    priceRange = Math.Max(Math.Abs(priceMax - prevClosePx), Math.Abs(priceMin - prevClosePx)) * 2;
                }
                else
                {
                    // The fallback spans 10% of the previous close, centred on it. A previous
                    // close of 10 gives priceRange 1.0, from 9.5 to 10.5.
                    priceRange = (float)(prevClosePx * 0.1);
                }
                // Offset is chosen so the previous close lands at mid height. With priceRange 1.00 and
                // prev 10, offset = 0.5 - 10 = -9.5. DrawCoordinate relies on this, recovering the
                // previous close as Range / 2 - Offset.
                offset = priceRange / 2 - prevClosePx;
                // Adds 5% headroom above the tallest bar. A maximum of 2000 gives a volume range
                // of 2100.
                volMax = volumeMax * 1.05f;

                // With the same centring rule as the price axis, Range/2 - Offset equals
                // priceMinHold, so the minimum hold sits at mid height and the maximum at the top.
                // Max 150 and min 100 give Range 100 and Offset -50. A zero maximum means no hold
                // data, and both values are set to 0.
                if (stockCode.Exchange == ExchangeType.HK)
                {
                    piHold.Range = priceMaxHold == 0 ? 0 : (priceMaxHold - priceMinHold) * 2;
                    piHold.Offset = priceMaxHold == 0 ? 0 : priceMaxHold - priceMinHold - priceMinHold;
                }
            }
            else
            {
                // With no items, the live view can still scale from the add-on series. Historical
                // views fall back to 10% of the previous close.
                if (TradeDate.Date == 0)
                {
                    float priceMin = float.MaxValue;
                    float priceMax = 0;
                    if (stockCode.Exchange != ExchangeType.HK)
                    {
                        addons.Calc(stockCode, ref priceMax, ref priceMin);
                    }
                    if (priceMax > 0 && priceMin > 0)
                    {
                        priceRange = Math.Max(Math.Abs(priceMax - prevClosePx), Math.Abs(priceMin - prevClosePx)) * 2;
                    }
                    else
                    {
                        priceRange = (float)(prevClosePx * 0.1);
                    }
                }
                else
                {
                    priceRange = (float)(prevClosePx * 0.1);
                }
                offset = priceRange / 2 - prevClosePx;
            }

            // The step check applies only to live data with a positive range and a visible price
            // pane.
            if (sd != null && priceRange > 0 && priceBounds.Height > 0 && TradeDate.Date == 0)
            {
                float space = 0;
                if (info.IsIndex)
                {
                    // One step is 1 point for index codes. For other codes it is one unit of the
                    // last decimal, so Decimals 2 gives a step of 0.01.
                    space = XYUtility.GetY(prevClosePx, priceRange, offset, priceBounds) - XYUtility.GetY(prevClosePx + 1, priceRange, offset, priceBounds);
                }
                else
                {
                    space = XYUtility.GetY(prevClosePx, priceRange, offset, priceBounds) - XYUtility.GetY((float)(prevClosePx + Math.Pow(0.1, sd.Get<StockInfo>().Decimals)), priceRange, offset, priceBounds);
                }
                // When a single step would be taller than a grid row, the span is widened so that
                // one step equals one grid row. For example, with priceBounds.Height 300 there are 10 rows
                // of 30 px, and Decimals 2 gives priceRange = 0.01 * 300 / 30 = 0.1. The previous close
                // stays centred.
                if (space > RowSpace)
                {
                    int row = (int)(priceBounds.Height / RowSpace);
                    space = row == 0 ? priceBounds.Height : (priceBounds.Height) / row;
                    priceRange = (float)((info.IsIndex ? 1 : Math.Pow(0.1, sd.Get<StockInfo>().Decimals)) * (priceBounds.Height) / space);
                    offset = priceRange / 2 - prevClosePx;
                }
            }

            // The price and volume scales are written back here. Drawing code and overlays read
            // them from portions.
            portions[0].Range = priceRange;
            portions[0].Offset = offset;
            portions[0].Bounds = priceBounds;
            if (portions0BoundChanged != null)
                portions0BoundChanged(priceBounds);

            portions[1].Range = volMax;
            portions[1].Offset = 0;
            portions[1].Bounds = volumeBounds;

            // Entry 2 becomes the index diagram's own portion object rather than a copy.
            portions[2] = indexPortionDiagram.Portion;
            // Overlays are initialised only when items exist. Otherwise they keep the state from
            // their previous Init.
            if (items != null)
            {
                foreach (var diagram in diagramList)
                {
                    diagram.Init(items, sd, xyStatus);
                }
                if (isShowIndex)
                {
                    float max = 0f, min = float.MaxValue;
                    // InitData must run before InitRange, because it builds the K data and runs
                    // CalculateIdx on the index pane first. The delegate then writes the captured
                    // max and min into the diagram's ref parameters.
                    InitData();
                    IndexPortionDiagram.SetRange range = (ref float maxValue, ref float minValue) => { maxValue = max; minValue = min; };
                    indexPortionDiagram.InitRange(items, sd, xyStatus, range);
                }
            }
        }


		/// <summary>
		/// Recomputes Current from x alone, and only when the point has moved. It returns true when
		/// it moved. y is stored but does not affect Current.
		/// </summary>
		public bool SetXY(int x, int y)
		{
			if (xyStatus.X != x || xyStatus.Y != y)
			{
				xyStatus.X = x;
				xyStatus.Y = y;
				xyStatus.Current = XYUtility.GetIndex(x, xyStatus.N, xyStatus.Offset, bounds);
				return true;
			}
			return false;
		}

        public int CurrentIndex
        {
            get
            {
                return xyStatus.Current;
            }
        }

        /// <summary>
        /// Refuses a step to the left from the window's first slot for index codes and half
        /// sessions. Otherwise it adds n to Current and returns whether the value read back differs
        /// from before.
        /// </summary>
        public bool Move(int n)
        {
            if (sd != null && sd.Get<StockInfo>().IsIndex && xyStatus.Current == xyStatus.Offset && n < 0)
            {
                return false;
            }
            if (Half && n < 0 && xyStatus.Current == xyStatus.Offset)
                return false;
            var previous = xyStatus.Current;
            xyStatus.Current = xyStatus.Current + n;
            return previous != xyStatus.Current;
        }

        /// <summary>
        /// Jumps to the window's first slot. It returns false when Current is already at or before
        /// it.
        /// </summary>
        public bool MoveToFirst()
        {
            if (xyStatus.Current > xyStatus.Offset)
            {
                xyStatus.Current = xyStatus.Offset;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Jumps to xyStatus.End, the last slot that ForEach visits. It returns false when Current
        /// is already there or past it.
        /// </summary>
        public bool MoveToLast()
        {
            if (xyStatus.Current < xyStatus.End)
            {
                xyStatus.Current = xyStatus.End;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Splits the price pane into halves. The upper half is labelled in the up colour with a
        /// signed percent. The lower half uses the down colour, or the equal colour at the previous
        /// close, with an unsigned percent. The volume and index panes are labelled after that.
        /// </summary>
        void DrawCoordinate(Graphics g)
        {
            {
                // Historical views recover the previous close as Range/2 - Offset, which holds
                // because Init centred the axis on it. Live views read PrevClosePx.
                float prePrice = tradeDate.Date != 0 ? this.portions[0].Range / 2 - this.portions[0].Offset : sd.Get<StockInfo>().PrevClosePx;
                //偏离值右侧百分比文字
                var mBounds = new RectangleF(portions[0].Bounds.X, portions[0].Bounds.Y, portions[0].Bounds.Width, portions[0].Bounds.Height / 2);

                // For each grid line, the value is drawn right-aligned at the left edge and the
                // percent at the right edge. With prePrice 10 and a line at 10.5 the labels are
                // the price and 5.00%.
                DrawCoordinateBase(g, mBounds, (y) =>
                {
                    // A zero or infinite range gives a price of 0 and a percent of 0.
                    float price = float.IsInfinity(this.portions[0].Range) || this.portions[0].Range.Equals(0) ? 0 : XYUtility.GetData(y, this.portions[0].Range, this.portions[0].Offset, this.portions[0].Bounds);
                    style.DrawString(string.Format("{0:F" + (sd.Get<StockInfo>().IsIndex ? 0 : sd.Get<StockInfo>().Decimals) + "}", price), style.UpColor, new RectangleF(mBounds.X, y - style.RowHeight / 2f, 0, 0), StringAlignment.Far, g);
                    style.DrawString(String.Format("{0:F2}%", price == 0 ? 0 : ((price - prePrice) / prePrice * 100)), style.UpColor, new RectangleF(mBounds.Right, y - style.RowHeight / 2f, 0, 0), g);

                }, null);
                // The lower half starts at the midline. Its first tag is the previous close, shown
                // in the equal colour when the value matches exactly.
                mBounds.Y += mBounds.Height;
                DrawCoordinateBase(g, mBounds, (y) =>
                {
                    float price = float.IsInfinity(this.portions[0].Range) || this.portions[0].Range.Equals(0) ? 0 : XYUtility.GetData(y, this.portions[0].Range, this.portions[0].Offset, this.portions[0].Bounds);
                    style.DrawString(string.Format("{0:F" + (sd.Get<StockInfo>().IsIndex ? 0 : sd.Get<StockInfo>().Decimals) + "}",price), price.Equals(prePrice) ? style.EqualColor : style.DownColor, new RectangleF(mBounds.X, y - style.RowHeight / 2f, 0, 0), StringAlignment.Far, g);
                    // The percent is taken as an absolute value, so a line at 9.5 with prePrice 10
                    // reads 5.00% with no sign.
                    style.DrawString(String.Format("{0:F2}%",price == 0 ? 0 : Math.Abs(price - prePrice) / prePrice * 100), price.Equals(prePrice) ? style.EqualColor : style.DownColor, new RectangleF(mBounds.Right, y - style.RowHeight / 2f, 0, 0), g);

                }, null);
                // Volume labels are scaled by size. Above 100000000 the value is divided by 1e8
                // with two decimals. Above 1000000 it is divided by 10000 with no decimals, above
                // 10000 with two decimals, and otherwise it is shown as an integer. So 2500000
                // shows 250 and 50000 shows 5.00, each with its suffix.
                DrawCoordinateBase(g, portions[1].Bounds, (y) =>
                {
                    float volume = portions[1].Range == 0 ? 0 : XYUtility.GetData(y, portions[1].Range, 0, portions[1].Bounds);
                    string label = String.Empty;

                    if (volume > 100000000)
                    {
                        label = string.Format("{0:F2}亿", volume / 100000000);
                    }
                    else if (volume > 10000)
                    {
                        if (volume > 1000000)
                        {
                            label = string.Format("{0:F0}万", volume / 10000);
                        }
                        else
                        {
                            label = string.Format("{0:F2}万", volume / 10000);
                        }
                    }
                    else
                    {
                        label = string.Format("{0:F0}", volume);
                    }
                    style.DrawString(label, style.VolumeColor, new RectangleF(portions[1].Bounds.X, y - style.RowHeight / 2f, 0, 0),
                        StringAlignment.Far, g);

                    // HK codes also get hold-volume labels at the right edge, on the same scale as
                    // the hold line.
                    if (stockCode.Exchange == ExchangeType.HK)
                    {
                        volume = piHold.Range == 0 ? 0 : XYUtility.GetData(y, piHold.Range, piHold.Offset, portions[1].Bounds);
                        label = string.Empty;

                        if (volume > 100000000)
                        {
                            label = string.Format("{0:F2}亿", volume / 100000000);
                        }
                        else if (volume > 10000)
                        {
                            if (volume > 1000000)
                            {
                                label = string.Format("{0:F0}万", volume / 10000);
                            }
                            else
                            {
                                label = string.Format("{0:F2}万", volume / 10000);
                            }
                        }
                        else
                        {
                            label = string.Format("{0:F0}", volume);
                        }
                        style.DrawString(label, style.OtherColor, new RectangleF(portions[1].Bounds.Right, y - style.RowHeight / 2f, 0, 0), g);
                    }
                }
                , (i, iDay, x) =>
                {
                    //标识时间轴
                    if (Days == 1)
                    {
                        // In a single-day view, the time label comes from the slot under the grid
                        // line's x, clamped to the last entry of the time table.
                        var j = XYUtility.GetIndex(x, xyStatus.N, xyStatus.Offset, portions[1].Bounds);
                        if (j >= 0)
                        {
                            if (j >= DataUtility.RTMinTimes(stockCode.Exchange).Length)
                            {
                                j = DataUtility.RTMinTimes(stockCode.Exchange).Length - 1;
                            }
                            var time = DataUtility.RTMinTimes(stockCode.Exchange)[j];

                            // A slot time of 1130 is labelled 1300.
                            if (time == 1130)
                            {
                                time = 1300;
                            }
                            if (stockCode.Exchange == ExchangeType.HK)
                            {
                                // HK labels appear only on the first line and every fourth line
                                // from column 1. The times 930 and 1500 are skipped.
                                if (i % 4 == 1 || i == 0)
                                {
                                    if (time != 930 && time != 1500)
                                    {
                                        // The custom format pads to four digits with a colon, so
                                        // 930 prints as 09:30 and 1300 as 13:00.
                                        style.DrawString(string.Format("{0:0#:##}", time), style.TagColor, new RectangleF(x, bounds.Bottom, 0, 0),
                                            StringAlignment.Center, g);
                                    }
                                }
                            }
                            else
                            {
                                style.DrawString(string.Format("{0:0#:##}", time), style.TagColor, new RectangleF(x, bounds.Bottom, 0, 0),
                                    StringAlignment.Center, g);
                            }
                        }
                    }
                    else
                    {
                        // In a multi-day view, only each day's first grid line gets a tag. It
                        // shows month/day for the first day, or when the month number is larger
                        // than the previous day's. Otherwise it shows the day only.
                        if (i == 0)
                        {
                            var date = RTMinUtility.ToDate(tradeDateList[iDay]);
                            var tag = String.Empty;
                            if (iDay == 0)
                            {
                                tag = string.Format("{0}/{1}", date.Month, date.Day);
                            }
                            else
                            {
                                if (iDay > 0 && date.Month > RTMinUtility.ToDate(tradeDateList[iDay - 1]).Month)
                                {
                                    tag = string.Format("{0}/{1}", date.Month, date.Day);
                                }
                                else
                                {
                                    tag = string.Format("{0}", date.Day);
                                }
                            }
                            style.DrawString(tag, style.TagColor, new RectangleF(x, bounds.Bottom, 0, 0), g);
                        }
                    }
                });

                // The index pane uses the overload without x tags and labels its values with two
                // decimals at the right edge.
                if (isShowIndex)
                {
                    DrawCoordinateBase(g, indexPortionDiagram.Portion.Bounds, (y) =>
                    {
                        float value = indexPortionDiagram.Portion.Range == 0 ? 0 : XYUtility.GetData(y, indexPortionDiagram.Portion.Range, indexPortionDiagram.Portion.Offset, indexPortionDiagram.Portion.Bounds);
                        style.DrawString(string.Format("{0:F2}", value), style.ForeColor, new RectangleF(indexPortionDiagram.Portion.Bounds.Right, y - style.RowHeight / 2f, 0, 0), g);
                    });
                }
            }
        }

        /// <summary>
        /// Draws a pane frame, dotted horizontal lines with drawTagY at the top and each inner
        /// line, and then the vertical day and time grid, calling drawTagX where labels belong.
        /// </summary>
        void DrawCoordinateBase(Graphics g, RectangleF bounds, Action<float> drawTagY, DrawTagX drawTagX)
        {
            #region 小的框框
            // A shaded strip one 25th of the width wide is drawn at the left, but only for a
            // single day with a window starting at slot 0 on an exchange whose enum value is below
            // 3. The time grid then starts after it.
            float deviationX = Days == 1 && xyStatus.Offset == 0 && (int)stockCode.Exchange <3 ? bounds.Width / 25 : 0;


            if (deviationX > 0)//小的框框
            {
                RectangleF rect = new RectangleF(bounds.X, bounds.Y, deviationX, bounds.Height);
                style.FillRectangle(rect, style.ShadowColor, g);
                style.DrawRectangle(rect, style.ForeColor, g);
            }
            #endregion
            style.DrawRectangle(bounds, style.ForeColor, g);

            // A pane 240 high gets 8 rows of 30. Tags go at the top and at the 7 inner lines, and
            // none at the bottom edge. Below 30 px there is no inner line and only the top tag.
            int row = (int)(bounds.Height / RowSpace);
            float space = (row == 0 ? bounds.Height : bounds.Height / row);

            float y = bounds.Y;
            if (drawTagY != null)
            {
                drawTagY(y);
            }
            for (int j = 1; j < row; j++)
            {
                y += space;
                style.DrawHLine(y, bounds, style.ForeColor, DashStyle.Dot, g);
                if (drawTagY != null)
                {
                    drawTagY(y);
                }
            }
            float x;
            // HK days are split into 18 columns. Lines are drawn at column 0 and odd columns,
            // dotted where j % 4 == 3 and solid otherwise. A single day also gets one tag call at
            // the right edge, made first.
            if (stockCode.Exchange == ExchangeType.HK)
            {
                x = bounds.X;
                space = bounds.Width / 18 / Days;
                for (int i = 0; i < Days; i++)
                {
                    if (Days == 1)
                    {
                        if (drawTagX != null)
                        {
                            drawTagX(0, 0, bounds.Right);
                        }
                    }
                    for (int j = 0; j < 18; j++)
                    {
                        if (j % 2 == 1 || j == 0)
                        {
                            if (j % 4 == 3)
                            {
                                style.DrawVLine(x, bounds, style.ForeColor, DashStyle.Dot, g);
                            }
                            else
                            {
                               style.DrawVLine(x, bounds, style.ForeColor, g);
                            }
                            if (drawTagX != null)
                            {
                                drawTagX(j, i, x);
                            }
                        }
                        x += space;

                    }

                    // Multi-day HK views close each day block with a solid separator.
                    if (Days > 1)
                    {
                        style.DrawVLine(x, bounds, style.ForeColor, g);
                    }
                }
            }
            else
            {
                // Other exchanges split each day into 8 columns after the strip. Even columns get
                // solid lines and tags, odd ones dotted lines. A width of 680 with no strip and
                // one day gives 85 px columns.
                x = bounds.X + deviationX;
                space = (bounds.Width - deviationX) / 8 / Days;

                for (int i = 0; i < Days; i++)
                {
                    for (int j = 0; j < 8; j++)
                    {

                        if (j % 2 == 0)
                        {
                            style.DrawVLine(x, bounds, style.ForeColor, g);
                            if (drawTagX != null)
                            {
                                drawTagX(j, i, x);
                            }
                        }
                        else
                        {
                            style.DrawVLine(x, bounds, style.ForeColor, DashStyle.Dot, g);
                        }
                        x += space;
                    }

                    // Single-day views add a closing tag at the right edge, passed as column 8.
                    if (Days == 1)
                    {
                        if (drawTagX != null)
                        {
                            drawTagX(8, 0, x);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 绘制分时走势的Y坐标的数据
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        /// <param name="drawTagY"></param>
        void DrawCoordinateBase(Graphics g, RectangleF bounds, Action<float> drawTagY)
        {
            #region 小的框框
            float deviationX = Days == 1 && xyStatus.Offset == 0 && (int)stockCode.Exchange < 3 ? bounds.Width / 25 : 0;


            if (deviationX > 0)//小的框框
            {
                RectangleF rect = new RectangleF(bounds.X, bounds.Y, deviationX, bounds.Height);
                style.FillRectangle(rect, style.ShadowColor, g);
                style.DrawRectangle(rect, style.ForeColor, g);
            }
            #endregion
            style.DrawRectangle(bounds, style.ForeColor, g);

            // Uses the taller index row height and draws no vertical grid, so only value labels
            // are placed.
            int row = (int)(bounds.Height / IndexRowSpace);
            float space = (row == 0 ? bounds.Height : bounds.Height / row);

            float y = bounds.Y;
            if (drawTagY != null)
            {
                drawTagY(y);
            }
            for (int j = 1; j < row; j++)
            {
                y += space;
                style.DrawHLine(y, bounds, style.ForeColor, DashStyle.Dot, g);
                if (drawTagY != null)
                {
                    drawTagY(y);
                }
            }
        }

        /// <summary>
        /// Writes the header above the plot. Tags are laid left to right by moving rect.X by each
        /// measured width. In the live view, non-HK codes then get add-on names and, where it
        /// applies, limit-price tags.
        /// </summary>
        void DrawHeader(Graphics g)
        {
            var info = sd.Get<StockInfo>();
            
            //Y轴走势上方文字提示
            var rect = new RectangleF(bounds.X, bounds.Y - style.RowHeight, bounds.Width, style.RowHeight);
            string tag = String.Format("{0}[{1}]", info.Symbol, info.StockId);
            if (Days > 1)
            {
                tag = string.Format("{0} 最近{1}日分时", tag, Days);
            }
            style.DrawString(tag, style.TagColor, rect, g);

            rect.X += g.MeasureString(tag, style.DefaultFont).Width;

            if (TradeDate.Date == 0)
            {
                if (stockCode.Exchange == ExchangeType.HK)
                    return;
                int j = 1;
                // The counter starts at 1, matching k in Draw, so each name uses the same colour
                // as its line.
                addons.ForEach((stock) =>
                {
                    var data = StockDA.Get(stock);
                    tag = String.Format("[{0}]", data == null ? stock.ToString() : data.Get<StockInfo>().Symbol);
                    this.style.DrawString(tag, this.style.DefineColors[j], rect, g);
                    rect.X += g.MeasureString(tag, style.DefaultFont).Width;
                    j++;
                });

                var mi = StockDA.Get(StockCode.Exchange);
                var rtInfo = sd.Get<QuoteInfo>();
                    // Limit prices are shown only for non-index codes whose listing date is before
                    // the exchange's current date, and only when rect.X + 120 is less than the
                    // plot width.
                    if (mi.OrigDate > rtInfo.ListDate)
                    {
                        if (!info.IsIndex && rect.X + 120 < bounds.Width)
                        {
                            #region
                            // Resetting rect.X aligns both tags to the plot's right edge.
                            // Shrinking the width after each one puts the second tag to the left
                            // of the first.
                            rect.X = bounds.X;

                                    tag = string.Format("跌停：{0:F" + info.Decimals + "}", info.TodayBottomPrice);
                                    style.DrawString(tag, style.DownColor, rect, StringAlignment.Far, g);
                                    rect.Width -= g.MeasureString(tag, style.DefaultFont).Width;

                                    tag = string.Format("涨停：{0:F" + info.Decimals + "}", info.TodayTopPrice);
                                    style.DrawString(tag, style.UpColor, rect, StringAlignment.Far, g);
                                    rect.Width -= g.MeasureString(tag, style.DefaultFont).Width;
                            #endregion
                        }
                    }
            }
        }

        /// <summary>
        /// Fills hideBounds and draws a direction arrow in a font 5 points smaller than the
        /// default. The temporary font is disposed at the end of the using block.
        /// </summary>
        void DrawHideTag(Graphics g)
        {
            if (isShowHideFlowTag)
            {
                this.style.FillRectangle(hideBounds, style.ForeColor, g);
                using (Font font = new Font(style.DefaultFont.Name, style.DefaultFont.Size - 5))
                {
                    if(isHideFlow)
                    {
                        style.DrawString("<<", style.EqualColor, hideBounds, StringAlignment.Center, font, g);
                    }
                    else
                    {
                        style.DrawString(">>", style.EqualColor, hideBounds, StringAlignment.Center, font, g);
                    }
                }
            }
        }

        /// <summary>
        /// Paint order is background, historical watermark, hide tag, grid and labels, header,
        /// add-on lines, price and volume series, then alarm diagrams and the index pane. Later
        /// items are drawn over earlier ones.
        /// </summary>
        public void Draw(Graphics g)
        {
            Action<int, int, int> action = null;
     


            // Clearing Half sets days to 1. The window from the last Init stays until Init runs
            // again.
            if (stockCode.Exchange == ExchangeType.HK)
                Half = false;
            this.lastGraphics = g;

			g.Clear(style.BackColor);

            #region 历史分时
            // In a historical view, the chosen date is drawn as a large, mostly opaque watermark
            // centred in the plot area.
            if (TradeDate.Date > 0)
            {
                using (SolidBrush sb = new SolidBrush(Color.FromArgb(200, style.ForeColor)))
                using (Font font = new Font(style.DefaultFont.Name, 40, FontStyle.Bold))
                using (StringFormat sf = new StringFormat())
                {
                    string watermark = string.Format("历史分时 {0:0000年00月00日}",
                        TradeDate.Date);
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    g.DrawString(watermark, font, sb, bounds, sf);
                }
            }
            #endregion

            // Without data only the background and watermark are painted.
            if (sd == null)
                return;

            DrawHideTag(g);
            DrawCoordinate(g);
            DrawHeader(g);
            
            // Each add-on path is drawn and disposed in the outer finally block, so the paths are
            // released even if series drawing throws.
            Dictionary<StockCode, GraphicsPath> pathList = new Dictionary<StockCode, GraphicsPath>();
            try
            {
                if (TradeDate.Date == 0 && stockCode.Exchange!=ExchangeType.HK)
                {
                    // Dictionary.Add throws on a duplicate key, so each add-on code must appear
                    // once.
                    addons.ForEach((stock) => pathList.Add(stock, new GraphicsPath()));

                    var lastDayStart = (Days - 1) * N;

                    foreach (var stock in pathList.Keys)
                    {
                        var path = pathList[stock];
                        // Each closure adds the stock's price only after the first slot of the
                        // newest day. Zero prices are skipped. Adding zero-length lines one after
                        // another within one figure joins the points into a polyline.
                        action = delegate(int x, int i, int ii)
                        {
                            if (i > lastDayStart)
                            {
                                var price = addons.GetData(stock, ii);
                                if (price > 0)
                                {
                                    var y = XYUtility.GetY(price, portions[0].Range, portions[0].Offset, portions[0].Bounds);
                                    path.AddLine(x, y, x, y);
                                }
                            }
                        };
                        ForEach(action);
                    }
                }
                MarketInfo mi;
                int currentSlot;
                float midY;

                // With no minute data while the market is open, a flat line is drawn at mid height
                // from the left edge to the current time's slot.
                if (items == null)
                {
                    mi = StockDA.Get(stockCode.Exchange);
                    if (!mi.Closed)
                    {
                        midY = portions[0].Bounds.Y + portions[0].Bounds.Height / 2;
                        // The current slot is the time-table entry equal to OrigTime / 100. An
                        // OrigTime of 101500 matches 1015.
                        currentSlot = Array.FindIndex<int>(DataUtility.RTMinTimes(stockCode.Exchange), new Predicate<int>(
                        (time) =>
                        {
                            return mi.OrigTime / 100 == time;
                        }));
                        if (currentSlot >= 0)
                        {
                            var x = XYUtility.GetX(currentSlot, xyStatus.N, xyStatus.Offset, bounds);
                            if (x > bounds.X)
                            {
                                style.DrawHLine(midY, new RectangleF(bounds.X, bounds.Y, x - bounds.X, bounds.Height), style.TagColor, g);

                            }
                        }
                    }
                }
                else if (items.Length > 0)
                {
                    var si = sd.Get<StockInfo>();
                    var lastDayStart = (Days - 1) * N;
                    // Slot width in pixels, handed to each overlay's DrawElement.
                    var w = XYUtility.GetSpaceX(xyStatus.N, bounds);

                    var orderTickets = sd.Get<OrderTicketsAverageItem[]>();
                    var iFirst = Array.FindIndex<MinuteDataItem>(items, (item) => { return item.LastPx > 0; });
                    var iLast = Array.FindLastIndex<MinuteDataItem>(items, (item) => { return item.LastPx > 0; });

                    // When no slot has traded yet, the same flat line is drawn up to the current
                    // slot, or across the whole plot if the time is not in the table.
                    if (iFirst < 0 && iLast < 0)
                    {
                        mi = StockDA.Get(stockCode.Exchange);
                        midY = portions[0].Bounds.Y + portions[0].Bounds.Height / 2;
                        currentSlot = Array.FindIndex<int>(DataUtility.RTMinTimes(stockCode.Exchange), new Predicate<int>(
                        (time) =>
                        {
                            return mi.OrigTime / 100 == time;
                        }));
                        if (currentSlot >= 0)
                        {
                            var x = XYUtility.GetX(currentSlot, xyStatus.N, xyStatus.Offset, bounds);
                            if (x > bounds.X)
                            {
                                style.DrawHLine(midY, new RectangleF(bounds.X, bounds.Y, x - bounds.X, bounds.Height), style.TagColor, g);

                            }
                        }
                        else
                        {
                            style.DrawHLine(midY, bounds, style.TagColor, g);
                        }
                    }
                    else
                    {
                        GraphicsPath pathOfferPx = new GraphicsPath();
                        GraphicsPath pathBidPx = new GraphicsPath();
                        GraphicsPath pathOfferVolume = new GraphicsPath();
                        GraphicsPath pathBidVolume = new GraphicsPath();
                        GraphicsPath pathAveragePx = new GraphicsPath();
                        GraphicsPath pathLastPx = new GraphicsPath();
                        GraphicsPath pathVolumeUp = new GraphicsPath();
                        GraphicsPath pathVolumeDown = new GraphicsPath();
                        GraphicsPath pathVolumeLine = new GraphicsPath();

                        GraphicsPath pathHold = new GraphicsPath();
                        try
                        {
                            // Called once per visible slot. x is the pixel, i the index into
                            // items, and ii the raw index into today's per-slot arrays.
                            action = delegate(int x, int i, int ii)
                            {
                                MinuteDataItem item;
                                float y;
                                if (TradeDate.Date == 0 && !si.IsIndex)
                                {
                                    // Order-book lines cover live, non-index data on the newest
                                    // day only, each set under its own switch. A zero ask average
                                    // is skipped, and the bid average is always plotted.
                                    if (orderTickets != null && i > lastDayStart && orderTickets.Length > ii)
                                    {
                                        if (orderTicketsPrice)
                                        {
                                            if (orderTickets[ii].AvgOfferPrice > 0)
                                            {
                                                y = XYUtility.GetY(orderTickets[ii].AvgOfferPrice, portions[0].Range, portions[0].Offset, portions[0].Bounds);
                                                pathOfferPx.AddLine(x, y, x, y);
                                            }
                                            y = XYUtility.GetY(orderTickets[ii].AvgBidPrice, portions[0].Range, portions[0].Offset, portions[0].Bounds);
                                            pathBidPx.AddLine(x, y, x, y);
                                        }

                                        if (orderTicketsVolume)
                                        {
                                            y = XYUtility.GetY(orderTickets[ii].TotalOfferQty, portions[1].Range, portions[1].Offset, portions[1].Bounds);
                                            pathOfferVolume.AddLine(x, y, x, y);
                                            y = XYUtility.GetY(orderTickets[ii].TotalBidQty, portions[1].Range, portions[1].Offset, portions[1].Bounds);
                                            pathBidVolume.AddLine(x, y, x, y);
                                        }
                                    }
                                }

                                item = items[i];
                                // Starting a new figure at each day block keeps the line from
                                // joining the last slot of one day to the first slot of the next.
                                if (Days > 1 && i % N == 0)
                                {
                                    pathAveragePx.StartFigure();
                                }
                                // Average prices are drawn for category indexes on the newest day
                                // only, and for other non-index codes on traded slots. Averages
                                // below |Offset| are skipped. Under the centring rule that is the
                                // value at the price pane's bottom edge, 9.5 for prev 10 and range
                                // 1.
                                if (si.IsCategoryIndex)
                                {
                                    if (i > lastDayStart)
                                    {
                                        if (item.AveragePx > 0 && item.AveragePx >= Math.Abs(portions[0].Offset))
                                        {
                                            y = XYUtility.GetY(item.AveragePx, portions[0].Range, portions[0].Offset, portions[0].Bounds);
                                            pathAveragePx.AddLine(x, y, x, y);
                                        }
                                    }
                                }
                                else if (!si.IsIndex)
                                {
                                    if (item.LastPx > 0 && item.AveragePx > 0 && item.AveragePx >= Math.Abs(portions[0].Offset))
                                    {
                                        y = XYUtility.GetY(item.AveragePx, portions[0].Range, portions[0].Offset, portions[0].Bounds);
                                        pathAveragePx.AddLine(x, y, x, y);
                                    }
                                }

                                if (Days > 1 && i % N == 0)
                                {
                                    pathLastPx.StartFigure();
                                }
                                // When the only traded slot is the window's first, a segment from
                                // the pane's left edge is added so the single price is visible.
                                if (item.LastPx > 0)
                                {
                                    y = XYUtility.GetY(item.LastPx, portions[0].Range, portions[0].Offset, portions[0].Bounds);
                                    if (iLast == xyStatus.Offset)
                                    {
                                        pathLastPx.AddLine(portions[0].Bounds.X, y, x, y);
                                    }
                                    pathLastPx.AddLine(x, y, x, y);
                                }
                                else
                                {
                                    // Untraded slots before the first trade, or every slot when
                                    // nothing traded, are drawn at mid height, the previous close.
                                    // Gaps after the first trade are left out, so the line joins
                                    // across them.
                                    if (i < iFirst || iLast < 0)
                                    {
                                        y = portions[0].Bounds.Y + portions[0].Bounds.Height / 2;
                                        pathLastPx.AddLine(x, y, x, y);
                                    }
                                }


                                // Each volume bar is its own closed figure from the value down to
                                // the pane bottom, raised 2 px. Its colour follows the price
                                // change from the previous slot. Slot 0 and unchanged prices use
                                // the neutral path.
                                if (item.Volume > 0)
                                {
                                    y = XYUtility.GetY(item.Volume, portions[1].Range, 0, portions[1].Bounds);
                                    if (i > 0 && item.LastPx > items[i - 1].LastPx)
                                    {
                                        pathVolumeUp.AddLine(x, y - 2, x, portions[1].Bounds.Bottom - 2);
                                        pathVolumeUp.CloseFigure();
                                    }
                                    else if (i > 0 && item.LastPx < items[i - 1].LastPx)
                                    {
                                        pathVolumeDown.AddLine(x, y - 2, x, portions[1].Bounds.Bottom - 2);
                                        pathVolumeDown.CloseFigure();
                                    }
                                    else
                                    {
                                        pathVolumeLine.AddLine(x, y - 2, x, portions[1].Bounds.Bottom - 2);
                                        pathVolumeLine.CloseFigure();
                                    }
                                }
                                if (stockCode.Exchange == ExchangeType.HK)
                                {
                                    if (item.HoldVolume > 0)
                                    {
                                        y = XYUtility.GetY(item.HoldVolume, piHold.Range, piHold.Offset, portions[1].Bounds);
                                        pathHold.AddLine(x, y, x, y);
                                    }
                                }
                                Color barColor;
                                // Overlays and lx bars are drawn only after the first slot of the
                                // newest day. lx bars run from the value to the previous close,
                                // coloured up or down, and use Color.Empty when the two are equal.
                                if (i > lastDayStart)
                                {

                                    foreach (var diagram in diagramList)
                                    {
                                        diagram.DrawElement(ii, x, w, style, g);
                                    }

                                    if (lxItems != null)
                                    {
                                        barColor = Color.Empty;
                                        if (lxItems[ii] > si.PrevClosePx)
                                        {
                                            barColor = style.UpColor;
                                        }
                                        else if (lxItems[ii] < si.PrevClosePx)
                                        {
                                            barColor = style.DownColor;
                                        }
                                        style.DrawLine(
                                            new PointF(x, XYUtility.GetY(lxItems[ii], portions[0].Range, portions[0].Offset, portions[0].Bounds))
                                            , new PointF(x, XYUtility.GetY(si.PrevClosePx, portions[0].Range, portions[0].Offset, portions[0].Bounds)), barColor, 2, g);
                                    }
                                }
                            };
                            ForEach(action);
                        }
                        finally
                        {
                            // The finally block strokes every path even when the loop throws. It
                            // draws order-book lines first, then average, last price and volume,
                            // so later series appear on top, and disposes each path.
                            style.DrawPath(g, pathOfferPx, style.DownColor);
                            pathOfferPx.Dispose();

                            style.DrawPath(g, pathBidPx, style.UpColor);
                            pathBidPx.Dispose();

                            style.DrawPath(g, pathOfferVolume, style.DownColor);
                            pathOfferVolume.Dispose();

                            style.DrawPath(g, pathBidVolume, style.UpColor);
                            pathBidVolume.Dispose();

                            style.DrawPath(g, pathAveragePx, style.VolumeColor);
                            pathAveragePx.Dispose();

                            style.DrawPath(g, pathLastPx, style.TagColor);
                            pathLastPx.Dispose();
                            
                            style.DrawPath(g, pathVolumeUp, style.VolumeUpColor);
                            pathVolumeUp.Dispose();
                            style.DrawPath(g, pathVolumeDown, style.VolumeDownColor);
                            pathVolumeDown.Dispose();

                            style.DrawPath(g, pathVolumeLine, style.VolumeFreezeColor);
                            pathVolumeLine.Dispose();

                            // The hold path is stroked only for HK codes but is always disposed.
                            if(stockCode.Exchange==ExchangeType.HK)
                            {
                                style.DrawPath(g, pathHold, style.OtherColor);
                            }
                            pathHold.Dispose();
                        }
                    }
                }
            }
            finally
            {
                // Add-on lines are stroked in insertion order with colours from index 1, to match
                // the header names.
                if (TradeDate.Date == 0)
                {
                    int k = 1;
                    foreach (var stock in pathList.Keys)
                    {
                        var path = pathList[stock];
                        style.DrawPath(g, path, style.DefineColors[k]);
                        path.Dispose();
                        k++;
                    }
                }
            }
            
            foreach (var diagram in minDiagramList)
            {
                diagram.Draw(stockCode, style, g);
            }

            if (isShowIndex)
            {
                // The index pane draws with the same vernier setting as the OXDiagram at index 2.
                indexPortionDiagram.Draw(((OXDiagram)diagramList[2]).Vernier, xyStatus, style, g);
            }
        }
        /// <summary>
        /// Returns list[i] when i is a valid position in a non-null list, and -1 otherwise.
        /// </summary>
        float GetX(int i, IList<float> list)
        {
            if (i >= 0 && list != null && list.Count>i)
            {
                return list[i];
            }
            return -1;
        }
		/// <summary>
		/// Visits slots from Offset, or 0 if Offset is negative, through End inclusive. For each
		/// slot it computes x and the raw index ii. HK uses i, or i % N for multi-day. Other
		/// exchanges use i, or i % N + 10 for multi-day, which matches the 10 slots Init skips when
		/// copying each day. With N 241 and i 500 that gives 18 + 10 = 28.
		/// </summary>
		void ForEach(Action<int,int,int> action)
		{
			for (int i = xyStatus.Offset>0?xyStatus.Offset:0; i <= xyStatus.End; i++)
			{
				var x = XYUtility.GetX(i, xyStatus.N, xyStatus.Offset, bounds);
                var ii = (stockCode.Exchange == ExchangeType.HK ? (Days > 1 ? i % N : i) :(Days > 1 ? i % N + 10 : i));
				action(x, i, ii);
			}
		}

        delegate void Action(int x, int i, int ii);

        /// <summary>
        /// i is the column within a day, iDay the day block and x the pixel position of the grid
        /// line.
        /// </summary>
        delegate void DrawTagX(int i, int iDay, float x);
        /// <summary>
        /// 绘制分时走势纵横焦点线
        /// </summary>
        /// <param name="g"></param>
        /// <param name="cacheRectangle"></param>
        public void DrawActiveObjects(Graphics g, Action<Rectangle> cacheRectangle)
        {
            // Each overlay draws its cursor objects and passes the rectangles it touched to
            // cacheRectangle.
            foreach (var diagram in diagramList)
            {
                diagram.DrawActiveObject(cacheRectangle, style, g);
            }


            if (isShowIndex)
            {
                indexPortionDiagram.DrawActiveObject(((OXDiagram)diagramList[2]).Vernier, xyStatus, cacheRectangle, style, g);
            }
        }
        #region 指数高低线
        /// <summary>
        /// Converts items into K-line records with open, high, low and last all equal to LastPx.
        /// For index codes, slots stamped before 925 copy items[10] instead, which requires at
        /// least 11 items. It then builds base and non-base K data and has the index pane compute
        /// from this object.
        /// </summary>
        void InitData()
        {
            // With no items the index pane is reset and nothing is built.
            if (null == items) { indexPortionDiagram.Reset(); return; }
            if (sd == null)
                return;
            StockInfo si = sd.Get<StockInfo>();
            KLineData[] kDatas = null;
            if (si.IsIndex)
            {
                kDatas = Array.ConvertAll<MinuteDataItem, KLineData>(items, mdi =>
                {
                    KLineData kd = new KLineData();
                    if (mdi.TimeStamp < 925)
                    {
                        kd.HighPx = items[10].LastPx;
                        kd.LowPx = items[10].LastPx;
                        kd.OpenPx = items[10].LastPx;
                        kd.LastPx = items[10].LastPx;
                        kd.TradeTime = mdi.TimeStamp;
                        kd.TradeQty = items[10].Volume;  // 成交量 
                        kd.TradeValue = items[10].Amount;
                    }
                    else
                    {
                        kd.HighPx = mdi.LastPx;
                        kd.LowPx = mdi.LastPx;
                        kd.OpenPx = mdi.LastPx;
                        kd.LastPx = mdi.LastPx;
                        kd.TradeTime = mdi.TimeStamp;
                        kd.TradeQty = mdi.Volume;  // 成交量 
                        kd.TradeValue = mdi.Amount;
                    }
                    return kd;
                });
            }
            else
            {
                kDatas = Array.ConvertAll<MinuteDataItem, KLineData>(items, mdi =>
                {
                    KLineData kd = new KLineData();
                    kd.HighPx = mdi.LastPx;
                    kd.LowPx = mdi.LastPx;
                    kd.OpenPx = mdi.LastPx;
                    kd.LastPx = mdi.LastPx;
                    kd.TradeTime = mdi.TimeStamp;
                    kd.TradeQty = mdi.Volume;  // 成交量 
                    kd.TradeValue = mdi.Amount;
                    return kd;
                });
            }
          

            // The final argument selects the base series (true) or the regular one (false). The
            // index pane reads them back through CurrentBaseQuoteData and GetCurrentQuoteData.
            provideBaseKData = Logic.GetProvideKData(stockCode, kDatas, new TransFSPeriods(TransFSPeriods), true);
            provideKData = Logic.GetProvideKData(stockCode, kDatas, new TransFSPeriods(TransFSPeriods), false);

            indexPortionDiagram.CalculateIdx(this);

        }

        /// <summary>
        /// Returns 4 for both base and non-base data. InitData passes this method as the
        /// TransFSPeriods delegate.
        /// </summary>
        public int TransFSPeriods(bool baseData)
        {
            return 4;
        }
        #endregion
        #region 客户端数据供应

        BRITEZA.IndexCenterCore.Common.HistoryKData provideBaseKData = null;
        BRITEZA.IndexCenterCore.Common.HistoryKData provideKData = null;
        /// <summary>
        /// Returns the base series built by the latest InitData, or null if none has been built
        /// yet.
        /// </summary>
        public BRITEZA.IndexCenterCore.Common.HistoryKData CurrentBaseQuoteData
        {
            get { return provideBaseKData; }
        }

        public BRITEZA.IndexCenterCore.Common.HistoryKData GetCurrentQuoteData()
        {
            return provideKData;
        }


        public BRITEZA.IRealTimeDataMgr.RealTimeData GetCurrentQuoteLatestData()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public BRITEZA.IndexCenterCore.Common.HistoryKData GetSpecifiedQuoteData(BRITEZA.IndexCenterCore.Common.StockInfo info)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Stores the given array on the index diagram's udsData field as passed, with no check.
        /// </summary>
        public void SetUdsData(StockUpDownStatData[] udsData)
        {
            indexPortionDiagram.udsData = udsData;
        }
        #endregion
    }
}
