/*
 * Marks, on an intraday minute chart, the minutes at which announcements, news or commentary items
 * exist for the shown stock, and lists their titles when the mouse rests on a mark.
 * RequestClassicNewsMines fills a fresh item list through three chained asynchronous fetches; it
 * runs on a stock change, on first Init, on a five-minute timer and on the static SwitchClicked
 * event. Before each draw, Init stores the minute points and mouse state, and SetItems turns the
 * items into one flag byte per point. DrawElement paints a red diamond for each flagged point and
 * adds it to a shared GraphicsPath. DrawActiveObject and the double-click handler hit-test that
 * path, and the double-click opens the first item the last hover listed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Controls;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Client;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.AddIn;
using System.Data;
using BRITEZA.RENRILIN.Controls.Patterns;

namespace BRITEZA.RENRILIN.AddIns
{
	internal class NewsMineDiagram : IDiagram
	{
		/// <summary>
		/// Holds the JChart passed in, cast with "as"; it supplies the width for tip placement, the
		/// remoting factory for fetches, the owner form for the viewer and the control handed to
		/// ExecuteAsync.
		/// </summary>
		private RTMinView chart;
		private RTMinDiagram diagram;
		/// <summary>
		/// One byte per minute point in md; 1 means a diamond is drawn there. It is null when there
		/// are no items or when DrawElement finds drawing switched off.
		/// </summary>
		byte[] flagItems = null;
		//标志三角形位置
		private GraphicsPath path = new GraphicsPath();
		/// <summary>
		/// Minute points from the last Init; their TimeStamp values are HHmm integers, compared
		/// with each item's PTime.
		/// </summary>
		MinuteDataItem[] md = null;
		/// <summary>
		/// Mouse position and point count from the last Init, read by the flag test, the hover tips
		/// and the double-click.
		/// </summary>
		XYStatus xyStatus = null;

		/// <summary>
		/// The item list from the latest RequestClassicNewsMines; each call replaces it with a new
		/// instance.
		/// </summary>
		ClassicNewsMineList classicNewsMineList;

		/// <summary>
		/// Guids of the items the last hover listed, in row order; PopUp opens the first one.
		/// </summary>
		List<string> currentIDs;

		// 提示框的字体，每次悬停重画共用一个，图关闭时释放
		Font tipFont = new Font("宋体", 10);

		/// <summary>
		/// Wires the double-click, the refresh timer and the static switch event, and unhooks the
		/// timer, the event and the tip font when the chart is disposed.
		/// </summary>
		public NewsMineDiagram(JChart chart, RTMinDiagram diagram)
		{
			this.chart = chart as RTMinView;
			this.diagram = diagram;
			chart.MouseDoubleClick += (sender, e) =>
			{
				if ( e.Button == MouseButtons.Left )
				{
					// A double-click opens the viewer only when it lands inside a drawn diamond and
					// the last hover draw listed a title there.
					if (md != null && null != this.flagItems)
					{
						if (this.path.IsVisible(this.xyStatus.X, this.xyStatus.Y) && null != this.currentIDs && this.currentIDs.Count != 0)
						{
							this.PopUp(this.xyStatus.X, this.xyStatus.Y);
						}
					}
				}
			};

			var timer = new Timer();
			// 300000 ms is five minutes; this is the WinForms timer, so Tick runs on the UI
			// thread.
			timer.Interval = 300000;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Start();

			EventHandler switchClicked = (sender, e) =>
			{
				// Reads the sd field when the event fires, so a click refetches for the stock
				// shown then.
				this.RequestClassicNewsMines(sd);
			};
			ClassicNewsMineManage.SwitchClicked += switchClicked;
			// SwitchClicked is static: the closed chart's diagram leaves it, and its timer stops.
			chart.Disposed += (sender, e) =>
			{
				timer.Dispose();
				ClassicNewsMineManage.SwitchClicked -= switchClicked;
				tipFont.Dispose();
			};
		}

		void timer_Tick(object sender, EventArgs e)
		{
			this.RequestClassicNewsMines(sd);
		}

		StockData sd;

		public void Reset(StockData sd)
		{
			// Object.Equals also handles a null on either side. The field is set before the
			// request because the fetch callbacks compare each row's stock id with this.sd.
			if (!Object.Equals(sd, this.sd))
			{
				this.sd = sd;
				this.RequestClassicNewsMines(sd);
			}
		}

		public void Init(MinuteDataItem[] md, StockData sd, XYStatus xyStatus )
		{
			// Clears the diamonds from the previous paint; DrawElement adds back the ones drawn
			// this time.
			this.path.Reset();
			// The first Init starts a fetch only when Reset has not set a stock yet.
			if (null == this.sd)
			{
				this.RequestClassicNewsMines(sd);
			}
			// Flags are rebuilt from scratch on each Init, so a new md or a refilled item list
			// takes effect on the next paint.
			this.flagItems = null;
			this.md = md;
			this.xyStatus = xyStatus;
			this.sd = sd;
			///绘制之前设置
			SetItems();
		}

		/// <summary>
		/// 在分时走势图中，显示价盘公告、新闻、观点的“旗帜”
		/// </summary>
		/// <param name="i">动态数据的坐标位置</param>
		public void DrawElement(int i, float x, float w, Style style, Graphics g)
		{
			// With a nonzero TradeDate.Date, or the feature switched off, flagItems is cleared and
			// no diamond is drawn.
			if (this.diagram.TradeDate.Date > 0 || !DefineNewsMineManage.Open)
			{
				this.flagItems = null;
				return;
			}
			// 指数上不显示标志
			if (sd.Get<StockInfo>().IsIndex) { return; }
			// Draws only when flagItems was built for the same number of points as xyStatus
			// reports; a count change since SetItems suppresses every flag.
			if (this.flagItems != null && this.xyStatus != null && this.flagItems.Length == xyStatus.Count && this.flagItems.Length > i && null != (object)this.flagItems[i] && this.flagItems[i] > 0)
			{
				// A diamond 8 px wide and 8 px tall centred on (x, 30): top at y 26, bottom at y
				// 34, sides at x - 4 and x + 4.
				PointF[] diamond = new PointF[4] { new PointF(x, 26), new PointF(x - 4, 30), new PointF(x, 34), new PointF(x + 4, 30) };
				style.FillPolygon(diamond, Color.Red, g);
				// Adding the same polygon to path lets the hover and double-click tests match
				// exactly what was painted.
				this.path.AddPolygon(diamond);
			}
		}

		/// <summary>
		/// 在分时走势图中，鼠标移到“旗帜”上显示提示框
		/// </summary>
		public void DrawActiveObject(Action<Rectangle> cacheRectangle, Style style, Graphics g)
		{
			if (null != this.xyStatus)
			{
				// A new list on every hover draw, so the double-click sees only the titles listed
				// by the latest draw; a draw that lists none leaves it empty.
				currentIDs = new List<string>();
				int mouseX = this.xyStatus.X;
				int mouseY = this.xyStatus.Y;
                // The bounding-box test is a quick reject before the exact IsVisible test on the
                // diamonds.
                if (path.GetBounds().Contains(mouseX, mouseY))
                {
                    if (this.path.IsVisible(mouseX, mouseY))
                    {
                        // GetIndex returns -1 when the mouse x maps to no minute point; then no
                        // tip is drawn.
                        if ( diagram == null || XYUtility.GetIndex( mouseX, this.xyStatus.N, xyStatus.Offset, diagram.Bounds ) == -1 )
                          return;
                        int iTime = md[XYUtility.GetIndex(mouseX, this.xyStatus.N, xyStatus.Offset, diagram.Bounds)].TimeStamp;
                        int displayTipCount = 0;
                        for (int mineIndex = 0; mineIndex < classicNewsMineList.ClassicNewsMines.Count; mineIndex++)
                        {
                            if (iTime == classicNewsMineList.ClassicNewsMines[mineIndex].PTime)
                            {
                                string title;
                                ++displayTipCount;
                                title = classicNewsMineList.ClassicNewsMines[mineIndex].Title;
                                // A title wider than 240 px in the tip font is cut to its first 14
                                // characters plus an ellipsis so it fits the 250 px box.
                                if (g.MeasureString(title, tipFont).Width > 240)
                                {
                                    title = "★ " + title.Substring(0, 14) + "…";
                                }
                                else
                                {
                                    title = "★ " + title;
                                }
                                Rectangle rectDisplayNewsMineObj;
                                // On the left half the box opens 10 px right of the mouse;
                                // otherwise it ends 10 px left of it (x - 260).
                                if (mouseX <= this.chart.Width / 2)
                                {
                                    // Rows stack downward 15 px apart from 20 px below the mouse:
                                    // the third matching item sits at mouseY + 50.
                                    rectDisplayNewsMineObj = new Rectangle(mouseX + 10, mouseY + 20 + (displayTipCount - 1) * 15, 250, 15);
                                }
                                else
                                {

                                    rectDisplayNewsMineObj = new Rectangle(mouseX - 10 - 250, mouseY + 20 + (displayTipCount - 1) * 15, 250, 15);
                                }

                                currentIDs.Add(classicNewsMineList.ClassicNewsMines[mineIndex].Guid);
                                // Each painted rectangle is reported to the caller through
                                // cacheRectangle before it is filled.
                                cacheRectangle(rectDisplayNewsMineObj);
                                style.FillRectangle(rectDisplayNewsMineObj, Color.White, g);
                                style.DrawString(title, Color.Black, rectDisplayNewsMineObj, StringAlignment.Near, tipFont, g);
                            }
                        }
                        // The 11:30 point, labelled 13:00, also lists items after 11:30 through 13:00
                        // (PTime below 1301), because the lunch break has no minute points of its
                        // own. Its rows follow those listed above for 11:30 itself.
                        if (iTime == 1130)
                        {
                            // Starts from displayTipCount so lunch-break rows go below the 11:30
                            // rows instead of on top of them.
                            int lunchBreakTipCount = displayTipCount;
                            for (int mineIndex = 0; mineIndex < classicNewsMineList.ClassicNewsMines.Count; mineIndex++)
                            {
                                if (classicNewsMineList.ClassicNewsMines[mineIndex].PTime > 1130 && classicNewsMineList.ClassicNewsMines[mineIndex].PTime < 1301)
                                {
                                    string title;
                                    ++lunchBreakTipCount;
                                    title = classicNewsMineList.ClassicNewsMines[mineIndex].Title;
                                    if (g.MeasureString(title, tipFont).Width > 240)
                                    {
                                        title = "★ " + title.Substring(0, 14) + "…";
                                    }
                                    else
                                    {
                                        title = "★ " + title;
                                    }
                                    Rectangle rectDisplayNewsMineObj;
                                    if (mouseX < this.chart.Width / 2)
                                    {
                                        rectDisplayNewsMineObj = new Rectangle(mouseX + 10, mouseY + 20 + (lunchBreakTipCount - 1) * 15, 250, 15);
                                    }
                                    else
                                    {

                                        rectDisplayNewsMineObj = new Rectangle(mouseX - 10 - 250, mouseY + 20 + (lunchBreakTipCount - 1) * 15, 250, 15);
                                    }
                                    currentIDs.Add(classicNewsMineList.ClassicNewsMines[mineIndex].Guid);
                                    cacheRectangle(rectDisplayNewsMineObj);
                                    style.FillRectangle(rectDisplayNewsMineObj, Color.White, g);
                                    style.DrawString(title, Color.Black, rectDisplayNewsMineObj, StringAlignment.Near, tipFont, g);
                                }
                            }
                        }
                        // At the 15:00 point every item in the list is listed, whatever its time,
                        // one row per list index from mouseY + 20.
                        if (iTime == 1500)
                        {
                            for (int mineIndex = 0; mineIndex < classicNewsMineList.ClassicNewsMines.Count; mineIndex++)
                            {
                                string title;
                                title = classicNewsMineList.ClassicNewsMines[mineIndex].Title;
                                if (g.MeasureString(title, tipFont).Width > 240)
                                {
                                    title = "★ " + title.Substring(0, 14) + "…";
                                }
                                else
                                {
                                    title = "★ " + title;
                                }
                                Rectangle rectDisplayNewsMineObj;
                                // Always placed to the left of the mouse.
                                rectDisplayNewsMineObj = new Rectangle(mouseX - 10 - 250, mouseY + 20 + (mineIndex) * 15, 250, 15);
                                currentIDs.Add(classicNewsMineList.ClassicNewsMines[mineIndex].Guid);
                                cacheRectangle(rectDisplayNewsMineObj);

                                style.FillRectangle(rectDisplayNewsMineObj, Color.White, g);
                                style.DrawString(title, Color.Black, rectDisplayNewsMineObj, StringAlignment.Near, tipFont, g);
                            }
                        }

                        // At the 9:30 point every item is likewise listed, rows indexed by list
                        // position.
                        if (iTime == 930)
                        {
                            for (int mineIndex = 0; mineIndex < classicNewsMineList.ClassicNewsMines.Count; mineIndex++)
                            {
                                string title;
                                title = classicNewsMineList.ClassicNewsMines[mineIndex].Title;
                                if (g.MeasureString(title, tipFont).Width > 240)
                                {
                                    title = "★ " + title.Substring(0, 14) + "…";
                                }
                                else
                                {
                                    title = "★ " + title;
                                }
                                Rectangle rectDisplayNewsMineObj;
                                // Always placed to the right of the mouse.
                                rectDisplayNewsMineObj = new Rectangle(mouseX + 10, mouseY + 20 + (mineIndex) * 15, 250, 15);
                                currentIDs.Add(classicNewsMineList.ClassicNewsMines[mineIndex].Guid);
                                cacheRectangle(rectDisplayNewsMineObj);

                                style.FillRectangle(rectDisplayNewsMineObj, Color.White, g);
                                style.DrawString(title, Color.Black, rectDisplayNewsMineObj, StringAlignment.Near, tipFont, g);
                            }
                        }
                    }
                }
			}
		}

		/// <summary>
		/// 允许用户在分时走势图中，通过双击“旗帜”来查看对应的公告、新闻、观点
		/// </summary>
		private void PopUp(int x, int y)
		{
			// Opens the viewer on the first Guid the last hover listed, with the whole list and
			// the current stock.
			NewsMineView mineView = new NewsMineView(this.classicNewsMineList, this.currentIDs[0], this.sd.Get<StockInfo>().StockId, sd);

			// The chart's form owns the viewer window.
			mineView.Show(this.chart.FindForm());
		}

					
		/// <summary>
		/// 向服务器发送请求，要得到指定股票的价盘公告、新闻、观点的信息
		/// </summary>
		/// <param name="stockData">股票数据</param>
		public void RequestClassicNewsMines(StockData stockData)
		{
			// Before any stock is shown (a switch clicked or the timer ticking first) there is
			// nothing to fetch.
			if (null == stockData)
			{
				return;
			}
			// The list is replaced right away, so hover and flags see no items until the fetches
			// fill it again. The fetches add to their own list, so an earlier fetch still in flight
			// adds nothing to this one.
			ClassicNewsMineList list = classicNewsMineList = new ClassicNewsMineList();
			DataTable GongGaoDt = new DataTable();
			DataTable XinWenDt = new DataTable();
			DataTable DianPingDt = new DataTable();

			classicNewsMineList.StockID = stockData.Get<StockInfo>().StockId;
			classicNewsMineList.StockName = stockData.Get<StockInfo>().Symbol;
			// The SH exchange's OrigDate is the date sent with all three requests and the
			// reference date SetItems compares PDate with.
			MarketInfo mi = StockDA.Get(BRITEZA.RENRILIN.Entity.ExchangeType.SH);
			// Three nested ExecuteAsync calls: each runs a remote fetch, then in its completion
			// callback copies rows into list and starts the next fetch. The order is
			// announcements, news, commentary; an exception is passed to the handler that writes
			// it to Debug output.
			Utilities.ExecuteAsync(
				() =>
				{
					try
					{
						// When this type is switched off the table stays the empty one created
						// above, so no rows are added and the chain goes on to the next fetch.
						if (ClassicNewsMineManage.MinGongGaoOpen)
						{
							GongGaoDt = chart.Remoting.RENRILINFactory.GetNewsMine().GetGongGao(stockData.Get<StockInfo>().StockId, mi.OrigDate, true);
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
				},
				() =>
				{
					if (null != GongGaoDt)
					{

						foreach (DataRow dr in GongGaoDt.Rows)
						{
							// Reading stops at the first row whose stock id differs from the stock
							// now shown, so a reply for a previous stock adds nothing.
							if (dr[0].ToString() != this.sd.Get<StockInfo>().StockId)
							{
								break;
							}
							else
							{
								ClassicNewsMine classicNewsMine = new ClassicNewsMine();
								classicNewsMine.StockID = dr[0].ToString();
								classicNewsMine.StockName = dr[1].ToString();
								classicNewsMine.Title = dr[2].ToString();
								// PDate takes the year, month and day as one yyyyMMdd integer,
								// PDateTime keeps the same ten characters with dashes, PTime is HHmm.
								classicNewsMine.PDate = Convert.ToInt32(Convert.ToDateTime(dr[3]).ToString("yyyy-MM-dd hh:mm:ss").Substring(0, 10).Replace("-", ""));
								classicNewsMine.PDateTime = Convert.ToDateTime(dr[3]).ToString("yyyy-MM-dd hh:mm:ss").Substring(0, 10);
								// The 24-hour clock is used here: 14:05 gives 14 * 100 + 5 = 1405,
								// the same form as the minute TimeStamp.
								classicNewsMine.PTime = Convert.ToDateTime(dr[3]).Hour * 100 + Convert.ToDateTime(dr[3]).Minute;
								classicNewsMine.Guid = dr[4].ToString();

								classicNewsMine.Type = ClassicNewsMineType.Gonggao;


								list.ClassicNewsMines.Add(classicNewsMine);
							}
						}
					}

					// Started only after the announcement rows are copied, so news always follows
					// announcements in list.
					Utilities.ExecuteAsync(
						() =>
						{
							try
							{
								if (ClassicNewsMineManage.MinXinWenOpen)
								{

									XinWenDt = chart.Remoting.RENRILINFactory.GetNewsMine().GetNews(stockData.Get<StockInfo>().StockId, mi.OrigDate, true);
								}
							}
							catch (Exception ex)
							{
								throw ex;
							}
						},
						() =>
						{
							if (null != XinWenDt)
							{

								foreach (DataRow dr in XinWenDt.Rows)
								{
									if (dr[0].ToString() != this.sd.Get<StockInfo>().StockId)
									{
										break;
									}
									else
									{
										ClassicNewsMine classicNewsMine = new ClassicNewsMine();
										classicNewsMine.StockID = dr[0].ToString();
										classicNewsMine.StockName = dr[1].ToString();
										classicNewsMine.Title = dr[2].ToString();
										classicNewsMine.PDate = Convert.ToInt32(Convert.ToDateTime(dr[3]).ToString("yyyy-MM-dd hh:mm:ss").Substring(0, 10).Replace("-", ""));
										classicNewsMine.PDateTime = Convert.ToDateTime(dr[3]).ToString("yyyy-MM-dd hh:mm:ss").Substring(0, 10);
										classicNewsMine.PTime = Convert.ToDateTime(dr[3]).Hour * 100 + Convert.ToDateTime(dr[3]).Minute;
										classicNewsMine.Guid = dr[4].ToString();

										classicNewsMine.Type = ClassicNewsMineType.Xinwen;


										list.ClassicNewsMines.Add(classicNewsMine);
									}
								}
							}

							// The commentary fetch starts last, after the news rows are in.
							Utilities.ExecuteAsync(
							() =>
							{
								try
								{
									if (ClassicNewsMineManage.MinDianPingOpen)
									{
										DianPingDt = chart.Remoting.RENRILINFactory.GetNewsMine().GetDianPing(stockData.Get<StockInfo>().StockId, mi.OrigDate, true);

									}
								}
								catch (Exception ex)
								{
									throw ex;
								}
							},
							() =>
							{
								if (null != DianPingDt)
								{

									foreach (DataRow dr in DianPingDt.Rows)
									{
										if (dr[0].ToString() != this.sd.Get<StockInfo>().StockId)
										{
											break;
										}
										else
										{
											ClassicNewsMine classicNewsMine = new ClassicNewsMine();
											classicNewsMine.StockID = dr[0].ToString();
											classicNewsMine.StockName = dr[1].ToString();
											classicNewsMine.Title = dr[2].ToString();
											// Here column 3 is cast to DateTime first, so that
											// column must hold a DateTime, while the other two
											// loops let Convert.ToDateTime parse it.
											classicNewsMine.PDate = Convert.ToInt32(Convert.ToDateTime((DateTime)dr[3]).ToString("yyyy-MM-dd hh:mm:ss").Substring(0, 10).Replace("-", ""));
											classicNewsMine.PDateTime = Convert.ToDateTime((DateTime)dr[3]).ToString("yyyy-MM-dd hh:mm:ss").Substring(0, 10);
											classicNewsMine.PTime = Convert.ToDateTime((DateTime)dr[3]).Hour * 100 + Convert.ToDateTime((DateTime)dr[3]).Minute;
											classicNewsMine.Guid = dr[4].ToString();

											classicNewsMine.Type = ClassicNewsMineType.dianping;


											list.ClassicNewsMines.Add(classicNewsMine);
										}
									}
								}
							}, ex => Debug.WriteLine(ex), chart);
						}, ex => Debug.WriteLine(ex), chart);
				}, ex => Debug.WriteLine(ex), chart);
		}

		/// <summary>
		/// Builds flagItems from md and the item list; Init calls it before each paint, and
		/// DrawElement reads the result.
		/// </summary>
		void SetItems()
		{
			path.Reset();
			if (null != md && md.Length > 0)
			{
				// All bytes start at 0; only points with an item are set to 1.
				flagItems = new byte[md.Length];
				MarketInfo mi = StockDA.Get(BRITEZA.RENRILIN.Entity.ExchangeType.SH);
				if (null != this.classicNewsMineList && null != this.classicNewsMineList.ClassicNewsMines && this.classicNewsMineList.ClassicNewsMines.Count != 0)
				{
					// Single-day view: an exact minute match flags that point; lunch items go to
					// point 130, items before the open to 10 and items after the close to 250, so
					// md needs at least 251 points.
					if (this.diagram.Days == 1)
					{
						foreach (ClassicNewsMine item in this.classicNewsMineList.ClassicNewsMines)
						{
							for (int i = 0; i < md.Length; i++)
							{
								if (md[i].TimeStamp == item.PTime)
								{
									flagItems[i] = 1;
									break;
								}
							}
							if (item.PTime > 1130 && item.PTime < 1300)
							{
								// PTime 1131 through 1259 falls in the lunch break and has no
								// minute point of its own.
								flagItems[130] = 1;
							}
							// && binds tighter than ||: the point is flagged for today's items
							// before 9:30 or any item dated before OrigDate.
							if (item.PTime < 930 && item.PDate == mi.OrigDate || item.PDate < mi.OrigDate)
							{
								flagItems[10] = 1;
							}
							// Flagged for today's items after 15:00 or any item dated after
							// OrigDate.
							if (item.PTime > 1500 && item.PDate == mi.OrigDate || item.PDate > mi.OrigDate)
							{
								flagItems[250] = 1;
							}
						}
					}
					else
					{
						foreach (ClassicNewsMine item in this.classicNewsMineList.ClassicNewsMines)
						{
							for (int i = 0; i < md.Length; i++)
							{
								if (md[i].TimeStamp == item.PTime)
								{
									// Multi-day view: matched points are shifted by 10, and the
									// fixed slots become 130 for lunch, 0 before the open and 240
									// after the close.
									flagItems[i + 10] = 1;
									break;
								}
							}
							if (item.PTime > 1130 && item.PTime < 1300)
							{
								flagItems[130] = 1;
							}
							if (item.PTime < 930 && item.PDate == mi.OrigDate || item.PDate < mi.OrigDate)
							{
								flagItems[0] = 1;
							}
							if (item.PTime > 1500 && item.PDate == mi.OrigDate || item.PDate > mi.OrigDate)
							{
								flagItems[240] = 1;
							}
						}
					}
				}
				else
				{
					// With no items, flagItems is null and DrawElement draws no diamond.
					flagItems = null;
				}
			}
		}

		private delegate void Draw();
	}
}
