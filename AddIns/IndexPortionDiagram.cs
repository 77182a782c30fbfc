/*
 * Draws a chart's indicator sub-panel: a strip of tabs to pick the indicator or the up/down count
 * view, the indicator's output lines and dotted axis lines, a title with its parameter values, and
 * a value readout beside the title. The owning chart calls SetBounds, then InitRange to fit the
 * vertical scale, then Draw, and DrawActiveObject while a vernier cursor is active. CalculateIdx
 * fills result through Logic.GetResults, using parms built from the indicator's default parameter
 * values. The PortionInfo pi holds the plot bounds and the Range and Offset that map values to y;
 * scaling, drawing and tooltip placement all share it. Mouse handlers on the chart switch the
 * current tab and show the indicator's comment as an owner-drawn tooltip while the pointer is over
 * the title.
 */
using System;
using System.Collections.Generic;
using BRITEZA.IndexCenterCore.Common;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.IRealTimeDataMgr;
using System.Drawing;
using BRITEZA.IndexCenterCore.Client;
using BRITEZA.RENRILIN.AddIns.Common;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BRITEZA.CoreManagement;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.UniversalAddInCore.Common;
using BRITEZA.RENRILIN.Remoting;

namespace BRITEZA.RENRILIN.AddIns
{
    public class IndexPortionDiagram
    {
        /// <summary>
        /// Callback that InitRange calls before it scans the result, so the caller can seed max and
        /// min, which start at float.MinValue and float.MaxValue, with bounds of its own.
        /// </summary>
        public delegate void SetRange(ref float max,ref float min);
        /// <summary>
        /// Names both the last tab and the idxName value that switches Draw and DrawDetail to the
        /// up/down count view, which reads udsData instead of an indicator result.
        /// </summary>
        private const string CNT_UPDOWNTAGNAME = "涨跌家数";

        private const bool IsGradient = true;

        private BRITEZA.IndexCenterCore.Common.IndexResultSet result;
        private BRITEZA.CoreManagement.IndexInfo info;

        /// <summary>
        /// Index of the last minute with a positive LastPx, set by InitRange; Draw and DrawDetail
        /// treat it as the rightmost point, so InitRange must run before them. It is -1 when no
        /// minute has a positive LastPx.
        /// </summary>
        private int currentEnd = 0;
        /// <summary>
        /// Full panel rectangle from SetBounds, including the bottom 20 pixels used by the tab
        /// strip; pi.Bounds is this rectangle without that strip.
        /// </summary>
        private System.Drawing.RectangleF bounds =RectangleF.Empty;
        /// <summary>
        /// Up/down count series set by the caller; it is only read while idxName is the up/down tab
        /// name.
        /// </summary>
        public StockUpDownStatData[] udsData=null;
        private bool isUdsEnabled = false;

        /// <summary>
        /// Starts as MACD, which matches currentIndex 1.
        /// </summary>
        private string idxName="MACD";
        public string IdxName
        {
            get { return idxName; }
            set
            {
                idxName = value;
            }
        }
        private BRITEZA.RENRILIN.Entity.PortionInfo pi = new BRITEZA.RENRILIN.Entity.PortionInfo ();
        public BRITEZA.RENRILIN.Entity.PortionInfo Portion
        {
            get { return pi; }
        }
        /// <summary>
        /// Top and bottom margins in pixels. InitRange widens the value range so that no value
        /// falls inside these margins, and InitIndexList places the tab strip in the bottom margin
        /// of bounds.
        /// </summary>
        private Space space;

        public Space Space
        {
            get { return space; }
            set { space = value; }
        }
        /// <summary>
        /// currentIndex is 1-based, so indexItems[currentIndex - 1] is the selected item. Turning
        /// this off while the up/down tab is selected falls back to the first tab, because
        /// DrawIndexList does not draw a disabled tab and the click handler refuses to select it.
        /// </summary>
        public bool IsUdsEnabled
        {
            set {
                isUdsEnabled = value;
                if (!value && indexItems[currentIndex - 1] == CNT_UPDOWNTAGNAME)
                {
                    currentIndex = 1;
                    idxName = indexItems[currentIndex - 1];
                }
            }
            get {
                return isUdsEnabled;
            }
        }

        /// <summary>
        /// Set by DrawDetail to span from the left of the title to the end of the readout drawn so
        /// far.
        /// </summary>
        private RectangleF parmsBounds = RectangleF.Empty;
        /// <summary>
        /// Area of the drawn title text, measured in Draw; the readout position, the hover test and
        /// the tooltip position are all taken from it.
        /// </summary>
        private RectangleF titleBounds = RectangleF.Empty;

        /// <summary>
        /// Tab k in tabBounds shows indexItems[k - 1].
        /// </summary>
        private string[] indexItems = new[] { "MACD", "RSI", "KDJ", "BOLL", "CCI", "OBV", "WR", "ROC", "DMI", CNT_UPDOWNTAGNAME };
        private int currentIndex = 1;
        /// <summary>
        /// Stays null until the first Draw lays out the strip and the tabs.
        /// </summary>
        private List<RectangleF> tabBounds = null;

