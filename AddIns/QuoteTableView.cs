/*
 * Shows a market quote table that fills the control, keeps its rows refreshed from the quote
 * service, and turns row double-clicks and right-clicks into linkage events, document loads and
 * context-menu actions. Request encodes a binary request body and sends it through the injected
 * IStockQuote. A CFFEX category is sent as command 20004 with the table's own codes; any other
 * category is sent as command 90 with sort, paging and category fields. OnResponsed receives
 * replies on the response topic, drops those that do not match the current category and sort
 * state, stores each snapshot through StockDA.Set and redraws. A timer repeats the request while
 * StockDA reports the Shanghai exchange open, and SimpleQuoteTableView is a variant that clears
 * the function id on load.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BRITEZA.RENRILIN.Controls;
using BRITEZA.RENRILIN.Entity;
using System.Drawing;
using BRITEZA.RENRILIN.AddIn;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.MVC.EventBroker;
using System.Collections;
using System.Timers;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// The three injected dependencies are only stored here; OnDraw hands them to the inner table
    /// and draws nothing until Style and StockQuote have both been set.
    /// </summary>
    [AddInPart("报价", "Common", "dev", "1.0", "", "QuoteBoard")]
    public class QuoteTableView : JChart
    {
        IAddInContainer addInContainer;

        [Dependency]
        public IAddInContainer AddInContainer
        {
            set { addInContainer = value; }
        }

        IStockQuote stockQuote;

        [Dependency]
        public IStockQuote StockQuote
        {
            set { stockQuote = value; }
        }

        Style style;

        [Dependency]
        public Style Style
        {
            set { style = value; }
        }


        /// <summary>
        /// Polling timer: 3000 ms by default and 2000 ms while the category's exchange is CFFEX, as
        /// set in the Category setter.
        /// </summary>
        System.Timers.Timer timer = new System.Timers.Timer();

        /// <summary>
        /// Raised by a double-click, by the Open menu item and by the StockCode setter, and never
        /// with an empty code.
        /// </summary>
        [LinkageEventPublication("切换证券代码")]
        public event EventHandler<DataEventArgs<StockCode>> StockChanged;

        /// <summary>
        /// The inner table already exists here, because field initialisers such as the one for
        /// quote run before the constructor body.
        /// </summary>
        public QuoteTableView()
        {
            InitializeComponent();
            quote.Dock = DockStyle.Fill;
            this.Controls.Add(quote);
            quote.OnRightButtonClick += (sender, e) =>
                {
                    // Highlights the row under the cursor, then builds and shows the context menu
                    // at the same point.
                    quote.SetRowHighLight(e.X, e.Y);//行高亮显示
                    PopUp(e.X, e.Y);

                };

            quote.Request += (sender, e) => { Request(); };

            quote.Selected += (sender, e) =>
            {
            };
            // On a double-click, an empty code does nothing. Otherwise StockChanged is raised
            // first, and the document named by itemFunctionId is then loaded and given the code,
            // unless that id is empty.
            quote.DCSelected += (sender, e) =>
                {
                    StockCode s = quote.GetCurrentSecurityID();
                    if (StockChanged != null && !s.IsEmpty)
                    {
                        this.StockChanged.Invoke(this, new DataEventArgs<StockCode>(s));
                    }
                    if (!string.IsNullOrEmpty(this.itemFunctionId) && !s.IsEmpty)
                    {
                        addInContainer.LoadDocument(itemFunctionId);
                        addInContainer.SetValue(s);
                    }
                };
            quote.OnBottomControlClick += (sender, e) =>
            {
                // Goes through the Category setter, so the table is reinitialised, the polling
                // interval is adjusted and a request is sent at once.
                this.Category = e.Category;
            };
            // The ticks are raised on the UI thread, which owns the table and its controls.
            timer.SynchronizingObject = this;
            // The timer is enabled before Interval is assigned; setting Interval on a running
            // System.Timers.Timer restarts the count, as do later changes made in the Category
            // setter.
            timer.Enabled = true;
            timer.Interval = 3000;
            timer.Elapsed += (sender, e) =>
            {
                // Every category is gated on the Shanghai exchange's Closed flag, CFFEX included,
                // so polling stops whenever StockDA marks that exchange closed.
                if (!StockDA.Get(ExchangeType.CNSESH).Closed)
                {
                    Request();
                }
            };

        }

        JMarketReport quote = new JMarketReport();

        /// <summary>
        /// 分类
        /// </summary>
        private Category category = new Category(CategoryType.Instrument, InstrumentType.HS, 1);
        /// <summary>
        /// 工具ID
        /// </summary>
        private string itemFunctionId = "分时";
        /// <summary>
        /// 证券代码
        /// </summary>
        private StockCode stockCode = new StockCode(ExchangeType.CNSESH, "600000");


        /// <summary>
        /// A view that becomes visible asks for data at once; Request itself returns while the view
        /// is hidden, so hidden views never send.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                Request();
            }
        }

        [AddInParameter]
        [Browsable(false)]
        public Category Category
        {
            get { return category; }
            set
            {
                // Order matters: the table is reinitialised for the new category before Request
                // reads its row count and sort state. Example: a category whose exchange is CFFEX
                // sets the interval to 2000 ms and is then sent as command 20004.
                category = value;
                quote.InitData(category);
                if (category.Exchange == (byte)ExchangeType.CFFEX)
                {
                    this.timer.Interval = 2000d;//设置股指期货请求间隔
                }
                else
                {
                    this.timer.Interval = 3000d;
                }
                Request();
            }
        }

        [Browsable(false)]
        [AddInParameter]
        public string ItemFunctionId
        {
            get { return itemFunctionId; }
            set { itemFunctionId = value; }
        }

        [AddInParameter]
        [Browsable(false)]
        [Disable]
        public StockCode StockCode
        {
            // The getter returns the table's current row, not the stockCode field. The setter only
            // stores the value and raises StockChanged when it differs, so a value that is set is
            // not what a later get returns.
            get { return quote.GetCurrentSecurityID(); }
            set
            {
                if (!this.stockCode.Equals(value))
                {
                    this.stockCode = value;
                    if (this.StockChanged != null)
                    {
                        this.StockChanged.Invoke(this, new DataEventArgs<StockCode>(this.stockCode));
                    }
                }
            }
        }

        [EventSubscription("topic://BRITEZA.RENRILIN.Interface/StockQuote/QuoteDataUpdate")]
        public void OnQuoteDataUpdate(
            object sender,
            EventArgs e)
        {

        }



        /// <summary>
        /// Each draw copies the dependencies into the table again, reinitialises it with the
        /// current category, draws it, and then asks for fresh data.
        /// </summary>
        protected override void OnDraw(Graphics g, RectangleF bounds)
        {
            if (style == null || stockQuote == null) return;

            quote.AddInContainer = addInContainer;
            quote.StockQuote = stockQuote;
            quote.Style = style;
            quote.InitData(category);
            quote.Draw();

            Request();
        }

        /// <summary>
        /// Nothing is sent while the view is hidden or the table has no rows. The row count doubles
        /// as the paging count for command 90.
        /// </summary>
        void Request()
        {
            if (!this.Visible) return;
            int count = quote.GetSecurityIDs().Count;

            if (count > 0)
            {
                if (category.Exchange == (byte)ExchangeType.CFFEX)
                {
                    RequestIFMarketDataList();
                }
                else
                {
                    RequestMarketDataList(quote.SortField, quote.SortOffset, count);
                }

            }

        }

        /// <summary>
        /// Body: a 4-byte code count, then 13 bytes per code, made of 1 exchange byte and 12 bytes
        /// of UTF-16 id. Integers are written in machine byte order.
        /// </summary>
        void RequestIFMarketDataList()
        {

            // Without authentication nothing is sent; the next timer tick or redraw tries again.
            if (stockQuote.IsAuthenicated)
            {
                using (MemoryStream body = new MemoryStream())
                {
                    List<StockCode> codes = quote.GetSecurityIDs();
                    body.Write(BitConverter.GetBytes(codes.Count), 0, 4);

                    foreach (StockCode code in codes)
                    {
                        body.WriteByte((byte)code.Exchange);

                        byte[] idBytes = Encoding.Unicode.GetBytes(code.StockId);

                        // Pads or cuts the id to 12 bytes, i.e. six UTF-16 characters: "600000"
                        // fills all 12 bytes, while a shorter id is followed by zero bytes.
                        Array.Resize<byte>(ref idBytes, 12);

                        body.Write(idBytes, 0, idBytes.Length);
                    }

                    stockQuote.Request(20004, body.ToArray());
                }
            }

        }

        /// <summary>
        /// Body layout: 1-byte sort field, 4-byte offset, 4-byte count, 1-byte exchange, 1-byte
        /// category type, 4-byte category value, 4-byte code count, then 13 bytes per code. That
        /// gives a fixed 19-byte head, so two codes make 45 bytes.
        /// </summary>
        void RequestMarketDataList(MarketDataField field, int offset, int count)
        {
            if (stockQuote.IsAuthenicated)
            {


                using (MemoryStream body = new MemoryStream())
                {
                    body.WriteByte((byte)field);

                    body.Write(BitConverter.GetBytes(offset), 0, 4);

                    body.Write(BitConverter.GetBytes(count), 0, 4);

                    body.WriteByte(category.Exchange);



                    body.WriteByte((byte)category.Type);

                    // All, Pick and unknown types send 0 as the value; Instrument, StockGroup and
                    // Define send the category value as an int.
                    switch (category.Type)
                    {
                        case CategoryType.All:
                            body.Write(BitConverter.GetBytes(0), 0, 4);
                            break;
                        case CategoryType.Instrument:
                            body.Write(BitConverter.GetBytes((int)category.Value), 0, 4);
                            break;
                        case CategoryType.StockGroup:
                            body.Write(BitConverter.GetBytes((int)category.Value), 0, 4);
                            break;
                        case CategoryType.Define:
                            body.Write(BitConverter.GetBytes((int)category.Value), 0, 4);
                            break;
                        case CategoryType.Pick:
                            body.Write(BitConverter.GetBytes(0), 0, 4);
                            break;
                        default:
                            body.Write(BitConverter.GetBytes(0), 0, 4);
                            break;
                    }


                    List<StockCode> codes = new List<StockCode>();

                    // When sorting by the code field, the table's own rows are listed. Otherwise
                    // the list depends on the category: All and Instrument send a count of 0 and
                    // no codes.
                    if (field == MarketDataField.代码)
                    {
                        codes = quote.GetSecurityIDs();
                        body.Write(BitConverter.GetBytes(codes.Count), 0, 4);
                    }
                    else
                    {
                        switch (category.Type)
                        {
                            case CategoryType.All: body.Write(BitConverter.GetBytes(0), 0, 4); break;
                            case CategoryType.Instrument: body.Write(BitConverter.GetBytes(0), 0, 4); break;
                            case CategoryType.StockGroup:

                                // For a stock group, the codes come from the system group mapping;
                                // a stock is added once for each of its GroupIDs that equals the
                                // category value.
                                StockGroupMapping mapping = StockDA.Load<StockGroupMapping>(LocalDBType.System);

                                IList<StockGroupMappingItem> mappingItems = mapping.Items;

                                foreach (StockGroupMappingItem mappingItem in mappingItems)
                                {
                                    foreach (int id in mappingItem.GroupIDs)
                                    {
                                        if (id == (int)category.Value)
                                        {
                                            codes.Add(mappingItem.StockCode);
                                        }
                                    }
                                }

                                body.Write(BitConverter.GetBytes(codes.Count), 0, 4);
                                break;
                            case CategoryType.Define:

                                // A user-defined group is resolved by its id through
                                // UserDefinedStockGroupManager.
                                codes.AddRange(UserDefinedStockGroupManager.GetStockListById((int)category.Value));
                                body.Write(BitConverter.GetBytes(codes.Count), 0, 4);
                                break;
                            case CategoryType.Pick:
                                // A Pick category carries its own code list in Value.
                                codes.AddRange(category.Value as List<StockCode>);
                                body.Write(BitConverter.GetBytes(codes.Count), 0, 4);
                                break;

                        }
                    }

                    if (codes.Count > 0)
                    {
                        foreach (StockCode code in codes)
                        {
                            body.WriteByte((byte)code.Exchange);


                            byte[] idBytes = Encoding.Unicode.GetBytes(code.StockId);

                            Array.Resize<byte>(ref idBytes, 12);

                            body.Write(idBytes, 0, idBytes.Length);
                        }
                    }

                    stockQuote.Request(90, body.ToArray());
                }
            }
        }


        /// <summary>
        /// Takes only replies to command 90 and 20004 that are marked usable. A command-90 reply is
        /// applied only if its exchange, category type, sort field, offset and count all equal the
        /// current state, and also its category value for Instrument, StockGroup and Define.
        /// Anything else is dropped, which includes replies for another category.
        /// </summary>
        [EventSubscription("topic://BRITEZA.RENRILIN.Interface/StockQuote/Responsed")]
        public void OnResponsed(object sender, ResponseEventArgs<ResponseData> e)
        {
            ResponseData data = e.Data;

            if (data.Command == 90 && data.Usable)
            {
                bool matches = false;
                int i = 0;
                // i is the read cursor into the body; the 15-byte head echoes the request fields,
                // and the entry count follows it.
                MarketDataField field = (MarketDataField)data.Body[i]; i++;
                int offset = BitConverter.ToInt32(data.Body, i); i += 4;
                int count = BitConverter.ToInt32(data.Body, i); i += 4;
                byte exchangeNo = data.Body[i]; i++;
                CategoryType type = (CategoryType)data.Body[i]; i++;

                int value = BitConverter.ToInt32(data.Body, i); i += 4;
                if (exchangeNo == category.Exchange)
                {
                    if (type == category.Type && field == quote.SortField && offset == quote.SortOffset && count == quote.GetSecurityIDs().Count)
                    {

                        if (category.Type == CategoryType.Instrument || category.Type == CategoryType.StockGroup || category.Type == CategoryType.Define)
                        {
                            matches = value == (int)category.Value;
                        }
                        else
                        {
                            matches = true;
                        }
                    }
                    else
                    {
                        matches = false;
                    }
                }
                if (matches)
                {

                    int size = BitConverter.ToInt32(data.Body, i); i += 4;
                    if (size > 0)
                    {
                        List<StockCode> codes = new List<StockCode>();
                        for (int j = 0; j < size; j++)
                        {
                            ExchangeType exchange = (ExchangeType)data.Body[i]; i++;
                            // Each entry is read as 1 exchange byte, a 12-byte UTF-16 id, then a
                            // snapshot whose Load advances i past its own bytes.
                            string id = Encoding.Unicode.GetString(data.Body, i, 12); i += 12;
                            codes.Add(new StockCode(exchange, id));
                            QuoteSnapShot quoteSnapshot = new QuoteSnapShot();
                            quoteSnapshot.Load(data.Body, ref i);

                            StockDA.Set(new StockCode(exchange, id), quoteSnapshot);


                        }
                        // For a field value other than 0, the table takes the reply's code order
                        // through RegainInitData; for 0 it keeps its order.
                        if (field != 0)
                        {
                            quote.RegainInitData(codes);
                        }
                        quote.Draw();
                    }
                }

            }
            // A command-20004 reply echoes no sort or category fields, so its only check is that
            // the entry count equals the table's row count; the rows are then re-sorted locally
            // with ResortInitData.
            if (data.Command == 20004 && data.Usable)
            {
                int i = 0;

                int size = BitConverter.ToInt32(data.Body, i); i += 4;

                if (size > 0 && size == quote.GetSecurityIDs().Count)
                {
                    List<StockCode> codes = new List<StockCode>();
                    for (int j = 0; j < size; j++)
                    {
                        ExchangeType exchange = (ExchangeType)data.Body[i]; i++;
                        string id = Encoding.Unicode.GetString(data.Body, i, 12); i += 12;
                        codes.Add(new StockCode(exchange, id));

                        FutureSnapShot quoteSnapshot = new FutureSnapShot();

                        quoteSnapshot.Load(data.Body, ref i);

                        StockDA.Set(new StockCode(exchange, id), quoteSnapshot);

                    }
                    quote.ResortInitData();
                    quote.Draw();
                }
            }
        }


        /// <summary>
        /// Holds the most recent context menu so that it can be disposed on the next right-click.
        /// </summary>
        ContextMenuStrip popupMenu;

        public void PopUp(int x, int y)
        {
            // The menu of the previous right-click is released before a new one is built.
            if (popupMenu != null) popupMenu.Dispose();
            ContextMenuStrip popupStrip = popupMenu = new ContextMenuStrip();

            // For CFFEX the new menu stays empty and is never shown.
            if (category.Exchange == (byte)ExchangeType.CFFEX)
            {

            }
            else
            {
                // "Open" repeats the double-click behaviour for the highlighted row.
                ToolStripMenuItem openMenu = new ToolStripMenuItem("打开", null, (sender, e) =>
                            {
                                StockCode s = quote.GetCurrentSecurityID();
                                if (StockChanged != null && !s.IsEmpty)
                                {
                                    this.StockChanged.Invoke(this, new DataEventArgs<StockCode>(s));
                                }
                                if (!string.IsNullOrEmpty(this.itemFunctionId) && !s.IsEmpty)
                                {
                                    addInContainer.LoadDocument(itemFunctionId);
                                    addInContainer.SetValue(s);
                                }

                            });
                popupStrip.Items.Add(openMenu);


                popupStrip.Items.Add("-");

                //自选股菜单
                if (category.Type != CategoryType.Define || Convert.ToInt32(category.Value) != (int)UserDefineCategory.SelfSelectStock)
                {
                    // Offered except when the current category is the self-selected user group. A
                    // Request follows the insert so that the table reflects the change.
                    ToolStripMenuItem insertMenu = new ToolStripMenuItem("加入到自选股", null, (sender, e) =>
                    {
                        StockCode code = quote.GetCurrentSecurityID();
                        UserDefineFactory.GetInstance().InsertStockToUserDefineGroup(code);
                        Request();
                    });
                    popupStrip.Items.Add(insertMenu);
                }


                // An empty current code is ignored.
                ToolStripMenuItem insertPlateMenu = new ToolStripMenuItem("加入到板块", null, (sender, e) =>
                {
                    StockCode code = quote.GetCurrentSecurityID();
                    if (!code.IsEmpty)
                    {
                        UserDefineFactory.GetInstance().InsertToPlate(code);
                    }
                });
                popupStrip.Items.Add(insertPlateMenu);





                //自选股删除菜单
                if (category.Type == CategoryType.Define)
                {
                    // Offered only for user-defined categories. The self-selected group and other
                    // plates use different delete calls; both ignore an empty code, then redraw
                    // and request.
                    ToolStripMenuItem deleteMenu = new ToolStripMenuItem("从当前板块中删除", null, (sender, e) =>
                    {

                        if ((int)category.Value == (int)UserDefineCategory.SelfSelectStock)
                        {
                            StockCode code = quote.GetCurrentSecurityID();
                            if (!code.IsEmpty)
                            {
                                UserDefineFactory.GetInstance().DeleteStockFromUserDefineGroup(code);
                                base.Draw();
                                Request();
                            }
                        }
                        else
                        {
                            StockCode code = quote.GetCurrentSecurityID();
                            if (!code.IsEmpty)
                            {
                                UserDefineFactory.GetInstance().DeleteStockFromUserDefinePlate((int)category.Value, code);
                                base.Draw();
                                Request();
                            }
                        }
                    });
                    popupStrip.Items.Add(deleteMenu);
                }

                // Opens a form listing the groups that contain the current stock; choosing a group
                // switches this view to it.
                ToolStripMenuItem showSGroup = new ToolStripMenuItem("所属板块", null, (sender, e) =>
                {
                    GroupOfStockFrm frm = new GroupOfStockFrm();
                    frm.Init(quote.GetCurrentSecurityID(), this.ParentForm);
                    frm.OnShowStockOfGroup += new EventHandler<GroupOfStockEventArgs>(delegate(object obj, GroupOfStockEventArgs arg)
                    {
                        // Assigns the field directly, bypassing the Category setter, so the
                        // polling interval is not adjusted; the following lines repeat the
                        // setter's other steps.
                        category = new Category(CategoryType.StockGroup, arg.Item.ID, 0);
                        quote.InitData(category);
                        quote.Draw();
                        Request();
                    });
                    frm.Show();
                }
                );
                popupStrip.Items.Add(showSGroup);

                // Price alert for the current row, owned by the top-level form.
                ToolStripMenuItem alarmMenu = new ToolStripMenuItem("价位预警", null, (sender, e) =>
                    {
                        AlarmStockManage.AddAlarmStock(this.quote.GetCurrentSecurityID(), this.TopLevelControl as System.Windows.Forms.Form);
                    });
                popupStrip.Items.Add(alarmMenu);

                // x and y are in this control's coordinates, the same point used for the row
                // highlight.
                popupStrip.Show(this, x, y);
            }


        }



        #region 组件设计器生成的代码
        /// <summary>
        /// Disposes designer components and the timer before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // 视图销毁后不再轮询
            timer.Dispose();
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QuoteTableView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "QuoteTableView";
            this.Size = new System.Drawing.Size(1200, 746);
            this.ResumeLayout(false);

        }
        #endregion

    }

    /// <summary>
    /// A variant whose function id is cleared on load, so double-click and Open only raise
    /// StockChanged and load no document.
    /// </summary>
    [AddInPart("报价[混合版]", "Common", "dev", "1.0", "")]
    public class SimpleQuoteTableView : QuoteTableView
    {
        /// <summary>
        /// Hides the base property with a get-only one, so the id cannot be assigned through this
        /// type.
        /// </summary>
        [AddInParameter]
        [Browsable(false)]
        public new string ItemFunctionId
        {
            get { return base.ItemFunctionId; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Set after base.OnLoad, so any id assigned before loading is replaced by an empty
            // string.
            base.ItemFunctionId = string.Empty;
        }
    }


}
