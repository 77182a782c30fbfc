/*
 * Tests the marquee add-ins against an RSS feed that the test class serves itself over HTTP on the
 * loopback interface. The constructor picks a free port and starts an HttpListener. A background
 * thread answers each request with the current feed text, or with a 404 while feedFails is set.
 * The RssBase client setting is pointed at this server. Tests pump Windows messages until the
 * served counter shows a fetch finished, and they reach protected or private members by
 * reflection. Dispose closes the listener, which ends the serving thread, and disposes every open
 * form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using BRITEZA.RENRILIN.AddIns;
using BRITEZA.RENRILIN.Client;
using BRITEZA.RENRILIN.Controls;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.MVC.EventBroker;
using Xunit;

namespace BRITEZA.RENRILIN.Tests
{
    /// <summary>跑马灯（004）：RSS 由测试自己在 127.0.0.1 的空闲端口上提供，设置 RssBase 指向它。</summary>
    public class MarqueeTests : IDisposable
    {
        /// <summary>
        /// Default feed served to every test until a test swaps it: two items, each with a title, a
        /// link and a pubDate. The XSLT test checks that its items come out in this order.
        /// </summary>
        const string Feed = "<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>资讯</title>" +
            "<item><title>第一条</title><link>http://127.0.0.1/a</link><pubDate>Thu, 17 Dec 2026 10:30:00 GMT</pubDate></item>" +
            "<item><title>第二条</title><link>http://127.0.0.1/b</link><pubDate>Wed, 16 Dec 2026 09:30:00 GMT</pubDate></item>" +
            "</channel></rss>";
        /// <summary>
        /// Full type name that OpenView matches on to find the browser windows the views open.
        /// </summary>
        const string WebBrowserView = "BRITEZA.RENRILIN.AddIns.WebBrowserView";

        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Set by the test thread and read by the serving thread on each request; volatile makes
        /// each request see the latest value.
        /// </summary>
        volatile bool feedFails;
        /// <summary>
        /// Replaced by the first test so that the next fetch returns a different feed.
        /// </summary>
        volatile string feed = Feed;
        /// <summary>
        /// Number of completed responses. Tests wait for it to reach 1 after the initial load, then
        /// 2 and 3 after each forced reload.
        /// </summary>
        int served;

        public MarqueeTests()
        {
            // Binding to port 0 lets the OS pick a free port. The probe is stopped again so that
            // HttpListener can bind the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Runs as a background thread so it cannot keep the process alive. It ends when
            // listener.Close makes GetContext throw.
            new Thread(Serve) { IsBackground = true }.Start();
            // Set before any view is created, so the first fetch of each view reaches this server.
            ClientSettings.Set("RssBase", "http://127.0.0.1:" + port);
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                // GetContext blocks until a request arrives. It throws once Dispose closes the
                // listener, which returns from the loop.
                try { c = listener.GetContext(); } catch { return; }
                // The feed is read once per request, so a swap takes effect on the next fetch
                // only.
                byte[] body = Encoding.UTF8.GetBytes(feed);
                // While feedFails is set, the response is a 404 with an empty body; otherwise it
                // is a 200 with the UTF-8 feed.
                c.Response.StatusCode = feedFails ? 404 : 200;
                if (!feedFails)
                    c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
                // Counted only after Close, so a test that sees the new count knows the response
                // was fully sent.
                Interlocked.Increment(ref served);
            }
        }

        public void Dispose()
        {
            listener.Close();
            // ToArray copies the collection first, because disposing a form removes it from
            // Application.OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                f.Dispose();
        }

        /// <summary>处理消息直到 done 成立（至多 10 秒），再处理 extraMs 毫秒。</summary>
        static void Pump(Func<bool> done, int extraMs = 0)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
            // Fails the test if done is still false after 10 seconds. The extra period keeps
            // pumping so the UI can finish handling whatever done signalled.
            Assert.True(done());
            end = DateTime.Now.AddMilliseconds(extraMs);
            while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
        }

        /// <summary>每次绘制移动 1000 像素：两次绘制换一条标题；返回依次换上的 count 条。</summary>
        static string[] NextHeadlines(MarqueeView view, int count)
        {
            var seen = new System.Collections.Generic.List<string>();
            // The loop is capped at 4 × count draws. If rotation stops, the result is shorter than
            // count, e.g. 3 requested means at most 12 draws.
            view.TextScrollDistance = 1000;
            using (Bitmap b = new Bitmap(view.Width, view.Height))
            using (Graphics g = Graphics.FromImage(b))
            {
                for (int i = 0; i < 4 * count && seen.Count < count; i++)
                {
                    string before = view.ScrollText;
                    view.DrawScrollingText(g);
                    // Only changes of ScrollText are recorded, so the array lists headlines in the
                    // order they appear, including repeats after wrapping around.
                    if (view.ScrollText != before)
                        seen.Add(view.ScrollText);
                }
            }
            // Restores the zero distance the tests create the view with.
            view.TextScrollDistance = 0;
            return seen.ToArray();
        }

        static Form OpenView(string url)
        {
            // Matches an open form by full type name and by a caption equal to the URL; returns
            // null when no such form is open.
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName == WebBrowserView && f.Text == url);
        }

        /// <summary>
        /// Covers rotation in feed order with wrap-around, the hover pause, opening the link on
        /// click, and rotation after a failed reload and after items with missing fields.
        /// </summary>
        [Fact]
        public void MarqueeViewScrollsHeadlinesInFeedOrderPausesUnderTheMouseOpensTheLinkAndKeepsThemWhenTheFeedFails()
        {
            Form form = new Form { Text = "跑马灯", StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
            MarqueeView view = new MarqueeView { TextScrollDistance = 0 };
            form.Controls.Add(view);
            form.Show();
            // Waits for the initial fetch, then a further 500 ms so the view can take in the
            // headlines.
            Pump(() => served == 1, 500);
            // Moves the pointer away from the text so hovering does not pause the rotation.
            Cursor.Position = new Point(600, 400);
            // Three changes over two items, so the third wraps back to the first item.
            Assert.Equal(new[] { "第一条", "第二条", "第一条" }, NextHeadlines(view, 3));

            // 鼠标停在文字上：停止滚动，显示手形；点击在网页窗口中打开该条的链接
            Cursor.Position = view.PointToScreen(new Point(200, 10));
            // One pixel per draw, so the text creeps under the pointer, which rests at (200, 10)
            // in view coordinates.
            view.TextScrollDistance = 1;
            using (Bitmap b = new Bitmap(view.Width, view.Height))
            using (Graphics g = Graphics.FromImage(b))
            {
                // Draws until the hand cursor shows that text is under the pointer, at most 2000
                // times. The following 1000 draws must leave both the cursor and the headline
                // unchanged.
                for (int i = 0; i < 2000 && view.Cursor != Cursors.Hand; i++)
                    view.DrawScrollingText(g);
                string headline = view.ScrollText;
                for (int i = 0; i < 1000; i++)
                    view.DrawScrollingText(g);
                Assert.Equal(Cursors.Hand, view.Cursor);
                Assert.Equal(headline, view.ScrollText);
            }
            // OnMouseClick is protected on Control, so it is invoked by reflection at the same
            // view point where the pointer rests.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 200, 10, 0) });
            // Which link opens depends on which headline was under the pointer when scrolling
            // stopped.
            string url = view.ScrollText == "第一条" ? "http://127.0.0.1/a" : "http://127.0.0.1/b";
            Assert.NotNull(OpenView(url));

            // 另有标题为空的窗口开着：再次点击仍打开网页，不去激活那个窗口
            OpenView(url).Dispose();
            // An untitled form is shown, and the click must still create a browser window rather
            // than activate that form.
            new Form().Show();
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 200, 10, 0) });
            Assert.NotNull(OpenView(url));

            // 刷新失败：仍轮换原来的标题
            Cursor.Position = new Point(600, 400);
            // LoadData is private; calling it forces a refetch, which the server answers with a
            // 404. served reaches 2 once that response is sent.
            feedFails = true;
            typeof(MarqueeView).GetMethod("LoadData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
            Pump(() => served == 2, 500);
            string[] after = NextHeadlines(view, 2);
            Assert.Equal(2, after.Length);
            // Both changes must come from the old titles, showing that the failed fetch did not
            // clear them.
            Assert.Subset(new System.Collections.Generic.HashSet<string> { "第一条", "第二条" }, new System.Collections.Generic.HashSet<string>(after));

            // 条目缺 pubDate、日期无法解析、缺 title：照样轮换（缺的标题为空）
            feedFails = false;
            feed = "<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>资讯</title>" +
                "<item><title>第三条</title><link>http://127.0.0.1/c</link></item>" +
                "<item><title>第四条</title><link>http://127.0.0.1/d</link><pubDate>Fri, 18 Dec 2026 10:30:00 CST</pubDate></item>" +
                "<item><link>http://127.0.0.1/e</link><pubDate>Fri, 18 Dec 2026 09:30:00 GMT</pubDate></item>" +
                "</channel></rss>";
            typeof(MarqueeView).GetMethod("LoadData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
            Pump(() => served == 3, 500);
            // Feed order is kept, the untitled item yields an empty headline, and the fourth
            // change wraps back to the first item.
            Assert.Equal(new[] { "第三条", "第四条", "", "第三条" }, NextHeadlines(view, 4));
        }

        /// <summary>
        /// Waits for the fetch and checks that the first child control fills the view's width. A
        /// new-window request must then be cancelled and shown in a browser form titled with the
        /// link.
        /// </summary>
        [Fact]
        public void MarqueeWebViewLoadsTheFeedAndSendsNewWindowLinksToWebBrowserView()
        {
            Form form = new Form { Text = "跑马灯" };
            MarqueeWebView view = new MarqueeWebView();
            form.Controls.Add(view);
            form.Show();
            Pump(() => served == 1, 300);
            Assert.Equal(view.Width, view.Controls[0].Width);

            var e = new WebBrowserExtendedNavigatingEventArgs("http://127.0.0.1/b", null);
            // The handler is private, so it is invoked by reflection with the child control as the
            // sender.
            typeof(MarqueeWebView).GetMethod("webBrowser_BeforeNewWindow", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { view.Controls[0], e });
            // Cancel must be set, and a WebBrowserView titled with the URL must be open.
            Assert.True(e.Cancel);
            Assert.NotNull(OpenView("http://127.0.0.1/b"));

            // 另有标题为空的窗口开着：新窗口链接仍打开网页
            OpenView("http://127.0.0.1/b").Dispose();
            new Form().Show();
            typeof(MarqueeWebView).GetMethod("webBrowser_BeforeNewWindow", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { view.Controls[0], new WebBrowserExtendedNavigatingEventArgs("http://127.0.0.1/b", null) });
            Assert.NotNull(OpenView("http://127.0.0.1/b"));
        }

        /// <summary>
        /// Builds a Shell with its own container and an event broker bound to a
        /// WindowsFormsSynchronizationContext, then inspects the first ToolStrip that is not a
        /// MenuStrip.
        /// </summary>
        [Fact]
        public void MarqueeToolStripItemSitsOnTheShellToolStripAndFillsTheRest()
        {
            DependencyContainer container = new DependencyContainer();
            Shell shell = new Shell(container, new EventBroker(new WindowsFormsSynchronizationContext()), typeof(MarqueeView).Assembly);
            shell.Show();
            ToolStrip strip = shell.Controls.OfType<ToolStrip>().First(s => !(s is MenuStrip));
            // Single() fails unless exactly one marquee item sits on that strip.
            MarqueeToolStripItem item = strip.Items.OfType<MarqueeToolStripItem>().Single();
            Pump(() => served >= 1, 500);
            // The AddInContainer of the hosted MarqueeWebView must be the shell itself.
            Assert.Same(shell, ((MarqueeWebView)item.Control).AddInContainer);
            int others = strip.Items.Cast<ToolStripItem>().Where(i => i != item).Sum(i => i.Width);
            // The item takes the strip width left over after all other items, minus 13 pixels: a
            // 900-pixel strip with 300 pixels of other items gives 587.
            Assert.Equal(strip.Width - others - 13, item.Control.Width);
        }

        [Fact]
        public void MarqueeXsltTurnsATwoItemFeedIntoMarqueesInFeedOrderWithNewWindowLinks()
        {
            // Reads the MarqueeXslt string from the add-in assembly's resources and applies it to
            // the default feed.
            string xslt = new ResourceManager("BRITEZA.RENRILIN.AddIns.Properties.Resources", typeof(MarqueeView).Assembly).GetString("MarqueeXslt");
            var transform = new XslCompiledTransform();
            transform.Load(XmlReader.Create(new StringReader(xslt)));
            var html = new StringWriter();
            transform.Transform(XmlReader.Create(new StringReader(Feed)), null, html);
            string page = html.ToString();
            Assert.Contains("<marquee", page);
            Assert.Contains("<a href=\"http://127.0.0.1/a\" target=\"_blank\">第一条</a>", page);
            Assert.Contains("<a href=\"http://127.0.0.1/b\" target=\"_blank\">第二条</a>", page);
            Assert.True(page.IndexOf("第一条") < page.IndexOf("第二条"), "feed order (the dates are not in text order)");
            // The channel title must not appear in the output; only item titles do.
            Assert.DoesNotContain("资讯", page);
        }
    }
}
