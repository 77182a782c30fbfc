/*
 * A floating panel that lists one minute's trading figures as label and value rows. Draw stores
 * the style, stock data, minute item, trade date and previous close in fields, then calls the base
 * Draw. The OnDraw override reads those fields back to paint a header row and a set of rows that
 * depends on the instrument type. After painting, it sets the control's height to fit the rows it
 * drew.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Controls;
using System.ComponentModel;
namespace BRITEZA.RENRILIN.AddIns
{
	public class RTMinFloat : FlyChart
	{
        private Style style;
		private StockData sd;
		private MinuteDataItem mi;
		/// <summary>
		/// Zero means the header shows only the minute's time. A positive value adds the month and
		/// day.
		/// </summary>
		private int tradeDate = 0;
		private float prevClosePx;
        private System.ComponentModel.IContainer components = null;

		#region Construct And Destruct
		public RTMinFloat(Control owner):base(owner)
		{
			InitializeComponent();
        }
		#endregion
		#region Public
		/// <param name="prevClosePx">the previous close of the day shown (on a historical day, that day's)</param>
		public void Draw(Style style,StockData sd,MinuteDataItem mi,int tradeDate,float prevClosePx)
		{
			// A hidden panel returns before storing anything, so the fields keep the values from
			// the last visible call.
			if(!this.Visible)return;
			this.style = style;
			this.sd = sd;
			this.mi = mi;
			this.tradeDate = tradeDate;
			this.prevClosePx = prevClosePx;
			base.Draw();
        }
		#endregion
		#region Private
		protected override void OnDraw(Graphics g,RectangleF bounds)
		{
			// Style and sd stay null until Draw has run once while the panel is visible, so
			// painting before that draws nothing.
			if(style == null || sd == null)return;
			StockInfo info = sd.Get<StockInfo>();
			// Measured against the previous close of the day shown (a copy: StockData keeps its own)
			info.PrevClosePx = prevClosePx;

			float rowHeight   = style.RowHeight;

			style.FillRectangle(bounds,style.BackColor,g);
			style.DrawRectangle(bounds,style.ForeColor,g);

			RectangleF rect   = new RectangleF(bounds.X+1 , bounds.Y ,bounds.Width-2 , rowHeight);
			style.FillRectangle(rect , style.ForeColor , g);
			// The custom numeric format pads the time value. For example, 930 has three digits for
			// four placeholders, so the leading 0 is forced and the result is "09:30".
			String s = String.Format("{0:0#:##}",mi.TimeStamp);
			if(tradeDate > 0)
			{
				DateTime date = RTMinUtility.ToDate(tradeDate);
                s = String.Format("{0}月{1}日 {2:0#:##}", date.Month,date.Day,mi.TimeStamp);
			}
			style.DrawString(s , style.TagColor , rect , StringAlignment.Center , g);
			rect.Y += rowHeight;

			style.DrawString(info.IsIndex?"指  数":"价  格" , style.TagColor , rect , g);
			// A minute with no volume and no hold volume shows 0 instead of LastPx. The Decimals
			// value builds the format, so 2 gives "{0:F2}".
			style.DrawString(String.Format("{0:F"+info.Decimals+"}",(mi.Volume > 0 || mi.HoldVolume > 0)?mi.LastPx:0) , style.GetUpDownColor(mi.LastPx - info.PrevClosePx) , rect , StringAlignment.Far , g);
			rect.Y += rowHeight;
			
			if(!info.IsNormalIndex)
			{		
				style.DrawString("均  价" , style.TagColor , rect , g);
				s = String.Format("{0:F"+info.Decimals+"}",mi.AveragePx);
				style.DrawString(s , style.GetUpDownColor(mi.AveragePx - info.PrevClosePx) , rect , StringAlignment.Far , g);
				rect.Y += rowHeight;
			}		
			style.DrawString("涨跌幅" , style.TagColor , rect , g);
			// The percent is 0 when either price is zero, which also avoids dividing by zero. For
			// example, a previous close of 10 and a last price of 10.5 give "5.00%".
			s = String.Format("{0:F2}%" , (info.PrevClosePx==0 || mi.LastPx==0)?0:((mi.LastPx - info.PrevClosePx) / info.PrevClosePx) * 100);
			style.DrawString(s , style.GetUpDownColor(mi.LastPx - info.PrevClosePx) , rect , StringAlignment.Far , g);
			rect.Y += rowHeight;

			style.DrawString("涨  跌" , style.TagColor , rect , g);
			s = String.Format("{0:F"+info.Decimals+"}" , (info.PrevClosePx==0 || mi.LastPx==0)?0:mi.LastPx - info.PrevClosePx);
			style.DrawString(s , style.GetUpDownColor(mi.LastPx - info.PrevClosePx) , rect , StringAlignment.Far , g);
			rect.Y += rowHeight;
            if (info.InstrumentType != InstrumentType.Future)
            {
                style.DrawString("成交额", style.TagColor, rect, g);
                style.DrawString(String.Format("{0:F1}万", mi.Amount / 10000), style.OtherColor, rect, StringAlignment.Far, g);
                rect.Y += rowHeight;
            }
			style.DrawString("成交量" , style.TagColor , rect , g);
			style.DrawString(String.Format("{0:F0}",mi.Volume) , style.VolumeColor , rect , StringAlignment.Far , g);
			rect.Y += rowHeight;

			if(info.InstrumentType == InstrumentType.Future)
			{
				style.DrawString("持仓量" , style.TagColor , rect , g);
				style.DrawString(String.Format("{0:F0}",mi.HoldVolume) , style.VolumeColor , rect , StringAlignment.Far , g);
				rect.Y += rowHeight;

				style.DrawString("仓差" , style.TagColor , rect , g);
				style.DrawString(String.Format("{0:F0}",mi.VolumeChanged) , style.VolumeColor , rect , StringAlignment.Far , g);
				rect.Y += rowHeight;
			}
			// Each row added rowHeight to rect.Y, so this is the row count times rowHeight. A
			// non-index stock draws 7 rows, so a row height of 18 gives 126.
			base.Height = (int)Math.Ceiling(rect.Y - bounds.Y);
        }
		#endregion 
        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RTMinFloat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.Name = "RTMinFloat";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
