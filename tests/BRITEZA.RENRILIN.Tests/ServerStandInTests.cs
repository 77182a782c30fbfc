using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRITEZA.RENRILIN.AddIns;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.MVC.EventBroker;
using Stubs.Servers;
using Xunit;

namespace BRITEZA.RENRILIN.Tests
{
    [Collection("UserData")]
    public class ServerStandInTests
    {
        public class MinuteReplies
        {
            public readonly List<StockItem<int>> Items = new List<StockItem<int>>();

            [EventSubscription("topic://BRITEZA.RENRILIN.Interface/StockQuote/MinuteDataResponsed")]
            public void OnMinuteDataResponsed(object sender, ResponseEventArgs<StockItem<int>> e)
            {
                Items.Add(e.Data);
            }
        }

        private static QuoteServer Start(EventBroker broker)
        {
            QuoteServer server = new QuoteServer { Broker = broker };
            server.Login("guest", "");
            server.LoadBaseData();
            return server;
        }

        private static void Pump()
        {
            for (int i = 0; i < 20; i++)
                Application.DoEvents();
        }

        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void QuoteTablePageComesBackInSortOrder()
        {
            EventBroker broker = new EventBroker(new WindowsFormsSynchronizationContext());
            QuoteServer server = Start(broker);
            QuoteTableView view = new QuoteTableView { Dock = DockStyle.Fill, StockQuote = server, Style = new Style() };
            broker.Register(view);
            JMarketReport quote = (JMarketReport)Field(view, "quote");
            using (Form form = new Form { ClientSize = new Size(700, 190) })
            {
                form.Controls.Add(view);
                form.Show();
                Pump();
                // A股 of both exchanges (with 中小、创业), sorted by 涨跌幅 descending, second page
                view.Category = Category.Parse("Instrument-CNAEquity-0");
                Pump();
                int rows = quote.GetSecurityIDs().Count;
                Assert.True(((JdgReport)Field(quote, "jdgReport")).SetPageIndex(2));
                Pump();

                // Expected: today's last minute price against the previous close, from the minute data
                List<StockCode> sorted = StockDA.GetStockList(s => s.Data.Get<StockInfo>().InstrumentType == InstrumentType.CNAEquity
                        || s.Data.Get<StockInfo>().InstrumentType == InstrumentType.SME || s.Data.Get<StockInfo>().InstrumentType == InstrumentType.GEM)
                    .Select(s => s.StockCode).OrderByDescending(code =>
                    {
                        server.RequestMinuteData(code.Exchange, code.StockId, 0);
                        MinuteDataItem last = StockDA.Get(code).Get<MinuteDataItem[]>().Last(m => m.LastPx > 0);
                        return (last.LastPx - StockDA.Get(code).Get<StockInfo>().PrevClosePx) / StockDA.Get(code).Get<StockInfo>().PrevClosePx;
                    }).ToList();
                Assert.Equal(7, sorted.Count);
                Assert.InRange(rows, 1, 6);
                Assert.Equal(-rows - 1, quote.SortOffset);
                Assert.Equal(sorted.Skip(rows).Take(rows), quote.GetSecurityIDs());
            }
        }

        [Fact]
        public void MinuteDataRequestStoresTheDayAndAnswers()
        {
            EventBroker broker = new EventBroker(null);
            QuoteServer server = Start(broker);
            MinuteReplies replies = new MinuteReplies();
            broker.Register(replies);
            StockCode code = new StockCode(ExchangeType.SH, "600000");

            server.RequestMinuteData(ExchangeType.SH, "600000", 20261211);
            server.RequestMinuteData(ExchangeType.SH, "600000", 0);

            Assert.Equal(new[] { code, code }, replies.Items.Select(i => i.StockCode));
            Assert.Equal(new[] { 20261211, 0 }, replies.Items.Select(i => i.Data));
            // 历史日: 全天 241 个分钟(前 10 个集合竞价位置为空), 开盘与收盘为数据文件中的值
            MinuteDataItem[] day = StockDA.Get(code).GetTempData<MinuteDataItem[]>("20261211");
            Assert.Equal(251, day.Length);
            Assert.Equal(new[] { 930, 1130, 1301, 1500 }, new[] { day[10].TimeStamp, day[130].TimeStamp, day[131].TimeStamp, day[250].TimeStamp });
            Assert.Equal(new[] { 10.22f, 10.24f }, new[] { day[10].LastPx, day[250].LastPx });
            Assert.Equal(10, day.Count(m => m.TimeStamp == 0));
            // 当日: 到市场时钟 13:30 为止
            MinuteDataItem[] today = StockDA.Get(code).Get<MinuteDataItem[]>();
            Assert.Equal(1330, today.Last(m => m.TimeStamp > 0).TimeStamp);
        }
    }
}
