/*
 * Connects a line-drawing engine to a minute chart view. The engine is taken from
 * TDrawCenter.Instance, and its data object from TDrawInfoObj.Instance. The constructor registers
 * callbacks that convert between screen x/y and (date, time)/price using the diagram's data array
 * and first portion. It also subscribes to the view's mouse, key, bounds and stock-change events
 * and forwards input to drawCenter. The DrawLineMode setter moves the view into and out of
 * AnalyseAction, saving and restoring the prior status and cursor.
 */
using System;
using System.Windows;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using BRITEZA.RENRILIN.AddIn;
using BRITEZA.RENRILIN.Controls;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns
{
	/// <summary>
	/// 分析线对象
	/// </summary>
	internal class DrawAnalysisLine : BoundsDiagram
	{
		/// <summary>
		/// Engine that receives the forwarded mouse input, hit-tests objects and renders the lines
		/// in Draw.
		/// </summary>
		private TDrawCenter drawCenter = null;
		private AnalysisLineMode analyLineMode = AnalysisLineMode.None;

		private float maxPrice = 0;
		private float minPrice = 0;

        private TDrawInfoObj drawInfoObj = null;

		/// <summary>
		/// Set on every left press and cleared on release; while it is set, MouseMove goes to
		/// drawCenter instead of being used for cursor hit-testing.
		/// </summary>
		private bool isDragging = false;
		/// <summary>
		/// Holds the diagram's Vernier setting while a hit object is being dragged, so MouseUp can
		/// put it back.
		/// </summary>
		private bool isVernier = false;

		RTMinView minView = null;
		RTMinDiagram minDiagram = null;
		/// <summary>
		/// Status the view had before analysis mode was entered; DrawLineMode restores it when the
		/// mode returns to None.
		/// </summary>
		ActionStatus lastActionStatus=ActionStatus.NoAction;
		/// <summary>
		/// Cursor captured when DrawLineMode leaves None and restored when it returns to None.
		/// </summary>
		Cursor savedCursor;

		/// <summary>
		/// Selection state: 0 none, 1 pointer has hovered an object's inner area, 2 the last left
		/// press hit an object.
		/// </summary>
		byte SelectedAnalysisObj	= 0;

        public TDrawCenter DrawCenter { get { return drawCenter; } set { drawCenter = value; } }

		public AnalysisLineMode AnalyLineMode { get { return analyLineMode; } set { analyLineMode = value; } }
		public float MaxPrice { get { return maxPrice; } set { maxPrice = value; } }
		public float MinPrice { get { return minPrice; } set { minPrice = value; } }

        public TDrawInfoObj DrawInfoObj { get { return drawInfoObj; } set { drawInfoObj = value; } }

		public DrawAnalysisLine(RTMinView view, RTMinDiagram diagram)
		{
			minView=view;
			minDiagram=diagram;

            drawInfoObj = TDrawInfoObj.Instance;
            drawInfoObj.DataPeriods = DataPeriods.Min;

            // 绘画控件
            drawCenter = TDrawCenter.Instance;
            drawCenter.Color = Color.Yellow;

            // drawCenter asks for repaints through Update, which redraws the view's tier layer.
            drawCenter.Update = new NotifyEvent(Update);
            drawCenter.SetDrawingFrom(minView);
            drawInfoObj.OnCodeNumChange = new NotifyEvent(drawCenter.CodeNumChanged);

            // Ignores the bounds argument and copies the diagram's first portion bounds into
            // drawInfoObj.
            this.BoundsChanged += delegate(System.Drawing.RectangleF bounds)
            {
                drawInfoObj.Bounds = new System.Drawing.RectangleF(minDiagram.Portions[0].Bounds.X,
                    minDiagram.Portions[0].Bounds.Y,
                    minDiagram.Portions[0].Bounds.Width,
                    minDiagram.Portions[0].Bounds.Height);
            };

			// Register AnalyLine to DrawCenter
            this.drawCenter.DrawInfoObj.ConvertXtoN = new ConvertXtoN(ConvertXtoN);
            this.drawCenter.DrawInfoObj.ConvertYtoP = new ConvertYtoP(ConvertYtoP);
            this.drawCenter.DrawInfoObj.ConvertNtoX = new ConvertNtoX(ConvertNtoX);
            this.drawCenter.DrawInfoObj.ConvertPtoY = new ConvertPtoY(ConvertPtoY);
            this.drawCenter.DrawInfoObj.ContainsData = new ContainsData(ContainsData);
            this.drawCenter.DrawInfoObj.EOF = new EOF(EOF);
            this.drawCenter.DrawInfoObj.BOF = new BOF(BOF);

            // Register some events to RTView
            diagram.portions0BoundChanged += delegate(RectangleF bounds)
            {
                // Follows the first portion's bounds, refreshes the security data from the
                // diagram's stock code, then repaints the tier.
                this.SetBounds(bounds);
                SetData();
                view.DrawTier();
            };

            // 订阅股票代码改变的事件
            view.StockChanged += delegate(object sender, DataEventArgs<StockCode> target)
            {
                drawInfoObj.SecurityData = target.Data;
            };

            view.MouseDown += delegate(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // A press is routed to drawCenter in analysis mode or after any hover or
                    // selection. The state is reset to 0 first so that a press that hits nothing
                    // clears the selection. On a hit, the state becomes 2 and Vernier is switched
                    // off until release.
                    if (minView.ActionStatus == ActionStatus.AnalyseAction || SelectedAnalysisObj > 0)
                    {
                        SelectedAnalysisObj = 0;
                        drawCenter.MouseDown(sender, e);
                        DrawResizeMode result = drawCenter.HasSelectedObject(e.X, e.Y);
                        if (result != DrawResizeMode.None)
                        {
                            SelectedAnalysisObj = 2;
                            isVernier = minDiagram.Vernier;
                            minDiagram.Vernier = false;
                        }
                    }
                    else
                    {
                        if (SelectedAnalysisObj != 0)
                        {
                            SelectedAnalysisObj = 0;
                            drawCenter.CleanObjsSelected();
                            minView.DrawTier();
                        }
                    }
                    isDragging = true;
                }
            };
            view.MouseUp += delegate(object sender, MouseEventArgs e)
            {
                // Except in ConstantCopy mode, the release is forwarded and the mode is reset to
                // None, so each drawing mode ends after one press-release. In ConstantCopy, the
                // mode stays set and drawCenter does not receive the release.
                if (drawCenter.DrawingMode != AnalysisLineMode.ConstantCopy)
                {
                    drawCenter.MouseUp(sender, e);
                    DrawLineMode = AnalysisLineMode.None;
                }
                isDragging = false;
                // State 2 stays set after release, so only the next press clears it.
                if (SelectedAnalysisObj == 2)
                {
                    minDiagram.Vernier = isVernier;
                }
            };

            view.MouseDoubleClick += delegate(object sender, MouseEventArgs e)
            {
                drawCenter.MouseDBClick(sender, e);
            };

            view.MouseMove += delegate(object sender, MouseEventArgs e)
            {
                if (isDragging)
                {
                    drawCenter.MouseMove(sender, e);
                }
                else
                {
                    // Hover feedback applies only inside the first portion. Left, Right and Bottom
                    // handles show Cross when an object was hit, and SizeAll otherwise. Inner
                    // shows SizeAll and marks hover state 1, which routes the next press to
                    // drawCenter.
                    if (minDiagram.Portions[0].Bounds.Contains(e.X, e.Y))
                    {
                        DrawResizeMode result = drawCenter.HasSelectedObject(e.X, e.Y);
                        if (result == DrawResizeMode.Left ||
                            result == DrawResizeMode.Right ||
                            result == DrawResizeMode.Bottom)
                        {
                            if (SelectedAnalysisObj == 2)
                                minView.Cursor = Cursors.Cross;
                            else
                                minView.Cursor = Cursors.SizeAll;
                        }
                        else if (result == DrawResizeMode.Inner)
                        {
                            minView.Cursor = Cursors.SizeAll;
                            if (SelectedAnalysisObj == 0)
                                SelectedAnalysisObj = 1;
                        }
                        else
                        {
                            if (minView.ActionStatus == ActionStatus.AnalyseAction)
                                minView.Cursor = Cursors.Cross;
                            else
                                minView.Cursor = Cursors.Default;
                        }
                    }
                }

            };

            view.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                // Delete removes through drawCenter and then repaints the tier.
                if (e.KeyValue == (int)Keys.Delete)
                {
                    DrawCenter.Delete();
                    minView.DrawTier();
                }

            };
		}
		private void Update(Object sender)
		{
			minView.DrawTier();
		}

		/// <summary>
		/// Maps x to a bar index from XYStatus N and Offset over the diagram bounds. An index
		/// outside the data, or null data, gives false with zeros. The date is always the diagram's
		/// current date, and the time is that bar's TimeStamp.
		/// </summary>
		private bool ConvertXtoN(float x, out int date, out int time)
		{
			int index = XYUtilityEx.GetIndex(x, minDiagram.XYStatus.N, minDiagram.XYStatus.Offset, minDiagram.Bounds);
            if (index < 0 || minDiagram.Data == null || index >= minDiagram.Data.Length)
            {
                date = 0;
                time = 0;
                return false;
            }
			date = minDiagram.GetCurrentDateEx();
			time = minDiagram.Data[index].TimeStamp;

			return true;
		}
		/// <summary>
		/// Always succeeds, even for a y outside the portion, because the price is extrapolated
		/// from the first portion's range, offset and bounds.
		/// </summary>
		private bool ConvertYtoP(float y, out float price)
		{
			price = XYUtilityEx.GetData(y, minDiagram.Portions[0].Range, 
			minDiagram.Portions[0].Offset, minDiagram.Portions[0].Bounds);
			return true;
		}

		/// <summary>
		/// Inverse of ConvertXtoN: finds the first bar whose TimeStamp equals time and returns its
		/// x.
		/// </summary>
		private bool ConvertNtoX(int date, int time, out float x)
		{
			x = 0;
			if (minDiagram.Data == null) return false;

			// Any other date, or a time that matches no bar, yields -1 and no x.
			int index = Array.FindIndex(minDiagram.Data,
                data => (date == minDiagram.GetCurrentDateEx() && data.TimeStamp == time));
			if (index < 0) return false;
			x = XYUtilityEx.GetX(index, minDiagram.XYStatus.N, minDiagram.XYStatus.Offset, minDiagram.Bounds);

			return true;		
		}

		/// <summary>
		/// Inverse of ConvertYtoP; it also always returns true.
		/// </summary>
		private bool ConvertPtoY(float price, out float y)
		{
			y = XYUtilityEx.GetY(price, minDiagram.Portions[0].Range,
				minDiagram.Portions[0].Offset, minDiagram.Portions[0].Bounds);

			return true;
		}

		/// <summary>
		/// Uses the same date-and-time match as ConvertNtoX, so a point is contained exactly when
		/// ConvertNtoX can place it.
		/// </summary>
		private bool ContainsData(int date, int time)
        {
            if (minDiagram.Data == null) return false;

            int index = Array.FindIndex(minDiagram.Data,
                data => (date == minDiagram.GetCurrentDateEx() && data.TimeStamp == time));

            return (index >= 0);
        }

        /// <summary>
        /// True only for the first bar of the current date; null or empty data gives false.
        /// </summary>
        private bool BOF(int date, int time)
        {
            if (minDiagram.Data == null || minDiagram.Data.Length == 0) return false;

            return date == minDiagram.GetCurrentDateEx() && time == minDiagram.Data[0].TimeStamp;
        }

        /// <summary>
        /// True only for the last bar of the current date; null or empty data gives false.
        /// </summary>
        private bool EOF(int date, int time)
        {

            if (minDiagram.Data == null || minDiagram.Data.Length == 0) return false;

            return date == minDiagram.GetCurrentDateEx() && time == minDiagram.Data[minDiagram.Data.Length - 1].TimeStamp;
        }

        /// <summary>
        /// Repeats the constructor's callback assignments so that drawCenter and its info object
        /// call back into this instance again. The view event subscriptions are not repeated, so
        /// calling this adds no duplicate handlers.
        /// </summary>
        public void ResetDrawObjsEvents()
        {
            drawCenter.Update = new NotifyEvent(Update);
            drawCenter.SetDrawingFrom(minView);
            drawInfoObj.OnCodeNumChange = new NotifyEvent(drawCenter.CodeNumChanged);

            // Register AnalyLine to DrawCenter
            this.drawCenter.DrawInfoObj.ConvertXtoN = new ConvertXtoN(ConvertXtoN);
            this.drawCenter.DrawInfoObj.ConvertYtoP = new ConvertYtoP(ConvertYtoP);
            this.drawCenter.DrawInfoObj.ConvertNtoX = new ConvertNtoX(ConvertNtoX);
            this.drawCenter.DrawInfoObj.ConvertPtoY = new ConvertPtoY(ConvertPtoY);
            this.drawCenter.DrawInfoObj.ContainsData = new ContainsData(ContainsData);
            this.drawCenter.DrawInfoObj.EOF = new EOF(EOF);
            this.drawCenter.DrawInfoObj.BOF = new BOF(BOF);
        }

		private void SetData()
		{
			drawInfoObj.SecurityData = minDiagram.StockCode;
		}
		
		/// <summary>
		/// Goes through the DrawLineMode setter so that the view's status, cursor and tier are
		/// restored.
		/// </summary>
		public void EndDrawLine()
		{
			if(DrawLineMode== AnalysisLineMode.None) return;
            DrawLineMode = AnalysisLineMode.None;
		
		}
		/// <summary>
		/// Reads and writes drawCenter.DrawingMode, and acts only when the value changes. Switching
		/// between two non-None modes keeps the cursor saved at the first switch.
		/// </summary>
		public AnalysisLineMode DrawLineMode
		{
			get { return DrawCenter.DrawingMode; }
			set
			{
				if (DrawCenter.DrawingMode != value)
				{
					if (DrawCenter.DrawingMode == AnalysisLineMode.None) 
						savedCursor=minView.Cursor;
					DrawCenter.DrawingMode = value;
					// Back to None: this object is hidden, the saved status and cursor return, and
					// the tier layer is dropped before a full redraw.
					if (DrawCenter.DrawingMode == AnalysisLineMode.None)
					{
						base.Visible = false;
						minView.ActionStatus=lastActionStatus;
						minView.Cursor = savedCursor;
						minView.Tier=false;
						minView.Draw();
						minView.DrawActiveObjects();
					}
					else
					{
						base.Visible = true;
						minView.Tier=true;
						// AnalyseAction is never recorded as the status to restore, so entering a
						// mode twice still returns to the earlier status.
						if(minView.ActionStatus !=ActionStatus.AnalyseAction)
							lastActionStatus=minView.ActionStatus;
						minView.ActionStatus=ActionStatus.AnalyseAction;
						minView.DrawTier();
					}
				}
            }
        }
        public bool IsShowSystemLine
        {
            get { return drawCenter.IsShowSystemLine; }
            // The setter triggers a full redraw so the change shows at once.
            set { drawCenter.IsShowSystemLine = value; minView.Draw(); }
        }

		public void Draw(Graphics g)
		{
			drawCenter.Draw(g);
		}

		private float GetCursorPrice(int x, int y)
		{

			// Returns 0 when y lies outside this object's vertical bounds less one pixel at each
			// edge; otherwise it gives the first portion's price at y.
			if(y<Top+1 || y>Bottom-1) return 0;
			else

				return XYUtilityEx.GetData(y, minDiagram.Portions[0].Range,minDiagram.Portions[0].Offset, minDiagram.Portions[0].Bounds);
		}

		public void AppendContextMenuStrip(ContextMenuStrip menu)
		{
			ToolStripMenuItem newLine = new ToolStripMenuItem("新的画线");
			string[] names = { "线段", "射线", "水平线" };
			AnalysisLineMode[] modes = { AnalysisLineMode.Line, AnalysisLineMode.Ray, AnalysisLineMode.HLine };
			for (int i = 0; i < modes.Length; i++)
			{
				// A fresh local for each pass gives each click handler its own mode rather than
				// the loop's last one; the current mode is shown checked.
				AnalysisLineMode mode = modes[i];
				newLine.DropDownItems.Add(new ToolStripMenuItem(names[i], null, delegate { DrawLineMode = mode; }) { Checked = DrawLineMode == mode });
			}
			menu.Items.Add(newLine);
		}

	}
}
