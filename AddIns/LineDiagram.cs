/*
 * Draws one indicator output line into a chart portion. For dynamic lines, the values are first
 * shifted right by the line's Offset. The shifted values are drawn either as volume-style bars
 * from baseline y0, coloured by side, or through a path and per-point strokes chosen by LineStyle.
 * Only indices from xyStatus.Offset up to end are drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Controls;
using BRITEZA.IndexCenterCore.Common;

namespace BRITEZA.RENRILIN.AddIns
{
	internal class LineDiagram
	{
		/// <summary>
		/// end is the last index drawn, inclusive. y0 is the baseline pixel used by the volume,
		/// stick and column styles.
		/// </summary>
		public static void Draw(OutputLines line, PortionInfo pi, XYStatus xyStatus, int end, float y0, Style style, Graphics g)
		{
			if(line.ValueType==Value_Type.Static)
			{
				using(Pen p=new Pen(line.LineColor))
				{
				}
			}
			else if(line.ValueType==Value_Type.Dynamic)
			{
				if(null!=line.CurrentValues)
				{
					float[] newData=new float[line.CurrentValues.Length];
					// Shifts the values right by Offset so point i shows source value i-Offset;
					// with Offset 2 and 10 values, source 0..7 land at 2..9 and the last two are
					// dropped. An Offset past the last value leaves no point to show.
					Array.Copy(line.CurrentValues, 0, newData, Math.Min(line.Offset, newData.Length), Math.Max(line.CurrentValues.Length-line.Offset, 0));
				
					// The leading slots would otherwise hold the array default 0 and plot as real
					// values; NaN fails every comparison below, so those points are skipped.
					if(line.Offset>0)
					{
						for(int i=0; i<line.Offset && i<newData.Length; i++)
						{
							newData[i]=float.NaN;
						}
					}

					if(line.LineStyle == LineStyle.StockVolume)
					{
						// 画横线
						style.DrawHLine(y0, pi.Bounds, style.TagColor, DashStyle.Dot, g);
						using(Pen redP=new Pen(style.UpColor), greenP=new Pen(style.DownColor))
						{
							redP.Width=line.Width;
							greenP.Width=line.Width;

							// Starts at the first visible index (xyStatus.Offset, or 0 if it is
							// negative) and stops at end or the array's length, whichever comes
							// first.
							for(int j=xyStatus.Offset>0?xyStatus.Offset:0; j<=end&&j<newData.Length; j++)
							{
								float x= XYUtility.GetX(j, xyStatus.N, xyStatus.Offset, pi.Bounds);
								float y= XYUtility.GetY(newData[j], pi.Range, pi.Offset, pi.Bounds);
								if(x>=0)
								{
									// A point above the baseline (smaller pixel y) gets the up
									// colour, one below gets the down colour, and a point on the
									// baseline or NaN draws nothing.
									if(y<y0)
									{
										// draw red	
										g.DrawLine(redP, x, y, x, y0);
									}
									else if(y>y0)
									{
										// draw green
										g.DrawLine(greenP, x, y, x, y0);
									}

								}

							}
						}
					}
					else
					{
						using(Pen p=new Pen(line.LineColor))
						{
							p.Width=line.Width;
							float[] dashArr={20,5};
							float[] dashArr2={20,5,8,5};
							float[] dashArr3={8,5};
							using(GraphicsPath dataPath=new GraphicsPath())
							{
								// A zero or negative range returns before any point of this style
								// group is drawn.
								if(pi.Range<=0)
								{
									return ;
								}
								// Pulls the baseline one pixel inside the bottom so the sticks
								// stay visible.
								if(y0>pi.Bounds.Bottom)
								{
									y0=pi.Bounds.Bottom-1;
								}

								for(int i=xyStatus.Offset>0?xyStatus.Offset:0; i<=end&&i<newData.Length; i++)
								{
									float x= XYUtility.GetX(i, xyStatus.N, xyStatus.Offset, pi.Bounds);
									float y= XYUtility.GetY(newData[i], pi.Range, pi.Offset, pi.Bounds);
									// Negative or NaN coordinates are skipped, and y is clamped to
									// the portion bottom.
									if(x>=0 && y>=0)
									{
										if(y>pi.Bounds.Bottom)
											y=pi.Bounds.Bottom;
											
										switch(line.LineStyle)
										{
											// Successive AddLine calls in one open figure are
											// joined, so these zero-length segments form a
											// polyline through the points.
											case LineStyle.WidthLine:
												dataPath.AddLine(x,y,x,y);
												break;
											case LineStyle.ROUND:
												dataPath.AddEllipse(x, y, 2, 2);
												break;
											case LineStyle.STICK:
												// STICK draws a small plus sign directly, outside
												// the path.
												g.DrawLine(p, x-2, y, x+2, y);
												g.DrawLine(p, x, y-2, x, y+2);
												break;
											case LineStyle.DashLine:
												// The dash pattern belongs to the pen, so it applies
												// to the whole path drawn after the loop.
												p.DashPattern=dashArr;					
												p.DashStyle=DashStyle.Custom;
												dataPath.AddLine(x,y,x,y);
												break;
											case LineStyle.ComplexDash:
												p.DashPattern=dashArr2;					
												p.DashStyle=DashStyle.Custom;
												dataPath.AddLine(x,y,x,y);
												break;
											case LineStyle.ShortDash:
												p.DashPattern=dashArr3;
												p.DashStyle=DashStyle.Custom;
												dataPath.AddLine(x,y,x,y);
												break;
											case LineStyle.LineStick:
												dataPath.AddLine(x,y,x,y);
												// LineStick adds the point to the polyline and also
												// drops a vertical stick to the baseline.
												g.DrawLine(p, x, y, x, y0);
												break;
											case LineStyle.LineDot:
												dataPath.AddEllipse(x, y, 1,1);
												break;
											case LineStyle.ColumnStick:
												g.DrawLine(p, x, y, x, y0);
												break;
										}

									}
								}
								// One DrawPath after the loop strokes the whole polyline or
								// ellipse set with the pen's final dash settings.
								g.DrawPath(p, dataPath);

							}

						}
					}
				}
			}
		}


	}
}
