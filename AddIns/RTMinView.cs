/*
 * Shows a minute-by-minute intraday chart for one security inside an add-in container. Most of the
 * work is handed off: an RTMinDiagram holds the display state and does the painting, and a
 * DrawAnalysisLine handles analyst lines. The container injects the services through property
 * setters. A change of stock, trade date, visibility or load calls Request, which asks stockQuote
 * for minute data and extra series, then paints at once from whatever data is already cached.
 * Subscribed response topics redraw the chart again when their data matches the current code.
 * Keyboard and right-click menu actions change diagram flags, and nearly every change ends with
 * Draw followed by DrawActiveObjects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using BRITEZA.RENRILIN.AddIn;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.MVC.EventBroker;
using BRITEZA.RENRILIN.Remoting;

namespace BRITEZA.RENRILIN.AddIns
{
	[AddInPart("分时走势", "行情", "DORREVEL", "1.0", "2009-3-30", "RTMin")]
	public partial class RTMinView : TierChart
	{
		/// <summary>
		/// Read only in PopUp, where the user's data level decides whether the order-ticket items
		/// appear.
		/// </summary>
		private IRemoting remoting;
		/// <summary>
		/// Injected by the container and used without a null check, so it must be set before any
		/// request path runs.
		/// </summary>
		private IStockQuote stockQuote;
		/// <summary>
		/// Until this is injected, OnDraw and OnDrawActiveObjects paint nothing; CanAddAddon also
		/// reads its colour table.
		/// </summary>
		private BRITEZA.RENRILIN.Entity.Style style;
		private IAddInContainer addInContainer;

		/// <summary>
		/// Owns the stock code, trade date, day count, overlay list and every display flag; the
		/// view's properties read and write through it.
		/// </summary>
		private RTMinDiagram diagram;
		private DrawAnalysisLine analysisLine;
		/// <summary>
		/// Holds the last popup so the next PopUp call can dispose it before building a new one.
		/// </summary>
		private ContextMenuStrip contextMenu;
		

		public RTMinView()
		{
			InitializeComponent();
			diagram = new RTMinDiagram(this);
			// Requests every entry of e.Data except the last, from the second-to-last down to
			// index 0; for example, three days request days[1] then days[0], while an empty or
			// one-element array requests nothing.
			diagram.DaysChanged += delegate(object sender,ResponseEventArgs<int[]> e)
			{		
				int[] days = e.Data;
				for (int i = days.Length - 2; i >= 0; i--)
				{
					stockQuote.RequestMinuteData(this.StockCode.Exchange, this.StockCode.StockId, days[i]);
				}
			};
			// A right click opens the context menu; any other button is tested against the
			// hide-flow tag area.
			this.MouseClick += delegate(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Right)
				{
					PopUp(e.X, e.Y);
				}
				else
				{
					//判断用户是否点击了隐藏资金流向
					if (diagram.HideBound.Contains(e.Location))
					{
						// The flag is toggled only when someone subscribes to HideFlowChanged, so
						// a click with no subscriber changes nothing.
						if (null != HideFlowChanged)
						{
							diagram.IsHideFlow = !diagram.IsHideFlow;
							HideFlowChanged(this, new DataEventArgs<bool>(diagram.IsHideFlow));
						}
					}
				}
			};

			// Created after the diagram because it draws against it; the handler added below runs
			// after the request handler above, since handlers fire in subscription order.
			this.analysisLine = new DrawAnalysisLine(this, diagram);
			//如果切换的交易日了、或者多日分时，则强制重新计算画线
			diagram.DaysChanged += (s, e) =>
			{ this.analysisLine.EndDrawLine(); };
		}

		#region 容器注入属性
		/// <summary>
		/// Only Remoting exposes a getter; the other injected services are write-only.
		/// </summary>
		[Dependency]
		public IRemoting Remoting
		{
			get { return remoting; }
			set { remoting = value; }
		}
		[Dependency]
		public IStockQuote StockQuote
		{
			set { stockQuote = value; }
		}
		[Dependency]
		public Style Style
		{
			set { style = value; }
		}
		[Dependency]
		public IAddInContainer AddInContainer
		{
			set { addInContainer = value; }
		}
		#endregion

		#region 切换证券
		[LinkageEventPublication("切换证券代码")]
		public event EventHandler<DataEventArgs<StockCode>> StockChanged;

		[LinkageEventPublication("可见状态切换")]
		public event EventHandler<DataEventArgs<bool>> VisibleChanged;

		[LinkageEventPublication("资金流向状态切换")]
		public event EventHandler<DataEventArgs<bool>> HideFlowChanged;

		/// <summary>
		/// Linkage entry point: it only sets the code and requests data, without raising
		/// StockChanged or updating the index sub-chart or flow tag the way the StockCode setter
		/// does.
		/// </summary>
		[LinkageEventSubscription("设置证券代码")]
		public void SetStock(object sender, DataEventArgs<StockCode> e)
		{
			if (!diagram.StockCode.Equals(e.Data))
			{
				diagram.StockCode = e.Data;
				Request();
			}
		}

		[AddInParameter]
		[System.ComponentModel.Browsable(false)]
		public StockCode StockCode
		{
			get { return diagram.StockCode; }
			set
			{
				// Assigning an equal code does nothing: no request, no event.
				if (!diagram.StockCode.Equals(value))
				{
					diagram.StockCode = value;
					Request();
					if (StockChanged != null)
					{
						StockChanged(this, new DataEventArgs<StockCode>(diagram.StockCode));
					}

					// Up/down counts are switched on only for these two codes, and only when the
					// index sub-chart exists.
					if ((value.StockId == "399300"
						|| value.StockId == "000300")
						&& diagram.indexPortionDiagram != null)
					{
						//如果为沪深300则启用涨跌家数
						diagram.indexPortionDiagram.IsUdsEnabled = true;
					}
					else if (diagram.indexPortionDiagram != null)
					{
						diagram.indexPortionDiagram.IsUdsEnabled = false;
					}
					// If StockDA has no data for the code, default(StockInfo) is used for the
					// instrument-type test below.
					StockData stockData = StockDA.Get(diagram.StockCode);
					StockInfo stockInfo = (stockData != null) ? stockData.Get<StockInfo>() : default(StockInfo);
					//显示资金流向
					if (stockInfo.InstrumentType == InstrumentType.ShangHaiA
						|| stockInfo.InstrumentType == InstrumentType.ShenZhenA
						|| stockInfo.InstrumentType == InstrumentType.GrowthEnterprise)
					{
						diagram.IsShowHideFlowTag = true;
					}
					else
					{
						diagram.IsShowHideFlowTag = false;
					}
				}
			}
		}

		[AddInParameter]
		[System.ComponentModel.Browsable(false)]
		public TradeDate TradeDate
		{
			get { return diagram.TradeDate; }
			set
			{
				// As with StockCode, an equal value skips the request; the menu's current-day item
				// assigns default(TradeDate) through here.
				if (!diagram.TradeDate.Equals(value))
				{
					diagram.TradeDate = value;
					Request();
				}
			}
		}
		#endregion

		#region 请求分时数据
		protected override void OnVisibleChanged(EventArgs e)
		{
			// Becoming visible resets the analysis line's data periods and events and then fetches
			// data, because Request does nothing while hidden; VisibleChanged is raised on both
			// show and hide.
			base.OnVisibleChanged(e);
			if (Visible)
			{
				// 重新得到画线的合法数据周期
				this.analysisLine.DrawInfoObj.DataPeriods = DataPeriods.All;
				this.analysisLine.ResetDrawObjsEvents();
				Request();
			}
			if (VisibleChanged != null)
			{
				VisibleChanged(this, new DataEventArgs<bool>(Visible));
			}
		}
		protected override void OnLoad(EventArgs e)
		{
			// Request returns at once if the control is not yet visible, and diagram.Init() runs
			// afterwards in either case.
			base.OnLoad(e);
			Request();

			//初始化历史分时图
			diagram.Init();
		}
		[EventSubscription("topic://BRITEZA.RENRILIN.Interface/StockQuote/QuoteDataUpdate")]
		public void OnQuoteDataUpdate(object sender, EventArgs e)
		{
			//当它为历史图的时候阻止请求行情
			if (diagram.TradeDate.Date > 0)
				return;
			RequestData();
		}
		private void Request()
		{
			// Drawing right after the requests shows cached data first; the response handlers
			// repaint when new data arrives.
			if (!Visible)
				return;
			RequestData();
			Draw();
			DrawActiveObjects();
		}
		private void RequestDataList(byte exchange, int cmd, string code)
		{
			// The payload is one exchange byte followed by the 12 bytes that
			// UnicodeUtility.GetBytes(code, 12) returns, and it is sent only when the quote
			// service is authenticated.
			if (stockQuote.IsAuthenicated)
			{
				using (MemoryStream ms = new MemoryStream())
				{
					ms.WriteByte(exchange);
					ms.Write(UnicodeUtility.GetBytes(code, 12), 0, 12);
					stockQuote.Request(cmd, ms.ToArray());
				}
			}
		}

		/// <summary>
		/// 分时数据
		/// </summary>
		private void RequestData()
		{
			if (!Visible)
				return;

			// The main code and each overlay are requested for the same diagram.TradeDate.Date;
			// Hong Kong codes skip the overlays.
			stockQuote.RequestMinuteData(this.StockCode.Exchange, this.StockCode.StockId, diagram.TradeDate.Date);
			if (this.StockCode.Exchange != ExchangeType.HK)//港股没有叠加
			{
				diagram.Addons.ForEach(delegate(StockCode stock)
				{
					stockQuote.RequestMinuteData(stock.Exchange, stock.StockId, diagram.TradeDate.Date);
				});
			}
			//涨跌家数指标请求
			this.RequestOrderTickets();
			this.RequestStockUpDownStat();
		}

		/// <summary>
		/// 香蕉线
		/// </summary>
		private void RequestOrderTickets()
		{
			// Sent only when at least one of the two order-ticket lines is switched on; the body
			// is the binary form of the current code.
			if (diagram.OrderTicketsPrice || diagram.OrderTicketsVolume)
			{
				this.stockQuote.Request((int)MsgID.MinuteLatestTimeAndBananaLine, BinaryUtility.GetBytes(this.StockCode));
			}
		}

		/// <summary>
		/// 涨跌家数
		/// </summary>
		private void RequestStockUpDownStat()
		{
			// Sent only for these two codes when the index sub-chart shows the up/down-count
			// indicator. The body is 21 bytes: 1 exchange byte, a 12-byte code, then the int32
			// values 0 and 930 written by BitConverter.
			if ((StockCode.StockId == "399300" || StockCode.StockId == "000300")
					&& diagram.indexPortionDiagram != null && diagram.indexPortionDiagram.IdxName == "涨跌家数")
			{
				using (MemoryStream stream = new MemoryStream())
				{
					stream.WriteByte((byte)StockCode.Exchange);
					stream.Write(UnicodeUtility.GetBytes(StockCode.StockId, 12), 0, 12);
					stream.Write(BitConverter.GetBytes(0), 0, 4);
					stream.Write(BitConverter.GetBytes(930), 0, 4);
					this.stockQuote.Request((int)MsgID.StockUpDownStatData, stream.ToArray());
				}
			}
		}
		#endregion
		#region 处理分时数据
		[EventSubscription("topic://BRITEZA.RENRILIN.Interface/StockQuote/Responsed")]
		public void OnResponsed(object sender, ResponseEventArgs<ResponseData> e)
		{
			ResponseData data = e.Data;
			// Order-ticket replies must also be Usable; the up/down branch below does not check
			// that flag.
			if (data.Command == (int)MsgID.MinuteLatestTimeAndBananaLine && data.Usable)//香蕉线数据
			{
				#region 香蕉线数据
				// Layout: byte 0 is the exchange, bytes 1–12 the UTF-16 code, bytes 13–14 an Int16
				// count; the records therefore start at offset 15.
				int offset = 0;
				ExchangeType exchange = (ExchangeType)data.Body[offset];
				offset++;
				string stockId = UnicodeEncoding.Unicode.GetString(data.Body, offset, 12);
				offset += 12;


				// Replies for any other code are dropped, because the quote topic is shared.
				if (StockCode.Equals(exchange, stockId))
				{
					int count = BitConverter.ToInt16(data.Body, offset);
					offset += 2;
					if (count > 0)
					{
						// The records are cached in StockDA under the current code before the
						// repaint, and a count of zero leaves the earlier cache in place.
						StockDA.Set<OrderTicketsAverageItem[]>(this.StockCode, BinaryUtility.GetObjects<OrderTicketsAverageItem>(data.Body, offset, count));
						Draw();
						DrawActiveObjects();
					}
				}
				#endregion
			}
			else if (data.Command == (int)MsgID.StockUpDownStatData)
			{
				#region 涨跌家数数据
				// Layout: exchange byte, 12-byte code, then an Int32 trade date at offset 13,
				// which brings the cursor to 17.
				int offset = 0;
				ExchangeType exchange = (ExchangeType)data.Body[offset];
				offset++;
				string stockId = UnicodeEncoding.Unicode.GetString(data.Body, offset, 12);
				offset += 12;
				int tradeDate = BitConverter.ToInt32(data.Body, offset);
				offset += 4;
				if (this.StockCode.Equals(exchange, stockId))
				{
					// The count is read as 16 bits but the cursor moves 4 bytes, so the records
					// start at offset 21.
					int count = BitConverter.ToInt16(data.Body, offset);
					offset += 4;
					if (count > 0)
					{
						//设置进图形里
						diagram.SetUdsData(BinaryUtility.GetObjects<StockUpDownStatData>(data.Body, offset, count));

						this.Draw();
						this.DrawActiveObjects();
					}
				}
				#endregion
			}
		}

		[EventSubscription("topic://BRITEZA.RENRILIN.Interface/StockQuote/MinuteDataResponsed")]
		public void OnMinuteDataResponsed(object sender, ResponseEventArgs<StockItem<int>> e)
		{
			// Overlay replies are accepted only for codes other than Hong Kong ones, matching
			// RequestData.
			if (this.StockCode.Equals(e.Data.StockCode) || (this.StockCode.Exchange != ExchangeType.HK && diagram.Addons.Contains(e.Data.StockCode)))
			{
				// A single-day chart repaints on any matching reply; a multi-day chart repaints
				// only when the reply's date is one of its days, or 0.
				if (diagram.Days == 1)
				{
					Draw();
					DrawActiveObjects();
				}
				else if (diagram.ContainsTradeDate(e.Data.Data) || e.Data.Data == 0)
				{
					Draw();
					DrawActiveObjects();
				}
			}
		}
		#endregion

		#region 绘图
		//主区域
		protected override void OnDraw(Graphics g, RectangleF bounds)
		{
			// diagram.Init(bounds, style) runs on every paint, so the layout follows the current
			// bounds and style.
			if (style == null)
				return;

			diagram.Init(bounds, style);
			diagram.Draw(g);
		}
		protected override void OnDrawActiveObjects(Graphics g, RectangleF bounds, Action<Rectangle> cacheRectangle)
		{
			if (style == null)
				return;

			diagram.DrawActiveObjects(g, cacheRectangle);
		}

		//分析师画线区域
		protected override void OnDrawTier(Graphics g, RectangleF bounds)
		{
			// Analyst lines are painted only on a single-day chart, which matches the menu showing
			// their items only when Days <= 1.
			if (!(diagram.Days > 1))
				this.analysisLine.Draw(g);
		}
		#endregion


		#region 选择功能
		/// <summary>
		/// Stored only in this class; the starting value is Arrow.
		/// </summary>
		public ActionStatus ActionStatus
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}
		private ActionStatus status = ActionStatus.Arrow;
		#endregion

		#region 事件响应
		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow keys and Tab are claimed as input keys, so they reach OnKeyDown instead of
			// moving focus.
			switch (keyData)
			{
				case Keys.Tab:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					return true;
				default:
					return base.IsInputKey(keyData);
			}
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			switch (e.KeyCode)
			{
				// Zoom is disabled for Hong Kong codes, and the chart repaints only when Zoom
				// reports a change.
				case Keys.Up:
					if (this.StockCode.Exchange == ExchangeType.HK)
						return;
					if (diagram.Zoom(true))
					{
						ReDraw();
						DrawActiveObjects();
					}
					break;
				case Keys.Down:
					if (this.StockCode.Exchange == ExchangeType.HK)
						return;
					if (diagram.Zoom(false))
					{
						ReDraw();
						DrawActiveObjects();
					}
					break;
				// Moving the cursor changes only the overlay layer, so just the active objects are
				// redrawn.
				case Keys.Left:
					if (diagram.Move(-1))
					{
						DrawActiveObjects();
					}
					break;
				case Keys.Right:
					if (diagram.Move(1))
					{
						DrawActiveObjects();
					}
					break;
				case Keys.Home:
					if (diagram.MoveToFirst())
					{
						DrawActiveObjects();
					}
					break;
				case Keys.End:
					if (diagram.MoveToLast())
					{
						DrawActiveObjects();
					}
					break;
				case Keys.Return://切换K线
					// Loads the document that VersionUtility returns for the "KLine_Page" key.
					addInContainer.LoadDocument(VersionUtility.GetObject<string>("KLine_Page"));
					break;
				case Keys.Tab://半场
					// Half-session mode is not available for Hong Kong codes.
					if (this.StockCode.Exchange == ExchangeType.HK)
						return;
					diagram.Half = !diagram.Half;
					Draw();
					DrawActiveObjects();
					break;
				#region 选择股票
				case Keys.O:
					// Control must be the only modifier held, and a free overlay colour must
					// remain; empty or duplicate picks are ignored.
					if (ModifierKeys == Keys.Control && CanAddAddon)//选择股票
					{
						StockCode stock = new StockPicker().Pick();
						if (!stock.IsEmpty && !diagram.Addons.Contains(stock))
						{
							diagram.Addons.Add(stock);
							Request();
						}
					}
					break;
				case Keys.G://清空所有
					if (ModifierKeys == Keys.Control)
					{
						// Clearing needs no request, because the main series stays cached.
						diagram.Addons.Clear();
						Draw();
						DrawActiveObjects();
					}
					break;
				#endregion
				default:
					// Alt must be the only modifier held; Hong Kong codes ignore these day-count
					// shortcuts.
					if (ModifierKeys == Keys.Alt)
					{
						if (this.StockCode.Exchange == ExchangeType.HK)
							return;
						// KeyCode, not KeyValue: under Mono KeyValue keeps the Alt bit
						if ((int)e.KeyCode >= (int)Keys.D0 && (int)e.KeyCode <= (int)Keys.D9)
						{
							// Alt+3 gives 3 days, and Alt+0 maps to 10, so the range is 1–10.
							diagram.Days = ((int)e.KeyCode == (int)Keys.D0) ? 10 : (int)e.KeyCode - (int)Keys.D0;
							Draw();
							DrawActiveObjects();
						}
						else if ((int)e.KeyCode >= (int)Keys.NumPad0 && (int)e.KeyCode <= (int)Keys.NumPad9)
						{
							diagram.Days = ((int)e.KeyCode == (int)Keys.NumPad0) ? 10 : (int)e.KeyCode - (int)Keys.NumPad0;
							Draw();
							DrawActiveObjects();
						}
					}
					break;
			}
		}
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			switch (e.KeyCode)
			{
				// Stepping to the previous or next security goes through the StockCode setter, so
				// it requests data and raises StockChanged.
				case Keys.Prior://切换前一只证券
					StockCode = StockDA.Next(StockCode, -1);
					break;
				case Keys.Next://切换后一只证券
					StockCode = StockDA.Next(StockCode, 1);
					break;
			}
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// Integer division means one notch with Delta 120 (the usual scroll delta) moves to
			// Next(code, -1), while a partial delta such as 60 gives a step of 0 and leaves the
			// code unchanged.
			int step = e.Delta / SystemInformation.MouseWheelScrollDelta;
			StockCode = StockDA.Next(StockCode, -step);
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Only the active layer repaints, and only when SetXY reports a change.
			if (diagram.SetXY(e.X, e.Y))
			{
				DrawActiveObjects();
			}
		}
		private void PopUp(int x, int y)
		{
			StockData stockData = StockDA.Get(this.StockCode);
			StockInfo info = (stockData != null) ? stockData.Get<StockInfo>() : default(StockInfo);

			// 上次弹出的菜单已关闭，先释放
			if (contextMenu != null)
				contextMenu.Dispose();
			// The menu is rebuilt on every right click, so each item's label and check state
			// reflect the diagram as it is now.
			ContextMenuStrip cms = contextMenu = new ContextMenuStrip();

			// For Hong Kong codes the menu keeps only the index toggle, plus the analyst items on
			// a single-day chart.
			if (this.StockCode.Exchange != ExchangeType.HK)//港股没有叠加和多日分时
			{

				// On a historical chart this is the only item in this group; it resets TradeDate
				// through its setter, which requests data again.
				if (diagram.TradeDate.Date > 0)
				{
					cms.Items.Add(new ToolStripMenuItem("当前交易日", null, delegate(object sender, EventArgs e) { TradeDate = default(TradeDate); }));
				}
				else
				{
					//非新股
					MarketInfo marketInfo = StockDA.Get(this.StockCode.Exchange);
					QuoteInfo quoteInfo = (stockData != null) ? stockData.Get<QuoteInfo>() : default(QuoteInfo);
					// The price-limit axis item is offered only when the market's OrigDate is
					// later than the listing date; missing quote data falls back to
					// default(QuoteInfo).
					if (marketInfo.OrigDate > quoteInfo.ListDate)
					{
						ToolStripMenuItem mi = new ToolStripMenuItem("涨跌停坐标", null,
							delegate(object sender, EventArgs e)
							{
								diagram.PriceLimit = !diagram.PriceLimit;
								Draw();
								DrawActiveObjects();
							}
						);
						mi.Checked = diagram.PriceLimit;
						cms.Items.Add(mi);
					}

					ToolStripMenuItem halfMenu = new ToolStripMenuItem("半场走势", null,
						delegate(object sender, EventArgs e)
						{
							diagram.Half = !diagram.Half;
							Draw();
							DrawActiveObjects();
						}
					);
					halfMenu.Checked = diagram.Half;
					cms.Items.Add(halfMenu);

					ToolStripMenuItem dayMenu = new ToolStripMenuItem("多日分时图");
					cms.Items.Add(dayMenu);
					dayMenu.DropDown.Items.Add(new ToolStripMenuItem("当日分时图", null, delegate(object sender, EventArgs e)
					{
						diagram.Days = 1;
						Draw();
						DrawActiveObjects();
					}) { Checked = diagram.Days == 1 });
					dayMenu.DropDown.Items.Add(new ToolStripSeparator());
					// Items 2–10 share the SetDays handler, with each day count stored in Tag.
					for (int i = 2; i <= 10; i++)
					{
						ToolStripMenuItem mi = new ToolStripMenuItem(string.Format("最近{0}日", i), null, SetDays);
						mi.Tag = i;
						mi.Checked = diagram.Days == i;
						dayMenu.DropDown.Items.Add(mi);
					}
				}

				// Overlays are offered only for the current trading day.
				if (diagram.TradeDate.Date == 0)
				{
					//品种叠加
					if (CanAddAddon)//支持的叠加数目
					{
						ToolStripMenuItem addonMenu = new ToolStripMenuItem("叠加品种");
						cms.Items.Add(addonMenu);
						// Hidden when the security is itself a top index; switching it on requests
						// data, while switching it off only repaints.
						if (!info.IsTopIndex)
						{
							addonMenu.DropDown.Items.Add(new ToolStripMenuItem("大盘", null, delegate(object sender, EventArgs e)
							{
								if (diagram.Addons.MainIndex)
								{
									diagram.Addons.SetMainIndex(this.StockCode, false);
									this.Draw();
									this.DrawActiveObjects();
								}
								else
								{
									diagram.Addons.SetMainIndex(this.StockCode, true);
									Request();
								}
							}) { Checked = diagram.Addons.MainIndex }
							);
						}
						addonMenu.DropDown.Items.Add(new ToolStripMenuItem("选择", null, delegate(object sender, EventArgs e)
						{
							StockCode stock = new StockPicker().Pick();
							if (!stock.IsEmpty && !diagram.Addons.Contains(stock))
							{
								diagram.Addons.Add(stock);
								Request();
							}
						}));
					}
					if (diagram.Addons.Count > 0)
					{
						ToolStripMenuItem miDel = new ToolStripMenuItem("删除叠加");
						cms.Items.Add(miDel);
						miDel.DropDown.Items.Add(new ToolStripMenuItem("全部", null, delegate(object sender, EventArgs e)
						{
							diagram.Addons.Clear();
							this.Draw();
							this.DrawActiveObjects();
						}));
						// Only overlays with StockDA data get their own removal item, but "全部"
						// removes every overlay.
						diagram.Addons.ForEach(
							delegate(StockCode stock)
							{
								StockData stockdata = StockDA.Get(stock);
								if (stockdata != null)
								{
									string sname=stockdata.Get<StockInfo>().Symbol;
									ToolStripMenuItem dMenu = new ToolStripMenuItem(sname, null,
										delegate(object sender, EventArgs e) { diagram.Addons.Remove(stock); Draw(); DrawActiveObjects(); });
									miDel.DropDown.Items.Add(dMenu);
								}
							}
						);
					}
				}
			}


			if (this.StockCode.Exchange != ExchangeType.HK)//港股没有以下指标
			{
				cms.Items.Add(new ToolStripSeparator());
			}

			//指标叠加
			{
				ToolStripMenuItem menu = new ToolStripMenuItem("分时指标", null, delegate(object sender, EventArgs e)
				{
					diagram.IsShowIndex = !diagram.IsShowIndex;
					Draw();
					DrawActiveObjects();
				});
				menu.Checked = diagram.IsShowIndex;
				cms.Items.Add(menu);

			}

			// Shown only on a single-day chart, matching OnDrawTier.
			if (diagram.Days <= 1)
			{
				cms.Items.Add(new ToolStripSeparator());

				ToolStripMenuItem analystsMenu = new ToolStripMenuItem("显示分析师画线", null,
					delegate(object sender, EventArgs e)
					{
						this.analysisLine.IsShowSystemLine = !this.analysisLine.IsShowSystemLine;
					});
				analystsMenu.Checked = this.analysisLine.IsShowSystemLine;
				cms.Items.Add(analystsMenu);

				cms.Items.Add(new ToolStripSeparator());
				ToolStripMenuItem drawListMenu = new ToolStripMenuItem("显示分析师画线列表", null,
					delegate(object sender, EventArgs e)
					{
						FrmDrawView frmDrawView = new FrmDrawView();
						frmDrawView.Show(this.FindForm());
					});
				cms.Items.Add(drawListMenu);

				// 新的画线
				this.analysisLine.AppendContextMenuStrip(cms);

				if (this.StockCode.Exchange != ExchangeType.HK)//港股没有以下指标
				{
					cms.Items.Add(new ToolStripSeparator());
				}
			}

			if (this.StockCode.Exchange != ExchangeType.HK)//港股没有以下指标
			{

				StockData sd = StockDA.Get(StockCode);
				// Indices and codes without StockDA data get none of the auction, order-ticket or
				// sector items.
				if (!(sd != null && sd.Get<StockInfo>().IsIndex))
				{
					//集合竞价
					if (diagram.Days == 1 && !diagram.Half)
					{
						ToolStripMenuItem menu = new ToolStripMenuItem("集合竞价", null, delegate(object sender, EventArgs e)
						{
							diagram.BeforeOrder = !diagram.BeforeOrder;
							Draw();
							DrawActiveObjects();
						});
						menu.Checked = diagram.BeforeOrder;
						cms.Items.Add(menu);
					}


					if (diagram.TradeDate.Date == 0)//当前交易日
					{
						// The order-ticket lines need the current date and the Depth data level;
						// switching one on sends a request, while switching it off only repaints.
						if (remoting.Identity.Right.DataLevel == UserDataLevel.Depth)
						{
							//香蕉线
							{
								ToolStripMenuItem menu = new ToolStripMenuItem("盘口隧道", null, delegate(object sender, EventArgs e)
								{
									diagram.OrderTicketsPrice = !diagram.OrderTicketsPrice;
									if (diagram.OrderTicketsPrice)
									{
										RequestOrderTickets();
									}
									Draw();
									DrawActiveObjects();
								});
								menu.Checked = diagram.OrderTicketsPrice;
								cms.Items.Add(menu);
							}
							//委托量线
							{
								ToolStripMenuItem menu = new ToolStripMenuItem("操盘线", null, delegate(object sender, EventArgs e)
								{
									diagram.OrderTicketsVolume = !diagram.OrderTicketsVolume;
									if (diagram.OrderTicketsVolume)
									{
										RequestOrderTickets();
									}
									Draw();
									DrawActiveObjects();
								});
								menu.Checked = diagram.OrderTicketsVolume;
								cms.Items.Add(menu);
							}
						}
					}


					//板块
					{
						ToolStripMenuItem menu = new ToolStripMenuItem("所属板块", null, delegate(object sender, EventArgs e)
						{
							GroupOfStockFrm frm = new GroupOfStockFrm();
							frm.Init(StockCode, this.ParentForm);
							// Choosing a group fills its ID into the "QuoteTableByStockGroup"
							// template and opens that document.
							frm.OnShowStockOfGroup += (obj, arg) => { addInContainer.LoadDocument(string.Format(VersionUtility.GetObject<string>("QuoteTableByStockGroup"), arg.Item.ID)); };
							frm.Show();
						});
						cms.Items.Add(menu);
					}
				}
				// The watchlist and price-alert items need StockDA data for the code, and the
				// alert also needs the current trading day.
				if (sd != null)
				{
					if (this.StockCode.Exchange != ExchangeType.HK)
					{
						// 增加自选股
						{
							ToolStripMenuItem menu = new ToolStripMenuItem("加入到自选股", null, delegate(object sender, EventArgs e)
							{
								UserDefineFactory.GetInstance().InsertStockToUserDefineGroup(this.StockCode);
							});

							cms.Items.Add(menu);
						}
					}
					if (diagram.TradeDate.Date == 0)//当前交易日
					{
						//预警
						{
							ToolStripMenuItem menu = new ToolStripMenuItem("价位预警", null, delegate(object sender, EventArgs e)
							{
								AlarmStockManage.AddAlarmStock(this.StockCode, TopLevelControl as Form);
								Draw();
								DrawActiveObjects();
							});
							cms.Items.Add(menu);
						}

					}
				}
			}

			cms.Show(this, x, y);
		}
		/// <summary>
		/// 还可叠加：叠加线的颜色从 DefineColors[1] 起用
		/// </summary>
		private bool CanAddAddon
		{
			// For example, with 4 colours up to 3 overlays are allowed; a fourth is refused
			// because 3 > 3 is false.
			get { return style.DefineColors.Length - 1 > diagram.Addons.Count; }
		}
		private void SetDays(object sender, EventArgs e)
		{
			// Reads the day count that PopUp stored in Tag; senders that are not ToolStripItems
			// are ignored.
			if (sender is ToolStripItem)
			{
				ToolStripItem item = sender as ToolStripItem;
				this.diagram.Days = (int)item.Tag;
				this.Draw();
				this.DrawActiveObjects();
			}
		}
		#endregion
	}

}
