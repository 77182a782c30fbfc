/*
 * A modal dialog that filters the securities known to StockDA as the user types and returns the
 * chosen code from Pick. Each text change refills the list through Fill, which shows at most
 * MaxItems matches and selects the first one. Enter, double-click and the OK button all go through
 * Accept, which closes the dialog only when an entry is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 选择证券:按代码前缀或名称在 StockDA 已知的证券中查找
    /// </summary>
    public class StockPicker : Form
    {
        private const int MaxItems = 100;
        private readonly TextBox txtKey = new TextBox();
        private readonly ListBox lstStock = new ListBox();
        private StockCode picked;

        public StockPicker()
        {
            Text = "选择证券";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(260, 300);
            txtKey.SetBounds(10, 10, 240, 22);
            lstStock.SetBounds(10, 40, 240, 214);
            // DialogResult.None keeps a click from closing the form by itself; Accept decides
            // whether to close.
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.None };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            ok.SetBounds(94, 264, 75, 25);
            cancel.SetBounds(175, 264, 75, 25);
            Controls.AddRange(new Control[] { txtKey, lstStock, ok, cancel });
            CancelButton = cancel;

            txtKey.TextChanged += (sender, e) => Fill();
            txtKey.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter) Accept();
                else if (e.KeyCode == Keys.Down && lstStock.SelectedIndex < lstStock.Items.Count - 1) lstStock.SelectedIndex++;
                else if (e.KeyCode == Keys.Up && lstStock.SelectedIndex > 0) lstStock.SelectedIndex--;
                else return;
                e.Handled = true;
            };
            lstStock.DoubleClick += (sender, e) => Accept();
            ok.Click += (sender, e) => Accept();
            Fill();
        }

        /// <summary>
        /// 弹出对话框选择证券;取消时返回空代码
        /// </summary>
        public StockCode Pick()
        {
            // Reset first so that a cancelled dialog returns default(StockCode) instead of the
            // previous pick.
            picked = default(StockCode);
            ShowDialog();
            return picked;
        }

        private void Fill()
        {
            string key = txtKey.Text.Trim();
            lstStock.BeginUpdate();
            lstStock.Items.Clear();
            foreach (StockItem<StockData> item in StockDA.GetStockList(s =>
                s.StockCode.StockId.StartsWith(key) || (key.Length > 0 && (Symbol(s) ?? "").Contains(key))))
            {
                // Stops at the hundredth entry, so a short key does not fill the list with every
                // security.
                if (lstStock.Items.Count == MaxItems)
                    break;
                lstStock.Items.Add(new Entry(item.StockCode, Symbol(item)));
            }
            if (lstStock.Items.Count > 0)
                lstStock.SelectedIndex = 0;
            lstStock.EndUpdate();
        }

        private static string Symbol(StockItem<StockData> item)
        {
            return item.Data == null ? null : item.Data.Get<StockInfo>().Symbol;
        }

        private void Accept()
        {
            Entry entry = lstStock.SelectedItem as Entry;
            if (entry == null)
                return;
            picked = entry.StockCode;
            // Setting DialogResult on a modal form closes it and makes ShowDialog return.
            DialogResult = DialogResult.OK;
        }

        private class Entry
        {
            public readonly StockCode StockCode;
            private readonly string text;

            public Entry(StockCode stockCode, string symbol)
            {
                StockCode = stockCode;
                text = stockCode.StockId + " " + symbol;
            }

            public override string ToString()
            {
                return text;
            }
        }
    }
}