        /// <summary>
        /// Both handlers depend on tabBounds and titleBounds. Until Draw has laid these out, clicks
        /// select nothing and hovering shows no tooltip.
        /// </summary>
        public IndexPortionDiagram(BRITEZA.RENRILIN.Controls.JChart chart)
        {
            this.chart = chart;

            chart.MouseDown += (sender, e) =>
            {
                if (e.Button == MouseButtons.Left && null != tabBounds)
                {
                    // The search starts at 1 because tabBounds[0] is the background strip behind the
                    // tabs, not a tab; tab k in tabBounds maps to indexItems[k - 1].
                    int index = tabBounds.FindIndex(1, (rf) => {
                        return rf.Contains(e.X,e.Y);
                    });
                    // A click outside every tab, or on the tab that is already selected, changes
                    // nothing.
                    if (index != -1 && index != currentIndex)
                    {
                        // The up/down tab can only be selected while isUdsEnabled is true. This
                        // handler changes idxName and redraws; it does not call CalculateIdx
                        // itself.
                        if (indexItems[index - 1] != CNT_UPDOWNTAGNAME ||isUdsEnabled)
                        {
                            currentIndex = index;
                            idxName = indexItems[currentIndex - 1];
                            chart.Draw();
                        }
                    }
                }
            };
            // SetInTitleBound runs only while inTitleBound is false, and SetBoundVisible then
            // records whether the pointer is over a title that has a comment. So the tooltip is
            // shown once on entry and hidden on the first move after a move outside the title has
            // been seen.
            chart.MouseMove += (sender, e) =>
            {
                if (!inTitleBound)
                {
                    SetInTitleBound(e.Location);
                }
                SetBoundVisible(e.Location);
            };
        }
        
        /// <summary>
        /// The parameter is a struct copy, so shrinking it by 20 leaves the bounds field at full
        /// height: a 200-pixel-high panel gives a 180-pixel plot area in pi.Bounds. space is reset
        /// to 25 and 25 on each call.
        /// </summary>
        public void SetBounds(RectangleF bounds)
        {
            this.bounds = bounds;
            this.space = new Space(25,25);
            bounds.Height -= 20;
            pi.Bounds = bounds;
        }

        /// <summary>
        /// Sets pi.Range and pi.Offset so that every visible value fits between the top and bottom
        /// margins. Visible values are the caller's seed, the axis values and the result's values
        /// from xyStatus.Offset up to the last minute with a positive LastPx.
        /// </summary>
        public void InitRange(BRITEZA.RENRILIN.Entity.MinuteDataItem[] md, StockData sd, XYStatus xyStatus, SetRange setRange)
        {
            int start = xyStatus.Offset;
            // When no item has a positive LastPx, FindLastIndex gives -1, so the index loops below
            // visit nothing.
            int end = Array.FindLastIndex(md, mi => mi.LastPx > 0);///必须找到最后一个有效数据
            currentEnd = end;
            float max = float.MinValue, min = float.MaxValue;
            if (setRange != null)
            {
                setRange(ref max, ref min);
            }
            if (result != null)
            {
                // Axis values count toward the range only when DrawAxises says they will be drawn.
                if (this.DrawAxises ())
                {
                    foreach (float axisvalue in result.Axises)
                    {
                        if (axisvalue > max)
                        {
                            max = axisvalue;
                        }
                        if (axisvalue < min)
                        {
                            min = axisvalue;
                        }
                    }
                }
                foreach (BRITEZA.IndexCenterCore.Common.IPaintingElement element in result.PaintingElements)
                {
                    element.GetRange(ref min, ref max, start, end);
                }                
                // Single lines contribute their CurrentValue. Array lines contribute the values
                // from start to end that exist in the array.
                foreach (BRITEZA.IndexCenterCore.Common.OutputLines line in result.Lines)
                {
                    if (line.ValueType == Value_Type.Single)
                    {
                        if (line.CurrentValue > max)
                        {
                            max = line.CurrentValue;
                            continue;
                        }
                        if (line.CurrentValue < min)
                        {
                            min = line.CurrentValue;
                            continue;
                        }
                    }
                    else if (line.ValueType == Value_Type.Array)
                    {
                        if (line.CurrentValues != null)
                        {
                            // With start greater than end, or an array shorter than start, this
                            // loop runs zero times.
                            for (int k = start; k <= end && k < line.CurrentValues.Length; k++)
                            {
                                float val = line.CurrentValues[k];
                                if (val > max)
                                { max = val; }
                                else if (val < min)
                                { min = val; }
                            }
                        }
                    }
                }
                // A non-NaN result.MinValue replaces whatever minimum was found, which fixes the
                // bottom of the scale.
                if (!float.IsNaN(result.MinValue))//此处针对RSI和KDJ的特殊情况进行判断
                {
                    min = result.MinValue;
                }

                // A max was found but no min, so a range is built around max: max 50 gives min 0
                // and max 100, and max -50 gives min -100 and max 0.
                if (!float.MinValue.Equals(max) && float.MaxValue.Equals(min))//此处针对start>end的情况，解决坐标线都画到面板上边缘的情况
                {
                    min = max - Math.Abs(max);
                    max += Math.Abs(max);
                }
            }
            // If either bound is still unset, pi keeps its previous Range and Offset.
            if (float.MinValue.Equals(max) || float.MaxValue.Equals(min))
                return;
            
            // unitval is value per pixel of the inner height. For example, a height of 180,
            // margins of 25 and 25, max 10 and min -10 give unitval = 20 / 130 ≈ 0.154, Range ≈ 20
            // + 50 × 0.154 ≈ 27.69 and Offset ≈ 25 × 0.154 + 10 ≈ 13.85. When max equals min,
            // unitval and Range are both 0.
            float unitval = (max - min) / (pi.Bounds.Height - space.Top - space.Bottom);
            pi.Range = max - min + (space.Top + space.Bottom) * unitval;            
            pi.Offset = space.Bottom * unitval - min;
        }
        
