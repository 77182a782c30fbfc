/*
 * Marks minutes that have news on an intraday minute chart, shows the news titles near the cursor,
 * and opens a news view on a double-click. RequestLatestMessages downloads three XML news lists
 * one after another into latestMessagesFirst, latestMessagesMiddle and latestMessagesLast, and
 * appends each into the combined latestMessages. SetItems turns those lists into one flag per
 * minute point. DrawElement draws a diamond for each flagged point and adds it to a shared hit
 * path. DrawActiveObject tests the cursor against that path, draws the matching titles and records
 * their IDs for the double-click handler. A five-minute timer and the static switch event start
 * new downloads.
 */
using System;
using BRITEZA.RENRILIN.Entity;
using System.Drawing;
using BRITEZA.RENRILIN.Controls;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Net;

namespace BRITEZA.RENRILIN.AddIns
{
    internal class DefineNewsMineDiagram : IDiagram
    {
        private RTMinView chart;
        private RTMinDiagram diagram;
        private StockData sd;
        private LatestMessages latestMessages;
        private LatestMessages latestMessagesFirst;
        private LatestMessages latestMessagesMiddle;
        private LatestMessages latestMessagesLast;
        /// <summary>
        /// One byte per minute point, parallel to md; a nonzero byte makes DrawElement draw a
        /// diamond there, and null draws none.
        /// </summary>
        private byte[] flagItems = null;
        /// <summary>
        /// Every diamond drawn since the last SetItems; it is cleared only in SetItems, and both
        /// hover and double-click hit-test against it.
        /// </summary>
        private GraphicsPath path = new GraphicsPath();
        private MinuteDataItem[] md = null;
        private XYStatus xyStatus = null;

        /// <summary>
        /// IDs of the titles listed by the most recent DrawActiveObject call, in row order; the
        /// double-click handler opens the first of them.
        /// </summary>
        private List<string> currentIDs = new List<string>();

        /// <summary>
        /// Token of the latest RequestLatestMessages; a download completing under another token
        /// belongs to an earlier stock or switch state and is dropped.
        /// </summary>
        private Guid requestGuid;

        // 提示框的字体，每次悬停重画共用一个，图关闭时释放
        private Font tipFont = new Font("宋体", 10);

        /// <summary>
        /// The chart argument is cast to RTMinView, and anything else leaves the field null.
        /// Disposing the chart stops the timer, leaves the static event and frees the tip font, so
        /// no instance outlives its chart through those references.
        /// </summary>
        public DefineNewsMineDiagram(JChart chart, RTMinDiagram diagram)
        {
            this.chart = chart as RTMinView;
            this.diagram = diagram;
            chart.MouseDoubleClick += delegate(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (md != null && flagItems != null)
                    {
                        // The position tested is the last cursor position in xyStatus, not
                        // e.Location, so a double-click opens news only if the previous hover drew
                        // a title list.
                        if (path.IsVisible(xyStatus.X, xyStatus.Y))
                        {
                            if (currentIDs.Count != 0)
                            {
                                PopUp(xyStatus.X, xyStatus.Y, currentIDs);
                            }
                        }
                    }
                }
            };
            //定义资讯 更新时间 5分钟
            Timer timer = new Timer();
            // Interval is in milliseconds: 300 * 1000 gives five minutes.
            timer.Interval = 300 * 1000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
            // SwitchClicked is a static event, so every instance subscribes to it and leaves it,
            // stopping its timer too, when its chart is disposed.
            DefineNewsMineManage.SwitchClicked += new EventHandler(DefineNewsMineManage_SwitchClicked);
            chart.Disposed += delegate
            {
                timer.Dispose();
                DefineNewsMineManage.SwitchClicked -= new EventHandler(DefineNewsMineManage_SwitchClicked);
                tipFont.Dispose();
            };
        }

