/*
 * Shows scrolling headlines by turning an RSS feed into HTML with an XSLT and loading the result
 * into an embedded browser, drawn inside a three-part frame image. OnLoad runs Init, which creates
 * the browser, shows a blank page, requests the first feed load and then starts the five-minute
 * refresh timer. Navigate runs the transform in the completion callback of an empty delegate
 * started with BeginInvoke, so the work happens off the UI thread. SetDocument hands each result,
 * or an error message, to the browser's thread. Links that would open a new window are cancelled
 * and shown in a web view form loaded by reflection.
 */
namespace BRITEZA.RENRILIN.AddIns {
    using BRITEZA.RENRILIN.AddIn;
    using BRITEZA.RENRILIN.AddIns.Properties;
    using BRITEZA.RENRILIN.IoC;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Xsl;

    using BRITEZA.RENRILIN.Controls;

    [AddInPart("跑马灯", "资讯", "DORREVEL", "1.0", "跑马灯")]
    public partial class MarqueeWebView : UserControl {
        private IAddInContainer addInContainer;
        /// <summary>
        /// Null until Init runs; SetDocument and OnPaint both dereference it, so they rely on
        /// OnLoad having run Init first.
        /// </summary>
        private ExtendedWebBrowser webBrowser;
        /// <summary>
        /// Reloads the feed every 5 minutes from Init on; released in Dispose.
        /// </summary>
        private System.Timers.Timer refreshTimer;
        
        /// <summary>
        /// Shared by every paint; OnLoad sets its wrap mode, and OnPaint uses it when stretching
        /// the middle slice.
        /// </summary>
        private ImageAttributes attributes = new ImageAttributes();
        public MarqueeWebView() {
            InitializeComponent();
            // Refreshes the feed every 300000 ms (5 minutes) once Init has created the browser and
            // started the timer. Elapsed fires on a thread-pool thread; SetDocument marshals the
            // result to the browser's thread.
            refreshTimer = new System.Timers.Timer() { Interval = 300000 };
            refreshTimer.Elapsed += (sender, e) =>
            {
                this.LoadData();
            };
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // This is the parameterless nested Action delegate. Invoke runs Init on the control's
            // thread and returns only after Init has finished.
            this.Invoke(new Action(Init));

            attributes.SetWrapMode(WrapMode.TileFlipY);
        }

        public IAddInContainer AddInContainer {
            get {
                return addInContainer;
            }
            set {
                addInContainer = value;
            }
        }

        /// <summary>
        /// The browser is added and given a document before LoadData, so that SetDocument always
        /// has a target. The timer starts only after the first load has been requested.
        /// </summary>
        private void Init() {
            webBrowser = new ExtendedWebBrowser();
            webBrowser.AllowNavigation = true;
            webBrowser.AllowWebBrowserDrop = false;
            webBrowser.IsWebBrowserContextMenuEnabled = false;
            webBrowser.Location = new System.Drawing.Point(1, 1);
            webBrowser.Name = "webBrowser";
            webBrowser.ScrollBarsEnabled = false;
            webBrowser.Size = new System.Drawing.Size(300, 20);
            webBrowser.TabIndex = 0;
            webBrowser.WebBrowserShortcutsEnabled = false;
            webBrowser.ScriptErrorsSuppressed = false;     
            webBrowser.BeforeNewWindow += new EventHandler<WebBrowserExtendedNavigatingEventArgs>(webBrowser_BeforeNewWindow);
            this.Controls.Add(webBrowser);
            this.SetDocument(Resources.Blank);

            LoadData();
            refreshTimer.Start();
        }

        private void LoadData() {
            // The base URL comes from the RssBase setting, or the fallback host if that setting is
            // null, followed by a fixed feed path.
            this.Navigate((Client.ClientSettings.Get("RssBase") ?? "http://203.0.113.10") + "/pub/rss/pubtimerss.jsp?classid=96", Resources.MarqueeXslt);
        }

        /// <summary>
        /// The style sheet is compiled again on each call. Transform(string, …) fetches and parses
        /// the feed from rssUrl itself.
        /// </summary>
        private void Navigate(string rssUrl, string xslt) {
            Action navi = () => {
            };
            navi.BeginInvoke(result =>
            {
                try {
                    var transform = new XslCompiledTransform();
                    using (XmlReader reader = XmlReader.Create(new StringReader(xslt))) {
                        // Load the style sheet.
                        transform.Load(reader);

                        // Execute the transform and show the results in the browser.
                        using (TextWriter writer = new StringWriter()) {
                            transform.Transform(rssUrl, null, writer);
                            SetDocument(writer.ToString());
                        }
                    }
                } catch (Exception ex) {
                    // Any failure in loading, compiling or transforming replaces the shown
                    // headlines with the exception's message.
                    SetDocument(ex.Message);
                } finally {
                    navi.EndInvoke(result);
                }
            }, null);
        }

