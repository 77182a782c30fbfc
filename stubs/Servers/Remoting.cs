// Stand-in for the sign-in and remoting service (IRemoting): the signed-in user (setting "UserName")
// with the basic data level (never UserDataLevel.Depth, a paid entitlement), and the news service
// (信息地雷) answering from the news data file (setting "NewsDataFile", Data\news.xml):
//   <News><Item kind="公告|新闻|点评" code="600000" name="浦发银行" time="yyyy-MM-dd HH:mm" guid="...">标题</Item>...</News>
// Each Get* returns the items of that kind for the stock on the given date (yyyyMMdd; 0 = all), by
// time, as a table with the columns [0] 代码, [1] 名称, [2] 标题, [3] 时间 (DateTime), [4] Guid.
using System;
using System.Data;
using System.Globalization;
using System.Xml;
using BRITEZA.RENRILIN.Client;
using BRITEZA.RENRILIN.Remoting;

namespace Stubs.Servers
{
    public class RemotingService : IRemoting, IRENRILINFactory, INewsMine
    {
        private readonly string newsFile;
        private readonly UserIdentity identity;

        public RemotingService() : this(QuoteData.DataPath("NewsDataFile", @"Data\news.xml"))
        {
        }

        public RemotingService(string newsFile)
        {
            this.newsFile = newsFile;
            identity = new UserIdentity { UserID = ClientSettings.Get("UserName") ?? "guest", Right = new UserRight { DataLevel = UserDataLevel.Basic } };
        }

        public UserIdentity Identity { get { return identity; } }

        public IRENRILINFactory RENRILINFactory { get { return this; } }

        public INewsMine GetNewsMine()
        {
            return this;
        }

        public DataTable GetGongGao(string stockId, int date, bool minute)
        {
            return GetItems("公告", stockId, date);
        }

        public DataTable GetNews(string stockId, int date, bool minute)
        {
            return GetItems("新闻", stockId, date);
        }

        public DataTable GetDianPing(string stockId, int date, bool minute)
        {
            return GetItems("点评", stockId, date);
        }

        private DataTable GetItems(string kind, string stockId, int date)
        {
            DataTable table = new DataTable(kind);
            table.Columns.Add("StockID");
            table.Columns.Add("StockName");
            table.Columns.Add("Title");
            table.Columns.Add("PDateTime", typeof(DateTime));
            table.Columns.Add("Guid");
            XmlDocument doc = new XmlDocument();
            doc.Load(newsFile);
            foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("Item"))
            {
                DateTime time = DateTime.ParseExact(e.GetAttribute("time"), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                if (e.GetAttribute("kind") == kind && e.GetAttribute("code") == stockId && (date == 0 || int.Parse(time.ToString("yyyyMMdd")) == date))
                    table.Rows.Add(stockId, e.GetAttribute("name"), e.InnerText, time, e.GetAttribute("guid"));
            }
            table.DefaultView.Sort = "PDateTime";
            return table.DefaultView.ToTable();
        }
    }
}