        /// <summary>
        /// With the switch on, news is fetched again for the stock already shown; the markers are
        /// built from it only at the next SetItems.
        /// </summary>
        void DefineNewsMineManage_SwitchClicked(object sender, EventArgs e)
        {
            if (DefineNewsMineManage.Open)
            {
                RequestLatestMessages(sd);
            }
            else
            {
                // Only the combined list is cleared; the First, Middle and Last lists keep their
                // old content. Downloads still pending are dropped.
                latestMessages = null;
                requestGuid = Guid.Empty;
                chart.Draw();
            }
        }
        /// <summary>
        /// Fires on the UI thread, because Timer here is the Windows Forms timer;
        /// RequestLatestMessages returns at once while sd is still null.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            RequestLatestMessages(sd);
        }

        /// <summary>
        /// Acts only when the stock changes. md is cleared, so SetItems empties the hit path and
        /// builds no flags until Init supplies new minute data.
        /// </summary>
        public void Reset(StockData stockData)
        {
            if (!object.Equals(stockData, sd))
            {
                sd = stockData;
                md = null;
                SetItems();
                RequestLatestMessages(stockData);
            }
        }

        /// <summary>
        /// Downloads start only on the first call, while no stock is stored yet; later stock
        /// changes come through Reset. SetItems then rebuilds the flags from whatever lists are
        /// already present.
        /// </summary>
        public void Init(MinuteDataItem[] md, StockData sd, XYStatus xyStatus)
        {
            if (this.sd == null)
            {
                RequestLatestMessages(sd);
            }
            this.md = md;
            this.sd = sd;
            this.xyStatus = xyStatus;
            SetItems();
        }

        /// <summary>
        /// Called once per minute index i at x-coordinate x. The flags are used only if they were
        /// built for exactly xyStatus.Count points, so flags for another point count draw nothing.
        /// </summary>
        public void DrawElement(int i, float x, float w, Style style, Graphics g)
        {
            // A positive TradeDate.Date or a closed switch drops the flags, and no marker is drawn
            // until SetItems builds them again.
            if (diagram.TradeDate.Date > 0 || (!DefineNewsMineManage.Open))
            {
                flagItems = null;
            }
            else if (flagItems != null && xyStatus != null && flagItems.Length == xyStatus.Count && flagItems.Length > i && flagItems[i] > 0)
            {
                // A diamond 8 px wide and 8 px high, centred on (x, 20): for x = 100 the corners
                // are (100,16), (96,20), (100,24) and (104,20).
                PointF[] diamond = new PointF[] {
            new PointF(x, 16),
            new PointF(x - 4, 20),
            new PointF(x, 24),
            new PointF(x + 4, 20)};
                style.FillPolygon(diamond, Color.Yellow, g);
                path.AddPolygon(diamond);
            }
        }

        /// <summary>
        /// Draws the tooltip for the marker under the cursor as rows 250 px wide and 15 px high.
        /// Each row is passed to cacheRectangle and its message ID goes into currentIDs.
        /// </summary>
        public void DrawActiveObject(Action<Rectangle> cacheRectangle, Style style, Graphics g)
        {
            if (xyStatus != null)
            {
                // Replaced on every call, so moving off a marker leaves an empty list and the
                // double-click handler does nothing.
                currentIDs = new List<string>();
                int x = xyStatus.X;
                int y = xyStatus.Y;
                // The cheap bounds test runs before the exact IsVisible test on the polygons.
                if (path.GetBounds().Contains(x, y))
                {
                    if (path.IsVisible(x, y))
                    {
                        // GetIndex maps the cursor x to a minute index, and -1 means no point;
                        // that index then selects the TimeStamp compared with each message's
                        // PTime.
                        if (diagram == null || XYUtility.GetIndex(x, xyStatus.N, xyStatus.Offset, diagram.Bounds) == -1)
                            return;
                        int time = md[XYUtility.GetIndex(x, xyStatus.N, xyStatus.Offset, diagram.Bounds)].TimeStamp;

                        //盘中
                        int messageCount = 0;
                        // Intraday messages whose PTime equals the minute's TimeStamp exactly.
                        foreach (LatestMessage latestMessage in latestMessagesMiddle.Topics)
                        {
                            if (latestMessage.PTime == time)
                            {
                                messageCount++;
                                string title = latestMessage.TitleName;
                                SizeF size = g.MeasureString(title, tipFont);
                                // A title wider than 240 px in the tip font is cut to its first 14
                                // characters plus an ellipsis, so it fits the 250 px row.
                                if (size.Width > 240)
                                {
                                    title = "★ " + title.Substring(0, 14) + "…";
                                }
                                else
                                {
                                    title = "★ " + title;
                                }
                                Rectangle bounds;
                                // The box opens away from the nearer edge. On a 1000 px chart, x =
                                // 300 puts it at 310 and x = 600 puts it at 600 - 260 = 340.
                                if (x < chart.Width / 2)
                                    bounds = new Rectangle(x + 10, y + 20 + (messageCount - 1) * 15, 250, 15);
                                else
                                    bounds = new Rectangle(x - 10 - 250, y + 20 + (messageCount - 1) * 15, 250, 15);
                                currentIDs.Add(latestMessage.ID);
                                cacheRectangle(bounds);
                                style.FillRectangle(bounds, Color.White, g);
                                style.DrawString(title, Color.Black, bounds, StringAlignment.Near, tipFont, g);
                                // The eleventh match is drawn at row offset (11 - 1) * 15 = 150
                                // and its ID is kept. The dotted row is then painted over that
                                // same slot, and the loop stops.
                                if (messageCount > 10)
                                {
                                    Rectangle bound;
                                    if (x < chart.Width / 2)
                                        bound = new Rectangle(x + 10, y + 20 + 150, 250, 15);
                                    else
                                        bound = new Rectangle(x - 10 - 250, y + 20 + 150, 250, 15);
                                    cacheRectangle(bound);
                                    style.FillRectangle(bound, Color.White, g);
                                    style.DrawString("..........", Color.Black, bound, StringAlignment.Near, tipFont, g);
                                    break;
                                }
                            }
                        }

                        //午间
                        // The 11:30 point, labelled 13:00, also lists the news after 11:30 through
                        // 13:00, in the rows after those listed above for 11:30 itself.
                        if (time == 1130)
                        {
                            // Rows continue below those already drawn for 11:30, capped at 10, so
                            // a list that already overflowed goes straight to the overflow slot.
                            int messageCountNoon = Math.Min(messageCount, 10);
                            foreach (LatestMessage latestMessage in latestMessagesMiddle.Topics)
                            {
                                // PTime from 1131 through 1300 inclusive.
                                if (latestMessage.PTime > 1130 && latestMessage.PTime < 1301)
                                {
                                    messageCountNoon++;
                                    string title = latestMessage.TitleName;
                                    SizeF size = g.MeasureString(title, tipFont);
                                    if (size.Width > 240)
                                    {
                                        title = "★ " + title.Substring(0, 14) + "…";
                                    }
                                    else
                                    {
                                        title = "★ " + title;
                                    }
                                    Rectangle bounds;
                                    if (x < chart.Width / 2)
                                        bounds = new Rectangle(x + 10, y + 20 + (messageCountNoon - 1) * 15, 250, 15);
                                    else
                                        bounds = new Rectangle(x - 10 - 250, y + 20 + (messageCountNoon - 1) * 15, 250, 15);
                                    currentIDs.Add(latestMessage.ID);
                                    cacheRectangle(bounds);
                                    style.FillRectangle(bounds, Color.White, g);
                                    style.DrawString(title, Color.Black, bounds, StringAlignment.Near, tipFont, g);
                                    if (messageCountNoon > 10)
                                    {
                                        Rectangle bound;
                                        if (x < chart.Width / 2)
                                            bound = new Rectangle(x + 10, y + 20 + 150, 250, 15);
                                        else
                                            bound = new Rectangle(x - 10 - 250, y + 20 + 150, 250, 15);
                                        cacheRectangle(bound);
                                        style.FillRectangle(bound, Color.White, g);
                                        style.DrawString("..........", Color.Black, bound, StringAlignment.Near, tipFont, g);
                                        break;
                                    }
                                }
                            }
                        }

                        //闭盘后
                        if (time == 1500)
                        {
                            // Lists latestMessagesFirst, always to the left of the cursor, and at
                            // most ten rows starting at y + 20.
                            if (latestMessagesFirst.Topics.Count <= 10)
                            {
                                for (int i = 0; i < latestMessagesFirst.Topics.Count; i++)
                                {
                                    string title = latestMessagesFirst.Topics[i].TitleName;
                                    SizeF size = g.MeasureString(title, tipFont);
                                    if (size.Width > 240)
                                    {
                                        title = "★ " + title.Substring(0, 14) + "…";
                                    }
                                    else
                                    {
                                        title = "★ " + title;
                                    }
                                    Rectangle bounds = new Rectangle(x - 10 - 250, y + 20 + i * 15, 250, 15);
                                    currentIDs.Add(latestMessagesFirst.Topics[i].ID);
                                    cacheRectangle(bounds);
                                    style.FillRectangle(bounds, Color.White, g);
                                    style.DrawString(title, Color.Black, bounds, StringAlignment.Near, tipFont, g);
                                }
                            }
                            else
                            {
                                for (int j = 0; j < 10; j++)
                                {
                                    string title = latestMessagesFirst.Topics[j].TitleName;
                                    SizeF size = g.MeasureString(title, tipFont);
                                    if (size.Width > 240)
                                    {
                                        title = "★ " + title.Substring(0, 14) + "…";
                                    }
                                    else
                                    {
                                        title = "★ " + title;
                                    }
                                    Rectangle bounds = new Rectangle(x - 10 - 250, y + 20 + j * 15, 250, 15);
                                    currentIDs.Add(latestMessagesFirst.Topics[j].ID);
                                    cacheRectangle(bounds);
                                    style.FillRectangle(bounds, Color.White, g);
                                    style.DrawString(title, Color.Black, bounds, StringAlignment.Near, tipFont, g);
                                }
                                // Ten rows end at offset 9 * 15 = 135, so the dotted row at 150
                                // sits right below them.
                                Rectangle bound = new Rectangle(x - 10 - 250, y + 20 + 150, 250, 15);
                                cacheRectangle(bound);
                                style.FillRectangle(bound, Color.White, g);
                                style.DrawString("..........", Color.Black, bound, StringAlignment.Near, tipFont, g);
                            }
                        }

                        //开盘前
                        if (time == 930)
                        {
                            // Lists latestMessagesLast, always to the right of the cursor, with
                            // the same ten-row limit and dotted row.
                            if (latestMessagesLast.Topics.Count <= 10)
                            {
                                for (int i = 0; i < latestMessagesLast.Topics.Count; i++)
                                {
                                    string title = latestMessagesLast.Topics[i].TitleName;
                                    SizeF size = g.MeasureString(title, tipFont);
                                    if (size.Width > 240)
                                    {
                                        title = "★ " + title.Substring(0, 14) + "…";
                                    }
                                    else
                                    {
                                        title = "★ " + title;
                                    }
                                    Rectangle bounds = new Rectangle(x + 10, y + 20 + i * 15, 250, 15);
                                    currentIDs.Add(latestMessagesLast.Topics[i].ID);
                                    cacheRectangle(bounds);
                                    style.FillRectangle(bounds, Color.White, g);
                                    style.DrawString(title, Color.Black, bounds, StringAlignment.Near, tipFont, g);
                                }
                            }
                            else
                            {
                                for (int j = 0; j < 10; j++)
                                {
                                    string title = latestMessagesLast.Topics[j].TitleName;
                                    SizeF size = g.MeasureString(title, tipFont);
                                    if (size.Width > 240)
                                    {
                                        title = "★ " + title.Substring(0, 14) + "…";
                                    }
                                    else
                                    {
                                        title = "★ " + title;
                                    }
                                    Rectangle bounds = new Rectangle(x + 10, y + 20 + j * 15, 250, 15);
                                    currentIDs.Add(latestMessagesLast.Topics[j].ID);
                                    cacheRectangle(bounds);
                                    style.FillRectangle(bounds, Color.White, g);
                                    style.DrawString(title, Color.Black, bounds, StringAlignment.Near, tipFont, g);
                                }
                                Rectangle bound = new Rectangle(x + 10, y + 20 + 150, 250, 15);
                                cacheRectangle(bound);
                                style.FillRectangle(bound, Color.White, g);
                                style.DrawString("..........", Color.Black, bound, StringAlignment.Near, tipFont, g);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the view on the combined list, starting at the first ID recorded by the last
        /// tooltip, and owned by the chart's form. It needs a non-empty currentIDs and a stock
        /// already set.
        /// </summary>
        private void PopUp(int x, int y, List<string> IDs)
        {
            DefineNewsMineView newsView = new DefineNewsMineView(latestMessages, currentIDs[0],sd.Get<StockInfo>().StockId, sd, chart.Remoting);
            newsView.Show(chart.FindForm());
        }

        /// <summary>
        /// Starts the downloads and returns before any of them completes. Results arrive in the
        /// completion handlers, each of which starts the next download.
        /// </summary>
        public void RequestLatestMessages(StockData stockData)
        {
            string urlfirst;
            string url;
            string urllast;
            // No stock is shown yet (the switch clicked or the timer ticking first): nothing to
            // fetch.
            if (stockData == null)
            {
                return;
            }
            #region 数据源
            // No download while a TradeDate is set or the switch is off; latestMessages keeps its
            // current value then.
            if (diagram.TradeDate.Date > 0 || !DefineNewsMineManage.Open)
            {
                flagItems = null;
            }
            else
            {
                // A new combined list, filled in download order: first-list topics, then intraday
                // topics, then the last list.
                latestMessages = new LatestMessages();
                string feed = Client.ClientSettings.Get("NewsFeedBase") ?? "http://newsfeed.example";
                // Indexes share one fixed set of list files, and other stocks use files named with
                // their StockId. The first download reads the path containing "_last_" and the
                // third the one containing "_first_".
                if (stockData.Get<StockInfo>().IsIndex)
                {
                    url = feed + "/InfoMine/pages/topiclistInf_dpzw.xml";
                    urllast = feed + "/InfoMine/pages/topiclistInf_last_dpzw.xml";
                    urlfirst = feed + "/InfoMine/pages/topiclistInf_first_dpzw.xml";
                }
                else
                {
                    urlfirst = feed + "/InfoMine/pages/topiclistInf_first_" + stockData.Get<StockInfo>().StockId + ".xml";
                    url = feed + "/InfoMine/pages/topiclistInf_" + stockData.Get<StockInfo>().StockId + ".xml";
                    urllast = feed + "/InfoMine/pages/topiclistInf_last_" + stockData.Get<StockInfo>().StockId + ".xml";
                }
                #endregion
                WebClient clientFirst = new WebClient();
                clientFirst.Headers[HttpRequestHeader.UserAgent] = "jrjfunder";
                WebClient client = new WebClient();
                client.Headers[HttpRequestHeader.UserAgent] = "jrjfunder";
                WebClient clientlast = new WebClient();
                clientlast.Headers[HttpRequestHeader.UserAgent] = "jrjfunder";
                // Each request has its own token. A completion is used only while its token is
                // still requestGuid, so a chain started for an earlier stock adds nothing here.
                Guid guid = Guid.NewGuid();
                requestGuid = guid;
                this.latestMessagesFirst = new LatestMessages();//先请求闭市，重新建立latestMessagesFirst，将闭市消息全部存放其中
                // The other two lists start empty too, so a layout made before their downloads end
                // reads empty lists, not missing ones or those of the previous stock.
                this.latestMessagesMiddle = new LatestMessages();
                this.latestMessagesLast = new LatestMessages();
                try
                {
                    // The Completed handler is attached after the async call starts; a request
                    // that finished first would never raise it. A failed download (a network
                    // error, or no such list for the stock) has no Result: its list stays empty
                    // and the next one is still requested.
                    clientFirst.DownloadStringAsync(new Uri(urllast), guid);
                    // The intraday download starts only here, after the first one completes, and
                    // the third starts only after the intraday one. The three lists are therefore
                    // filled strictly in turn.
                    clientFirst.DownloadStringCompleted += delegate(object senderFirst, DownloadStringCompletedEventArgs eeFirst)
                    {
                        clientFirst.Dispose();
                        // On a stale token the chain ends here: no list is replaced and no later
                        // download is started.
                        if (eeFirst.UserState.Equals(requestGuid))
                        {
                            if (eeFirst.Error == null)
                            {
                                this.latestMessagesFirst = DefineNewsMineManage.LoadLatestMessagesFromXml(eeFirst.Result);
                                // Appended to the combined list that was created in this same
                                // call, since a newer call would have replaced both that list and
                                // the token.
                                this.latestMessages.Topics.AddRange(this.latestMessagesFirst.Topics);
                            }
                            this.latestMessagesMiddle = new LatestMessages();//再请求盘中，重新建立latestMessagesMiddle，将盘中消息全部存放其中
                            client.DownloadStringAsync(new Uri(url), guid);
                            client.DownloadStringCompleted += delegate(object sender, DownloadStringCompletedEventArgs ee)
                            {
                                client.Dispose();
                                if (ee.UserState.Equals(requestGuid))
                                {
                                    if (ee.Error == null)
                                    {
                                        this.latestMessagesMiddle = DefineNewsMineManage.LoadLatestMessagesFromXml(ee.Result);
                                        this.latestMessages.Topics.AddRange(this.latestMessagesMiddle.Topics);
                                    }
                                    this.latestMessagesLast = new LatestMessages();//再请求开盘，重新建立latestMessagesLast，将开盘消息全部存放其中
                                    clientlast.DownloadStringAsync(new Uri(urlfirst), guid);
                                    clientlast.DownloadStringCompleted += delegate(object sendlast, DownloadStringCompletedEventArgs eelast)
                                    {
                                        clientlast.Dispose();
                                        // The last step of the chain. A failed download leaves the
                                        // empty list created before the chain began.
                                        if (eelast.UserState.Equals(requestGuid) && eelast.Error == null)
                                        {
                                            this.latestMessagesLast = DefineNewsMineManage.LoadLatestMessagesFromXml(eelast.Result);
                                            this.latestMessages.Topics.AddRange(this.latestMessagesLast.Topics);
                                        }
                                    };
                                }
                            };
                        }
                    };
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Rebuilds the hit path and flags from md and the three lists, using whatever lists are
        /// present when it is called. With md null or empty, only the path is cleared.
        /// </summary>
        private void SetItems()
        {
            path.Reset();
            if (md != null && md.Length > 0)
            {
                flagItems = new byte[md.Length];
                // With no combined topics, the flags become null and DrawElement draws nothing.
                if (latestMessages != null && latestMessages.Topics.Count != 0)
                {
                    //标志位
                    foreach (LatestMessage msg in latestMessagesMiddle.Topics)
                    {
                        if (diagram.Days == 1)
                        {
                            for (int i = 0; i < md.Length; i++)
                            {
                                if (md[i].TimeStamp == msg.PTime)
                                {
                                    flagItems[i] = 1;
                                    break;
                                }
                            }
                            if (msg.PTime > 1130 && msg.PTime < 1300)
                            {
                                flagItems[130] = 1; 
                            }
                        }
                        else
                        {
                            // With Days other than 1, a match at point i flags i + 10: a match at
                            // md[3] sets flagItems[13]. Matches whose shifted index would pass the
                            // end are skipped.
                            for (int i = 0; i < md.Length; i++)
                            {
                                if (i + 10 < md.Length && md[i].TimeStamp == msg.PTime)
                                {
                                    flagItems[i + 10] = 1;
                                    break;
                                }
                            }
                            if (msg.PTime > 1130 && msg.PTime < 1300)
                            {
                                flagItems[130] = 1;
                            }
                        }
                    }

                    foreach (LatestMessage msg in latestMessagesLast.Topics)
                    {
                        if (diagram.Days == 1)
                        {
                            // && binds tighter than ||: the test is (before 930 on OrigDate) or
                            // any earlier date. Such messages flag fixed slot 10, or slot 0 when
                            // Days is not 1.
                            if (msg.PTime < 930 && msg.PDate == BRITEZA.RENRILIN.Client.Common.StockDA.Get(ExchangeType.SH).OrigDate || msg.PDate < BRITEZA.RENRILIN.Client.Common.StockDA.Get(ExchangeType.SH).OrigDate)
                            {
                                flagItems[10] = 1;
                            }
                        }
                        else
                        {
                            if (msg.PTime < 930 && msg.PDate == BRITEZA.RENRILIN.Client.Common.StockDA.Get(ExchangeType.SH).OrigDate || msg.PDate < BRITEZA.RENRILIN.Client.Common.StockDA.Get(ExchangeType.SH).OrigDate)
                            {
                                flagItems[0] = 1;
                            }
                        }
                    }

                    foreach (LatestMessage msg in latestMessagesFirst.Topics)
                    {
                        if (diagram.Days == 1)
                        {
                            // (After 1500 on OrigDate) or any later date flags fixed slot 250, or
                            // 240 when Days is not 1. md must have more points than that slot.
                            if (msg.PTime > 1500 && msg.PDate == BRITEZA.RENRILIN.Client.Common.StockDA.Get(ExchangeType.SH).OrigDate || msg.PDate > BRITEZA.RENRILIN.Client.Common.StockDA.Get(ExchangeType.SH).OrigDate)
                            {
                                flagItems[250] = 1;
                            }
                        }
                        else
                        {
                            if (msg.PTime > 1500 && msg.PDate == BRITEZA.RENRILIN.Client.Common.StockDA.Get(ExchangeType.SH).OrigDate || msg.PDate > BRITEZA.RENRILIN.Client.Common.StockDA.Get(ExchangeType.SH).OrigDate)
                            {
                                flagItems[240] = 1;
                            }
                        }
                    }

                }
                else
                {
                    flagItems = null;
                }
            }
        }

        private delegate void Draw();
    }
}
