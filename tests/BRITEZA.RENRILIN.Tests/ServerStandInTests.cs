using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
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

        // 上证A股四只(与其它测试的深证、期货证券不相干; StockDA 是全局的)
        private const string Data = @"<QuoteData date='20261214' time='133000'>
  <TradeDates>20261209 20261210 20261211 20261214</TradeDates>
  <Stock code='SH600000' name='浦发银行' type='CNAEquity' decimals='2' prev='10.24'>
    <Day date='20261211' open='10.22' high='10.29' low='10.15' close='10.24' volume='44512000'/>
    <Day date='20261214' open='10.26' high='10.28' low='10.19' close='10.22' volume='35108100'/>
  </Stock>
  <Stock code='SH601398' name='工商银行' type='CNAEquity' decimals='2' prev='6.92'>
    <Day date='20261214' open='6.93' high='6.97' low='6.91' close='6.93' volume='203858500'/>
  </Stock>
  <Stock code='SH600519' name='贵州茅台' type='CNAEquity' decimals='2' prev='1504.09'>
    <Day date='20261214' open='1500.61' high='1544.56' low='1495.81' close='1533.62' volume='3394300'/>
  </Stock>
  <Stock code='SH600036' name='招商银行' type='CNAEquity' decimals='2' prev='41.30'>
    <Day date='20261214' open='41.20' high='41.95' low='40.88' close='41.02' volume='52340000'/>
  </Stock>
</QuoteData>";

        private static QuoteServer Start(EventBroker broker)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, Data);
            QuoteServer server = new QuoteServer(file) { Broker = broker };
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
            using (Form form = new Form { ClientSize = new Size(700, 125) })
            {
                form.Controls.Add(view);
                form.Show();
                Pump();
                // 上证A股, 按涨跌幅降序, 第二页
                view.Category = Category.Parse("Instrument-CNAEquity-1");
                Pump();
                int rows = quote.GetSecurityIDs().Count;
                Assert.True(((JdgReport)Field(quote, "jdgReport")).SetPageIndex(2));
                Pump();

                // 预期: 当日最后一分钟的价格对昨收的涨跌幅, 取自分时数据
                List<StockCode> sorted = new[] { "600000", "601398", "600519", "600036" }.Select(id => new StockCode(ExchangeType.SH, id)).OrderByDescending(code =>
                {
                    server.RequestMinuteData(code.Exchange, code.StockId, 0);
                    MinuteDataItem last = StockDA.Get(code).Get<MinuteDataItem[]>().Last(m => m.LastPx > 0);
                    return (last.LastPx - StockDA.Get(code).Get<StockInfo>().PrevClosePx) / StockDA.Get(code).Get<StockInfo>().PrevClosePx;
                }).ToList();
                Assert.InRange(rows, 2, 3);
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
            // 历史日: 全天 241 个分钟(前 10 个集合竞价位置为空), 开盘与收盘为数据中的值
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
