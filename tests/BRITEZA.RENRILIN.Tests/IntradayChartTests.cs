/*
 * Runs the intraday chart view end to end inside a real shell. The constructor seeds the shared
 * static stock store with four securities, synthetic minute series, closed markets and a
 * trade-date list. It registers a recording quote source, an in-test remoting class and a style in
 * a container, then opens the chart document for the first stock. Tests drive the view by invoking
 * Control's protected input handlers through reflection and feed replies straight into its
 * subscription methods. They read requests back from the quote log and judge drawing by counting
 * exact-colour pixels in the chart's bitmap within panel bounds. xUnit builds a fresh instance per
 * test, so each test gets its own shell, while the store, settings, managers and files on disk are
 * shared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using BRITEZA.RENRILIN.AddIn;
using BRITEZA.RENRILIN.AddIns;
using BRITEZA.RENRILIN.Client;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.MVC.EventBroker;
using BRITEZA.RENRILIN.Remoting;
using Xunit;

namespace BRITEZA.RENRILIN.Tests
{
    /// <summary>
    /// 分时走势(RTMinView)：由外壳按文档“分时”打开，行情请求记在 Quote 中，应答直接交给视图的订阅方法；
    /// 画出的结果从图的屏幕位图上按颜色数像素。右键菜单由右击弹出，从 Mono 的 ToolStripManager 中取；未经菜单的图属性用反射设置。
    /// </summary>
    public class IntradayChartTests : IDisposable
    {
        /// <summary>
        /// Pf is the document's first stock and, with Next, makes up the stock list that page keys
        /// step through; Index is the overlay index and Hs300 the security used for up/down counts.
        /// </summary>
        static readonly StockCode Pf = new StockCode(ExchangeType.SHSE, "600000");
        static readonly StockCode Next = new StockCode(ExchangeType.SHSE, "600004");
        static readonly StockCode Index = new StockCode(ExchangeType.SHSE, "000001");
        static readonly StockCode Hs300 = new StockCode(ExchangeType.SZSE, "399300");
        /// <summary>
        /// The one trading day all market info, trade dates and reply builders use; requests for
        /// the live day end in 0 rather than this value.
        /// </summary>
        const int Today = 20261211;
        /// <summary>
        /// Records each request the view sends; tests check its Log strings and its Requests
        /// key/value pairs.
        /// </summary>
        readonly QuoteBoardTests.RecordingQuote quote = new QuoteBoardTests.RecordingQuote();
        readonly FakeRemoting remoting = new FakeRemoting();
        readonly Style style = new Style();
        readonly Shell shell;
        readonly RTMinView view;

        public IntradayChartTests()
        {
            // The forum switch starts off, so a test only fetches or draws forum topics when it
            // turns the switch on itself.
            DataConfig.SetValue("DefineNewsMine", "off");
            // Amplitude is how far the synthetic price swings around the previous close; the price
            // limits become 110% and 90% of the close, 11 and 9 for Pf.
            SetStock(Pf, "浦发银行", 10f, InstrumentType.ShangHaiA, 0.2f);
            SetStock(Next, "白云机场", 8f, InstrumentType.ShangHaiA, 0.1f);
            SetStock(Index, "上证指数", 3000f, InstrumentType.CNIndex, 20f);
            SetStock(Hs300, "沪深300", 3500f, InstrumentType.CNIndex, 20f);
            // Both exchanges report the fixed day as closed at 150000, the state the chart is
            // drawn in.
            foreach (ExchangeType ex in new[] { ExchangeType.SHSE, ExchangeType.SZSE })
                StockDA.Set(ex, new MarketInfo { OrigDate = Today, OrigTime = 150000, Closed = true });
            // Only four trade dates exist, so stepping back in days can reach at most the three
            // earlier ones.
            StockDA.SetData("TradeDates", new[] { 20261208, 20261209, 20261210, Today });
            // The list holds just Pf and Next, in that order, which is what PageDown steps
            // through.
            StockDA.ResetStockCodeList(new List<StockCode> { Pf, Next });
            // Maps the document name that LoadDocument uses to the view it opens.
            ClientSettings.Set("Document.分时", "分时走势");

            DependencyContainer container = new DependencyContainer();
            container.Register<IStockQuote>(quote);
            container.Register<IRemoting>(remoting);
            container.Register(style);
            // The shell builds its parts from the assembly that holds RTMinView and resolves the
            // quote source, remoting and style from the container.
            shell = new Shell(container, new EventBroker(null), typeof(RTMinView).Assembly);
            // 工具条上的跑马灯(004)与此无关：显示前拿掉，它就不去取 RSS
            foreach (ToolStrip strip in shell.Controls.OfType<ToolStrip>().Where(t => t.GetType() == typeof(ToolStrip)))
                strip.Items.Clear();
            shell.Show();
            // Opens the document with the first part's StockCode set to Pf; that part becomes
            // CurrentParts[0] and sends the first minute request.
            shell.LoadDocument("分时 0.StockCode=600000");
            view = (RTMinView)shell.CurrentParts[0];
            // Lets pending messages run so the first layout and drawing finish before a test reads
            // pixels.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // xUnit calls this after each test, so no shell or view outlives its test.
            shell.Dispose();
        }

        /// <summary>
        /// Builds 251 minute slots from the exchange's time table. The first ten keep only their
        /// time stamp, with zero price and volume, which matches the default axis offset of 10.
        /// From slot 10 on, for prev 10 and amp 0.2, slot 10 gives a last price of 10 +
        /// 0.2·sin(0.5) ≈ 10.096 and an average of 10 + 0.1·sin(0.25) ≈ 10.025.
        /// </summary>
        static MinuteDataItem[] Minutes(float prev, float amp)
        {
            int[] times = DataUtility.RTMinTimes(ExchangeType.SHSE);
            MinuteDataItem[] md = new MinuteDataItem[251];
            for (int i = 0; i < md.Length; i++)
            {
                md[i].TimeStamp = times[i];
                if (i < 10)
                    continue;
                // The sine period is 2π·20 ≈ 126 slots, so the price rises and falls within one
                // day; the average swings half as far on a sine twice as slow.
                md[i].LastPx = prev + amp * (float)Math.Sin(i / 20.0);
                md[i].AveragePx = prev + amp / 2 * (float)Math.Sin(i / 40.0);
                // Volume cycles through 1000, 1300, 1600, 1900 and 2200 with the slot index modulo
                // five, which gives uneven bars.
                md[i].Volume = 1000 + 300 * (i % 5);
            }
            return md;
        }

        static void SetStock(StockCode code, string name, float prev, InstrumentType type, float amp)
        {
            // Stores quote info, a listing date and the minute series under the code in the shared
            // store; days other than the live one are supplied by tests as temp data.
            StockDA.Set(code, new StockInfo { StockId = code.StockId, Symbol = name, PrevClosePx = prev, Decimals = 2, InstrumentType = type,
                TodayTopPrice = prev * 1.1f, TodayBottomPrice = prev * 0.9f });
            StockDA.Set(code, new QuoteInfo { ListDate = 20000101 });
            StockDA.Set(code, Minutes(prev, amp));
        }

        /// <summary>
        /// The view's private chart model; most tests read its XYStatus, Portions and bounds from
        /// it.
        /// </summary>
        object Diagram { get { return Field(view, "diagram"); } }

        /// <summary>
        /// Reads an instance field of any visibility by name; a misspelt name makes GetField return
        /// null and the call throw.
        /// </summary>
        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Sets the public property only when value is non-null and then returns its current value,
        /// so one helper both writes and reads; null can't be written through it.
        /// </summary>
        static object Prop(object o, string name, object value = null)
        {
            PropertyInfo p = o.GetType().GetProperty(name);
            if (value != null)
                p.SetValue(o, value, null);
            return p.GetValue(o, null);
        }

        /// <summary>
        /// Looks up Control's protected OnX handler with the exact EventArgs type and invokes it on
        /// the view. Virtual dispatch runs the view's override, as a real input event would, and
        /// DoEvents then flushes any redraw or popup it queued.
        /// </summary>
        void Call(string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(view, new object[] { e });
            Application.DoEvents();
        }

        /// <summary>
        /// Sends KeyDown unless up is set; the page-switch test sends its key as KeyUp.
        /// </summary>
        void Key(Keys key, bool up = false)
        {
            Call(up ? "OnKeyUp" : "OnKeyDown", new KeyEventArgs(key));
        }

        /// <summary>
        /// Coordinates are truncated to whole pixels and the wheel delta is zero; moves pass no
        /// button and zero clicks.
        /// </summary>
        void Mouse(string method, float x, float y, MouseButtons button = MouseButtons.Left, int clicks = 1)
        {
            Call(method, new MouseEventArgs(button, clicks, (int)x, (int)y, 0));
        }

        /// <summary>
        /// In these tests portion 0 is the price panel and portion 1 the volume panel.
        /// </summary>
        RectangleF Panel(int i)
        {
            return ((IList<PortionInfo>)Prop(Diagram, "Portions"))[i].Bounds;
        }

        /// <summary>图的屏幕位图(或 screen)上 rect 内颜色为 color 的像素数</summary>
        int Count(Color color, RectangleF rect, Bitmap screen = null)
        {
            // By default it reads the private bitmap field of the view's JChart base class, which
            // the chart draws into.
            screen = screen ?? (Bitmap)typeof(BRITEZA.RENRILIN.Controls.JChart).GetField("screen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            int n = 0;
            // Clipping the rounded rectangle to the bitmap keeps GetPixel in range; a rectangle
            // partly outside the image counts only its visible part.
            Rectangle r = Rectangle.Intersect(Rectangle.Round(rect), new Rectangle(Point.Empty, screen.Size));
            for (int x = r.Left; x < r.Right; x++)
                for (int y = r.Top; y < r.Bottom; y++)
                    if (screen.GetPixel(x, y).ToArgb() == color.ToArgb())
                        n++;
            return n;
        }

        /// <summary>右键点图弹出的菜单中名为 text 的项(没有时为 null)；菜单从 Mono 的 ToolStripManager 所记的 ToolStrip 中取，随即关上</summary>
        ToolStripMenuItem MenuItem(string text)
        {
            // Right-clicks 50 pixels inside the price panel's top-left corner so the view builds
            // and pops up its menu.
            Mouse("OnMouseClick", Panel(0).X + 50, Panel(0).Y + 50, MouseButtons.Right);
            // The popup can't be reached from the view, so the private static list of weak
            // references to every tool strip is read instead.
            var strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // Dead references yield null targets that OfType drops; the last visible context menu
            // is the one just shown, and Last throws if none popped up.
            ContextMenuStrip menu = strips.Select(w => w.Target).OfType<ContextMenuStrip>().Last(m => m.Visible);
            // Closing it before returning keeps menus from piling up across calls.
            menu.Close();
            // SingleOrDefault gives null when the view left the item out and throws if two items
            // share the text.
            return menu.Items.OfType<ToolStripMenuItem>().SingleOrDefault(i => i.Text == text);
        }

        /// <summary>
        /// Pumps messages until done holds or five seconds pass; on timeout it returns quietly and
        /// the next assertion reports the failure.
        /// </summary>
        static void Wait(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 5000)
                Application.DoEvents();
        }

        [Fact]
        public void ChartOfTheDayDrawsPriceAverageAndVolume()
        {
            // Loading the document in the constructor already requested the live day's minutes for
            // Pf.
            Assert.Contains("min 1 600000 0", quote.Log);
            Assert.True(Count(style.TagColor, Panel(0)) > 200, "last-price line");
            Assert.True(Count(style.VolumeColor, Panel(0)) > 200, "average line");
            // Bars are drawn in either the up or the down colour, so both counts are summed over
            // the volume panel.
            Assert.True(Count(style.VolumeUpColor, Panel(1)) + Count(style.VolumeDownColor, Panel(1)) > 500, "volume bars");
            // The labels left of the price panel's upper half are above the previous close, so
            // they are drawn in the up colour.
            Assert.True(Count(style.UpColor, new RectangleF(0, Panel(0).Y, Panel(0).X, Panel(0).Height / 2)) > 20, "price labels");
        }

        [Fact]
        public void PageDownSwitchesSecurityAndLinkageDoesNotEcho()
        {
            List<StockCode> raised = new List<StockCode>();
            view.StockChanged += (s, e) => raised.Add(e.Data);
            // PageDown, sent as key up, moves from Pf to the next code in the stock list.
            Key(Keys.Next, true);
            Assert.Equal(Next, view.StockCode);
            Assert.Equal(new[] { Next }, raised);
            Assert.Contains("min 1 600004 0", quote.Log);
            // A stock set by linkage from another view changes the chart but raises no
            // StockChanged back, so raised keeps its single entry.
            view.SetStock(this, new DataEventArgs<StockCode>(Pf));
            Assert.Equal(Pf, view.StockCode);
            Assert.Single(raised);
        }

        [Fact]
        public void SecurityWithoutCachedDataIsRequestedAndItsMenuOpens()
        {
            StockCode uncached = new StockCode(ExchangeType.SHSE, "600999");
            // The code has no entry in the store, so the view must cope without cached info or
            // minutes.
            Assert.Null(StockDA.Get(uncached));
            view.StockCode = uncached;
            Assert.Equal(uncached, view.StockCode);
            Assert.Contains("min 1 600999 0", quote.Log);
            // The context menu still builds for a security with no cached data.
            Assert.NotNull(MenuItem("多日分时图"));
        }

        [Fact]
        public void HistoricalDayIsRequestedDrawnAndReadAgainstItsCloseThenLiveDayBack()
        {
            // With prev 9.9, slot 10 of this series has a last price of 9.996 and an average of
            // 9.925.
            StockDA.Get(Pf).SetTempData("20261210", Minutes(9.9f, 0.2f));
            // Setting a past trade date with its own previous close requests that day's minutes.
            view.TradeDate = new TradeDate(20261210, 9.9f);
            Assert.Contains("min 1 600000 20261210", quote.Log);
            Assert.True(Count(style.TagColor, Panel(0)) > 200);
            // 9:30 的价格与均价在当日昨收 9.9 之上、今日昨收 10 之下：浮动框按当日昨收着色
            XYStatus xy = (XYStatus)Prop(Diagram, "XYStatus");
            // GetX maps slot 10, the first traded minute, to a pixel column using N, Offset and
            // the diagram bounds; the y lies 40 pixels inside the price panel.
            Mouse("OnMouseMove", XYUtility.GetX(10, xy.N, xy.Offset, (RectangleF)Prop(Diagram, "Bounds")), Panel(0).Y + 40, MouseButtons.None, 0);
            RTMinFloat readout = view.Controls.OfType<RTMinFloat>().Single();
            Bitmap box = new Bitmap(readout.Width, readout.Height);
            // The readout is a child control, so it is rendered into its own bitmap for counting.
            readout.DrawToBitmap(box, new Rectangle(Point.Empty, box.Size));
            Assert.True(Count(style.UpColor, readout.ClientRectangle, box) > 50);
            // The absence of any down colour shows the values were compared with 9.9 and not with
            // 10.
            Assert.Equal(0, Count(style.DownColor, readout.ClientRectangle, box));
            // The default date goes back to the live day, whose request ends in 0.
            view.TradeDate = default(TradeDate);
            Assert.Equal("min 1 600000 0", quote.Log.Last(l => l.StartsWith("min 1 600000")));
        }

        [Fact]
        public void MoreDaysRequestEarlierDaysNewestFirstAndDrawThem()
        {
            // The two earlier days get temp series with previous closes 9.8 and 9.9, so each step
            // back has data.
            StockDA.Get(Pf).SetTempData("20261209", Minutes(9.8f, 0.2f));
            StockDA.Get(Pf).SetTempData("20261210", Minutes(9.9f, 0.2f));
            // Each Down adds one earlier day; the log shows the nearest earlier day requested by
            // both presses and then the day before it, newest first.
            Key(Keys.Down);
            Key(Keys.Down);
            Assert.Equal(new[] { "min 1 600000 20261210", "min 1 600000 20261210", "min 1 600000 20261209" },
                quote.Log.Where(l => l.StartsWith("min 1 600000 2")).ToArray());
            RectangleF p = Panel(0);
            // With three days shown, the leftmost third of the price panel holds the earliest one,
            // inset by a pixel to skip the border.
            Assert.True(Count(style.TagColor, new RectangleF(p.X + 1, p.Y + 1, p.Width / 3 - 2, p.Height - 2)) > 50, "first day drawn");
        }

        [Fact]
        public void CursorFollowsMouseAndEndKeyWithReadout()
        {
            RectangleF p = Panel(0), v = Panel(1);
            // A cursor in the left quarter should place the readout in the right half, away from
            // the cursor.
            float x = p.X + p.Width / 4;
            Mouse("OnMouseMove", x, p.Y + 40, MouseButtons.None, 0);
            RTMinFloat readout = view.Controls.OfType<RTMinFloat>().Single();
            Assert.True(readout.Visible);
            Assert.True(readout.Left > p.X + p.Width / 2, "readout opposite the cursor");
            XYStatus xy = (XYStatus)Prop(Diagram, "XYStatus");
            // Current is the slot under the mouse; its column is recomputed from it so the check
            // lands on the line's exact pixels.
            int column = XYUtility.GetX(xy.Current, xy.N, xy.Offset, (RectangleF)Prop(Diagram, "Bounds"));
            // The vertical line must cover over 90% of the volume panel's inner height in that
            // one-pixel column.
            Assert.True(Count(style.TagColor, new RectangleF(column, v.Y + 1, 1, v.Height - 2)) > v.Height * 0.9f, "vertical line");
            Key(Keys.End);
            Assert.Equal(xy.End, xy.Current);
        }

        [Fact]
        public void HalfDayBeforeOrderAndPriceLimitChangeSlotsAndAxis()
        {
            XYStatus xy = (XYStatus)Prop(Diagram, "XYStatus");
            // By default 241 slots are shown from offset 10, leaving out the ten pre-open slots of
            // the 251.
            Assert.Equal(new[] { 241, 10 }, new[] { xy.N, xy.Offset });
            // Tab switches to a half-day view: 120 slots from offset 131, the last 120 of the 251.
            Key(Keys.Tab);
            Assert.Equal(new[] { 120, 131 }, new[] { xy.N, xy.Offset });
            // The second Tab returns to the full day before the pre-open flag is set.
            Key(Keys.Tab);
            // After the property is changed on the model, Draw recomputes XYStatus; with the
            // pre-open part shown, all 251 slots from 0 are used.
            Prop(Diagram, "BeforeOrder", true);
            view.Draw();
            Assert.Equal(new[] { 251, 0 }, new[] { xy.N, xy.Offset });
            // With the price-limit axis the range spans the limit prices, 11 − 9 = 2 for Pf,
            // checked to three decimals.
            Prop(Diagram, "PriceLimit", true);
            view.Draw();
            Assert.Equal(2f, ((IList<PortionInfo>)Prop(Diagram, "Portions"))[0].Range, 3);
        }

        [Fact]
        public void OverlayIsRequestedDrawnAndCleared()
        {
            object addons = Prop(Diagram, "Addons");
            // SetMainIndex with Pf asks for its index overlay, which the next quote update
            // requests for 000001.
            addons.GetType().GetMethod("SetMainIndex").Invoke(addons, new object[] { Pf, true });
            view.OnQuoteDataUpdate(this, EventArgs.Empty);
            Assert.Contains("min 1 000001 0", quote.Log);
            view.Draw();
            // The first overlay is drawn in DefineColors[1].
            Assert.True(Count(style.DefineColors[1], Panel(0)) > 100);
            // 颜色从 DefineColors[1] 起用：第 6 个叠加是菜单所给的最后一个
            for (int i = 1; i <= 5; i++)
            {
                Assert.NotNull(MenuItem("叠加品种"));
                // Adds 600005 to 600009 in turn; the menu offers the item before each add.
                addons.GetType().GetMethod("Add").Invoke(addons, new object[] { new StockCode(ExchangeType.SHSE, "60000" + (i + 4)) });
            }
            view.Draw();
            // After six overlays the menu no longer offers adding another.
            Assert.Null(MenuItem("叠加品种"));
            addons.GetType().GetMethod("Clear").Invoke(addons, null);
            view.Draw();
            // Clearing removes every overlay line, so no pixel of that colour remains.
            Assert.Equal(0, Count(style.DefineColors[1], Panel(0)));
        }

        [Fact]
        public void EachIndicatorTabDrawsLinesAndHs300RequestsUpDownCounts()
        {
            // Turns on the indicator panel, held by the model's private indexPortionDiagram.
            Prop(Diagram, "IsShowIndex", true);
            IndexPortionDiagram ipd = (IndexPortionDiagram)Field(Diagram, "indexPortionDiagram");
            foreach (string name in new[] { "MACD", "RSI", "KDJ", "BOLL", "CCI", "OBV", "WR", "ROC", "DMI" })
            {
                // Each indicator is drawn in turn; the count sums every result line's colour over
                // the indicator panel, so the total must pass 100 across all its lines.
                ipd.IdxName = name;
                view.Draw();
                RectangleF r = ipd.Portion.Bounds;
                int drawn = 0;
                foreach (var line in ((BRITEZA.IndexCenterCore.Common.IndexResultSet)Field(ipd, "result")).Lines)
                    drawn += Count(line.LineColor, r);
                Assert.True(drawn > 100, name);
            }

            // Switching to Hs300 enables the up/down counts indicator.
            view.StockCode = Hs300;
            Assert.True(ipd.IsUdsEnabled);
            ipd.IdxName = "涨跌家数";
            // The quote update sends its request, a 21-byte body carrying 930 as the Int32 at byte
            // offset 17.
            view.OnQuoteDataUpdate(this, EventArgs.Empty);
            Assert.Equal(20011, quote.Requests.Last().Key);
            Assert.Equal(21, quote.Requests.Last().Value.Length);
            Assert.Equal(930, BitConverter.ToInt32(quote.Requests.Last().Value, 17));
            // A reply for a different code is ignored and leaves udsData null.
            view.OnResponsed(this, new ResponseEventArgs<ResponseData>(UpDownReply(Pf)));
            Assert.Null(ipd.udsData);
            view.OnResponsed(this, new ResponseEventArgs<ResponseData>(UpDownReply(Hs300)));
            // All 240 records of the Hs300 reply are kept; the up counts of 150 to 389 always
            // exceed the down count of 140, so the panel shows the up colour.
            Assert.Equal(240, ipd.udsData.Length);
            Assert.True(Count(style.UpColor, ipd.Portion.Bounds) > 100);
        }

        [Fact]
        public void IndicatorLineShiftedPastItsValuesAndTitleTooltipAtTheTitle()
        {
            Prop(Diagram, "IsShowIndex", true);
            view.Draw();
            IndexPortionDiagram ipd = (IndexPortionDiagram)Field(Diagram, "indexPortionDiagram");
            var lines = ((BRITEZA.IndexCenterCore.Common.IndexResultSet)Field(ipd, "result")).Lines;
            // 平移超过全部取值的线不画，其余的线照画
            lines[0].Offset = lines[0].CurrentValues.Length + 1;
            Bitmap bmp = new Bitmap(view.Width, view.Height);
            // Drawing straight into a separate bitmap isolates this portion from the rest of the
            // chart.
            using (Graphics g = Graphics.FromImage(bmp))
                ipd.Draw(false, (XYStatus)Prop(Diagram, "XYStatus"), style, g);
            Assert.Equal(0, Count(lines[0].LineColor, ipd.Portion.Bounds, bmp));
            Assert.True(Count(lines[1].LineColor, ipd.Portion.Bounds, bmp) > 100);
            // 指标说明的提示框出在标题右下
            RectangleF title = (RectangleF)Field(ipd, "titleBounds");
            // Hovering 5 pixels inside the title shows the indicator's tooltip.
            Mouse("OnMouseMove", title.X + 5, title.Y + 5, MouseButtons.None, 0);
            ToolTip tip = (ToolTip)Field(ipd, "toolTip");
            // The popup window is a private field of ToolTip; its location shows where the tip was
            // placed.
            Control window = (Control)typeof(ToolTip).GetField("tooltip_window", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tip);
            // The tip sits 20 pixels right of and 30 pixels below the title's corner, in screen
            // coordinates.
            Assert.Equal(view.PointToScreen(new Point((int)title.X + 20, (int)title.Y + 30)), window.Location);
        }

        /// <summary>
        /// Builds an up/down reply: 13 code bytes, then the day and a record count of 240 as
        /// Int32s, then 240 records of three Int32s each: the SZSE minute time from slot 10 on, 150
        /// + i and 140. That is 13 + 8 + 2880 = 2901 bytes in all.
        /// </summary>
        static ResponseData UpDownReply(StockCode code)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(BinaryUtility.GetBytes(code), 0, 13);
            ms.Write(BitConverter.GetBytes(Today), 0, 4);
            ms.Write(BitConverter.GetBytes(240), 0, 4);
            for (int i = 0; i < 240; i++)
                foreach (int v in new[] { DataUtility.RTMinTimes(ExchangeType.SZSE)[i + 10], 150 + i, 140 })
                    ms.Write(BitConverter.GetBytes(v), 0, 4);
            return new ResponseData((int)MsgID.StockUpDownStatData, true, ms.ToArray());
        }

        [Fact]
        public void OrderTicketLinesAreRequestedAndDrawnWithDepth()
        {
            // Without depth rights the menu leaves the item out.
            Assert.Null(MenuItem("操盘线"));
            // Raising the identity's data level makes the item appear on the next menu.
            remoting.Identity.Right.DataLevel = UserDataLevel.Depth;
            MenuItem("操盘线").PerformClick();
            // The click requests ticket lines with Pf's 13 code bytes as the body.
            Assert.Equal((int)MsgID.MinuteLatestTimeAndBananaLine, quote.Requests.Last().Key);
            Assert.Equal(BinaryUtility.GetBytes(Pf), quote.Requests.Last().Value);
            // The down-colour counts before any reply are the baseline for both panels.
            int price = Count(style.DownColor, Panel(0)), volume = Count(style.DownColor, Panel(1));
            // A reply for another code leaves the volume panel unchanged.
            view.OnResponsed(this, new ResponseEventArgs<ResponseData>(TicketReply(Next)));
            Assert.Equal(volume, Count(style.DownColor, Panel(1)));
            view.OnResponsed(this, new ResponseEventArgs<ResponseData>(TicketReply(Pf)));
            Assert.True(Count(style.DownColor, Panel(1)) > volume + 200, "total offer quantity line");
            // The price panel stays unchanged until the tunnel item is switched on.
            Assert.Equal(price, Count(style.DownColor, Panel(0)));
            MenuItem("盘口隧道").PerformClick();
            Assert.True(Count(style.DownColor, Panel(0)) > price + 200, "average offer line");
        }

        [Fact]
        public void MenuAddsToSelfSelectOnceAndPriceAlarmShowsLastMinuteAndSavesItsLimit()
        {
            UserDefineFactory factory = UserDefineFactory.GetInstance();
            // Self-select group 0 and the alarm file live on disk and are shared, so their prior
            // state is saved here and restored in finally.
            bool listed = factory.GetStockListById(0).Contains(Pf);
            string file = Path.Combine(Application.StartupPath, "UserData", "AlarmStock.xml");
            byte[] alarms = File.Exists(file) ? File.ReadAllBytes(file) : null;
            string shown = null;
            // 对话框是模态的：在它的消息循环空闲时读现价、填上限价、按确定
            EventHandler answer = (s, e) =>
            {
                // The handler runs on every idle tick of the modal dialog's loop and returns until
                // the alarm dialog exists.
                Form form = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Text == "价位预警");
                if (form == null)
                    return;
                shown = form.Controls.OfType<Label>().Single(l => l.Text.StartsWith("现价")).Text;
                // The topmost number box is taken as the upper limit.
                form.Controls.OfType<NumericUpDown>().OrderBy(b => b.Top).First().Value = 12.34m;
                form.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
            };
            // Opening the alarm dialog blocks in its own loop; this handler fills in the dialog
            // and confirms it from there.
            Application.Idle += answer;
            try
            {
                MenuItem("加入到自选股").PerformClick();
                MenuItem("加入到自选股").PerformClick();
                // Two adds of the same stock leave one entry in group 0.
                Assert.Single(factory.GetStockListById(0), Pf);
                MenuItem("价位预警").PerformClick();
                // Slot 250 gives 10 + 0.2·sin(12.5) ≈ 9.987, shown as 9.99.
                Assert.Equal("现价: " + Minutes(10f, 0.2f)[250].LastPx.ToString("F2"), shown); // 无快照：最后一个有成交的分钟
                float high, low;
                // The confirmed upper limit is saved in the alarm store.
                AlarmStockManage.GetAlarm(Pf, out high, out low);
                Assert.Equal(12.34f, high);
            }
            finally
            {
                Application.Idle -= answer;
                // Pf is removed only if this test added it.
                if (!listed)
                    factory.DeleteStockFromUserDefineGroup(Pf);
                if (alarms == null)
                    File.Delete(file);
                else
                    File.WriteAllBytes(file, alarms);
            }
        }

        /// <summary>
        /// Builds a ticket reply: 13 code bytes, a 16-bit count of 251, then, for each slot, the
        /// SHSE minute time followed by four floats (9.7, 10.3, 5000 and 6000). That is 20 bytes
        /// per record and 5035 bytes in all.
        /// </summary>
        static ResponseData TicketReply(StockCode code)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(BinaryUtility.GetBytes(code), 0, 13);
            ms.Write(BitConverter.GetBytes((short)251), 0, 2);
            for (int i = 0; i < 251; i++)
            {
                ms.Write(BitConverter.GetBytes(DataUtility.RTMinTimes(ExchangeType.SHSE)[i]), 0, 4);
                foreach (float f in new[] { 9.7f, 10.3f, 5000f, 6000f })
                    ms.Write(BitConverter.GetBytes(f), 0, 4);
            }
            return new ResponseData((int)MsgID.MinuteLatestTimeAndBananaLine, true, ms.ToArray());
        }

        [Fact]
        public void NewsMarkerIsDrawnAtItsMinuteAndDoubleClickOpensTheList()
        {
            // The fake returns this table for every stock's announcements: one row at 10:30 and
            // one at midday, during the break.
            remoting.News.Rows.Add("600000", "浦发银行", "浦发银行公告", new DateTime(2026, 12, 11, 10, 30, 0), "g1");
            remoting.News.Rows.Add("600000", "浦发银行", "午间公告", new DateTime(2026, 12, 11, 12, 0, 0), "g2");
            // Switching away and back makes the view fetch news for Pf anew.
            view.StockCode = Next;
            view.StockCode = Pf;
            object mines = ((System.Collections.IList)Field(Diagram, "diagramList"))[0];
            // The list fills later, so the test pumps messages until it has entries.
            Wait(() => ((ClassicNewsMineList)Field(mines, "classicNewsMineList")).ClassicNewsMines.Count > 0);
            DataConfig.SetValue("DefineNewsMine", "on"); // 红色地雷画在论坛开关下(不经 Open 的设置，以免请求论坛)
            view.Draw();
            XYStatus xy = (XYStatus)Prop(Diagram, "XYStatus");
            int slot = Array.IndexOf(DataUtility.RTMinTimes(ExchangeType.SHSE), 1030);
            // The slot whose time is 1030; GetX turns it into the marker's column.
            float x = XYUtility.GetX(slot, xy.N, xy.Offset, (RectangleF)Prop(Diagram, "Bounds"));
            // The marker is a red shape about 9 pixels wide, centred on that column and 26 pixels
            // from the top.
            Assert.True(Count(Color.Red, new RectangleF(x - 4, 26, 9, 9)) > 10);
            Cursor.Position = Point.Empty; // 屏上的指针移出图外：列表窗关上时图不会收到它的移动
            Mouse("OnMouseMove", x, 30, MouseButtons.None, 0);
            // Hovering and then double-clicking on the marker opens the news list.
            Mouse("OnMouseDoubleClick", x, 30, MouseButtons.Left, 2);
            NewsMineView form = Application.OpenForms.OfType<NewsMineView>().Single();
            form.Close();
            // 菱形边上已属前一分钟之处：悬停列不出标题，双击也就不打开列表
            int edge = Enumerable.Range((int)x - 3, 3).Last(e => XYUtility.GetIndex(e, xy.N, xy.Offset, (RectangleF)Prop(Diagram, "Bounds")) != slot);
            // Of the three pixels left of the column, the rightmost one that maps to another slot
            // is the marker's edge, which belongs to the previous minute.
            Mouse("OnMouseMove", edge, 30, MouseButtons.None, 0);
            Mouse("OnMouseDoubleClick", edge, 30, MouseButtons.Left, 2);
            Assert.Empty(Application.OpenForms.OfType<NewsMineView>());
            // 午休中的公告标在 11:30(轴上标为 13:00)处：悬停列出它，双击打开列表并选中它
            x = XYUtility.GetX(Array.IndexOf(DataUtility.RTMinTimes(ExchangeType.SHSE), 1130), xy.N, xy.Offset, (RectangleF)Prop(Diagram, "Bounds"));
            // The midday announcement is placed at the slot whose time is 1130.
            Mouse("OnMouseMove", x, 30, MouseButtons.None, 0);
            Mouse("OnMouseDoubleClick", x, 30, MouseButtons.Left, 2);
            form = Application.OpenForms.OfType<NewsMineView>().Single();
            // Column 3 of the list's current row holds the guid, here g2.
            Assert.Equal("g2", form.Controls.OfType<DataGridView>().Single().CurrentRow.Cells[3].Value);
            form.Close();
        }

        [Fact]
        public void NewsSwitchRefetchesTheShownStockAndPassesOverAChartWithoutOne()
        {
            remoting.News.Rows.Add("600000", "浦发银行", "浦发银行公告", new DateTime(2026, 12, 11, 10, 30, 0), "g1");
            object mines = ((System.Collections.IList)Field(Diagram, "diagramList"))[0];
            // The current list object is kept so the test can show that the switch replaces it.
            object before = Field(mines, "classicNewsMineList");
            // A view with no security is created and disposed around the switch, so the refetch
            // has to pass over it.
            using (new RTMinView()) // 还没有证券的图
            {
                ClassicNewsMineManage.MinGongGaoOpen = true;
            }
            Wait(() => ((ClassicNewsMineList)Field(mines, "classicNewsMineList")).ClassicNewsMines.Count > 0);
            // A new list object has replaced the old one and holds the single g1 row.
            Assert.NotSame(before, Field(mines, "classicNewsMineList"));
            Assert.Equal("g1", ((ClassicNewsMineList)Field(mines, "classicNewsMineList")).ClassicNewsMines.Single().Guid);
        }

        [Fact]
        public void ForumListsOfTheShownStockAreDrawnWhenOneIsMissingOrAnEarlierRequestIsPending()
        {
            // 论坛列表由测试自己的服务应答：600000 没有盘中列表(404)；先请求 600004 的各列表
            const string list = "<TopicList><Total>1</Total><Page>1</Page><Topics><Topic><ID>{0}</ID><ForumID>f</ForumID><ForumName>吧</ForumName>" +
                "<TitleName>话题{0}</TitleName><PTime>{1}, 20261211</PTime></Topic></Topics></TopicList>";
            // Feed files by name: Next has all three lists, while Pf has only its after-close and
            // pre-open lists, so its intraday list answers 404.
            var files = new Dictionary<string, string> {
                { "topiclistInf_last_600004.xml", string.Format(list, "40", "15:40:00") },
                { "topiclistInf_600004.xml", string.Format(list, "41", "10:30:00") },
                { "topiclistInf_first_600004.xml", string.Format(list, "42", "09:20:00") },
                { "topiclistInf_last_600000.xml", string.Format(list, "10", "15:40:00") },
                { "topiclistInf_first_600000.xml", string.Format(list, "30", "09:20:00") } };
            // Binding to port 0 picks a free port, which is released at once and reused by the
            // HTTP listener.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            string feedBase = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The listener thread queues incoming contexts; held keeps the ones the test hasn't
            // answered yet.
            var requests = new System.Collections.Concurrent.ConcurrentQueue<System.Net.HttpListenerContext>();
            var held = new List<System.Net.HttpListenerContext>();
            // 处理消息并应答请求(answer 不许可的先留着)，直到 done 成立
            Action<Func<string, bool>, Func<bool>> serve = (answer, done) => Wait(() =>
            {
                System.Net.HttpListenerContext c;
                // Moves every newly arrived request into held before deciding which to answer.
                while (requests.TryDequeue(out c))
                    held.Add(c);
                // Answers only the requests whose file name answer accepts; the rest stay held for
                // a later call.
                foreach (System.Net.HttpListenerContext r in held.Where(r => answer(Path.GetFileName(r.Request.Url.AbsolutePath))).ToList())
                {
                    string body;
                    // A known file gets status 200 with its XML; any other name gets 404 with an
                    // empty body.
                    r.Response.StatusCode = files.TryGetValue(Path.GetFileName(r.Request.Url.AbsolutePath), out body) ? 200 : 404;
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body ?? "");
                    r.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    r.Response.Close();
                    held.Remove(r);
                }
                // Wait keeps calling this until done is true or five seconds pass.
                return done();
            });
            object forum = ((System.Collections.IList)Field(Diagram, "diagramList"))[1];
            // IDs of the topics currently held by the diagram's forum layer.
            Func<IEnumerable<string>> ids = () => ((LatestMessages)Field(forum, "latestMessages")).Topics.Select(t => t.ID);
            using (System.Net.HttpListener feed = new System.Net.HttpListener())
            {
                feed.Prefixes.Add(feedBase + "/");
                feed.Start();
                // GetContext blocks until each request arrives; once the listener is disposed it
                // throws, and the thread ends quietly.
                new System.Threading.Thread(() => { try { while (true) requests.Enqueue(feed.GetContext()); } catch (Exception) { } }) { IsBackground = true }.Start();
                string oldBase = ClientSettings.Get("NewsFeedBase");
                // Points the forum client at the local feed; the old value is restored in finally.
                ClientSettings.Set("NewsFeedBase", feedBase);
                try
                {
                    using (new RTMinView()) // 还没有证券的图
                    {
                        // Turns the forum switch on while a view with no security is open.
                        DefineNewsMineManage.Open = true;
                    }
                    // Next's requests go out first and stay held, then Pf's; the final assertion
                    // holds only 10 and 30, so Next's topics 40 to 42 must not reach Pf's chart.
                    view.StockCode = Next;
                    view.StockCode = Pf;
                    // 只答闭市后的列表：此时重画，盘前列表还没有
                    serve(name => name.StartsWith("topiclistInf_last_"), () => ids().Contains("10"));
                    // Redraws while Pf's pre-open list is still pending.
                    view.Draw();
                    // Now everything is answered: Next's held requests, Pf's pre-open list and
                    // Pf's missing intraday list.
                    serve(name => true, () => ids().Contains("30"));
                    Assert.Equal(new[] { "10", "30" }, ids().OrderBy(id => id));
                    // 盘前与闭市后的话题标在 9:30 与 15:00 处
                    view.Draw();
                    XYStatus xy = (XYStatus)Prop(Diagram, "XYStatus");
                    // Slots 10 and 250 are the first and last traded minutes.
                    foreach (int slot in new[] { 10, 250 })
                    {
                        float x = XYUtility.GetX(slot, xy.N, xy.Offset, (RectangleF)Prop(Diagram, "Bounds"));
                        // Forum markers are yellow, about 9 pixels wide and 16 pixels from the
                        // top.
                        Assert.True(Count(Color.Yellow, new RectangleF(x - 4, 16, 9, 9)) > 10);
                    }
                }
                finally
                {
                    ClientSettings.Set("NewsFeedBase", oldBase);
                    // The forum switch is turned off again for the other tests.
                    DataConfig.SetValue("DefineNewsMine", "off");
                }
            }
        }

        [Fact]
        public void AnalystLineIsDrawnWithTheMouseAndDeleted()
        {
            // The view's private analysis-line helper supplies the drawing menu entries, added
            // here to a new menu.
            object line = Field(view, "analysisLine");
            ContextMenuStrip menu = new ContextMenuStrip();
            line.GetType().GetMethod("AppendContextMenuStrip").Invoke(line, new object[] { menu });
            ((ToolStripMenuItem)menu.Items.Cast<ToolStripMenuItem>().Single(i => i.Text == "新的画线").DropDownItems[0]).PerformClick();
            // The first entry under the new-line submenu has put the view into analysis mode.
            Assert.Equal(ActionStatus.AnalyseAction, view.ActionStatus);
            RectangleF p = Panel(0);
            // Pressing, dragging and releasing inside the price panel draws one line.
            Mouse("OnMouseDown", p.X + 100, p.Y + 40);
            Mouse("OnMouseMove", p.X + 300, p.Y + 120);
            Mouse("OnMouseUp", p.X + 300, p.Y + 120);
            // Finishing the line returns to the arrow and stores one object for Pf in the shared
            // draw center.
            Assert.Equal(ActionStatus.Arrow, view.ActionStatus);
            Assert.Single(TDrawCenter.Instance.Objects.Where(o => o.Security.Equals(Pf)));
            Assert.True(Count(Color.Yellow, p) > 150);
            // Delete removes the stored line and its yellow pixels.
            Key(Keys.Delete);
            Assert.Empty(TDrawCenter.Instance.Objects.Where(o => o.Security.Equals(Pf)));
            Assert.Equal(0, Count(Color.Yellow, p));
        }

        [Fact]
        public void HideFlowTagClickRaisesItsState()
        {
            List<bool> raised = new List<bool>();
            view.HideFlowChanged += (s, e) => raised.Add(e.Data);
            // The bounds of the hide-flow tag come from the model.
            RectangleF tag = (RectangleF)Prop(Diagram, "HideBound");
            Mouse("OnMouseClick", tag.X + 5, tag.Y + 5);
            Mouse("OnMouseClick", tag.X + 5, tag.Y + 5);
            // Each click toggles the tag and raises the new state, first true and then false.
            Assert.Equal(new[] { true, false }, raised);
        }

        [Fact]
        public void ForumXmlIsParsedTheClickedTopicShownAndItsSwitchKept()
        {
            // The time text has padding between the clock and the day.
            LatestMessages m = DefineNewsMineManage.LoadLatestMessagesFromXml(
                "<r><total>1</total><x/><list><t><id>7</id><f>600000</f><fn>浦发</fn><title>话题</title><time>09:35     20261211</time></t></list></r>");
            LatestMessage t = m.Topics.Single();
            // PTime becomes the clock as hhmm (935), PDate the day as an int, and PDateTime a
            // formatted string.
            Assert.Equal(new object[] { 1, "7", "话题", 935, Today, "2026-12-11 09:35" }, new object[] { m.Total, t.ID, t.TitleName, t.PTime, t.PDate, t.PDateTime });
            // 窗口打开所点话题的网页
            m.Topics.Add(new LatestMessage { ID = "8", TitleName = "另一话题" });
            // Opening the form with ID 8 selects that topic's row.
            using (DefineNewsMineView form = new DefineNewsMineView(m, "8", "600000", StockDA.Get(Pf), remoting))
            {
                form.Show();
                Application.DoEvents();
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                Assert.Equal("8", grid.SelectedRows.Cast<DataGridViewRow>().Single().Cells[2].Value); // 网页地址取自选中的行
            }
            // Closing the switch writes off to the config.
            DefineNewsMineManage.Open = false;
            Assert.Equal("off", DataConfig.GetValue("DefineNewsMine"));
            DataConfig.SetValue("DefineNewsMine", "x");
            // A stored value that isn't off, here x, reads as open.
            Assert.True(DefineNewsMineManage.Open);
        }


        /// <summary>
        /// Implements remoting, the factory and the news source in one object, returning itself
        /// from each accessor.
        /// </summary>
        class FakeRemoting : IRemoting, IRENRILINFactory, INewsMine
        {
            /// <summary>
            /// Announcement rows the tests add, with columns id, name, title, time (as DateTime)
            /// and guid.
            /// </summary>
            public DataTable News = new DataTable();
            public FakeRemoting()
            {
                foreach (string c in new[] { "id", "name", "title" })
                    News.Columns.Add(c);
                News.Columns.Add("time", typeof(DateTime));
                News.Columns.Add("guid");
            }
            /// <summary>
            /// The guest identity starts with default rights; one test raises its data level to
            /// depth.
            /// </summary>
            public UserIdentity Identity { get; } = new UserIdentity { UserID = "guest", Right = new UserRight() };
            public IRENRILINFactory RENRILINFactory { get { return this; } }
            public INewsMine GetNewsMine() { return this; }
            /// <summary>
            /// Returns the same table for any stock, date and flag, so rows a test adds serve every
            /// request.
            /// </summary>
            public DataTable GetGongGao(string stockId, int date, bool minute) { return News; }
            /// <summary>
            /// Plain news and comments are always empty tables.
            /// </summary>
            public DataTable GetNews(string stockId, int date, bool minute) { return new DataTable(); }
            public DataTable GetDianPing(string stockId, int date, bool minute) { return new DataTable(); }
        }
    }
}