        //重置坐标系，删除指标结果(用于行情驱动的日期切换)
        public void Reset()
        {
            // With info null, the next GetInfo looks the indicator up again and clears parms.
            info = null;
            result = null;
            pi.Range = 0;
            pi.Offset = 0;            
        }
        /// <summary>
        /// Looks up index info only when none is cached or the cached info has another name. parms
        /// is cleared at the same time so that GetParms rebuilds it from the new indicator's
        /// defaults.
        /// </summary>
        private void GetInfo()
        {
            if (info == null || info.Name != idxName)
            {
                parms = null;
                info = Logic.SimpleIndexManager.GetIndexInfo(idxName);
            }
        }
        /// <summary>
        /// True only with a result that has at least one axis value and an indicator whose info
        /// does not turn coordinate lines off.
        /// </summary>
        public bool DrawAxises()
        {
            return info != null && !info.NoCoordinateLine  && result != null && result.Axises != null && result.Axises.Count > 0;
        }
        /// <summary>
        /// GetParms runs first so that parms belongs to idxName before the result is computed.
        /// </summary>
        public void CalculateIdx(IRealTimeDataMgr.IRealTimeDataMgr dataMgr)
        {
            GetParms();
            result = BRITEZA.RENRILIN.Client.Common.Logic.GetResults(idxName, parms, dataMgr);
        }
        /// <summary>
        /// Recomputes only when the name changes and reports whether it did. A call with the
        /// current name returns false and leaves result as it is.
        /// </summary>
        public bool CalculateIdx(string idxName, IRealTimeDataMgr.IRealTimeDataMgr dataMgr)
        {
            if (this.idxName != idxName)
            {
                IdxName = idxName;
                CalculateIdx(dataMgr);
                return true;
                
            }
            return false;            
        }        
        /// <summary>
        /// Draws the tabs. Then, when there is a result or the up/down tab is active, it draws the
        /// axes, the output lines, the up/down bars, the title and, unless a vernier is active, the
        /// readout at currentEnd. The y positions come from pi.Range and pi.Offset as set by
        /// InitRange.
        /// </summary>
        public void Draw(bool vernier, XYStatus xyStatus, Style style, Graphics g)
        {
            // The tab layout is measured once on the first draw and cached in tabBounds. After a resize
            // with SetBounds the tabs keep their old positions.
            InitIndexList(style, g);
            // DrawIndexList does not read its xyStatus argument, so null is passed.
            DrawIndexList(style, null, g);
            if (result != null || idxName == CNT_UPDOWNTAGNAME)
            {                
                float y;
                
                #region 绘制坐标线
                // DrawAxises needs a result, so the up/down view without a result draws no axes or
                // frame.
                if (DrawAxises ())
                {
                    style.DrawRectangle(pi.Bounds, style.ForeColor, g);
                    foreach (float axisvalue in result.Axises)
                    {
                        y = XYUtility.GetY(axisvalue, pi.Range, pi.Offset, pi.Bounds);
                        // An axis whose y falls on or outside the top or bottom edge is skipped
                        // together with its label.
                        if (y > pi.Bounds.Y && y < pi.Bounds.Bottom)
                        {
                            style.DrawHLine(y, pi.Bounds, style.ForeColor, System.Drawing.Drawing2D.DashStyle.Dot, g);

                            if (idxName == CNT_UPDOWNTAGNAME)
                            {
                                // The label is drawn to the right of the plot and centred on the
                                // line by moving it up half a row.
                                style.DrawString(axisvalue.ToString(), style.ForeColor, new RectangleF(pi.Bounds.Right, y - style.RowHeight / 2, 0, 0),g);
                            }
                            else
                            {
                                style.DrawString(String.Format("{0}", axisvalue), style.ForeColor, new RectangleF(pi.Bounds.Right, y - style.RowHeight / 2, 0, 0),g);
                            }
                        }
                    }
                }
                #endregion
                if (result != null)
                {
                    // y of value 0, passed to LineDiagram as its baseline.
                    float yValue = XYUtility.GetY(0, pi.Range, pi.Offset, pi.Bounds);
                    #region Output lines
                    // Only OutputLine elements are drawn here; InitRange also lets the other
                    // element types widen the range.
                    foreach (IPaintingElement element in result.PaintingElements)
                    {
                        switch (element.ElementType)
                        {
                            case PaintingElementType.OutputLine:
                                OutputLines line = element as OutputLines;                                
                                if (line.ValueType == Value_Type.Array || line.ValueType == Value_Type.Single)
                                {
                                    LineDiagram.Draw(line, pi,xyStatus, currentEnd, yValue, style,g);
                                }
                                break;
                        }
                    }
                    #endregion
                }
                if (CNT_UPDOWNTAGNAME == idxName && udsData != null)
                {
                    float yValue = XYUtility.GetY(0, pi.Range, pi.Offset, pi.Bounds);
                    // The series is shifted ten slots to the right, which leaves the first ten
                    // entries null; DrawDetail undoes the shift by reading udsData[i - 10].
                    StockUpDownStatData[] shiftedData = new StockUpDownStatData[udsData.Length + 10];
                    for (int i = 0; i < udsData.Length; i++)
                    { shiftedData[i + 10] = udsData[i]; }
                    UpDownStatDiagram.Draw(shiftedData, xyStatus,pi, style, currentEnd,g);
                }

                #region draw指标名称(参数)
                // With parms, the title lists them in parentheses: a name X with parms 5 and 10
                // becomes X(5,10).
                string txt = idxName;
                GetParms();
                if (parms != null && parms.Count > 0)
                {
                    txt += "(" + string.Join(",", parms.ConvertAll<string>((f)=>{ return f.ToString(); }).ToArray()) + ")";
                }
                style.DrawString(txt, style.TagColor,
                    this.Portion.Bounds, StringAlignment.Near,
                    style.DefaultNumberFont,
                    g);
                
                // titleBounds takes the top-left corner of the plot and the measured size of the
                // title text.
                titleBounds.Location = pi.Bounds.Location;
                titleBounds.Size = g.MeasureString(txt, style.DefaultNumberFont);                
                #endregion

                // While a vernier is active, DrawActiveObject draws the readout for the cursor
                // position instead.
                if (!vernier)
                {
                    DrawDetail(currentEnd, style, g);
                }
            }
        }
        /// <summary>
        /// Reports the area right of the title through cacheRectangle before it draws the readout
        /// at xyStatus.Current. GetInfo runs on every call, so info follows idxName even when no
        /// readout is drawn.
        /// </summary>
        public void DrawActiveObject(bool vernier, XYStatus xyStatus, Action<Rectangle> cacheRectangle, Style style, Graphics g)
        {
            if ((result != null || CNT_UPDOWNTAGNAME == idxName) && vernier)
            {
                cacheRectangle(Rectangle.Ceiling(new RectangleF(titleBounds.Right, pi.Bounds.Y, pi.Bounds.Width - titleBounds.Width, titleBounds.Height)));
                DrawDetail(xyStatus.Current, style, g);
            }
            GetInfo();
        }
        /// <summary>
        /// The strip spans from space.Bottom - 5 pixels above bounds.Bottom down to bounds.Bottom;
        /// with a margin of 25, that is the same 20 pixels that SetBounds takes off pi.Bounds. The
        /// tabs are laid left to right, each as wide as its text plus 4: texts 30 and 24 wide give
        /// tabs from X to X+34 and from X+34 to X+62.
        /// </summary>
        private void InitIndexList(Style style, Graphics g)
        {
            if (null == tabBounds)
            {
                tabBounds = new List<RectangleF>();

                RectangleF stripBounds = new RectangleF(bounds.X, bounds.Bottom - space.Bottom + 5, bounds.Width, space.Bottom - 5);
                tabBounds.Add(stripBounds);
                RectangleF rec = new RectangleF(stripBounds.Location, new SizeF(0, stripBounds.Height));
                string txt;
                SizeF textSize;

                for(int k=0;k<indexItems.Length;k++)
                { 
                     txt=indexItems[k];
                    textSize = g.MeasureString(txt, style.DefaultFont);
                    rec = new RectangleF(rec.Location.X + rec.Width, rec.Location.Y, textSize.Width+4, rec.Height);
                    tabBounds.Add(rec);
                }
            }
        }
        /// <summary>
        /// Stops at the first tab whose right edge passes bounds.Right, so that tab and the ones
        /// after it are not drawn. The up/down tab is not drawn while isUdsEnabled is false.
        /// </summary>
        public void DrawIndexList(Style style, XYStatus xyStatus, Graphics g)
        {
            style.FillRectangle(tabBounds[0], Color.FromArgb(220, 86, 84, 84), g);
            style.DrawRectangle(tabBounds[0], Color.FromArgb(100, 86, 84, 84), g);
            for (int i = 1; i < tabBounds.Count; i++)
            {
                if (tabBounds[i].Right > bounds.Right)
                {
                    return;
                }
                if (indexItems[i - 1] != CNT_UPDOWNTAGNAME || isUdsEnabled)
                {
                    // Each tab is first filled with the selected colours. It is then filled again,
                    // with the selected colours for the current tab or the CheckPress colours for
                    // the others.
                    DrawGradientBack(g, Rectangle.Round(tabBounds[i]), _itemToolItemSelectedColors);
                    if (i == currentIndex)
                    {
                        DrawGradientBack(g, Rectangle.Round(tabBounds[i]), _itemToolItemSelectedColors);
                        style.DrawString(indexItems[i - 1], style.HotColor, tabBounds[i],
                                                StringAlignment.Center,  g);
                    }
                    else
                    {
                        DrawGradientBack(g, Rectangle.Round(tabBounds[i]), _itemToolItemCheckPressColors);
                        style.DrawString(indexItems[i - 1], style.ShadowColor, tabBounds[i],
                                                StringAlignment.Center,  g);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the values at index i after the title, as name:value for each output line in that
        /// line's colour. For an indicator, i must not pass currentEnd. For the up/down view, i is
        /// in the shifted coordinates used by Draw, so udsData[i - 10] is read.
        /// </summary>
        private void DrawDetail(int i, Style style,  Graphics g)
        {
            string tag;
            RectangleF recf;
            
            if (result !=null && i <= currentEnd)
            {
                tag = string.Empty;
                recf = new RectangleF(titleBounds.Right + 2, titleBounds.Y, 0, titleBounds.Height);

                string txt;
                foreach (BRITEZA.IndexCenterCore.Common.OutputLines line in result.Lines)
                {
                    switch (line.ValueType)
                    {
                        case Value_Type.Single:
                            // Precision sets the number of decimals: with Precision 2, 3.14159 is
                            // shown as 3.14.
                            txt = string.Format("{0}:{1}", line.Name, string.Format("{0:F" + line.Precision + "}", line.CurrentValue));
                            recf.Size = g.MeasureString(txt, style.DefaultNumberFont);
                            style.DrawString(txt,
                                line.LineColor, 
                                recf, StringAlignment.Near, style.DefaultNumberFont,
                            g);
                            recf.X += recf.Width;
                            break;
                        case Value_Type.Array:
                            if (line.CurrentValues != null)
                            {
                                float[] values = new float[line.CurrentValues.Length];
                                // Shifts the values right by line.Offset so that the index i
                                // matches the minute index. The first Offset slots are set to NaN
                                // and are skipped below; an Offset past the last value leaves
                                // no value to show.
                                Array.Copy(line.CurrentValues, 0, values, Math.Min(line.Offset, values.Length), Math.Max(line.CurrentValues.Length - line.Offset, 0));
                                // With Offset 2 and values [a, b, c, d], the copy gives [?, ?, a,
                                // b] and this loop makes it [NaN, NaN, a, b].
                                if (line.Offset > 0)
                                {
                                    for (int j = 0; j < line.Offset && j < values.Length; j++)
                                    {
                                        values[j] = float.NaN;
                                    }
                                }
                                // A readout is drawn only when i lies inside the array and the
                                // value there is not NaN.
                                if (values.Length > i && i >= 0 && !float.IsNaN(values[i]))
                                {
                                    tag = string.Empty;
                                    // The arrow compares with the previous point. At i = 0, when
                                    // the values are equal, or when the previous value is NaN,
                                    // every comparison fails and no arrow is added.
                                    if (i > 0)
                                    {
                                        if (values[i] > values[i - 1])
                                        {
                                            tag = "↑";
                                            
                                        }
                                        else if (values[i] < values[i - 1])
                                        {
                                            tag = "↓";
                                            
                                        }
                                    }
                                    txt = string.Format("{0}:{1}{2}", line.Name, string.Format("{0:F" + line.Precision + "}", values[i]), tag);
                                    recf.Size = g.MeasureString(txt, style.DefaultNumberFont);
                                    // When the text would pass the right edge of the plot, it
                                    // moves down a row and starts again just right of the title.
                                    if (recf.Right > Portion.Bounds.Right)
                                    {
                                        recf.Y += recf.Height;
                                        recf.X = titleBounds.Right + 2;
                                    }
                                    style.DrawString(txt, line.LineColor,
                                        recf, StringAlignment.Near, style.DefaultNumberFont,
                                        g);
                                    recf.X += recf.Width;
                                }
                            }
                            break;
                    }
                    // Updated after each line, so it ends up covering the title and the whole
                    // readout.
                    parmsBounds = titleBounds;
                    parmsBounds.Width = recf.X - titleBounds.X;
                }
            }
            else if (CNT_UPDOWNTAGNAME == idxName && i - 10 >= 0 && i - 10 <= currentEnd && udsData != null && i - 10 < udsData.Length)
            {
                recf = new RectangleF(titleBounds.Right + 2, titleBounds.Y, 0, titleBounds.Height);
                tag = "上涨家数:" + udsData[i - 10].UpCount.ToString();
                style.DrawString(tag, Color.Yellow, recf, StringAlignment.Near, style.DefaultNumberFont, g);
                // The down count starts 10 pixels after the measured width of the up count text.
                recf.X += (g.MeasureString(tag, style.DefaultNumberFont).Width + 10);
                tag = "下跌家数:" + udsData[i - 10].DownCount.ToString();
                style.DrawString(tag, Color.White, recf, StringAlignment.Near, style.DefaultNumberFont, g);
            }
        }
        /// <summary>
        /// Parameter values for the current indicator. They stay null until GetParms fills them,
        /// and GetInfo clears them whenever info changes.
        /// </summary>
        List<float> parms = null;
        /// <summary>
        /// Built once per indicator from each parameter's DefaultValue. It stays null when info is
        /// missing or has no ParasList, and then the title has no parentheses.
        /// </summary>
        private void GetParms()
        {
            GetInfo();
            if (info != null && info.ParasList != null)
            {
                if (parms == null)
                {
                    parms = info.ParasList.ConvertAll<float>((p) =>p.DefaultValue);                    
                }
            }
        }

        private BRITEZA.RENRILIN.Controls.JChart chart;
        private Point titleHoverPoint = Point.Empty;
        /// <summary>
        /// Created on the first hover over a title that has a comment, and drawn by its owner
        /// through toolTip_Draw and toolTip_Popup.
        /// </summary>
        private ToolTip toolTip;
        /// <summary>
        /// Set by SetBoundVisible on every mouse move; the MouseMove handler uses it to decide
        /// whether to call SetInTitleBound.
        /// </summary>
        private bool inTitleBound = false;
        /// <summary>
        /// Shows the tooltip when the indicator has a non-empty Comment and point lies in
        /// titleBounds; otherwise clears the hover state and hides any tooltip that exists.
        /// </summary>
        private void SetInTitleBound(Point point)
        {
            if (info != null && !String.IsNullOrEmpty(info.Comment)
                && this.titleBounds.Contains (point))
            {
                // titleHoverPoint records that the pointer is inside the title; it is cleared on leave so the
                // next entry is seen again.
                if (titleHoverPoint.IsEmpty)
                {
                    titleHoverPoint = point;
                    if (toolTip == null)
                    {
                        toolTip = new ToolTip();
                        toolTip.OwnerDraw = true;
                        toolTip.Popup += new System.Windows.Forms.PopupEventHandler(toolTip_Popup);
                        toolTip.Draw +=new System.Windows.Forms.DrawToolTipEventHandler(toolTip_Draw);
                    }
                }
                // The tip point, 20 pixels right of and 30 below the title's corner, is converted
                // from chart coordinates to screen coordinates and then to the top-level control's
                // coordinates, where the tip is shown.
                Point tipLocation = chart.TopLevelControl.PointToClient(chart.PointToScreen(new Point((int)titleBounds.X + 20, (int)titleBounds.Y + 30)));
                // toolTip_Draw paints info.Comment rather than the text given here, and
                // toolTip_Popup sizes the tip to that comment.
                toolTip.Show("0", chart.TopLevelControl, tipLocation.X, tipLocation.Y);
            }
            else
            {
                titleHoverPoint = Point.Empty;
                if (null != toolTip)
                {
                    toolTip.Hide(chart.FindForm());
                }
            }
        }
        private void SetBoundVisible(Point point)
        {
            if (info != null && !String.IsNullOrEmpty(info.Comment)
                && this.titleBounds.Contains(point))
            {
                inTitleBound = true;
            }
            else
            {
                inTitleBound = false;
            }
        }

        /// <summary>
        /// Paints a dark translucent background with a border and draws info.Comment in gray,
        /// reading info at the moment of painting.
        /// </summary>
        void toolTip_Draw(object sender, System.Windows.Forms.DrawToolTipEventArgs e)
        {
            Graphics g = e.Graphics;
            using (SolidBrush back = new SolidBrush(Color.FromArgb(220, 86, 84, 84)), fore = new SolidBrush(Color.Gray))
            using (Pen pen = new Pen(Color.FromArgb(86, 84, 84)))
            {
                g.FillRectangle(back, e.Bounds);
                g.DrawRectangle(pen, e.Bounds);
                g.DrawString(info.Comment, SystemFonts.DefaultFont,fore, 
                    e.Bounds);
            }
        }

        /// <summary>
        /// Sets the tip size to the comment measured in the system default font on a Graphics from
        /// the chart; the text is measured without wrapping.
        /// </summary>
        void toolTip_Popup(object sender, System.Windows.Forms.PopupEventArgs e)
        {
            using (Graphics g = chart.CreateGraphics())
            {
                Rectangle rec = new Rectangle(new Point((int)titleBounds.X,(int)titleBounds.Y),
                    Size.Ceiling(g.MeasureString(info.Comment, SystemFonts.DefaultFont)));
                if (rec.Height < pi.Bounds.Height && rec.Bottom > pi.Bounds.Bottom)
                {
                    rec.Y -= (rec.Bottom - (int)pi.Bounds.Bottom);
                }
                if (rec.Width < pi.Bounds.Width && rec.Right > pi.Bounds.Right)
                {
                    rec.X -= rec.Right - (int)pi.Bounds.Right;
                }
                e.ToolTipSize = rec.Size;
            }
        }

        private static Color _c1 = Color.FromArgb(167, 167, 167);
        private static Color _c2 = Color.FromArgb(21, 66, 139);
        private static Color _c3 = Color.FromArgb(76, 83, 92);
        private static Color _c4 = Color.FromArgb(250, 250, 250);
        private static Color _c5 = Color.FromArgb(248, 248, 248);
        private static Color _c6 = Color.FromArgb(243, 243, 243);

        private static Color _r1 = Color.FromArgb(255, 255, 251);
        private static Color _r2 = Color.FromArgb(255, 249, 227);
        private static Color _r3 = Color.FromArgb(255, 242, 201);
        private static Color _r4 = Color.FromArgb(255, 248, 181);
        private static Color _r5 = Color.FromArgb(255, 252, 229);
        private static Color _r6 = Color.FromArgb(255, 235, 166);
        private static Color _r7 = Color.FromArgb(255, 213, 103);
        private static Color _r8 = Color.FromArgb(255, 228, 145);
        private static Color _r9 = Color.FromArgb(160, 188, 228);
        private static Color _rA = Color.FromArgb(121, 153, 194);
        private static Color _rB = Color.FromArgb(182, 190, 192);
        private static Color _rC = Color.FromArgb(155, 163, 167);
        private static Color _rD = Color.FromArgb(233, 168, 97);
        private static Color _rE = Color.FromArgb(247, 164, 39);
        private static Color _rF = Color.FromArgb(246, 156, 24);
        private static Color _rG = Color.FromArgb(253, 173, 17);
        private static Color _rH = Color.FromArgb(254, 185, 108);
        private static Color _rI = Color.FromArgb(253, 164, 97);
        private static Color _rJ = Color.FromArgb(252, 143, 61);
        private static Color _rK = Color.FromArgb(255, 208, 134);
        private static Color _rL = Color.FromArgb(249, 192, 103);
        private static Color _rM = Color.FromArgb(250, 195, 93);
        private static Color _rN = Color.FromArgb(248, 190, 81);
        private static Color _rO = Color.FromArgb(255, 208, 49);
        private static Color _rP = Color.FromArgb(254, 214, 168);
        private static Color _rQ = Color.FromArgb(252, 180, 100);
        private static Color _rR = Color.FromArgb(252, 161, 54);
        private static Color _rS = Color.FromArgb(254, 238, 170);
        private static Color _rT = Color.FromArgb(249, 202, 113);
        private static Color _rU = Color.FromArgb(250, 205, 103);
        private static Color _rV = Color.FromArgb(248, 200, 91);
        private static Color _rW = Color.FromArgb(255, 218, 59);
        private static Color _rX = Color.FromArgb(254, 185, 108);
        private static Color _rY = Color.FromArgb(252, 161, 54);
        private static Color _rZ = Color.FromArgb(254, 238, 170);

        /// <summary>
        /// Colour sets for DrawGradientBack. The arguments are, in constructor order: four inner
        /// gradient stops, four fill stops and two border colours.
        /// </summary>
        private static GradientItemColors _itemToolItemSelectedColors =
        new GradientItemColors(_r1, _r2, _r3, _r4, _r5, _r6, _r7, _r8, _r9, _rA);
        private static GradientItemColors _itemToolItemPressedColors =
            new GradientItemColors(_rD, _rE, _rF, _rG, _rH, _rI, _rJ, _rK, _r9, _rA);
        private static GradientItemColors _itemToolItemCheckedColors =
            new GradientItemColors(_rL, _rM, _rN, _rO, _rP, _rQ, _rR, _rS, _r9, _rA);
        private static GradientItemColors _itemToolItemCheckPressColors =
            new GradientItemColors(_rT, _rU, _rV, _rW, _rX, _rI, _rY, _rZ, _r9, _rA);

        /// <summary>
        /// Holds one colour set: the Inside pair colours the outer layer, the Fill pair the inner
        /// layer and the Border pair the outline, each as top and bottom halves.
        /// </summary>
        private class GradientItemColors
        {
            public Color InsideTop1;
            public Color InsideTop2;
            public Color InsideBottom1;
            public Color InsideBottom2;
            public Color FillTop1;
            public Color FillTop2;
            public Color FillBottom1;
            public Color FillBottom2;
            public Color Border1;
            public Color Border2;

            public GradientItemColors(Color insideTop1, Color insideTop2, Color insideBottom1,Color insideBottom2,
                Color fillTop1, Color fillTop2, Color fillBottom1, Color fillBottom2,
                Color border1, Color border2)
            {
                this.InsideTop1 = insideTop1;
                this.InsideTop2 = insideTop2;
                this.InsideBottom1 = insideBottom1;
                this.InsideBottom2 = insideBottom2;
                this.FillTop1 = fillTop1;
                this.FillTop2 = fillTop2;
                this.FillBottom1 = fillBottom1;
                this.FillBottom2 = fillBottom2;
                this.Border1 = border1;
                this.Border2 = border2;
            }
        }
        private static float _cutMenuItemBack = 1.2f;

        /// <summary>
        /// Shrinks the rectangle by 1 pixel and fills its two halves with vertical gradients from
        /// the Inside colours. It then shrinks it by another pixel and paints the Fill gradients
        /// over that. A 40×20 tab becomes 38×18 with halves of 9 and 9, then 36×16 with halves of 8
        /// and 8.
        /// </summary>
        private void DrawGradientBack(Graphics g, Rectangle backRect, GradientItemColors colors)
        {
            backRect.Inflate(-1, -1);
            int height = backRect.Height / 2;
            Rectangle rectTop = new Rectangle(backRect.X, backRect.Y, backRect.Width, height);
            Rectangle rectBottom = new Rectangle(backRect.X, backRect.Y + height, backRect.Width, backRect.Height - height);

            Rectangle fillTop = rectTop;
            Rectangle fillBottom = rectBottom;
            // Each gradient brush is built on a rectangle one pixel larger on every side than the
            // area it fills, so the gradient ends just outside the filled area.
            fillTop.Inflate(1, 1);
            fillBottom.Inflate(1, 1);
            using (LinearGradientBrush topBrush = new LinearGradientBrush(fillTop, colors.InsideTop1, colors.InsideTop2, 90, false))
            {
                using (LinearGradientBrush bottomBrush = new LinearGradientBrush(fillBottom, colors.InsideBottom1, colors.InsideBottom2, 90, false))
                {
                    g.FillRectangle(topBrush, rectTop);
                    g.FillRectangle(bottomBrush, rectBottom);
                }
            }

            height = backRect.Height / 2;
            rectTop = new Rectangle(backRect.X, backRect.Y, backRect.Width, height);
            rectBottom = new Rectangle(backRect.X, backRect.Y + height, backRect.Width, backRect.Height - height);

            fillTop = rectTop;
            fillBottom = rectBottom;
            fillTop.Inflate(1, 1);
            fillBottom.Inflate(1, 1);
            using (LinearGradientBrush topBrush = new LinearGradientBrush(fillTop, colors.FillTop1, colors.FillTop2, 90, false))
            {
                using (LinearGradientBrush bottomBrush = new LinearGradientBrush(fillBottom, colors.FillBottom1, colors.FillBottom2, 90, false))
                {
                    backRect.Inflate(-1, -1);
                    height = backRect.Height / 2;
                    rectTop = new Rectangle(backRect.X, backRect.Y, backRect.Width, height);
                    rectBottom = new Rectangle(backRect.X, backRect.Y + height, backRect.Width, backRect.Height - height);

                    g.FillRectangle(topBrush, rectTop);
                    g.FillRectangle(bottomBrush, rectBottom);
                }
            }
        }

        /// <summary>
        /// Draws an outline along CreateBorderPath inside an Office2007Renderer.UseAntiAlias scope.
        /// The pen uses a vertical Border1-to-Border2 gradient shaped by SetSigmaBellShape(0.5f).
        /// </summary>
        private void DrawGradientBorder(Graphics g, Rectangle backRect, GradientItemColors colors)
        {
            using (new Office2007Renderer.UseAntiAlias(g))
            {
                Rectangle rect = backRect;
                rect.Inflate(1, 1);
                using (LinearGradientBrush borderBrush = new LinearGradientBrush(rect, colors.Border1, colors.Border2, 90, false))
                {
                    borderBrush.SetSigmaBellShape(0.5f);
                    using (Pen borderPen = new Pen(borderBrush))
                    {
                        using (GraphicsPath path = CreateBorderPath(backRect, _cutMenuItemBack))
                        {
                            g.DrawPath(borderPen, path);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an outline of eight lines, four edges and four diagonal corners cut by cut
        /// pixels, that ends where it began. Width and height drop by 1 first so that the right and
        /// bottom edges lie on the last pixel inside. With cut 1.2, a 10×10 rectangle at the origin
        /// gets a top edge from 1.2 to 7.8.
        /// </summary>
        private GraphicsPath CreateBorderPath(Rectangle rect, float cut)
        {
            rect.Width -= 1;
            rect.Height -= 1;

            GraphicsPath retPath = new GraphicsPath();
            retPath.AddLine(rect.Left + cut, rect.Top, rect.Right - cut, rect.Top);
            retPath.AddLine(rect.Right - cut, rect.Top, rect.Right, rect.Top + cut);
            retPath.AddLine(rect.Right, rect.Top + cut, rect.Right, rect.Bottom - cut);
            retPath.AddLine(rect.Right, rect.Bottom - cut, rect.Right - cut, rect.Bottom);
            retPath.AddLine(rect.Right - cut, rect.Bottom, rect.Left + cut, rect.Bottom);
            retPath.AddLine(rect.Left + cut, rect.Bottom, rect.Left, rect.Bottom - cut);
            retPath.AddLine(rect.Left, rect.Bottom - cut, rect.Left, rect.Top + cut);
            retPath.AddLine(rect.Left, rect.Top + cut, rect.Left + cut, rect.Top);
            return retPath;
        }
    }
}
