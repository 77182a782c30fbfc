namespace BRITEZA.RENRILIN.AddIns {
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Security.Permissions;
    using System.Timers;
    using System.Windows.Forms;
    using System.Xml;

    using BRITEZA.RENRILIN.AddIn;
    using BRITEZA.RENRILIN.AddIns.Properties;
    using System.Drawing.Drawing2D;
    using BRITEZA.RENRILIN.IoC;

    [AddInPart("跑马灯", "资讯", "DORREVEL", "1.0", "跑马灯")]
    public partial class MarqueeView : UserControl {
        #region Class Members
        /// <summary>
        /// The ticker draws one feed headline at a time. Each Elapsed repaints the text area, and
        /// each paint moves the text by scrollPixelDistance pixels while scrollOn is true. When the
        /// headline leaves the strip, the next feed item replaces it.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Reloads the feed every 5 minutes; released with the scroll timer in Dispose.
        /// </summary>
        private System.Timers.Timer refreshTimer;
        private IAddInContainer addInContainer;
        /// <summary>
        /// Holds the text bounds from the last paint. Tick repaints only this area, inflated.
        /// </summary>
        private RectangleF lastKnownRect;
        private String text = "Text";
        /// <summary>
        /// X of the text's left edge; it is negative while the text is partly past the left side.
        /// </summary>
        private float staticTextPos = 0f;
        private float yPos = 0f;
        private ScrollDirection scrollDirection = ScrollDirection.RightToLeft;
        /// <summary>
        /// Read only in Bouncing mode, where it holds the current leg.
        /// </summary>
        private ScrollDirection currentDirection = ScrollDirection.LeftToRight;
        private VerticleTextPosition verticleTextPosition = VerticleTextPosition.Center;
        private int scrollPixelDistance = 1;
        private bool showBorder = false;
        private bool stopScrollOnMouseOver = false;
        private bool scrollOn = true;
        private Brush foregroundBrush = null;
        private Brush backgroundBrush = null;
        private Color borderColor = Color.Black;
        /// <summary>
        /// Null until the first successful download, then replaced from a thread-pool thread.
        /// </summary>
        private XmlNodeList rssItems;
        private string link = "";
        private int textIndex;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Occurs when the text is clicked.
        /// </summary>
        public event TextClickEventHandler TextClicked;

        /// <summary>
        /// EventHandler for the TextClicked event
        /// </summary>
        public delegate void TextClickEventHandler(object sender, System.EventArgs args);

        #endregion

        delegate void Action();

        public MarqueeView() {
            InitializeComponent();
            // Every tick repaints, so double buffering and user painting keep the strip from
            // flickering.
            this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);

            timer = new System.Timers.Timer();

            // default the timer to 25 ms per tick
            timer.Interval = 25;
            // This 25 ms interval is overridden by TextScrollSpeed = 30 below.
            timer.Enabled = true;

            // Initialize the text scroller
            timer.Elapsed += new ElapsedEventHandler(Tick);
            this.VerticleTextPosition = VerticleTextPosition.Center;
            // This text shows until it first scrolls off; only then is the first feed headline
            // picked.
            this.ScrollText = "欢迎使用本软件!";
            this.scrollDirection = ScrollDirection.RightToLeft;
            this.TextScrollSpeed = 30;
            this.StopScrollOnMouseOver = true;

            lblMsg.MouseHover += (sender, e) =>
            {
                timer.Stop();
            };

            lblMsg.MouseLeave += (sender, e) =>
            {
                timer.Start();
            };

            // Refreshes the feed every 300000 ms (5 minutes), after one immediate load.
            refreshTimer = new System.Timers.Timer() { Interval = 300000, Enabled = true };
            refreshTimer.Elapsed += (sender, e) => LoadData();
            LoadData();
        }

        public IAddInContainer AddInContainer {
            get {
                return addInContainer;
            }
            set {
                addInContainer = value;
            }
        }

        private void LoadData() {
            var rssUrl = (Client.ClientSettings.Get("RssBase") ?? "http://203.0.113.10") + "/pub/rss/pubtimerss.jsp?classid=96";
            // The feed is written to Temp\Marquee.xml under the startup folder, overwriting the
            // previous copy on each refresh.
            string tempFolder = Path.Combine(Application.StartupPath, "Temp");
            if (!Directory.Exists(tempFolder)) {
                Directory.CreateDirectory(tempFolder);
            }
            string fileName = Path.Combine(tempFolder, "Marquee.xml");

            Action act = () => {
            };
            // The download runs on a thread-pool thread so the UI thread keeps scrolling.
            act.BeginInvoke(result =>
            {
                // Any download or parse failure is swallowed, and the previous items and headline
                // stay in place.
                using (WebClient client = new WebClient()) {
                    try {
                        client.DownloadFile(new Uri(rssUrl), fileName);
                        var xdoc = new XmlDocument();
                        // With no resolver, external DTDs and entities are not fetched while
                        // loading the saved file.
                        xdoc.XmlResolver = null;
                        xdoc.Load(fileName);
                        rssItems = xdoc.SelectNodes("rss/channel/item");
                        // ResetScrollText increments before reading, so -1 makes item 0 the
                        // first headline shown after a reload.
                        textIndex = -1;
                    } catch {
                    } finally {
                        act.EndInvoke(result);
                    }
                }
            }, null);
        }

        private void Tick(object sender, EventArgs e) {
            if (this.InvokeRequired) {
                // Elapsed fires on a thread-pool thread, but painting must run on the UI thread,
                // so Tick re-enters itself there.
                Invoke(new EventHandler(Tick), sender, e);
            } else {
                // Inflating by 10 and 5 widens the area by 20 px and heightens it by 10 px. That
                // way the pixels the text leaves behind after a move are repainted too.
                lastKnownRect.Inflate(10, 5);
                Region region = new Region(lastKnownRect);
                Invalidate(region);
                // Paints at once rather than waiting for the next WM_PAINT.
                Update();
                region.Dispose();
            }
        }
        protected override void OnPaint(PaintEventArgs pe) {
            // Drawing before base.OnPaint lets Paint handlers draw over the text.
            DrawScrollingText(pe.Graphics);
            base.OnPaint(pe);
        }
        /// <summary>
        /// Draws the scrolling text.
        /// </summary>
        /// <param name="canvas">The Graphics object used to draw the border and string.</param>
        public void DrawScrollingText(Graphics canvas) {
            canvas.SmoothingMode = SmoothingMode.AntiAlias;
            SizeF stringSizeF = canvas.MeasureString(text, this.Font);
            
            //Calc the position of the string
            if (scrollOn) {
                // The position stays frozen while the cursor rests on the text, because
                // EnableTextLink clears scrollOn.
                CalcTextPosition(stringSizeF);
            }
            //Draw the background
            if (backgroundBrush != null) {
                canvas.FillRectangle(this.backgroundBrush, 0, 0, this.ClientSize.Width, this.ClientSize.Height);
            } else
                canvas.Clear(this.BackColor);

            //Draw the border
            if (showBorder) {
                using (Pen p = new Pen(borderColor)) {
                    canvas.DrawRectangle(p, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
                }
            }
            //Draw the string
            if (foregroundBrush == null) {
                using (Brush b = new SolidBrush(this.ForeColor)) {
                    canvas.DrawString(text, this.Font, b, staticTextPos, yPos);
                }
            } else
                canvas.DrawString(text, this.Font, foregroundBrush, staticTextPos, yPos);
            // Stored for Tick's invalidation and for the hover test below.
            this.lastKnownRect = new RectangleF(staticTextPos, yPos, stringSizeF.Width, stringSizeF.Height);

            //Draw text link
            this.EnableTextLink(lastKnownRect);
        }

        private void ResetScrollText() {
            // Does nothing until items are loaded, or when the feed has none; the current text
            // stays.
            if (rssItems != null && rssItems.Count > 0) {
                textIndex++;
                if (textIndex >= rssItems.Count)
                    textIndex = 0;
                // An item without a pubDate, or with one DateTime.TryParse rejects, still shows; a
                // missing title or link reads as "".
                DateTime pubDate;
                DateTime.TryParse(rssItems.Item(textIndex).SelectSingleNode("pubDate")?.InnerText, out pubDate);

                text = rssItems.Item(textIndex).SelectSingleNode("title")?.InnerText ?? "";
                link = rssItems.Item(textIndex).SelectSingleNode("link")?.InnerText ?? "";
            }
        }

        ///<summary>
        ///Calcs the pixel position of the string
        ///</summary>
        ///<param name="stringSize">The SizeF of the string scrolling across the control.</param>
        protected void CalcTextPosition(SizeF stringSize) {

            switch (scrollDirection) {
                case (ScrollDirection.RightToLeft):
                    // Wraps only once the whole string is left of x 0. Example: with a 467 px
                    // strip and 200 px text at 1 px per 30 ms tick, a headline travels about 667
                    // px, roughly 20 s.
                    if (staticTextPos < (-1 * stringSize.Width)) {
                        staticTextPos = ClientSize.Width - 1;
                        ResetScrollText();
                    } else staticTextPos = staticTextPos - scrollPixelDistance;
                    break;
                case (ScrollDirection.LeftToRight):
                    // Restarts just left of the strip so the new headline slides in from the left
                    // edge.
                    if (staticTextPos > ClientSize.Width) {
                        staticTextPos = -1 * stringSize.Width;
                        ResetScrollText();
                    } else staticTextPos = staticTextPos + scrollPixelDistance;
                    break;
                // Reversing at either edge loads the next headline and skips the move for that
                // tick.
                case (ScrollDirection.Bouncing):
                    if (currentDirection == ScrollDirection.RightToLeft) {
                        if (staticTextPos < 0) {
                            currentDirection = ScrollDirection.LeftToRight;
                            ResetScrollText();
                        } else staticTextPos = staticTextPos - scrollPixelDistance;
                    } else if (currentDirection == ScrollDirection.LeftToRight) {
                        if (staticTextPos > ClientSize.Width - stringSize.Width) {
                            currentDirection = ScrollDirection.RightToLeft;
                            ResetScrollText();
                        } else staticTextPos = staticTextPos + scrollPixelDistance;
                    }
                    break;
            }

            switch (verticleTextPosition) {
                case (VerticleTextPosition.Top):
                    yPos = 2;

                    break;
                case (VerticleTextPosition.Center):
                    // ClientSize.Height / 2 is integer division. Height 20 with 12 px text gives
                    // 10 - 6 = 4, and height 21 gives the same.
                    yPos = ClientSize.Height / 2 - (stringSize.Height / 2);
                    break;
                case (VerticleTextPosition.Botom):
                    yPos = ClientSize.Height - stringSize.Height;
                    break;
            }
        }

        private void Run() {
            if (lblMsg.Right > 0) {
                lblMsg.Left -= 1;
            } else {
                lblMsg.Left = this.Width;
            }
        }

        /// <summary>
        /// Enables a text's link. User's mouse icon changes to a hand and text is clickable when enabled.
        /// </summary>
        /// <param name="textRect">Text's scroll area.</param>
        protected void EnableTextLink(RectangleF textRect) {
            // The hover test runs on every paint rather than on mouse events, so the cursor and
            // stop state update at the timer's pace.
            Point cursorPoint = PointToClient(Cursor.Position);
            if (textRect.Contains(cursorPoint)) {
                // With stopScrollOnMouseOver false, only the cursor changes.
                if (stopScrollOnMouseOver) scrollOn = false;
                this.Cursor = Cursors.Hand;
            } else {
                scrollOn = true;
                this.Cursor = Cursors.Default;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e) {
            base.OnMouseClick(e);
            // The hand cursor marks that the mouse was over the text at the last paint.
            if (Cursor == Cursors.Hand) {
                // link stays empty until the first feed item has been shown.
                this.ShowWebPage(new Size(800, 600), link, "", true);
            }
        }

        /// <summary>
        /// Opens the text's link and raises the TextClicked event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ScrollingText_Click(object sender, EventArgs e) {

            if (Cursor == Cursors.Hand) {
                Uri linkUri;
                // Only absolute http or https links are passed to the shell.
                if (Uri.TryCreate(link, UriKind.Absolute, out linkUri)
                    && (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps)) {
                    System.Diagnostics.Process.Start(link);
                }
                // Raised whenever the cursor is the hand, whether or not the link was opened.
                OnTextClicked(this, new EventArgs());
            }

        }

        /// <summary>
        /// Fires the TextClicked event
        /// </summary>
        /// <param name="sender">The object raising the event.</param>
        /// <param name="args">The EventArgs to pass to the event.</param>
        protected void OnTextClicked(Object sender, EventArgs args) {
            if (TextClicked != null) TextClicked(sender, args);
        }

        //about webPage to open
        private void ShowWebPage(Size size, string url, string title, bool scrollbarEnabled) {
            string filename = Path.Combine(Application.StartupPath, "AddIns\\WebChannel.dll");
            Assembly _assembly = Assembly.LoadFile(filename);
            Type wbvType = _assembly.GetType("BRITEZA.RENRILIN.AddIns.WebBrowserView");
            // The form we want to instantiate
            object wbvInstance = null;
            MethodInfo showMethod = wbvType.GetMethod("Show", new Type[] { typeof(Control) });

            bool isFormOpen = false;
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
                PropertyInfo propWebBrowser = wbvType.GetProperty("WebBrowser");
                PropertyInfo propScrollBarEnable = typeof(WebBrowser).GetProperty("ScrollBarsEnabled");
                // Sets ScrollBarsEnabled on the view's WebBrowser property through reflection.
                propScrollBarEnable.SetValue(propWebBrowser.GetValue(wbvInstance, null), scrollbarEnabled, null); //show the scrollbar or not base on props

                showMethod.Invoke(wbvInstance, new object[] { this.TopLevelControl });   // Show form non-modal	
            } else {
                object[] param = new object[] { };
                MethodInfo activateMethod = wbvType.GetMethod("Activate");
                activateMethod.Invoke(wbvInstance, param);
            }
        }

        #region Public Properties
        ///<summary>
        ///Specifies how often the control updates the display, in milliseconds.
        ///</summary>
        ///<value>Event frequency.</value>
        [Category("Scrolling Text"),
        Description("The timer interval that determines how often the control is repainted"),
        Browsable(true)]
        public double TextScrollSpeed {
            get {
                return timer.Interval;
            }
            set {
                // Value is in milliseconds. System.Timers.Timer rejects zero or less with an
                // ArgumentException.
                timer.Interval = value;
            }
        }

        ///<summary>
        ///Specifies the distance the text will be scrolled each update.  Default is 1 pixel.
        ///</summary>
        ///<value>Distance to be moved each event trigger.</value>
        [Category("Scrolling Text"),
        Description("How many pixels will the text be moved per Paint"),
        Browsable(true)]
        public int TextScrollDistance {
            get { return scrollPixelDistance; }
            set {
                // Pixels moved per paint; 1 px every 30 ms is about 33 px per second.
                scrollPixelDistance = value;
            }
        }

        /// <summary>
        /// Gets or sets the text that will scroll across the control.
        /// </summary>
        /// <value>Scrolled text.</value>
        [Category("Scrolling Text"),
        Description("The text that will scroll accros the control"),
        Browsable(true)]
        public string ScrollText {
            get { return text; }
            set {
                // Replaced by the next feed headline each time the text wraps or bounces.
                text = value;
                Invalidate();
                Update();
            }
        }

        /// <summary>
        /// Gets or sets the direction that the text will scoll.
        /// </summary>
        /// <value>Scroll direction.</value>
        [Category("Scrolling Text"),
        Description("What direction the text will scroll: Left to Right, Right to Left, or Bouncing"),
        Browsable(true)]
        public ScrollDirection ScrollDirection {
            get { return scrollDirection; }
            set {
                scrollDirection = value;
            }
        }

        ///<summary>
        /// Gets or sets the Verticle alignment of the text inside the control.
        ///</summary>
        ///<value>VerticleTextPosition of text.</value>
        [Category("Scrolling Text"),
        Description("The verticle alignment of the text"),
        Browsable(true)]
        public VerticleTextPosition VerticleTextPosition {
            get {
                return verticleTextPosition;
            }
            set {
                verticleTextPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the border around the control.
        /// </summary>
        /// <value>Border visibility.</value>
        [Category("Scrolling Text"),
        Description("Turns the border on or off"),
        Browsable(false)]
        public bool ShowBorder {
            get { return showBorder; }
            set { showBorder = value; }
        }

        ///<summary>
        /// Gets or sets the color of the border.
        ///</summary>
        ///<value>Border color.</value>
        [Category("Scrolling Text"),
        Description("The color of the border"),
        Browsable(true)]
        public System.Drawing.Color BorderColor {
            get {
                return borderColor;
            }
            set {
                borderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the mouse over event
        /// </summary>
        /// <value>Stop Scroll On MouseOver.</value>
        [Category("Scrolling Text"),
        Description("Determines if the text will stop scrolling if the user's mouse moves over the text"),
        Browsable(true)]
        public bool StopScrollOnMouseOver {
            get { return stopScrollOnMouseOver; }
            set { stopScrollOnMouseOver = value; }
        }

        /// <summary>
        /// Gets or sets the Brush that intrnally fills the font.
        /// </summary>
        /// <value>Foreground brush.</value>
        [Browsable(false)]
        public System.Drawing.Brush ForegroundBrush {
            get {
                return foregroundBrush;
            }
            set {
                foregroundBrush = value;
            }
        }

        [ReadOnly(true)]
        public System.Drawing.Brush BackgroundBrush {
            get {
                return backgroundBrush;
            }
            set {
                backgroundBrush = value;
            }
        }
        #endregion

    }
}
