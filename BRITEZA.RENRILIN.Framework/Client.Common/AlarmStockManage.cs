/*
 * Keeps per-security upper and lower price alerts in a local XML file, as one Alarm element keyed
 * by the exchange number and the stock id. AddAlarmStock loads the file, looks up any existing
 * element and works out a reference price. It then shows a modal dialog prefilled with the stored
 * limits, adds, updates or removes the element, saves the file and raises Reset. GetAlarm reads
 * the same element back and reports 0 for both limits when none is stored.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 价位预警:每只证券一个上限价和下限价(0 为不设),保存在 UserData\AlarmStock.xml
    /// </summary>
    public static class AlarmStockManage
    {
        private const string FileName = "AlarmStock.xml";

        /// <summary>
        /// 预警被设置或取消后触发,sender 为 null
        /// </summary>
        public static event EventHandler Reset;

        /// <summary>
        /// 弹出设置 stockCode 价位预警的对话框,确定后保存
        /// </summary>
        public static void AddAlarmStock(StockCode stockCode, Form owner)
        {
            // An empty code opens no dialog and changes nothing.
            if (stockCode.IsEmpty)
                return;
            XmlDocument doc = LocalFile.Load(FileName, "AlarmStock");
            // Exchange is matched as its byte value, the same form used when a new element is
            // written and when GetAlarm queries.
            XmlElement alarm = (XmlElement)doc.DocumentElement.SelectSingleNode(string.Format(
                "Alarm[@Exchange='{0}' and @Id='{1}']", (byte)stockCode.Exchange, stockCode.StockId));
            StockData data = StockDA.Get(stockCode);
            // Without data, the default StockInfo leaves Symbol null and PrevClosePx 0, so the
            // dialog shows a price of 0.00.
            StockInfo info = data == null ? default(StockInfo) : data.Get<StockInfo>();
            // The reference price falls back in order: snapshot last price, last minute with a
            // trade, then previous close; for example, a snapshot of 0 with minute prices 10.5,
            // 10.6, 0 gives 10.6.
            float price = data == null ? 0 : data.Get<QuoteSnapShot>().LastPx;
            // 无快照时(如从分时图打开)取最后一个有成交的分钟价
            MinuteDataItem[] minutes = price == 0 && data != null ? data.Get<MinuteDataItem[]>() : null;
            int last = minutes == null ? -1 : Array.FindLastIndex(minutes, m => m.LastPx > 0);
            if (last >= 0)
                price = minutes[last].LastPx;
            if (price == 0)
                price = info.PrevClosePx;

            using (Form form = Dialog.Create("价位预警", 240, 150))
            {
                // Each box sits two pixels above its label and is prefilled from the stored High
                // or Low when an element exists.
                NumericUpDown high = NewPrice(alarm, "High", 66), low = NewPrice(alarm, "Low", 92);
                Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK };
                Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
                ok.SetBounds(74, 118, 75, 25);
                cancel.SetBounds(155, 118, 75, 25);
                form.Controls.AddRange(new Control[]
                {
                    NewLabel(string.Format("{0} {1}", stockCode.StockId, info.Symbol), 10),
                    NewLabel("现价: " + price.ToString("F2"), 36),
                    NewLabel("上限价:", 68), high, NewLabel("下限价:", 94), low, ok, cancel
                });
                // Enter confirms and Escape cancels; any result other than OK returns before
                // anything is saved or Reset is raised.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return;

                // A new element is created only after OK, so cancelling never adds an entry.
                if (alarm == null)
                {
                    alarm = doc.CreateElement("Alarm");
                    alarm.SetAttribute("Exchange", ((byte)stockCode.Exchange).ToString());
                    alarm.SetAttribute("Id", stockCode.StockId);
                    doc.DocumentElement.AppendChild(alarm);
                }
                // Both limits at 0 means no alert: the element leaves the document, so the saved
                // file no longer lists this security.
                if (high.Value == 0 && low.Value == 0)
                    doc.DocumentElement.RemoveChild(alarm);
                // Invariant culture keeps the decimal point fixed, which matches the parsing in
                // GetAlarm and NewPrice.
                alarm.SetAttribute("High", high.Value.ToString(CultureInfo.InvariantCulture));
                alarm.SetAttribute("Low", low.Value.ToString(CultureInfo.InvariantCulture));
            }
            // Saving happens once per confirmed dialog, before any listeners are notified.
            LocalFile.Save(doc, FileName);
            if (Reset != null)
                Reset(null, EventArgs.Empty);
        }

        /// <summary>
        /// stockCode 的上限价和下限价(0 为不设)
        /// </summary>
        public static void GetAlarm(StockCode stockCode, out float high, out float low)
        {
            XmlElement alarm = (XmlElement)LocalFile.Load(FileName, "AlarmStock").DocumentElement.SelectSingleNode(string.Format(
                "Alarm[@Exchange='{0}' and @Id='{1}']", (byte)stockCode.Exchange, stockCode.StockId));
            // A missing element gives 0 for both limits, the same value the dialog uses for "not
            // set".
            high = alarm == null ? 0 : float.Parse(alarm.GetAttribute("High"), CultureInfo.InvariantCulture);
            low = alarm == null ? 0 : float.Parse(alarm.GetAttribute("Low"), CultureInfo.InvariantCulture);
        }

        private static Label NewLabel(string text, int y)
        {
            Label label = new Label { Text = text, AutoSize = true };
            label.Location = new Point(10, y);
            return label;
        }

        private static NumericUpDown NewPrice(XmlElement alarm, string name, int y)
        {
            // Range of 0 to 1,000,000 with two decimals and a 0.01 step; 0 is both the default
            // minimum and the value for no limit.
            NumericUpDown box = new NumericUpDown { DecimalPlaces = 2, Maximum = 1000000, Increment = 0.01m };
            box.SetBounds(80, y, 150, 22);
            if (alarm != null)
                box.Value = decimal.Parse(alarm.GetAttribute(name), CultureInfo.InvariantCulture);
            return box;
        }
    }
}