        /// <summary>
        /// This nested parameterless delegate hides System.Action for new Action(Init).
        /// Action&lt;string&gt; in SetDocument still resolves to System.Action&lt;T&gt;, because
        /// the generic arity differs.
        /// </summary>
        delegate void Action();

        private void SetDocument(string doc) {
            if (webBrowser.InvokeRequired) {
                // Invoke blocks the calling thread-pool thread until the UI thread has set
                // DocumentText.
                webBrowser.Invoke(new Action<string>(SetDocument), doc);
            } else {
                webBrowser.DocumentText = doc;
            }
        }

        //Extended browser Navigate BeforeNewWindow
        void webBrowser_BeforeNewWindow(object sender, WebBrowserExtendedNavigatingEventArgs e) {
            // Stops the browser from opening its own window, so the URL goes to ShowWebPage
            // instead.
            e.Cancel = true;
            this.ShowWebPage(new Size(800, 600), e.Url, "", true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The browser is resized to the control's width on every paint.
            webBrowser.Width = Width;

            Image left = Resources.指数框_左侧;
            Image right = Resources.指数框_右侧;
            Image middle = Resources.指数框_平铺1;

            // Marks the band between the left and right caps, with the left cap's height. For a
            // 568 px control with 10 px caps, the band starts at x = 10 and is 548 px wide.
            Rectangle rect = new Rectangle(left.Width, 0, Bounds.Width - left.Width - right.Width, left.Height);

            e.Graphics.DrawImage(left, rect.Left - left.Width, rect.Y);
            e.Graphics.DrawImage(right, rect.Right, rect.Y);
            // Stretches a 1×22 px source column, starting at x = 1, across the whole band.
            e.Graphics.DrawImage(middle, rect, 1, 0, 1, 22, GraphicsUnit.Pixel, attributes);
            // Each resource getter returns a new Bitmap.
            left.Dispose(); right.Dispose(); middle.Dispose();
        }

        //about webPage to open
        private void ShowWebPage(Size size, string url, string title, bool scrollbarEnabled) {
            // WebChannel.dll is located under the AddIns folder beside the executable, and it is
            // loaded again on each call.
            string filename = Path.Combine(Application.StartupPath, "AddIns\\WebChannel.dll");
            Assembly _assembly = Assembly.LoadFile(filename);
            Type wbvType = _assembly.GetType("BRITEZA.RENRILIN.AddIns.WebBrowserView");
            // The form we want to instantiate
            object wbvInstance = null;

            MethodInfo showMethod = wbvType.GetMethod("Show", new Type[] { typeof(Control) });

            bool isFormOpen = false;
            // If several open forms match, the last one in Application.OpenForms is used.
            foreach (Form f in Application.OpenForms) {
                if (f.Text == title && wbvType.IsInstanceOfType(f)) {
                    isFormOpen = true;
                    wbvInstance = f;
                }
            }
            // A new view is created only when no open web view's Text equals title; otherwise that
            // view is activated.
            if (wbvInstance == null && !isFormOpen) {
                wbvInstance = Activator.CreateInstance(wbvType, new object[] { url, size, title }); // ... the args
                //获取行情应用的滚动条显示属性
                PropertyInfo propWebBrowser = wbvType.GetProperty("WebBrowser");
                PropertyInfo propScrollBarEnable = typeof(WebBrowser).GetProperty("ScrollBarsEnabled");
                // Sets ScrollBarsEnabled on the object returned by the view's WebBrowser property.
                propScrollBarEnable.SetValue(propWebBrowser.GetValue(wbvInstance, null), scrollbarEnabled, null); //show the scrollbar or not base on props

                // Passes this control's top-level control as the argument to the Show(Control)
                // overload.
                showMethod.Invoke(wbvInstance, new object[] { this.TopLevelControl });   // Show form non-modal	
            } else {
                object[] param = new object[] { };
                MethodInfo activateMethod = wbvType.GetMethod("Activate");
                activateMethod.Invoke(wbvInstance, param);
            }
        }
    }
}
