/*
 * Analysis-line drawing for charts. A shared TDrawInfoObj holds the drawing bounds, the current
 * security and the coordinate-conversion delegates the chart registers, and the TDrawCenter
 * singleton uses them to turn stored lines (two points of date, time and price) into screen lines.
 * Mouse handlers are meant to run in down, move, up order: down either starts a new line or
 * hit-tests existing ones, move drags the chosen end or the whole line, and up drops unstretched
 * lines and saves. Lines persist as XML under UserData, loaded when Instance is first read and
 * rewritten after drags, deletes and removals.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIn
{
    /// <summary>图表的操作状态</summary>
    public enum ActionStatus { NoAction, Arrow, AnalyseAction }

    /// <summary>画线适用的数据周期</summary>
    public enum DataPeriods { Min, All }

    /// <summary>画线方式</summary>
    public enum AnalysisLineMode { None, Line, Ray, HLine, ConstantCopy }

    /// <summary>鼠标落在画线的哪一部分：起点(Left)、终点(Right)、线身(Inner)</summary>
    public enum DrawResizeMode { None, Left, Right, Bottom, Inner }

    public delegate void NotifyEvent(object sender);
    public delegate bool ConvertXtoN(float x, out int date, out int time);
    public delegate bool ConvertYtoP(float y, out float price);
    public delegate bool ConvertNtoX(int date, int time, out float x);
    public delegate bool ConvertPtoY(float price, out float y);
    public delegate bool ContainsData(int date, int time);
    public delegate bool EOF(int date, int time);
    public delegate bool BOF(int date, int time);

    /// <summary>
    /// 画线所在图表的信息：画线区域、当前证券、坐标换算(由图表注册)。共用一个实例。
    /// </summary>
    public class TDrawInfoObj
    {
        /// <summary>
        /// Eagerly created shared instance; TDrawCenter reaches it through DrawInfoObj.
        /// </summary>
        private static readonly TDrawInfoObj instance = new TDrawInfoObj();
        private StockCode securityData;

        public static TDrawInfoObj Instance { get { return instance; } }

        public DataPeriods DataPeriods { get; set; }
        public NotifyEvent OnCodeNumChange { get; set; }
        public RectangleF Bounds { get; set; }

        /// <summary>当前证券；改变时通知 OnCodeNumChange</summary>
        public StockCode SecurityData
        {
            get { return securityData; }
            set
            {
                // Setting an equal code returns early, so OnCodeNumChange fires only on a real
                // change.
                if (securityData.Equals(value))
                    return;
                securityData = value;
                if (OnCodeNumChange != null)
                    OnCodeNumChange(this);
            }
        }

        /// <summary>
        /// Each conversion reports failure by returning false; callers then skip the line or leave
        /// the point unchanged.
        /// </summary>
        public ConvertXtoN ConvertXtoN { get; set; }
        public ConvertYtoP ConvertYtoP { get; set; }
        public ConvertNtoX ConvertNtoX { get; set; }
        public ConvertPtoY ConvertPtoY { get; set; }
        public ContainsData ContainsData { get; set; }
        public EOF EOF { get; set; }
        public BOF BOF { get; set; }
    }

    /// <summary>
    /// 一条画线：两个点(日期、时间、价格)
    /// </summary>
    public class TDrawObj
    {
        public AnalysisLineMode Mode;
        public StockCode Security;
        /// <summary>
        /// Point 1 is the start and point 2 the end; DrawResizeMode.Left and Right refer to these
        /// two points.
        /// </summary>
        public int Date1, Time1, Date2, Time2;
        public float Price1, Price2;
        public bool Selected;
    }

    /// <summary>
    /// 分析师画线中心：各图表共用一个实例。按图表注册的坐标换算画出当前证券的画线，
    /// 处理鼠标画线、选中、拖动和删除；画线保存在 UserData\AnalysisLines.xml。
    /// </summary>
    public class TDrawCenter
    {
        private const string FileName = "AnalysisLines.xml";
        /// <summary>
        /// Created lazily by Instance, which also loads the file; objects built with the public
        /// constructor start empty and never load it.
        /// </summary>
        private static TDrawCenter instance;
        private readonly List<TDrawObj> objects = new List<TDrawObj>();
        /// <summary>
        /// The line being drawn between MouseDown and MouseUp, otherwise null; Shown keeps it
        /// visible even when analyst lines are hidden.
        /// </summary>
        private TDrawObj creating;
        /// <summary>
        /// Which part of the selected lines MouseMove changes; None means no drag is in progress.
        /// </summary>
        private DrawResizeMode dragging = DrawResizeMode.None;
        /// <summary>
        /// Previous mouse position, used to compute per-move deltas when a whole line is dragged.
        /// </summary>
        private Point last;

        public static TDrawCenter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TDrawCenter();
                    instance.Load();
                }
                return instance;
            }
        }

        public TDrawCenter()
        {
            Color = Color.Yellow;
            IsShowSystemLine = true;
        }

        public Color Color { get; set; }
        public NotifyEvent Update { get; set; }
        public Control DrawingFrom { get; private set; }
        public TDrawInfoObj DrawInfoObj { get { return TDrawInfoObj.Instance; } }
        public AnalysisLineMode DrawingMode { get; set; }
        /// <summary>显示分析师画线</summary>
        public bool IsShowSystemLine { get; set; }
        /// <summary>
        /// A read-only view; the list changes only through the mouse handlers, Delete and Remove.
        /// </summary>
        public IList<TDrawObj> Objects { get { return objects.AsReadOnly(); } }

        public void SetDrawingFrom(Control control)
        {
            DrawingFrom = control;
        }

        public void CodeNumChanged(object sender)
        {
            CleanObjsSelected();
            Notify();
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            TDrawInfoObj info = DrawInfoObj;
            // Clicks outside the registered bounds are ignored entirely, and the current selection
            // is kept.
            if (!info.Bounds.Contains(e.Location))
                return;
            last = e.Location;
            // Every accepted click clears all selections first, so a click leaves at most one line
            // selected.
            CleanObjsSelected();
            int date, time;
            float price;
            // In a drawing mode the click must convert to both a date/time and a price; if either
            // conversion fails, it falls through to hit-testing existing lines.
            if (DrawingMode != AnalysisLineMode.None && info.ConvertXtoN(e.X, out date, out time) && info.ConvertYtoP(e.Y, out price))
            {
                // Both points start at the click, and ConstantCopy is stored as a plain Line. The
                // new line is selected with its end point being dragged, so MouseMove stretches
                // it.
                creating = new TDrawObj { Mode = DrawingMode == AnalysisLineMode.ConstantCopy ? AnalysisLineMode.Line : DrawingMode, Security = info.SecurityData, Date1 = date, Time1 = time, Price1 = price, Date2 = date, Time2 = time, Price2 = price, Selected = true };
                objects.Add(creating);
                dragging = DrawResizeMode.Right;
            }
            else
            {
                // The first visible line that is hit wins; dragging keeps the part that was hit,
                // or None if nothing was hit.
                foreach (TDrawObj obj in Shown())
                {
                    dragging = HitTest(obj, e.X, e.Y);
                    if (dragging != DrawResizeMode.None)
                    {
                        obj.Selected = true;
                        break;
                    }
                }
            }
            Notify();
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            if (dragging == DrawResizeMode.None)
                return;
            // Deltas are measured from the previous move, not from the press point, so whole-line
            // moves build up step by step.
            int dx = e.X - last.X, dy = e.Y - last.Y;
            last = e.Location;
            foreach (TDrawObj obj in objects.FindAll(o => o.Selected))
            {
                // End-point drags set the point straight to the cursor rather than adding the
                // delta.
                if (dragging == DrawResizeMode.Right)
                    MovePoint(e.X, e.Y, ref obj.Date2, ref obj.Time2, ref obj.Price2);
                else if (dragging == DrawResizeMode.Left)
                    MovePoint(e.X, e.Y, ref obj.Date1, ref obj.Time1, ref obj.Price1);
                else
                {
                    // For a whole-line drag, both points are converted to the screen, shifted by
                    // the same delta and converted back, so the line keeps its shape: dx = 5 moves
                    // both ends five pixels right. If either end fails to convert, the line stays
                    // where it is.
                    float x1, y1, x2, y2;
                    if (ToXY(obj.Date1, obj.Time1, obj.Price1, out x1, out y1) && ToXY(obj.Date2, obj.Time2, obj.Price2, out x2, out y2))
                    {
                        MovePoint(x1 + dx, y1 + dy, ref obj.Date1, ref obj.Time1, ref obj.Price1);
                        MovePoint(x2 + dx, y2 + dy, ref obj.Date2, ref obj.Time2, ref obj.Price2);
                    }
                }
            }
            Notify();
        }

        public void MouseUp(object sender, MouseEventArgs e)
        {
            // 没有拖开的新线(两点落在同一分钟同一位置)不保留，水平线除外
            if (creating != null && creating.Mode != AnalysisLineMode.HLine && creating.Date1 == creating.Date2
                && creating.Time1 == creating.Time2 && creating.Price1 == creating.Price2)
                objects.Remove(creating);
            // Any drag, even a plain click that hit a line, rewrites the whole file.
            if (dragging != DrawResizeMode.None)
                Save();
            creating = null;
            dragging = DrawResizeMode.None;
            Notify();
        }

        public void MouseDBClick(object sender, MouseEventArgs e)
        {
            // A double-click only clears the drag state; it neither removes the line being created
            // nor saves.
            creating = null;
            dragging = DrawResizeMode.None;
        }

        /// <summary>(x, y) 处画线的部分；None 为没有画线</summary>
        public DrawResizeMode HasSelectedObject(int x, int y)
        {
            // Uses the same order and tolerances as the hit test in MouseDown, but selects
            // nothing.
            foreach (TDrawObj obj in Shown())
            {
                DrawResizeMode mode = HitTest(obj, x, y);
                if (mode != DrawResizeMode.None)
                    return mode;
            }
            return DrawResizeMode.None;
        }

        public void CleanObjsSelected()
        {
            objects.ForEach(o => o.Selected = false);
        }

        /// <summary>删除选中的画线</summary>
        public void Delete()
        {
            // Saves only when something was removed; unlike Remove, it does not raise Update.
            if (objects.RemoveAll(o => o.Selected) > 0)
                Save();
        }

        public void Remove(TDrawObj obj)
        {
            objects.Remove(obj);
            Save();
            Notify();
        }

        public void Draw(Graphics g)
        {
            TDrawInfoObj info = DrawInfoObj;
            // Nothing is drawn until the chart has registered its conversions.
            if (info.ConvertNtoX == null)
                return;
            // Clipping to the bounds keeps extended rays and horizontal lines inside the plot.
            g.SetClip(info.Bounds);
            using (Pen pen = new Pen(Color))
            {
                foreach (TDrawObj obj in Shown())
                {
                    float x1, y1, x2, y2;
                    if (!ToXY(obj.Date1, obj.Time1, obj.Price1, out x1, out y1) || !ToXY(obj.Date2, obj.Time2, obj.Price2, out x2, out y2))
                        continue;
                    if (obj.Mode == AnalysisLineMode.HLine)
                    {
                        x1 = info.Bounds.Left;
                        x2 = info.Bounds.Right;
                        // A horizontal line uses only the first point's price and spans the full
                        // width.
                        y2 = y1;
                    }
                    else if (obj.Mode == AnalysisLineMode.Ray && x2 != x1)
                    {
                        // 射线从起点经终点延伸到画线区域边缘
                        float edge = x2 > x1 ? info.Bounds.Right : info.Bounds.Left;
                        // Keeps the same slope: a start of (100, 50), an end of (120, 40) and a
                        // right edge at 300 give y2 = 50 + (-10) * 200 / 20 = -50, which the clip
                        // then cuts. A vertical ray (x1 == x2) is drawn as a plain segment.
                        y2 = y1 + (y2 - y1) * (edge - x1) / (x2 - x1);
                        x2 = edge;
                    }
                    g.DrawLine(pen, x1, y1, x2, y2);
                    if (obj.Selected)
                    {
                        // Selected lines get 4-pixel handles at both drawn ends.
                        g.DrawRectangle(pen, x1 - 2, y1 - 2, 4, 4);
                        g.DrawRectangle(pen, x2 - 2, y2 - 2, 4, 4);
                    }
                }
            }
            g.ResetClip();
        }

        /// <summary>当前证券在图上可见的画线(不显示分析师画线时只有正在画的一条)</summary>
        private List<TDrawObj> Shown()
        {
            TDrawInfoObj info = DrawInfoObj;
            // A line is shown only for the current security, and only when both its points fall
            // inside the chart's data. With no ContainsData registered, nothing is shown.
            return objects.FindAll(o => (IsShowSystemLine || o == creating) && o.Security.Equals(info.SecurityData)
                && info.ContainsData != null && info.ContainsData(o.Date1, o.Time1) && info.ContainsData(o.Date2, o.Time2));
        }

        private bool ToXY(int date, int time, float price, out float x, out float y)
        {
            // y is zeroed because short-circuiting skips ConvertPtoY when the x conversion fails,
            // and an out parameter must still be assigned.
            y = 0;
            return DrawInfoObj.ConvertNtoX(date, time, out x) && DrawInfoObj.ConvertPtoY(price, out y);
        }

        private void MovePoint(float x, float y, ref int date, ref int time, ref float price)
        {
            int d, t;
            float p;
            // All three values change together only when both conversions succeed, so a point
            // never pairs a new date with a stale price.
            if (DrawInfoObj.ConvertXtoN(x, out d, out t) && DrawInfoObj.ConvertYtoP(y, out p))
            {
                date = d;
                time = t;
                price = p;
            }
        }

        private DrawResizeMode HitTest(TDrawObj obj, int x, int y)
        {
            float x1, y1, x2, y2;
            if (!ToXY(obj.Date1, obj.Time1, obj.Price1, out x1, out y1) || !ToXY(obj.Date2, obj.Time2, obj.Price2, out x2, out y2))
                return DrawResizeMode.None;
            // A horizontal line is hit anywhere within 3 pixels vertically and always as Inner, so
            // it can be moved but not resized.
            if (obj.Mode == AnalysisLineMode.HLine)
                return Math.Abs(y - y1) <= 3 ? DrawResizeMode.Inner : DrawResizeMode.None;
            // End points are checked before the segment, using a 4-pixel box, with the start
            // checked first, so overlapping ends resolve to Left.
            if (Math.Abs(x - x1) <= 4 && Math.Abs(y - y1) <= 4)
                return DrawResizeMode.Left;
            if (Math.Abs(x - x2) <= 4 && Math.Abs(y - y2) <= 4)
                return DrawResizeMode.Right;
            // 到线段的距离
            float dx = x2 - x1, dy = y2 - y1, len = dx * dx + dy * dy;
            // k projects the cursor onto the segment and is clamped to 0..1, so the nearest point
            // lies on the segment. For example, a segment (0,0)-(10,0) and a cursor at (5,2) give
            // k = 0.5 and a squared distance of 4, which is within the 3-pixel radius (9).
            float k = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - x1) * dx + (y - y1) * dy) / len));
            float ex = x1 + k * dx - x, ey = y1 + k * dy - y;
            return ex * ex + ey * ey <= 9 ? DrawResizeMode.Inner : DrawResizeMode.None;
        }

        private void Notify()
        {
            if (Update != null)
                Update(this);
        }

        private static string FilePath
        {
            // The file lives in a UserData folder beside the executable.
            get { return Path.Combine(Path.Combine(Application.StartupPath, "UserData"), FileName); }
        }

        private void Load()
        {
            if (!File.Exists(FilePath))
                return;
            XmlDocument doc = new XmlDocument();
            doc.Load(FilePath);
            // Each child element is one line. Numeric attributes are parsed with the invariant
            // culture to match Save, and a malformed value throws.
            foreach (XmlElement e in doc.DocumentElement.ChildNodes)
            {
                Func<string, float> f = name => float.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture);
                objects.Add(new TDrawObj
                {
                    Mode = (AnalysisLineMode)Enum.Parse(typeof(AnalysisLineMode), e.GetAttribute("Mode")),
                    Security = new StockCode((ExchangeType)(byte)f("Exchange"), e.GetAttribute("Id")),
                    Date1 = (int)f("Date1"), Time1 = (int)f("Time1"), Price1 = f("Price1"),
                    Date2 = (int)f("Date2"), Time2 = (int)f("Time2"), Price2 = f("Price2")
                });
            }
        }

        private void Save()
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("AnalysisLines"));
            foreach (TDrawObj obj in objects)
            {
                XmlElement e = doc.CreateElement("Line");
                e.SetAttribute("Mode", obj.Mode.ToString());
                e.SetAttribute("Exchange", ((byte)obj.Security.Exchange).ToString());
                e.SetAttribute("Id", obj.Security.StockId);
                object[] values = { obj.Date1, obj.Time1, obj.Price1, obj.Date2, obj.Time2, obj.Price2 };
                string[] names = { "Date1", "Time1", "Price1", "Date2", "Time2", "Price2" };
                for (int i = 0; i < names.Length; i++)
                    e.SetAttribute(names[i], Convert.ToString(values[i], CultureInfo.InvariantCulture));
                doc.DocumentElement.AppendChild(e);
            }
            // Creates UserData if needed; the whole list, for every security, is rewritten each
            // time.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            doc.Save(FilePath);
        }
    }
}
