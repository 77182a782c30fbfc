/*
 * Tests the quote table (报价 and its 混合版 variant), the hot sector board, the column file and the
 * column picker, opening parts through a Shell built per test. Before each test, StockDA is seeded
 * with 30 SZSE codes from 980001 to 980030, priced from 10.0 to 12.9. RecordingQuote is registered
 * as IStockQuote, so the command, body and thread of each outgoing request can be checked. Server
 * replies are injected by publishing ResponseData on the broker the Shell was built with and then
 * pumping messages. Mouse and key input goes through the grid's protected handlers via reflection.
 * The self-select group is a shared singleton, so tests clear it first and remove what they add.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using BRITEZA.RENRILIN.AddIns;
using BRITEZA.RENRILIN.Client;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.MVC.EventBroker;
using Xunit;

namespace BRITEZA.RENRILIN.Tests
{
    /// <summary>
    /// 报价 / 报价[混合版] / 热点板块: 部件经外壳打开, 行情服务为记下请求的 RecordingQuote.
    /// </summary>
    [Collection("UserData")]
    public class QuoteBoardTests
    {
        /// <summary>
        /// Records each Request call in order. The other IStockQuote members do nothing, except
        /// that RequestMinuteData adds a line to Log and IsAuthenicated is always true.
        /// </summary>
        public class RecordingQuote : IStockQuote
        {
            public List<KeyValuePair<int, byte[]>> Requests = new List<KeyValuePair<int, byte[]>>();
            /// <summary>
            /// The calling thread of each Request, kept in the same order as Requests.
            /// </summary>
            public List<Thread> Threads = new List<Thread>();
            public bool IsAuthenicated { get { return true; } }
            public void Request(int command, byte[] blob) { Threads.Add(Thread.CurrentThread); Requests.Add(new KeyValuePair<int, byte[]>(command, blob)); }
            /// <summary>
            /// Returns the blob of the latest request with that command. When there is none,
            /// LastOrDefault yields a default pair, so the result is null.
            /// </summary>
            public byte[] Last(int command) { return Requests.LastOrDefault(r => r.Key == command).Value; }
            public void Login(string userId, string password) { }
            public void Connect() { }
            public void Disconnect() { }
            public string UserName { get; set; }
            public string Password { get; set; }
            public byte Proxy { get; set; }
            public string Host { get; set; }
            public int Port { get; set; }
            public string ProxyHost { get; set; }
            public int ProxyPort { get; set; }
            public string ProxyUserName { get; set; }
            public string ProxyPassword { get; set; }
            public void FireError(Exception ex) { }
            public void LoadBaseData() { }
            public void UpdateQuoteData() { }
            public void RequestMarketInfo(ExchangeType exchange) { }
            public void RequestSnapShot(ExchangeType exchange, string stockId) { }
            public List<string> Log = new List<string>();
            public void RequestMinuteData(ExchangeType exchange, string stockId, int tradeDate) { Log.Add("min " + (byte)exchange + " " + stockId + " " + tradeDate); }
            public void RequestKLineData(ExchangeType exchange, string stockId, byte klineType, byte mode, int beginDate, int n) { }
            public void RequestDayK(ExchangeType exchange, string stockId) { }
            public void RequestDayK(ExchangeType exchange, string stockId, int daycnt) { }
        }

        private readonly RecordingQuote quote = new RecordingQuote();
        /// <summary>
        /// Created with a null synchronization context and passed to every Shell, so responses
        /// published here reach the Shell's parts.
        /// </summary>
        private readonly EventBroker broker = new EventBroker(null);

        /// <summary>
        /// xUnit creates a new instance per test, so this reseeds before each one: Code(i + 1) gets
        /// symbol 股i, previous close 10 and last price 10 + i × 0.1. For example, Code(3) is 10.2
        /// and Code(30) is 12.9.
        /// </summary>
        public QuoteBoardTests()
        {
            for (int i = 0; i < 30; i++)
            {
                StockCode sc = new StockCode(ExchangeType.SZSE, Code(i + 1));
                StockDA.Set(sc, new StockInfo { StockId = sc.StockId, Symbol = "股" + i, InstrumentType = InstrumentType.CNBEquity, PrevClosePx = 10 });
                StockDA.Set(sc, new QuoteSnapShot { TradeTime = 150000, LastPx = 10 + i * 0.1f });
            }
        }

        /// <summary>本测试的证券代码 (不与行情替身的数据相重)</summary>
        private static string Code(int i) { return (980000 + i).ToString(); }

        /// <summary>只含本测试 30 只证券的报价文档 (选股类别)</summary>
        private static readonly string Board = "报价 0.Category=Pick-" + string.Join(",", Enumerable.Range(1, 30).Select(i => "SZSE," + Code(i))) + "-0;0.ItemFunctionId=分时";

        /// <summary>
        /// Deletes every code from self-select group 0. ToArray copies the list first, because
        /// deleting changes it.
        /// </summary>
        private static void ClearSelfSelect()
        {
            UserDefineFactory factory = UserDefineFactory.GetInstance();
            foreach (StockCode sc in factory.GetStockListById(0).ToArray()) factory.DeleteStockFromUserDefineGroup(sc);
        }

        /// <summary>
        /// 外壳用后销毁.
        /// </summary>
        private sealed class ShellScope : IDisposable
        {
            public Shell Shell;
            public void Dispose() { Shell.Dispose(); }
        }

        /// <summary>
        /// Each Shell gets a fresh container holding a Style and the shared RecordingQuote. It
        /// loads parts from the QuoteTableView assembly plus any extra assemblies, such as the one
        /// declaring ChartPart.
        /// </summary>
        private ShellScope OpenShell(params System.Reflection.Assembly[] more)
        {
            DependencyContainer container = new DependencyContainer();
            container.Register(new Style());
            container.Register<IStockQuote>(quote);
            Shell shell = new Shell(container, broker, new[] { typeof(QuoteTableView).Assembly }.Concat(more).ToArray());
            // 工具条上的跑马灯(004)与此无关：显示前拿掉，它就不去取 RSS
            foreach (ToolStrip strip in shell.Controls.OfType<ToolStrip>().Where(t => t.GetType() == typeof(ToolStrip)))
                strip.Items.Clear();
            shell.Show();
            return new ShellScope { Shell = shell };
        }

        /// <summary>
        /// Busy-pumps messages for 300 ms, so queued messages, timers and work posted to the UI
        /// thread run before the next assertion.
        /// </summary>
        private static void Pump()
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 300) Application.DoEvents();
        }

        /// <summary>
        /// Depth-first search that returns c itself, or the first matching descendant in Controls
        /// order, or null.
        /// </summary>
        private static T Find<T>(Control c) where T : Control
        {
            if (c is T) return (T)c;
            foreach (Control child in c.Controls)
            {
                T t = Find<T>(child);
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>分时文档的替身部件: 收下 SetValue 交来的代码</summary>
        [AddIn.AddInPart("测试分时", "测试", "dev", "1.0", "")]
        public class ChartPart : UserControl
        {
            [AddIn.AddInParameter] public StockCode StockCode { get; set; }
        }

        /// <summary>
        /// Walks from the runtime type up through the base types to find a method with this name
        /// whose parameters exactly match the arguments' runtime types, then invokes it. This is
        /// how protected handlers such as OnMouseDown are called. If no type declares a match, t
        /// becomes null and the loop throws.
        /// </summary>
        private static void Call(object target, string method, params object[] args)
        {
            Type t = target.GetType();
            while (t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, Array.ConvertAll(args, a => a.GetType()), null) == null)
                t = t.BaseType;
            t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(target, args);
        }

        /// <summary>
        /// A click is MouseDown then MouseUp at one point. With twice set, OnMouseDoubleClick
        /// follows with the same arguments, without a second down/up pair.
        /// </summary>
        private static void Click(Control c, int x, int y, bool twice = false)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            Call(c, "OnMouseDown", e);
            Call(c, "OnMouseUp", e);
            if (twice) Call(c, "OnMouseDoubleClick", e);
        }

        /// <summary>
        /// Key presses go straight to OnKeyDown and no pumping follows, so the tests check only
        /// effects that happen synchronously.
        /// </summary>
        private static void Key(JdgReport grid, Keys key)
        {
            Call(grid, "OnKeyDown", new KeyEventArgs(key));
        }

        /// <summary>列头 (y 在表头行内) 或第 row 行单元格中心的坐标</summary>
        private static System.Drawing.Point At(JdgReport grid, string column, int row = -1)
        {
            // Row -1 is the header row. Y is RowHeight × (row + 1) plus half a row, so with
            // RowHeight 20 the header centre is at 10 and data row 3 is at 90.
            System.Drawing.RectangleF r = grid.Grid.Columns[column].Bounds;
            return new System.Drawing.Point((int)(r.X + r.Width / 2), grid.Grid.Style.RowHeight * (row + 1) + grid.Grid.Style.RowHeight / 2);
        }

        private static List<string> Codes(JdgReport grid)
        {
            // Values of the 代码 column for the rows the grid currently holds.
            return grid.GetValues("代码").ConvertAll(o => (string)o);
        }

        /// <summary>
        /// An 80-byte snapshot: trade time 150000 as an int32, the price as a float32, then 72 zero
        /// bytes.
        /// </summary>
        private static byte[] Snap(float lastPx)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(BitConverter.GetBytes(150000), 0, 4);
            ms.Write(BitConverter.GetBytes(lastPx), 0, 4);
            ms.Write(new byte[16 * 4 + 8], 0, 16 * 4 + 8);
            return ms.ToArray();
        }

        /// <summary>命令 90 的应答: 请求头(前 15 字节)原样, 然后各证券的代码与快照</summary>
        private void Reply90(byte[] head, params KeyValuePair<string, float>[] rows)
        {
            MemoryStream ms = new MemoryStream();
            // The first 15 bytes of the request are echoed back; the view compares them with its
            // last request to decide whether the reply applies.
            ms.Write(head, 0, 15);
            ms.Write(BitConverter.GetBytes(rows.Length), 0, 4);
            // Each row is an exchange byte, the code as 12 bytes of UTF-16 (the six characters
            // every Code value has), then the snapshot.
            foreach (KeyValuePair<string, float> r in rows)
            {
                ms.WriteByte((byte)ExchangeType.SZSE);
                ms.Write(Encoding.Unicode.GetBytes(r.Key), 0, 12);
                byte[] snap = Snap(r.Value);
                ms.Write(snap, 0, snap.Length);
            }
            // Published as a successful command 90 response on the Shell's broker, then pumped so
            // the view handles it.
            broker.Publish("topic://BRITEZA.RENRILIN.Interface/StockQuote/Responsed", quote,
                new ResponseEventArgs<ResponseData>(new ResponseData(90, true, ms.ToArray())));
            Pump();
        }

        private static KeyValuePair<string, float> R(string code, float px) { return new KeyValuePair<string, float>(code, px); }

        /// <summary>
        /// Opens an Instrument category. The grid must list StockDA's SZSE CNBEquity codes in order
        /// up to its visible rows, with prices and PE taken from StockDA.
        /// </summary>
        [Fact]
        public void QuoteBoardShowsCategoryAndBottomBarSwitchesIt()
        {
            // 今日未成交 (现价 0): 市盈率按昨收算, 10 × 1000 / 500 = 20
            StockCode noTrade = new StockCode(ExchangeType.SZSE, Code(4));
            StockDA.Set(noTrade, new QuoteSnapShot { TradeTime = 150000, LastPx = 0 });
            StockDA.Set(noTrade, new FinancialInfo { ReportDate = 20261231, NetProfit = 500, OutStandingShares = 1000 });
            using (ShellScope scope = OpenShell())
            {
                Shell shell = scope.Shell;
                ClearSelfSelect();
                shell.LoadDocument("报价 0.Category=Instrument-CNBEquity-2;0.ItemFunctionId=分时");
                Pump();
                JdgReport grid = Find<JdgReport>(shell);
                List<string> szB = StockDA.GetStockList(st => st.Data.Get<StockInfo>().InstrumentType == InstrumentType.CNBEquity && st.StockCode.Exchange == ExchangeType.SZSE)
                    .Select(st => st.StockCode.StockId).ToList();
                // Only the first RowCount codes are shown, so the expected list is cut to the
                // grid's row count.
                Assert.Equal(szB.Take(grid.Grid.RowCount), Codes(grid));
                int row = Codes(grid).IndexOf(Code(3));
                // Code(3) was seeded at 10 + 2 × 0.1 = 10.2.
                Assert.Equal(10.2m, Math.Round(Convert.ToDecimal(grid.Grid.GetValue("最新", row)), 2));
                Assert.Equal(20m, Math.Round(Convert.ToDecimal(grid.Grid.GetValue("市盈率", Codes(grid).IndexOf(Code(4)))), 2));
                // 底部栏 "自选": 自选股为空, 表格清空
                Toolbar bar = Find<Toolbar>(Find<BottomControl>(shell));
                // Clicks 2 pixels inside the bounds of button 6 through the protected
                // OnMouseClick.
                System.Drawing.RectangleF b = bar.Btns[6].Bounds;
                Call(bar, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, (int)(b.X + 2), (int)(b.Y + 2), 0));
                Pump();
                Assert.Empty(Codes(grid));
            }
        }

        /// <summary>
        /// Reads the body of the last command 90 request for three category types.
        /// </summary>
        [Fact]
        public void Command90BodyFollowsCategoryType()
        {
            StockCode a = new StockCode(ExchangeType.SZSE, Code(3)), b = new StockCode(ExchangeType.SZSE, Code(5));
            ClearSelfSelect();
            // Maps Code(3) to group 77 in the System and Conceptual stores, and defines group 77
            // under parent 5. This gives the StockGroup-77 category exactly one code.
            StockGroupMapping mapping = new StockGroupMapping();
            mapping.Items.Add(new StockGroupMappingItem { StockCode = a });
            mapping.Items[0].GroupIDs.Add(77);
            StockDA.Set(LocalDBType.System, mapping);
            StockDA.Set(LocalDBType.Conceptual, mapping);
            StockGroup group = new StockGroup();
            group.Items.Add(new StockGroupItem { ID = 77, ParentId = 5, Name = "测试板块" });
            StockDA.Set(LocalDBType.Conceptual, group);
            using (ShellScope scope = OpenShell())
            {
                Shell shell = scope.Shell;
                shell.LoadDocument("报价 0.Category=Instrument-CNBEquity-2");
                Pump();
                // 字段 涨跌幅, 偏移 -1, 行数, 交易所 2, 类型 Instrument, 值 CNBEquity, 代码数 0
                byte[] body = quote.Last(90);
                // Bytes 0-4 are the field byte and an int32 offset of -1. Bytes 5-8 are skipped
                // because the row count depends on the grid height.
                Assert.Equal(new byte[] { 4, 0xFF, 0xFF, 0xFF, 0xFF }, body.Take(5));
                Assert.Equal(new byte[] { 2, 1, 4, 0, 0, 0, 0, 0, 0, 0 }, body.Skip(9));

                shell.LoadDocument("报价 0.Category=StockGroup-77-0");
                Pump();
                body = quote.Last(90);
                // From byte 9: a byte, the category type byte, an int32 value (77) and an int32
                // code count (1). Each code then takes a byte plus 12 bytes of UTF-16, so the
                // first code sits at bytes 20-31.
                Assert.Equal(new byte[] { 0, 2, 77, 0, 0, 0, 1, 0, 0, 0, 2 }, body.Skip(9).Take(11));
                Assert.Equal(Code(3), Encoding.Unicode.GetString(body, 20, 12));

                // Adds Code(5) so the Define category sends exactly one code; it is removed again
                // at the end.
                UserDefineFactory.GetInstance().InsertStockToUserDefineGroup(b);
                shell.LoadDocument("报价 0.Category=Define-0-0");
                Pump();
                body = quote.Last(90);
                Assert.Equal(0, body[0]);  // 自选按代码排
                Assert.Equal(new byte[] { 0, 3, 0, 0, 0, 0, 1, 0, 0, 0, 2 }, body.Skip(9).Take(11));
                Assert.Equal(Code(5), Encoding.Unicode.GetString(body, 20, 12));
                UserDefineFactory.GetInstance().DeleteStockFromUserDefineGroup(b);
            }
        }

        /// <summary>
        /// Checks that a header click sends a sort request, that only replies whose echoed head
        /// matches are applied, and that codes without quote data stay last.
        /// </summary>
        [Fact]
        public void HeaderClickSortsThroughServerAndOnlyMatchingReplyApplies()
        {
            using (ShellScope scope = OpenShell())
            {
                Shell shell = scope.Shell;
                shell.LoadDocument(Board);
                Pump();
                JdgReport grid = Find<JdgReport>(shell);
                System.Drawing.Point p = At(grid, "最新");
                Click(grid, p.X, p.Y);
                Pump();
                byte[] head = quote.Last(90);
                // The header click sends field 最新 with offset -1.
                Assert.Equal((byte)MarketDataField.最新, head[0]);
                Assert.Equal(-1, BitConverter.ToInt32(head, 1));
                // 先按本地数据排 (现价降序); 头不符(偏移不同)的应答不用
                List<string> local = Codes(grid);
                // Before any reply, the grid is sorted locally with the highest price first, so
                // Code(30) at 12.9 leads.
                Assert.Equal(Code(30), local[0]);
                byte[] stale = (byte[])head.Clone();
                // Changing byte 1 alters the offset in the echoed head, so this reply must be
                // ignored and the order left unchanged.
                stale[1] = 0x7F;
                Reply90(stale, R(Code(9), 99f));
                Assert.Equal(local, Codes(grid));
                // 头相符: 服务器给的顺序排到页首, 快照写入 StockDA
                Reply90(head, R(Code(9), 99f), R(Code(4), 98f));
                // Code(9) and Code(4) from the reply come first, followed by the locally sorted
                // rest, starting with Code(30).
                Assert.Equal(new[] { Code(9), Code(4), Code(30) }, Codes(grid).Take(3));
                Assert.Equal(99f, StockDA.Get(new StockCode(ExchangeType.SZSE, Code(9))).Get<QuoteSnapShot>().LastPx);
                // 按代码排: 字段 0, 带上本页的代码
                p = At(grid, "代码");
                Click(grid, p.X, p.Y);
                Pump();
                byte[] byCode = quote.Last(90);
                Assert.Equal(0, byCode[0]);
                // The int32 at byte 15 is the code count, which must equal the grid's record
                // count.
                Assert.Equal(grid.Grid.RecordCount, BitConverter.ToInt32(byCode, 15));
            }
            // 没有行情数据的代码: 列头排序照常, 它留在表尾
            using (ShellScope scope = OpenShell())
            {
                // 989999 is not seeded in StockDA, so it has no quote data.
                scope.Shell.LoadDocument("报价 0.Category=Pick-SZSE," + Code(1) + ",SZSE,989999,SZSE," + Code(2) + "-0");
                Pump();
                JdgReport grid = Find<JdgReport>(scope.Shell);
                System.Drawing.Point p = At(grid, "最新");
                Click(grid, p.X, p.Y);
                Pump();
                // Code(2) at 10.1 comes before Code(1) at 10.0, and the code without data comes
                // last.
                Assert.Equal(new[] { Code(2), Code(1), "989999" }, Codes(grid));
            }
        }

        [Fact]
        public void PageDownRequestsNextPage()
        {
            using (ShellScope scope = OpenShell())
            {
                Shell shell = scope.Shell;
                shell.LoadDocument(Board);
                Pump();
                JdgReport grid = Find<JdgReport>(shell);
                int rows = grid.Grid.RowCount;
                Key(grid, Keys.PageDown);
                Pump();
                // One PageDown from the first page must give page index 2.
                Assert.Equal(2, grid.GetPageIndex());
                // The offset goes from -1 on page one to -(rows + 1) on page two, e.g. -21 when 20
                // rows fit.
                Assert.Equal(-(rows + 1), BitConverter.ToInt32(quote.Last(90), 1));
                Assert.Equal(Code(rows + 1), Codes(grid)[0]);
                // 第 2 页的应答带回的代码多于本页之后剩下的 (都已在表中): 它们排到表尾
                string[] sent = Enumerable.Range(1, 31 - rows).Select(Code).ToArray();
                Reply90(quote.Last(90), sent.Select(c => R(c, 20f)).ToArray());
                Assert.Equal(sent.Skip(1), Codes(grid));
                // 表格矮得放不下一行时, Ctrl+PageDown 不动
                grid.Dock = DockStyle.None;
                // A height of one row plus 2 pixels leaves no room for a data row below the
                // header, so RowCount is 0. Ctrl+PageDown must then return without throwing, which
                // is all this part checks.
                grid.Height = grid.Grid.Style.RowHeight + 2;
                Assert.Equal(0, grid.Grid.RowCount);
                Key(grid, Keys.Control | Keys.PageDown);
            }
        }

        [Fact]
        public void IndexFuturesUseCommand20004AndPoll()
        {
            StockCode f = new StockCode(ExchangeType.CFFEX, "IF1013");
            // Registers one CFFEX IF contract with a FutureSnapShot, so the IF category lists
            // exactly that contract.
            StockDA.Set(f, new StockInfo { StockId = f.StockId, Symbol = "沪深300", InstrumentType = InstrumentType.IF, PrevClosePx = 3000 });
            StockDA.Set(f, new FutureSnapShot());
            using (ShellScope scope = OpenShell())
            {
                Shell shell = scope.Shell;
                shell.LoadDocument("报价 0.Category=Instrument-IF-3");
                Pump();
                byte[] body = quote.Last(20004);
                // The 20004 body is an int32 count (1), a byte (3), then the contract code as 12
                // bytes of UTF-16.
                Assert.Equal(1, BitConverter.ToInt32(body, 0));
                Assert.Equal(3, body[4]);
                Assert.Equal("IF1013", Encoding.Unicode.GetString(body, 5, 12));
                // 开市时股指期货每 2 秒轮询一次
                StockDA.Set(ExchangeType.CNSESH, new MarketInfo { Closed = false });
                int sent = quote.Requests.Count(r => r.Key == 20004);
                Stopwatch sw = Stopwatch.StartNew();
                while (sw.ElapsedMilliseconds < 2600) Application.DoEvents();
                Assert.True(quote.Requests.Count(r => r.Key == 20004) > sent);
                // 轮询在界面线程上发请求
                Assert.All(quote.Threads, t => Assert.Same(Thread.CurrentThread, t));
            }
        }

        /// <summary>
        /// Tab toggles between the market and finance columns on a stock board, but leaves an index
        /// board unchanged.
        /// </summary>
        [Fact]
        public void TabSwitchesMarketAndFinanceColumns()
        {
            using (ShellScope scope = OpenShell())
            {
                Shell shell = scope.Shell;
                shell.LoadDocument("报价 0.Category=Instrument-CNBEquity-2");
                Pump();
                JdgReport grid = Find<JdgReport>(shell);
                Assert.True(grid.Grid.Columns["最新"].Visible);
                Key(grid, Keys.Tab);
                Assert.False(grid.Grid.Columns["最新"].Visible);
                Assert.True(grid.Grid.Columns["每股收益"].Visible);
                Key(grid, Keys.Tab);
                Assert.True(grid.Grid.Columns["最新"].Visible);
                // 指数没有财务列: Tab 不切换
                shell.LoadDocument("报价 0.Category=Instrument-CNIndex-2");
                Pump();
                // Loading a new document replaces the grid, so it is looked up again.
                grid = Find<JdgReport>(shell);
                Key(grid, Keys.Tab);
                Assert.True(grid.Grid.Columns["最新"].Visible);
            }
        }

        /// <summary>
        /// Edits the saved column file for Price.Index: moves the last column to position 2 with
        /// group None, saves, and reloads. It then restores the defaults, so later loads see the
        /// generated columns again.
        /// </summary>
        [Fact]
        public void ColumnFileSavesLoadsAndRestoresDefault()
        {
            List<JDataGridColumn> columns = ColumnManager.Load(Price.Index);
            JDataGridColumn last = columns[columns.Count - 1];
            columns.Remove(last);
            columns.Insert(2, last);
            last.PG = PriceGroup.None;
            ColumnManager.Serializer(Price.Index, columns);

            List<JDataGridColumn> loaded = ColumnManager.Load(Price.Index);
            Assert.Equal(columns.Select(c => c.Name), loaded.Select(c => c.Name));
            Assert.Equal(PriceGroup.None, loaded[2].PG);

            ColumnManager.UseDefaultGridColumns(Price.Index);
            Assert.Equal(ColumnManager.GenerateColumns(Price.Index).Select(c => c.Name), ColumnManager.Load(Price.Index).Select(c => c.Name));
        }

        [Fact]
        public void DoubleClickRaisesStockChangedAndOpensChartDocument()
        {
            // Maps the 分时 document to the 测试分时 part, so Board's item function opens ChartPart.
            ClientSettings.Set("Document.分时", "测试分时");
            using (ShellScope scope = OpenShell(typeof(ChartPart).Assembly))
            {
                Shell shell = scope.Shell;
                shell.LoadDocument(Board);
                Pump();
                QuoteTableView view = (QuoteTableView)shell.CurrentParts[0];
                // 选股类别写成文本再读回, 还是这 30 只
                Assert.Equal((List<StockCode>)view.Category.Value, (List<StockCode>)Category.Parse(view.Category.ToString()).Value);
                StockCode changed = new StockCode();
                view.StockChanged += (s, e) => changed = e.Data;
                JdgReport grid = Find<JdgReport>(view);
                // Board is unsorted, so data row 3 holds the fourth code, Code(4).
                System.Drawing.Point p = At(grid, "名称", 3);
                Click(grid, p.X, p.Y, true);
                StockCode expected = new StockCode(ExchangeType.SZSE, Code(4));
                Assert.Equal(expected, changed);
                // The chart part has replaced the quote view as the current part and received the
                // code through its StockCode parameter.
                Assert.Equal(expected, ((ChartPart)shell.CurrentParts[0]).StockCode);
            }
        }

        /// <summary>
        /// Opens the same board under 报价[混合版]. A double-click on row 1 (Code(2)) must raise
        /// StockChanged, while the current part stays the quote view.
        /// </summary>
        [Fact]
        public void MixedBoardDoubleClickOnlyRaisesStockChanged()
        {
            ClientSettings.Set("Document.分时", "测试分时");
            using (ShellScope scope = OpenShell(typeof(ChartPart).Assembly))
            {
                Shell shell = scope.Shell;
                shell.LoadDocument(Board.Replace("报价 ", "报价[混合版] "));
                Pump();
                QuoteTableView view = (QuoteTableView)shell.CurrentParts[0];
                StockCode changed = new StockCode();
                view.StockChanged += (s, e) => changed = e.Data;
                JdgReport grid = Find<JdgReport>(view);
                System.Drawing.Point p = At(grid, "名称", 1);
                Click(grid, p.X, p.Y, true);
                Assert.Equal(new StockCode(ExchangeType.SZSE, Code(2)), changed);
                Assert.Same(view, shell.CurrentParts[0]);
            }
        }

        [Fact]
        public void DraggingRowInSelfSelectReordersUsersList()
        {
            StockCode[] codes = { new StockCode(ExchangeType.SZSE, Code(1)), new StockCode(ExchangeType.SZSE, Code(2)), new StockCode(ExchangeType.SZSE, Code(3)) };
            StockCode[] all = Enumerable.Range(1, 30).Select(i => new StockCode(ExchangeType.SZSE, Code(i))).ToArray();
            UserDefineFactory factory = UserDefineFactory.GetInstance();
            ClearSelfSelect();
            foreach (StockCode sc in codes) factory.InsertStockToUserDefineGroup(sc);
            using (ShellScope scope = OpenShell())
            {
                Shell shell = scope.Shell;
                shell.LoadDocument("报价 0.Category=Define-0-0");
                Pump();
                JdgReport grid = Find<JdgReport>(shell);
                System.Drawing.Point from = At(grid, "名称", 0), to = At(grid, "名称", 2);
                // A press on row 0 and a release on row 2 form a drag that moves the first code to
                // third place, in both the user's list and the grid.
                Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
                Assert.Equal(new[] { codes[1], codes[2], codes[0] }, factory.GetStockListById(0));
                Assert.Equal(new[] { Code(2), Code(3), Code(1) }, Codes(grid));

                // 第 3 页上拖动: 移的是这一页的行
                ClearSelfSelect();
                foreach (StockCode sc in all) factory.InsertStockToUserDefineGroup(sc);
                shell.LoadDocument("报价 0.Category=Define-0-0");
                Pump();
                grid = Find<JdgReport>(shell);
                grid.Dock = DockStyle.None;
                grid.Height = grid.Grid.Style.RowHeight * 6;
                // first is the absolute index of the first row on page 3, e.g. 10 if 5 rows fit.
                int first = grid.Grid.RowCount * 2;
                Key(grid, Keys.PageDown);
                Key(grid, Keys.PageDown);
                from = At(grid, "名称", 0);
                to = At(grid, "名称", 2);
                Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
                List<StockCode> moved = all.ToList();
                moved.RemoveAt(first);
                // The expected list has all[first] removed and reinserted two places later. With
                // first at 10, Code(11) moves after Code(13), so the page starts Code(12),
                // Code(13), Code(11).
                moved.Insert(first + 2, all[first]);
                Assert.Equal(moved, factory.GetStockListById(0));
                Assert.Equal(new[] { Code(first + 2), Code(first + 3), Code(first + 1) }, Codes(grid).Take(3));
            }
            // Leaves the self-select group empty for later tests.
            foreach (StockCode sc in all) factory.DeleteStockFromUserDefineGroup(sc);
        }

        [Fact]
        public void HotPlateBoardShowsSectorFiguresAndOpensSectorQuotes()
        {
            // Sector 5 with children 51 and 52, stored in the Basic and Conceptual stores.
            StockGroup groups = new StockGroup();
            groups.Items.Add(new StockGroupItem { ID = 5, ParentId = 0, Name = "概念板块" });
            groups.Items.Add(new StockGroupItem { ID = 51, ParentId = 5, Name = "新能源" });
            groups.Items.Add(new StockGroupItem { ID = 52, ParentId = 5, Name = "芯片" });
            StockDA.Set(LocalDBType.Basic, groups);
            StockDA.Set(LocalDBType.Conceptual, groups);
            using (ShellScope scope = OpenShell())
            {
                Shell shell = scope.Shell;
                shell.LoadDocument("热点板块 0.CategoryId=5");
                Pump();
                JdgReport grid = Find<JdgReport>(shell);
                // 涨幅 降序, 第一页, 2 个板块, 分类 5
                byte[] head = quote.Last(88);
                // The command 88 head is 13 bytes: a sort field byte, an int32 offset of -1, an
                // int32 count of 2 and an int32 category of 5.
                Assert.Equal(new byte[] { (byte)PlateSortField.涨幅, 0xFF, 0xFF, 0xFF, 0xFF, 2, 0, 0, 0, 5, 0, 0, 0 }, head);
                // The reply is the echoed head, an int32 record count, then 60 bytes per sector:
                // an int32 id, 12 zero bytes, a float of id / 10 shown as 涨幅, 28 zero bytes, an
                // int32 3 and 8 zero bytes.
                MemoryStream ms = new MemoryStream();
                ms.Write(head, 0, 13);
                ms.Write(BitConverter.GetBytes(2), 0, 4);
                foreach (int id in new[] { 52, 51 })
                {
                    ms.Write(BitConverter.GetBytes(id), 0, 4);
                    ms.Write(new byte[12], 0, 12);
                    ms.Write(BitConverter.GetBytes(id / 10f), 0, 4);
                    ms.Write(new byte[7 * 4], 0, 7 * 4);
                    ms.Write(BitConverter.GetBytes(3), 0, 4);
                    ms.Write(new byte[8], 0, 8);
                }
                broker.Publish("topic://BRITEZA.RENRILIN.Interface/StockQuote/Responsed", quote,
                    new ResponseEventArgs<ResponseData>(new ResponseData(88, true, ms.ToArray())));
                Pump();
                // Rows follow the reply's order, 52 then 51, and 52 / 10 shows as 5.2.
                Assert.Equal(new[] { 52, 51 }, grid.GetValues("代码").Select(Convert.ToInt32));
                Assert.Equal(5.2m, Convert.ToDecimal(grid.Grid.GetValue("涨幅", 0)), 3);
                // 列头排序发新的 88, 字段为该列
                System.Drawing.Point p = At(grid, "均价");
                Click(grid, p.X, p.Y);
                Pump();
                Assert.Equal((byte)PlateSortField.均价, quote.Last(88)[0]);
                // 双击板块: 打开该板块的报价
                p = At(grid, "名称", 1);
                Click(grid, p.X, p.Y, true);
                Pump();
                QuoteTableView view = Assert.IsType<QuoteTableView>(shell.CurrentParts[0]);
                // The opened QuoteTableView's category is StockGroup-<id>-0, using the code in the
                // grid's current row after the double-click.
                Assert.Equal("StockGroup-" + grid.GetValue("代码") + "-0", view.Category.ToString());
            }
        }

        /// <summary>
        /// Drives the column picker's buttons: btnRight appends the selected available column at
        /// index n, btnUp moves it up one place, btnLeft removes it, and btnAllLeft clears the
        /// selection.
        /// </summary>
        [Fact]
        public void ColumnControlArrowsMoveColumns()
        {
            using (ColumnControl cc = new ColumnControl())
            {
                cc.Init(Price.Stock);
                ListBox available = (ListBox)cc.Controls["listBoxUn"];
                int n = cc.SelectColumns.Count;
                // Takes the first finance-group column from the available list's data source.
                JDataGridColumn pick = ((List<JDataGridColumn>)available.DataSource).Find(c => c.PG == PriceGroup.Finance);
                available.SelectedItem = pick;
                ((Button)cc.Controls["btnRight"]).PerformClick();
                Assert.Same(pick, cc.SelectColumns[n]);
                ((Button)cc.Controls["btnUp"]).PerformClick();
                Assert.Same(pick, cc.SelectColumns[n - 1]);
                ((Button)cc.Controls["btnLeft"]).PerformClick();
                Assert.DoesNotContain(pick, cc.SelectColumns);
                ((Button)cc.Controls["btnAllLeft"]).PerformClick();
                Assert.Empty(cc.SelectColumns);
            }
        }
    }
}
