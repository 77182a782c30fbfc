/*
 * Shows a HotPlateReport grid that fills the control and keeps it fed with paged records from the
 * injected IStockQuote service. Request sends command 88 with the grid's sort field, offset, row
 * count and CategoryId. OnResponsed loads a reply into the grid only when the reply's echoed
 * header still matches that state. Request is called on becoming visible, on every draw, on a
 * CategoryId change, on a QuoteDataUpdate event and when the grid raises Request. Double-click and
 * the right-click menu either open a document for the current row or switch CategoryId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using BRITEZA.RENRILIN.AddIn;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.MVC.View;
using BRITEZA.RENRILIN.MVC.Model;
using BRITEZA.RENRILIN.MVC.EventBroker;

namespace BRITEZA.RENRILIN.AddIns
{
    [AddInPart("热点板块", "Common", "dev", "1.0", "", "QuoteBoard")]
    public partial class HotPlateView : BRITEZA.RENRILIN.Controls.JChart {
        /// <summary>
        /// The injected services are write-only, and addInContainer and stockQuote are used without
        /// null checks, so they must be set before the control is shown or clicked.
        /// </summary>
        private IAddInContainer addInContainer = null;
        [Dependency]
        public IAddInContainer AddInContainer { set { addInContainer = value; } }

        private IStockQuote stockQuote = null;
        [Dependency]
        public IStockQuote StockQuote { set { stockQuote = value; } }

        private BRITEZA.RENRILIN.Entity.Style style = null;
        [Dependency]
        public BRITEZA.RENRILIN.Entity.Style Style { set { style = value; } }

        private HotPlateReport quote = new HotPlateReport();
        private System.Windows.Forms.ContextMenuStrip popupMenu = null;
        public HotPlateView() {
            InitializeComponent();
            quote.Dock = DockStyle.Fill;
            this.Controls.Add(quote);
            quote.OnRightButtonClick += (sender, e) => {
                this.quote.SetRowHighLight(e.X, e.Y);
                this.PopUp(e.X, e.Y);
            };
            quote.Request += (sender, e) => { Request(); };
            quote.Selected += (sender, e) => {  };
            // The current row id replaces {0} in the document string, so an id of 12 gives
            // Category=StockGroup-12-0.
            quote.DCSelected += (sender, e) => {
                int securityId = quote.GetCurrentSecurityID();
                addInContainer.LoadDocument(string.Format("报价 0.Category=StockGroup-{0}-0;0.ItemFunctionId=分时", securityId));
            };
        }
        /// <summary>
        /// Request does nothing while the control is hidden, so becoming visible is where data
        /// skipped during that time gets requested.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            if(this.Visible) {
                this.Request();
            }
        }
        private int categoryId = 0;
        [AddInParameter]
        [System.ComponentModel.Browsable(false)]
        public int CategoryId {
            get { return this.categoryId; }
            // Reinitializes and redraws the grid for the new id, then requests its data; the menu
            // items switch categories through this setter.
            set {
                this.categoryId = value;
                this.quote.InitData(this.categoryId);
                quote.Draw();
                this.Request();
            }
        }
        private string itemFunctionId = string.Empty;
        [AddInParameter]
        [System.ComponentModel.Browsable(false)]
        public string ItemFunctionId {
            get { return this.itemFunctionId; }
            set {
                this.itemFunctionId = value;
            }
        }

        /// <summary>
        /// 订阅“QuoteDataUpdate”事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription("topic://BRITEZA.RENRILIN.Interface/StockQuote/QuoteDataUpdate")]
        public void OnQuoteDataUpdate(object sender, EventArgs e) {
            this.Request();
        }
        /// <summary>
        /// Nothing happens until Style is injected; after that, every repaint reinitializes the
        /// grid from categoryId and calls Request again.
        /// </summary>
        protected override void OnDraw(Graphics g, RectangleF bounds) {
            if (null == style) { return; }
            quote.Style = style;
            this.quote.InitData(this.categoryId);
            this.quote.Draw();
            this.Request();
        }
        /// <summary>
        /// The row count sent is the number of security ids the grid currently holds; with none,
        /// nothing is requested.
        /// </summary>
        private void Request() {
            if(false == Visible) { return; }
            int marketDataCount = this.quote.GetSecurityIDs().Count;
            if(marketDataCount > 0) {
                this.RequestMarketDataList(this.quote.SortField, this.quote.SortOffset, marketDataCount);
            }
        }
        /// <summary>
        /// The 13-byte body is one byte of sort field followed by offset, count and categoryId as
        /// 4-byte integers in BitConverter's machine byte order. No request is made while the
        /// service is not authenticated.
        /// </summary>
        private void RequestMarketDataList(PlateSortField field, int offset, int count) {
            if(this.stockQuote.IsAuthenicated) {
                using(System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
                    ms.WriteByte((byte)field);
                    ms.Write(BitConverter.GetBytes(offset), 0, 4);
                    ms.Write(BitConverter.GetBytes(count), 0, 4);
                    ms.Write(BitConverter.GetBytes(this.categoryId), 0, 4);
                    this.stockQuote.Request(88, ms.ToArray());
                }
            }
        }
        /// <summary>
        /// 订阅“Responsed”事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription("topic://BRITEZA.RENRILIN.Interface/StockQuote/Responsed")]
        public void OnResponsed(object sender, ResponseEventArgs<ResponseData> e) {
            ResponseData rd = e.Data;
            if(rd.Command == 88 && rd.Usable == true) {
                //板块分页数据
                int index = 0;
                // The reply starts with the same 13-byte header the request wrote, read back in
                // the same order.
                byte field = rd.Body[index];
                index++;
                int offset = BitConverter.ToInt32(rd.Body, index);
                index += 4;
                int count = BitConverter.ToInt32(rd.Body, index);
                index += 4;
                int categoryId = BitConverter.ToInt32(rd.Body, index);
                index += 4;
                // Replies whose sort field, row count or category no longer match the grid are
                // dropped, which discards answers to requests made before a sort or category
                // change.
                if(field == (byte)this.quote.SortField
                    && this.quote.GetSecurityIDs().Count == count
                    && this.categoryId == categoryId) {
                    // A 4-byte record count follows, and each HotPlate.Load reads one record and
                    // advances index, so records are parsed strictly in sequence. A count of zero
                    // leaves the grid as it was.
                    int hotPlateCount = BitConverter.ToInt32(rd.Body, index);
                    index += 4;
                    if(hotPlateCount > 0) {
                        List<HotPlate> hotplates = new List<HotPlate>();
                        int i = 0;
                        while(i < hotPlateCount) {
                            HotPlate hotPlate = new HotPlate();
                            hotPlate.Load(rd.Body, ref index);
                            hotplates.Add(hotPlate);
                            i += 1;
                        }
                        List<int> subCategoryIds = hotplates.ConvertAll(
                            new Converter<HotPlate, int>((HotPlate h) => { return h.SubCategoryId; }));
                        quote.RegainInitData(hotplates, subCategoryIds);
                        quote.Draw();
                    }
                }
            }
        }
        /// <summary>
        /// 弹出菜单
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void PopUp(int x, int y) {
            //构造菜单, 上次弹出的菜单在此释放
            if (null != popupMenu) popupMenu.Dispose();
            // The menu is kept in popupMenu so the next call can dispose it, which means the last
            // menu shown stays alive until then.
            System.Windows.Forms.ContextMenuStrip menu = popupMenu = new System.Windows.Forms.ContextMenuStrip();

            //板块行情
            System.Windows.Forms.ToolStripMenuItem optionShise;
            optionShise = new System.Windows.Forms.ToolStripMenuItem("打开板块行情", null, (sender, e) => {
                // The current row is read at click time, not when the menu was built.
                int categoryId = this.quote.GetCurrentSecurityID();
                this.addInContainer.LoadDocument(string.Format("报价 0.Category=StockGroup-{0}-0;0.ItemFunctionId=分时", categoryId));
            });
            menu.Items.Add(optionShise);

            menu.Items.Add("-");

            System.Windows.Forms.ToolStripMenuItem HYBK;
            System.Windows.Forms.ToolStripMenuItem DYBK;
            System.Windows.Forms.ToolStripMenuItem GNBK;

            // Each category item only assigns CategoryId, and that setter does the reload and the
            // request.
            System.Windows.Forms.ToolStripMenuItem ChangeToAllPlate = new System.Windows.Forms.ToolStripMenuItem("全部", null, (sender, e) => {
                this.CategoryId = 0;
            });
            menu.Items.Add(ChangeToAllPlate);
            //切换到行业
            HYBK = new System.Windows.Forms.ToolStripMenuItem("行业板块", null, (sender, e) => {
                this.CategoryId = 14;
            });
            menu.Items.Add(HYBK);
            //切换到地域
            DYBK = new System.Windows.Forms.ToolStripMenuItem("地域板块", null, (sender, e) => {
                this.CategoryId = 3;
            });
            menu.Items.Add(DYBK);
            //切换到概念
            GNBK = new System.Windows.Forms.ToolStripMenuItem("概念板块", null, (sender, e) => {
                this.CategoryId = 5;
            });
            menu.Items.Add(GNBK);

            menu.Show(this, x, y);
        }
    }
}
