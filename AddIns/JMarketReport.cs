/*
 * Shows a paged quote table for one category at a time and keeps the display order of all its
 * codes in stockList. InitData loads a category's codes, picks the price type and column layout
 * through ReadGridViewColumns, adds one bare grid row per code and hands the order to StockDA.
 * Draw then fills values only for the rows of the current page, using the signed sortOffset for
 * both the sort direction and the page start. Grid events feed back into this shared state: paging
 * rewrites sortOffset, header sorts run SortGridFields, which reorders StockDA and stockList
 * before redrawing, and row drags in the self-select watchlist reorder stockList and store it.
 * Header menu edits change this.columns, reach the grid only through BindVisibleColumns, and are
 * saved per Price through ColumnManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using BRITEZA.RENRILIN.AddIn;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.IoC;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// Paged quote table for one category at a time. It keeps the stock order in stockList, fills
    /// only the rows of the visible page in Draw, and stores per-price column layouts through
    /// ColumnManager.
    /// </summary>
    public class JMarketReport : UserControl
    {
        /// <summary>
        /// The grid that owns the rows, columns, paging and highlight; every redraw path in this
        /// control ends in its Draw.
        /// </summary>
        private JdgReport jdgReport;
        private System.Windows.Forms.Panel panelTitle;
        /// <summary>
        /// Market/finance switch above the grid; item 0 is the market group and item 1 the finance
        /// group, as the Tab handler shows.
        /// </summary>
        private TopControl topControl;
        /// <summary>
        /// Sort hint label; its text is always taken from sortMessage after a sort or a category
        /// load.
        /// </summary>
        private System.Windows.Forms.Label jLabelPoint;
        /// <summary>
        /// Category title label, positioned and filled at the end of InitData.
        /// </summary>
        private System.Windows.Forms.Label jLabelTitleMessage;
        private System.Windows.Forms.Panel pnlBottom;
        /// <summary>
        /// Page scroll bar; its value is the grid's page index, with Minimum 1 as the first page.
        /// </summary>
        private DevExpress.XtraEditors.VScrollBar jvScrollBar;
        /// <summary>
        /// Column scroll bar; its value is the count of dynamic columns scrolled out of view.
        /// </summary>
        private DevExpress.XtraEditors.HScrollBar jhScrollBar;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        /// <summary>
        /// Category tab strip at the bottom; ChangeTitleMessage selects its current item for each
        /// loaded category.
        /// </summary>
        private BottomControl bottomControl;

        /// <summary>
        /// Injected container, passed on to bottomControl by the AddInContainer setter.
        /// </summary>
        private IAddInContainer addInContainer;
        /// <summary>
        /// Injected quote service; only its IsAuthenicated flag is read here, to decide when paging
        /// and InitData redraw directly.
        /// </summary>
        private IStockQuote stockQuote;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Chooses the value calculator in UpdateRow and SortGridFields and the column set loaded
        /// by ColumnManager; ReadGridViewColumns sets it from the instrument type.
        /// </summary>
        private Price price = Price.Stock;
        /// <summary>
        /// Column group currently shown; BindVisibleColumns shows columns of this group and hides
        /// those of the other.
        /// </summary>
        private PriceGroup priceGroup = PriceGroup.Market;

        /// <summary>
        /// Columns for the current Price, in display order; null until ReadGridViewColumns first
        /// runs, and BindVisibleColumns does nothing while it is null.
        /// </summary>
        private List<JDataGridColumn> columns = null;
        /// <summary>
        /// Display order of every code in the category across all pages; list index i is drawn into
        /// grid row i.
        /// </summary>
        private List<StockCode> stockList = new List<StockCode>();
        /// <summary>
        /// Self-select codes used to set the FLAG cell; reloaded by every Draw outside the
        /// watchlist.
        /// </summary>
        private List<StockCode> selfSelectCodes = new List<StockCode>();
        /// <summary>
        /// True only while the self-select watchlist is shown; it enables drag reordering and turns
        /// off row flags.
        /// </summary>
        private bool isDefinePlate = false;

        /// <summary>
        /// Sort state in one number: the sign is the direction (positive for ascending ￪, negative
        /// for descending ￬) and the magnitude is the 1-based list index of the first row on the
        /// current page. So -1 and 1 mean the first page, and -41 means descending from list index
        /// 40.
        /// </summary>
        private int sortOffset = -1;
        /// <summary>
        /// Hint text with the sort column and arrow plus key help; rebuilt whenever the sort field
        /// or direction changes.
        /// </summary>
        private string sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", "涨跌幅", "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");

        /// <summary>
        /// Column the list is sorted by, exposed through SortField; code order is the one field
        /// ResortInitData does not re-sort.
        /// </summary>
        private MarketDataField sortField = MarketDataField.涨跌幅;
        /// <summary>
        /// Replaced by the injected Style and applied to the child controls in SetStyle.
        /// </summary>
        private Style style = new Style();
        private DateTime dateTime = DateTime.Now;
        /// <summary>
        /// Font of the category title, applied in SetStyle.
        /// </summary>
        private Font titleFont = new Font("Arial", 9F, FontStyle.Regular);
        /// <summary>
        /// Header context menu of the last right-click, kept so PopUp can dispose it before
        /// building the next one.
        /// </summary>
        private ContextMenuStrip columnMenu = null;

        /// <summary>
        /// Builds the child controls first, since every handler wired below reads fields that
        /// InitializeComponent creates.
        /// </summary>
        public JMarketReport()
        {
            // Required for Windows Form Designer support
            this.InitializeComponent();

            this.jdgReport.KeyDown += (sender, e) =>
            {
                // Only Tab is handled; every other key is left to the grid, including the arrow
                // and page keys named in the hint.
                switch (e.KeyCode)
                {
                    case Keys.Tab:
                        {
                            // Tab switches between market and finance columns. Index and futures
                            // views have the switch hidden and stay on market columns, so Tab does
                            // nothing there.
                            if (this.price != Price.Future && this.price != Price.Index)
                            {
                                // A group value other than Market or Finance is left unchanged,
                                // but the columns are still rebound and redrawn.
                                if (this.priceGroup == PriceGroup.Market)
                                {
                                    this.priceGroup = PriceGroup.Finance;
                                    this.topControl.SetCurrentItem(1);
                                }
                                else if (this.priceGroup == PriceGroup.Finance)
                                {
                                    this.priceGroup = PriceGroup.Market;
                                    this.topControl.SetCurrentItem(0);
                                }
                                // Visibility is pushed to the grid before Draw so the page is
                                // filled against the newly shown columns.
                                BindVisibleColumns();
                                Draw();
                            }
                        }
                        break;
                }
            };

            this.jdgReport.PagiNationChanged += (sender, e) =>
                {
                    // The grid's row count serves as the page size, so the page start scales with
                    // the visible row count.
                    int pageRowCount = this.jdgReport.Grid.RowCount;
                    // Only the page part is recomputed here; the sign (direction) is kept from the
                    // previous offset. An offset of 0 matches no branch and stays 0.
                    if (e.PageIndex == 1 && this.sortOffset < 0)
                    {
                        this.sortOffset = -1;
                    }
                    else if (e.PageIndex == 1 && this.sortOffset > 0)
                    {
                        this.sortOffset = 1;
                    }
                    else if (e.PageIndex > 1 && this.sortOffset < 0)
                    {
                        // Example: page 3 with 20 rows per page, descending, gives (3-1)*20*-1-1 =
                        // -41, so Draw starts at list index 40. Ascending gives (3-1)*20+1 = 41.
                        this.sortOffset = (e.PageIndex - 1) * pageRowCount * -1 - 1;
                    }
                    else if (e.PageIndex > 1 && this.sortOffset > 0)
                    {
                        this.sortOffset = (e.PageIndex - 1) * pageRowCount + 1;
                    }

                    // Request is raised after sortOffset is updated, so a handler reading
                    // SortOffset sees the new page start.
                    if (null != Request)
                    {
                        Request(sender, e);
                    }

                    // Without authentication the page is redrawn here directly.
                    if (!this.stockQuote.IsAuthenicated)
                    {
                        // With authentication the redraw is left to whoever handles Request.
                        Draw();
                    }
                };

            // Same steps as the Tab key, but without the index and futures guard, since the switch
            // is hidden in those views.
            this.topControl.TopControlHandler += (sender, e) =>
            {
                // The event's Group replaces the shown group directly.
                priceGroup = e.Group;
                BindVisibleColumns();
                Draw();
            };

            this.jdgReport.Sorted += (sender, e) =>
                {
                    // After a sort the grid scrolls back to its first row, matching the reset to
                    // the first page.
                    this.jdgReport.Grid.FirstRowIndex = 0;

                    // The sorted column is looked up by the name the grid reports; its label is
                    // read below for the direction.
                    JDataGridColumn column = Array.Find<JDataGridColumn>(this.jdgReport.Columns, g => e.Name == g.Name);
                    string[] names = Enum.GetNames(typeof(MarketDataField));
                    // The sort field is taken from the column name only when that name matches a
                    // MarketDataField member exactly.
                    int index = Array.IndexOf(names, e.Name);
                    if (index != -1)
                    {
                        this.sortField = (MarketDataField)Enum.Parse(typeof(MarketDataField), names[index]);
                    }
                    else
                    {
                        // A column whose name is not a MarketDataField member records code order
                        // as the sort field.
                        this.sortField = MarketDataField.代码;
                    }

                    // The header label carries the direction arrow at this point, and it decides
                    // the sort order. A label with neither arrow leaves the offset, message and
                    // order unchanged.
                    if (column.Label.Contains("￪"))
                    {
                        // Any new sort restarts at the first page. sortOffset must be set before
                        // SortGridFields, because it ends in Draw, which reads sortOffset to pick
                        // the rows.
                        this.sortOffset = 1;
                        this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", e.Name, "￪", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
                    }

                    if (column.Label.Contains("￬"))
                    {
                        this.sortOffset = -1;
                        this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", e.Name, "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
                    }

                    // Sorting runs after the offset and message are set in both direction blocks
                    // above.
                    if (column.Label.Contains("￪"))
                    {
                        SortGridFields(e.Name, true);
                    }

                    if (column.Label.Contains("￬"))
                    {
                        SortGridFields(e.Name, false);
                    }

                    // Request is raised only after stockList has been reordered and redrawn.
                    if (null != Request)
                    {
                        Request(sender, e);
                    }

                    // The hint label is updated last, after the list has been reordered.
                    this.jLabelPoint.Text = this.sortMessage;
                };

            this.jdgReport.MouseClick += (sender, e) =>
            {
                // A right-click outside the header is forwarded to OnRightButtonClick; a
                // right-click on the header opens the column menu instead.
                if (e.Button == MouseButtons.Right && null != this.OnRightButtonClick && !this.jdgReport.Grid.TrackHeader(e.X, e.Y))
                {
                    this.OnRightButtonClick(this, e);
                }
                else if (e.Button == MouseButtons.Right && this.jdgReport.Grid.TrackHeader(e.X, e.Y))
                {
                    // Locates the clicked header in this.columns. It gives -1 when no column is
                    // under the point, and then no menu is shown.
                    var index = columns.FindIndex(c => null != this.jdgReport.Grid.Columns[e.X, e.Y] ? c.Name == this.jdgReport.Grid.Columns[e.X, e.Y].Name : false);

                    // The first two columns get a menu with only "restore default"; they cannot be
                    // replaced or removed from here.
                    if (index >= 2)
                    {
                        // Columns from index 2 on get the full menu with add and remove entries.
                        PopUp(e.X, e.Y, this.jdgReport.Grid.Columns[e.X, e.Y].Name, index, true);
                    }
                    else if (index >= 0 && index < 2)
                    {
                        // Columns 0 and 1 get the menu without the editable entries.
                        PopUp(e.X, e.Y, this.jdgReport.Grid.Columns[e.X, e.Y].Name, index, false);
                    }
                }
            };

            // Re-raised with this control as sender, so subscribers see the report control rather
            // than the inner grid.
            this.jdgReport.Selected += (sender, e) =>
                {
                    if (null != Selected)
                    {
                        Selected(this, e);
                    }
                };

            // Double-click selection is forwarded the same way, with this control as sender.
            this.jdgReport.DCSelected += (sender, e) =>
                {
                    if (null != DCSelected)
                    {
                        DCSelected(this, e);
                    }
                };

            // Keeps both scroll bars in step when the grid changes its visible columns; Draw ends
            // with the same steps.
            this.jdgReport.ColumnsVisibleChanged += (sender, e) =>
            {
                int totalPage = this.jdgReport.GetPageTotal();
                // Maximum is kept at 1 or more, so it is never below Minimum 1 even with no pages.
                // The bar is enabled only with more than one page.
                this.jvScrollBar.Maximum = totalPage > 0 ? totalPage : 1;
                this.jvScrollBar.Minimum = 1;
                this.jvScrollBar.Value = this.jdgReport.GetPageIndex();
                this.jvScrollBar.Enabled = (jvScrollBar.Maximum > 1);

                // The horizontal range runs from 0 to the number of dynamic columns, so the bar
                // can reach the point where all of them are hidden.
                this.jhScrollBar.Maximum = this.jdgReport.GetDynamicColumnsCount();
                this.jhScrollBar.Minimum = 0;
                // The horizontal bar position equals the number of dynamic columns scrolled out of
                // view.
                this.jhScrollBar.Value = this.jdgReport.GetHiddenColumnsCount();
            };

            // Only the watchlist's own order is changed here; other categories ignore drags.
            this.jdgReport.MovedRowsChanged += (sender, e) =>
                {
                    // This event's PageIndex and PageTotal are used here as the source and target
                    // row positions of the dragged row. Reordering is allowed only in the
                    // self-select watchlist, and only when the source lies inside stockList.
                    if (this.isDefinePlate && e.PageIndex != -1 && e.PageTotal != -1 && e.PageIndex < stockList.Count)
                    {
                        StockCode moved;
                        // On the first page the event positions are list indices as they stand.
                        if (this.jdgReport.Grid.GetPageIndex() == 1)
                        {
                            moved = this.stockList[e.PageIndex];
                            this.stockList.RemoveAt(e.PageIndex);
                            // The row is removed before it is inserted, so the target index refers
                            // to the list after removal: moving 2 to 5 in [A..G] gives
                            // [A,B,D,E,F,C,G].
                            this.stockList.Insert(e.PageTotal, moved);
                        }
                        else
                        {
                            // On later pages the positions are shifted by the page's first row
                            // before indexing into stockList.
                            moved = this.stockList[this.jdgReport.Grid.FirstRowIndex + e.PageIndex];
                            // Example: FirstRowIndex 20 and a drag from 3 to 5 moves list index 23
                            // to 25.
                            this.stockList.RemoveAt(this.jdgReport.Grid.FirstRowIndex + e.PageIndex);
                            this.stockList.Insert(this.jdgReport.Grid.FirstRowIndex + e.PageTotal, moved);
                        }

                        //自定义股票板块导航
                        UserDefineFactory.GetInstance().DeleteFromPlate(string.Empty);
                        // The stored plate is cleared and then refilled with the whole new order,
                        // so its content always matches stockList after a drag.
                        UserDefineFactory.GetInstance().InsertToPlate(string.Empty, this.stockList);

                        // Redraw shows the moved row in its new place.
                        Draw();
                    }
                };

            // Bottom tab clicks are forwarded unchanged, keeping the original sender.
            this.bottomControl.OnBottomControlClick += (sender, arg) =>
            {
                if (null != OnBottomControlClick)
                {
                    OnBottomControlClick(sender, arg);
                }
            };
        }

        /// <summary>
        /// Disposes the designer container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Builds and lays out the child controls; the two scroll bar Scroll handlers are attached
        /// here rather than in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.jLabelTitleMessage = new System.Windows.Forms.Label();
            this.jLabelPoint = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.jhScrollBar = new DevExpress.XtraEditors.HScrollBar();
            this.jvScrollBar = new DevExpress.XtraEditors.VScrollBar();
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.jdgReport = new JdgReport();
            this.bottomControl = new BottomControl();
            this.topControl = new TopControl();
            this.panelTitle.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.Transparent;
            this.panelTitle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelTitle.Controls.Add(this.jLabelTitleMessage);
            this.panelTitle.Controls.Add(this.topControl);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Margin = new System.Windows.Forms.Padding(0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(765, 25);
            this.panelTitle.TabIndex = 1;
            // 
            // jLabelTitleMessage
            // 
            this.jLabelTitleMessage.AutoSize = true;
            this.jLabelTitleMessage.BackColor = System.Drawing.Color.Transparent;
            this.jLabelTitleMessage.ForeColor = System.Drawing.Color.Red;
            this.jLabelTitleMessage.Location = new System.Drawing.Point(181, 3);
            this.jLabelTitleMessage.Margin = new System.Windows.Forms.Padding(0);
            this.jLabelTitleMessage.Name = "jLabelTitleMessage";
            this.jLabelTitleMessage.Size = new System.Drawing.Size(0, 12);
            this.jLabelTitleMessage.TabIndex = 1;
            // 
            // jLabelPoint
            // 
            this.jLabelPoint.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.jLabelPoint.BackColor = System.Drawing.Color.Transparent;
            this.jLabelPoint.ForeColor = System.Drawing.Color.Red;
            this.jLabelPoint.Location = new System.Drawing.Point(398, 3);
            this.jLabelPoint.Margin = new System.Windows.Forms.Padding(0);
            this.jLabelPoint.Name = "jLabelPoint";
            this.jLabelPoint.Size = new System.Drawing.Size(364, 12);
            this.jLabelPoint.TabIndex = 1;
            this.jLabelPoint.Text = "(排序: 涨跌幅￬) 列移动: ←→ 键; 翻页: PageUp PageDown 键";
            this.jLabelPoint.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.Transparent;
            this.pnlBottom.Controls.Add(this.bottomControl);
            this.pnlBottom.Controls.Add(this.jhScrollBar);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 532);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(750, 20);
            this.pnlBottom.TabIndex = 3;
            // 
            // jhScrollBar
            // 
            this.jhScrollBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.jhScrollBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jhScrollBar.LargeChange = 1;
            this.jhScrollBar.Location = new System.Drawing.Point(397, 4);
            this.jhScrollBar.Maximum = 1;
            this.jhScrollBar.Minimum = 1;
            this.jhScrollBar.Name = "jhScrollBar";
            this.jhScrollBar.Size = new System.Drawing.Size(353, 18);
            this.jhScrollBar.TabIndex = 5;
            this.jhScrollBar.Value = 1;
            this.jhScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.jhScrollBar_Scroll);
            // 
            // jvScrollBar
            // 
            this.jvScrollBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.jvScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.jvScrollBar.LargeChange = 1;
            this.jvScrollBar.Location = new System.Drawing.Point(750, 25);
            this.jvScrollBar.Maximum = 1;
            this.jvScrollBar.Minimum = 1;
            this.jvScrollBar.Name = "jvScrollBar";
            this.jvScrollBar.Size = new System.Drawing.Size(15, 527);
            this.jvScrollBar.TabIndex = 4;
            this.jvScrollBar.Value = 1;
            this.jvScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.jvScrollBar_Scroll);
            // 
            // defaultLookAndFeel
            // 
            this.defaultLookAndFeel.LookAndFeel.SkinName = "Black";
            // 
            // jdgReport
            // 
            this.jdgReport.BackColor = System.Drawing.Color.Transparent;
            this.jdgReport.Columns = new JDataGridColumn[0];
            this.jdgReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jdgReport.Line = false;
            this.jdgReport.Location = new System.Drawing.Point(0, 25);
            this.jdgReport.Name = "jdgReport";
            this.jdgReport.Size = new System.Drawing.Size(750, 507);
            this.jdgReport.TabIndex = 0;
            // 
            // bottomControl
            // 
            this.bottomControl.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.bottomControl.BackColor = System.Drawing.Color.Transparent;
            this.bottomControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bottomControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bottomControl.Location = new System.Drawing.Point(0, 4);
            this.bottomControl.Margin = new System.Windows.Forms.Padding(0);
            this.bottomControl.Name = "bottomControl";
            this.bottomControl.Size = new System.Drawing.Size(394, 18);
            this.bottomControl.Style = null;
            this.bottomControl.TabIndex = 2;
            // 
            // topControl
            // 
            this.topControl.BackColor = System.Drawing.Color.Transparent;
            this.topControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.topControl.Location = new System.Drawing.Point(0, 2);
            this.topControl.Margin = new System.Windows.Forms.Padding(0);
            this.topControl.Name = "topControl";
            this.topControl.Size = new System.Drawing.Size(90, 20);
            this.topControl.TabIndex = 0;
            // 
            // JMarketReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.jdgReport);
            this.Controls.Add(this.jLabelPoint);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.jvScrollBar);
            this.Controls.Add(this.panelTitle);
            this.Name = "JMarketReport";
            this.Size = new System.Drawing.Size(765, 552);
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region 属性

        /// <summary>
        /// Setter-only property filled by dependency injection; besides storing the container it
        /// loads the two star icons for the grid.
        /// </summary>
        [Dependency]
        public IAddInContainer AddInContainer
        {
            set
            {
                this.addInContainer = value;
                this.bottomControl.AddInContainer = this.addInContainer;
                // Icons come from VersionUtility by key; the two keys give the grid's two star
                // images.
                this.jdgReport.Grid.Ico = VersionUtility.GetObject<Icon>("star");
                this.jdgReport.Grid.Icoa = VersionUtility.GetObject<Icon>("stara");

            }
        }

        /// <summary>
        /// Setter-only injected quote service; InitData checks it for null, the paging handler
        /// reads it directly.
        /// </summary>
        [Dependency]
        public IStockQuote StockQuote
        {
            set { this.stockQuote = value; }
        }

        /// <summary>
        /// The bottom bar gets the new style at once; the grid, labels and switch get it only at
        /// the next SetStyle.
        /// </summary>
        [Dependency]
        public Style Style
        {
            set
            {
                this.style = value;
                this.bottomControl.Style = this.style;
            }
        }

        /// <summary>
        /// Read-only view of the current sort field for Request handlers.
        /// </summary>
        public MarketDataField SortField
        {
            get { return this.sortField; }
        }

        /// <summary>
        /// Read-only view of the signed page start and direction for Request handlers; see
        /// sortOffset for its encoding.
        /// </summary>
        public int SortOffset
        {
            get { return this.sortOffset; }
        }

        #endregion

        #region 方法

        /// <summary>
        /// Resets sorting to descending change on the first page and turns watchlist reordering off
        /// before loading the category. The category cases may then override the sort field.
        /// </summary>
        public void InitData(Category category)
        {
            // Style is applied first so the grid is styled before rows are added.
            this.SetStyle();
            // The grid scrolls back to its top, matching the reset to the first page below.
            this.jdgReport.Grid.FirstRowIndex = 0;
            this.sortOffset = -1;
            this.sortField = MarketDataField.涨跌幅;
            this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", "涨跌幅", "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");

            // Reordering is off in both this control and the grid until the Define case turns it
            // on for the watchlist.
            this.isDefinePlate = false;
            this.jdgReport.Grid.IsDefinePlate = false;
            // Only the Instrument case fills this query result; other cases fill stockList
            // directly.
            IEnumerable<StockItem<StockData>> stocks = null;
            // Each case clears the grid and stockList, loads columns for its price type, and adds
            // one row per code; the All case does none of this.
            switch (category.Type)
            {
                case CategoryType.Instrument:
                    {
                        // CFFEX lists are sorted by code and shown descending by code in the hint.
                        if (category.Exchange == (Byte)ExchangeType.CFFEX)
                        {
                            this.sortField = MarketDataField.代码;

                            this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", "代码", "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
                        }

                        // Old rows are removed before the columns are reloaded for the new
                        // instrument type.
                        this.jdgReport.Grid.RemoveAll();
                        // category.Value holds the instrument type for this category type.
                        ReadGridViewColumns((InstrumentType)category.Value);

                        // In the all-exchanges and SZSE views, A shares also include
                        // SmallMediumEnterprise and StartUpSecondBoard; other views filter by the
                        // exact type. Entries without Data are skipped in every view.
                        if (category.Exchange == (Byte)ExchangeType.All)
                        {
                            if ((InstrumentType)category.Value == InstrumentType.EquityA)
                            {
                                // The all-exchanges filter has no exchange condition, so codes of
                                // every exchange are kept.
                                stocks = StockDA.GetStockList(stock =>
                                {
                                    if (null == stock.Data) return false;

                                    if (stock.Data.Get<StockInfo>().InstrumentType == (InstrumentType)category.Value ||
                                        stock.Data.Get<StockInfo>().InstrumentType == InstrumentType.SmallMediumEnterprise ||
                                        stock.Data.Get<StockInfo>().InstrumentType == InstrumentType.StartUpSecondBoard
                                        )
                                    {
                                        return true;
                                    }

                                    return false;
                                });
                            }
                            else
                            {
                                stocks = StockDA.GetStockList(stock =>
                                {
                                    if (null == stock.Data) return false;

                                    if (stock.Data.Get<StockInfo>().InstrumentType == (InstrumentType)category.Value)
                                    {
                                        return true;
                                    }

                                    return false;
                                });
                            }
                        }
                        else if (category.Exchange == (Byte)ExchangeType.SZSE && (InstrumentType)category.Value == InstrumentType.EquityA)
                        {
                            // Here the exchange must also match, so only SZSE codes of the three
                            // A-share types are kept.
                            stocks = StockDA.GetStockList(stock =>
                            {
                                if (null == stock.Data) return false;

                                if ((stock.Data.Get<StockInfo>().InstrumentType == (InstrumentType)category.Value 
                                    || stock.Data.Get<StockInfo>().InstrumentType == InstrumentType.SmallMediumEnterprise 
                                    || stock.Data.Get<StockInfo>().InstrumentType == InstrumentType.StartUpSecondBoard) 
                                    && (Byte)stock.StockCode.Exchange == category.Exchange)
                                {
                                    return true;
                                }

                                return false;
                            });
                        }
                        else
                        {
                            // Exact instrument type and exact exchange; CFFEX and SSE views go
                            // through this branch.
                            stocks = StockDA.GetStockList(stock =>
                            {
                                if (null == stock.Data) return false;

                                if (stock.Data.Get<StockInfo>().InstrumentType == (InstrumentType)category.Value 
                                    && (Byte)stock.StockCode.Exchange == category.Exchange)
                                {
                                    return true;
                                }

                                return false;
                            });
                        }
                        
                        // stockList is rebuilt in the order StockDA returns the matching entries.
                        stockList.Clear();

                        foreach (var stock in stocks)
                        {
                            stockList.Add(stock.StockCode);
                        }

                        // With code order on CFFEX, one fixed code is moved to the top when the
                        // list contains it; otherwise the order is left as loaded.
                        if (category.Exchange == (Byte)ExchangeType.CFFEX && this.sortField == MarketDataField.代码)
                        {
                            // Find returns the default value on a miss, which is detected through
                            // IsEmpty.
                            StockCode ifContract = stockList.Find(a => a.StockId == "IF1013");
                            if (!ifContract.IsEmpty)
                            {
                                stockList.Remove(ifContract);
                                stockList.Insert(0, ifContract);
                            }
                        }

                        // Rows carry only code and exchange at this point; Draw fills the values
                        // for the visible page.
                        foreach (StockCode sc in stockList)
                        {
                            DataRowView newRow = this.jdgReport.AddRow(sc.StockId, "代码");
                            newRow["交易所"] = (Byte)sc.Exchange;
                        }

                        // The hint reflects the sort message chosen above, code order for CFFEX
                        // and change otherwise.
                        this.jLabelPoint.Text = this.sortMessage;
                    }
                    break;
                case CategoryType.StockGroup:
                    {
                        // Concept groups sort by change but keep the message already set at the
                        // top of InitData.
                        this.sortField = MarketDataField.涨跌幅;

                        this.jdgReport.Grid.RemoveAll();
                        // Concept groups always use the A-share column set, whatever their members
                        // are.
                        ReadGridViewColumns(InstrumentType.EquityA);     //概念板块

                        stockList.Clear();

                        StockGroupMapping mapping = StockDA.Load<StockGroupMapping>(LocalDBType.Conceptual);
                        StockGroup group = StockDA.Load<StockGroup>(LocalDBType.Conceptual);
                        // The title comes from the group item whose id equals category.Value.
                        QuoteConst.QuoteTitleMessage = group.FindStockGroupItem(Convert.ToInt32(category.Value)).Name;

                        IList<StockGroupMappingItem> items = mapping.Items;
                        List<StockCode> groupCodes = new List<StockCode>();
                        // Every mapping item is scanned, so membership order follows the mapping's
                        // item order.
                        foreach (StockGroupMappingItem item in items)
                        {
                            // A stock is added once for each matching id in its GroupIDs.
                            foreach (int id in item.GroupIDs)
                            {
                                if (id == (Int32)category.Value)
                                {
                                    groupCodes.Add(item.StockCode);
                                }
                            }
                        }

                        // groupCodes is kept separate and added in one step after the scan.
                        stockList.AddRange(groupCodes);

                        foreach (StockCode sc in stockList)
                        {
                            DataRowView newRow = this.jdgReport.AddRow(sc.StockId, "代码");
                            newRow["交易所"] = (Byte)sc.Exchange;
                        }

                        this.jLabelPoint.Text = this.sortMessage;
                    }
                    break;
                case CategoryType.Define:
                    {
                        // User-defined groups are labelled as code order, descending, in the hint.
                        this.sortField = MarketDataField.代码;
                        this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", "代码", "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");

                        this.jdgReport.Grid.RemoveAll();
                        // User groups always use the A-share column set.
                        ReadGridViewColumns(InstrumentType.EquityA);

                        // In a user-defined group the change column keeps its name but gets a
                        // different header label.
                        int index = columns.FindIndex(c => c.Name == "涨跌幅");
                        if (index != -1)
                        {
                            this.columns[index].Label = "涨幅%";
                        }

                        stockList.Clear();
                        // The list comes from the user-defined group manager for the group id in
                        // category.Value.
                        stockList.AddRange(BRITEZA.RENRILIN.Client.Common.UserDefinedStockGroupManager.GetStockListById((Int32)category.Value));

                        // Only the self-select watchlist enables row dragging. Other user groups
                        // are read-only in order.
                        if ((Int32)category.Value == (Int32)UserDefineCategory.SelfSelectStock)
                        {
                            this.isDefinePlate = true;
                            this.jdgReport.Grid.IsDefinePlate = true;
                        }

                        foreach (StockCode sc in stockList)
                        {
                            DataRowView newRow = this.jdgReport.AddRow(sc.StockId, "代码");
                            newRow["交易所"] = (Byte)sc.Exchange;
                        }

                        // The watchlist gets a fixed title; other user groups take their title
                        // from UserDefineFactory.
                        if ((Int32)category.Value == (Int32)UserDefineCategory.SelfSelectStock)
                        {
                            QuoteConst.QuoteTitleMessage = "自选股";
                        }
                        else
                        {
                            QuoteConst.QuoteTitleMessage = UserDefineFactory.GetInstance().GetStockGroupId((Int32)category.Value);
                        }

                        this.jLabelPoint.Text = this.sortMessage;
                    }
                    break;
                case CategoryType.Pick:
                    {
                        // Price is set to Stock here as well as in ReadGridViewColumns, which sets
                        // the same value for EquityA.
                        this.price = Price.Stock;
                        this.sortField = MarketDataField.涨跌幅;

                        this.jdgReport.Grid.RemoveAll();
                        this.ReadGridViewColumns(InstrumentType.EquityA);

                        stockList.Clear();
                        // For a pick category, category.Value carries the code list itself rather
                        // than an id.
                        stockList.AddRange((category.Value as List<StockCode>));

                        foreach (StockCode sc in stockList)
                        {
                            DataRowView newRow = this.jdgReport.AddRow(sc.StockId, "代码");
                            newRow["交易所"] = (Byte)sc.Exchange;
                        }

                        this.jLabelPoint.Text = this.sortMessage;
                        // The title is fixed for every pick result.
                        QuoteConst.QuoteTitleMessage = "策略博弈选股";
                    }
                    break;
                // Nothing is loaded for All: stockList, the rows and the columns keep what the
                // previous category left.
                case CategoryType.All:
                    {

                    }
                    break;
            }

            // An empty list never reaches Draw through paging, so it is drawn here to clear the
            // grid.
            if (this.stockList.Count <= 0)
            {
                // With no codes there is nothing for paging to trigger, so the empty page is drawn
                // directly.
                this.Draw();
            }

            if (this.stockQuote != null && !this.stockQuote.IsAuthenicated)
            {
                // Without authentication no quote request will come back to trigger a redraw, so
                // the page is drawn here.
                Draw();
            }

            // StockDA gets the list in display order. SortGridFields later reads the order back
            // from StockDA.
            StockDA.ResetStockCodeList(this.stockList);
            // Because Right minus Width is the left edge, this is (left edge + grid width - hint
            // label width) / 2. Example: 0 + 750 - 364 = 386, so x = 193.
            jLabelTitleMessage.Location = new Point((topControl.Right + jdgReport.Width - jLabelPoint.Width - topControl.Width) / 2, 3);   // 标题居中
            // When the switch control reaches into the hint label, the title is placed at the
            // grid's horizontal centre instead.
            if (topControl.Right > jLabelPoint.Location.X)
            {
                // Example: with the switch ending at 420 and the label at 398, the title moves to
                // 750 / 2 = 375.
                jLabelTitleMessage.Location = new Point(jdgReport.Width / 2, 3);
            }

            // ChangeTitleMessage replaces the title set above for instrument categories, so it
            // must run before the label text is built.
            ChangeTitleMessage(category);
            // The table suffix is appended to whichever title was set last.
            jLabelTitleMessage.Text = string.Format("{0}{1}", QuoteConst.QuoteTitleMessage, "报价表");
        }

        /// <summary>
        /// The bottom bar is initialised only once the control is loaded, after the style has been
        /// injected.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.bottomControl.Init();
        }

        /// <summary>
        /// Pushes the current style to the grid, switch, labels and panels, then repaints the whole
        /// control; Draw calls it every time.
        /// </summary>
        public void SetStyle()
        {
            this.jdgReport.Grid.Style = this.style;
            this.topControl.BackColor = this.style.BackColor;
            this.topControl.Init(this.style);
            this.topControl.Invalidate();
            this.jLabelTitleMessage.Font = this.titleFont;
            this.jLabelTitleMessage.ForeColor = this.style.OtherColor;
            this.jLabelPoint.BackColor = this.style.BackColor;
            this.jLabelPoint.ForeColor = this.style.FlagColor;
            this.BackColor = this.style.BackColor;
            this.panelTitle.BackColor = this.style.BackColor;
            this.Refresh();
        }

        /// <summary>
        /// Puts fresh codes at the current page start and moves any earlier copies of them, so the
        /// page shows them in the given order; a null or empty list does nothing.
        /// </summary>
        public void RegainInitData(List<StockCode> scs)
        {
            if (null != scs && scs.Count > 0)
            {
                // Replacement starts where the current page starts, decoded from sortOffset the
                // same way Draw does: -41 and 41 both give offset 40.
                if (this.sortOffset == -1 || this.sortOffset == 1)
                {
                    // Offset 1 or -1 is the first page, so the codes go to the list start.
                    ReplaceStockCodeList(0, scs);
                }
                else if (this.sortOffset < -1)
                {
                    // Example: offset -41 gives 41 - 1 = 40.
                    ReplaceStockCodeList(this.sortOffset * -1 - 1, scs);
                }
                else if (this.sortOffset > 1)
                {
                    // Example: offset 41 gives 41 - 1 = 40, the same start as the descending case.
                    ReplaceStockCodeList(this.sortOffset - 1, scs);
                }
            }
        }

        /// <summary>
        /// Re-applies the current sort field using the direction shown in its column label. Code
        /// order is not re-sorted here.
        /// </summary>
        public void ResortInitData()
        {
            // The sort column is found by the sort field's name; its label holds the arrow that
            // picks the direction.
            JDataGridColumn column = Array.Find<JDataGridColumn>(this.jdgReport.Columns, g => this.sortField.ToString() == g.Name);
            string[] names = Enum.GetNames(typeof(MarketDataField));
            int index = Array.IndexOf(names, this.sortField.ToString());
            if (index != -1)
            {
                this.sortField = (MarketDataField)Enum.Parse(typeof(MarketDataField), names[index]);
            }
            else
            {
                this.sortField = MarketDataField.代码;
            }

            // Code order is left as it is, and the hint label is then also left unchanged.
            if (this.sortField != MarketDataField.代码)
            {
                if (column.Label.Contains("￪"))
                {
                    SortGridFields(this.sortField.ToString(), true);
                }

                if (column.Label.Contains("￬"))
                {
                    SortGridFields(this.sortField.ToString(), false);
                }

                // The hint shows the last sort message; this method does not rebuild it.
                this.jLabelPoint.Text = this.sortMessage;
            }
        }

        /// <summary>
        /// Fills the rows of the current page from stockList, then syncs both scroll bars with the
        /// grid.
        /// </summary>
        public void Draw()
        {
            // The grid's row count is the page size used to cut the page out of stockList.
            int dataRowCount = this.jdgReport.Grid.RowCount;
            int totalCount = 0;
            int startIndex = 0;
            // 如果排序偏移量为-1或1,则从第一行数据起取dataRowCount条数据; 反之从offset - 1为第一条记录.
            if (this.sortOffset == -1 || this.sortOffset == 1)
            {
                startIndex = 0;
            }
            else
            {
                // Example: offset -41 or 41 gives startIndex 40. This must stay in step with
                // RegainInitData, which computes the same start for its replacement.
                startIndex = Math.Abs(this.sortOffset) - 1;
            }

            // When the whole list fits on one page every code is drawn; startIndex is 0 in that
            // case unless sortOffset points past it.
            if (this.stockList.Count <= dataRowCount)   // 股票列表数目小于数据行数
            {
                totalCount = this.stockList.Count;
            }
            else if ((startIndex + dataRowCount) <= this.stockList.Count)   // 股票列表分成两页,当前页数目小于数据行数
            {
                // Example: 50 stocks, 20 rows, offset 21: startIndex 20 and 20 + 20 = 40 fits, so
                // rows 20..39 are drawn.
                totalCount = startIndex + dataRowCount;
            }
            else if ((startIndex + dataRowCount) > this.stockList.Count)    // 股票列表分成两页,当前页数目大于于数据行数
            {
                // Because startIndex is |sortOffset|-1, this reduces to stockList.Count. Example:
                // 50 stocks, 20 rows, offset -41: startIndex 40, 40+20 > 50, so the total is
                // 40+50-41+1 = 50 and the last page draws rows 40..49.
                totalCount = startIndex + this.stockList.Count - Math.Abs(this.sortOffset) + 1;
            }

            // The self-select list marks rows in the FLAG column. Inside the self-select watchlist
            // itself no row is flagged, because the list is emptied.
            if (!this.isDefinePlate)
            {
                // The watchlist is reloaded on every Draw so flags follow changes made elsewhere.
                this.selfSelectCodes = UserDefineFactory.GetInstance().GetStockListById((Int32)UserDefineCategory.SelfSelectStock);       //自选股
            }
            else
            {
                selfSelectCodes.Clear();
            }

            // totalCount is an end index, not a count, so the loop covers startIndex up to
            // totalCount - 1.
            for (int i = startIndex; i < totalCount; i++)
            {
                StockCode sc = this.stockList[i];
                // Codes are compared by Equals, so a code is flagged when its value matches a
                // watchlist entry.
                bool isDefine = selfSelectCodes.Exists(c => c.Equals(sc));

                // Rows are written at their absolute list index i, not at a page-relative
                // position.
                DataRowView r = this.jdgReport.InsertRow(i, sc.StockId, "代码");
                // StockDA supplies the current data; a code it does not know gets no values, only
                // exchange and flag.
                var stock = StockDA.Get(sc);
                // With no stock data, only the exchange and the flag are filled in.
                if (null == stock)
                {
                    r["交易所"] = (Byte)sc.Exchange;
                    r["FLAG"] = isDefine ? 1 : 0;
                }
                else
                {
                    var info = stock.Get<StockInfo>();
                    // CellDecimal is a grid-wide setting, so it is set again for every row.
                    // Warrants, funds and SSE B shares show 3 decimals; everything else shows 2.
                    if (info.InstrumentType == InstrumentType.Warrant || info.InstrumentType == InstrumentType.TradableWarrant || info.InstrumentType == InstrumentType.Fund ||
                    (info.InstrumentType == InstrumentType.EquityB) && sc.Exchange == ExchangeType.SSE)
                    {
                        this.jdgReport.Grid.CellDecimal = 3;
                    }
                    else
                    {
                        this.jdgReport.Grid.CellDecimal = 2;
                    }

                    // A null row returned by the grid is skipped, with the decimal setting already
                    // changed.
                    if (null != r)
                    {
                        r["交易所"] = (Byte)sc.Exchange;
                        UpdateRow(r, sc);
                        r["FLAG"] = isDefine ? 1 : 0;
                    }
                }
            }

            // The grid paints only after all page rows are filled.
            this.jdgReport.Draw();

            // The page bar is re-synced here because filling rows can change the page count.
            int totalPage = this.jdgReport.GetPageTotal();
            this.jvScrollBar.Maximum = totalPage > 0 ? totalPage : 1;
            this.jvScrollBar.Minimum = 1;
            this.jvScrollBar.Value = this.jdgReport.GetPageIndex();
            this.jvScrollBar.Enabled = (this.jvScrollBar.Maximum > 1);

            this.jhScrollBar.Maximum = this.jdgReport.GetDynamicColumnsCount();
            this.jhScrollBar.Minimum = 0;
            this.jhScrollBar.Value = this.jdgReport.GetHiddenColumnsCount();

            // Every Draw re-applies the style, and SetStyle ends in a full Refresh.
            this.SetStyle();
        }

        /// <summary>
        /// Builds the code of the grid's current row from its exchange and code cells.
        /// </summary>
        public StockCode GetCurrentSecurityID()
        {
            return new StockCode((ExchangeType)Convert.ToByte(this.jdgReport.GetValue("交易所")), this.jdgReport.GetValue("代码") as string);
        }

        /// <summary>
        /// Rows whose exchange cell is DBNull are left out.
        /// </summary>
        public List<StockCode> GetSecurityIDs()
        {
            // Codes and exchanges are read as two lists and paired by position.
            List<object> codes = this.jdgReport.GetValues("代码");
            List<object> exchanges = this.jdgReport.GetValues("交易所");
            List<StockCode> securityIds = new List<StockCode>();
            for (int i = 0; i < codes.Count; i++)
            {
                if (DBNull.Value != exchanges[i])
                {
                    securityIds.Add(new StockCode((ExchangeType)Convert.ToByte(exchanges[i]), codes[i] as string));
                }
            }

            // The result follows the grid's row order.
            return securityIds;
        }

        /// <summary>
        /// 设置高亮行
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void SetRowHighLight(int x, int y)
        {
            // Highlighting is handled entirely by the grid at the given point.
            this.jdgReport.SetRowHighLight(x, y);
        }

        #endregion

        #region 事件

        /// <summary>
        /// 数据请求
        /// </summary>
        public event EventHandler Request;

        /// <summary>
        /// Raised with this control as sender when the grid reports a selection.
        /// </summary>
        public event EventHandler Selected;
        /// <summary>
        /// Raised with this control as sender on the grid's double-click selection.
        /// </summary>
        public event EventHandler DCSelected;
        /// <summary>
        /// Raised for a right-click outside the column header.
        /// </summary>
        public event EventHandler<MouseEventArgs> OnRightButtonClick;
        /// <summary>
        /// Raised when a bottom tab is clicked, with the bottom bar as sender.
        /// </summary>
        public event EventHandler<CategoryEventArgs> OnBottomControlClick;

        /// <summary>
        /// The new value is a 1-based page index, since the bar's Minimum is 1.
        /// </summary>
        private void jvScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // The page changes only when the drag ends, not on every intermediate scroll value.
            if (e.Type == ScrollEventType.EndScroll)
            {
                this.jdgReport.SetPageIndex(e.NewValue);
            }
        }

        private void jhScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Columns move on every scroll event, including during a drag.
            this.jdgReport.HiddenColumns(e.NewValue);
        }

        /// <summary>
        /// Fills a row's values with the calculator for the current price type. Values left unset
        /// by it stay as they were.
        /// </summary>
        private void UpdateRow(DataRowView r, StockCode sc)
        {
            // A price value outside these cases leaves the row untouched.
            switch (this.price)
            {
                case Price.Stock:
                    CalculateColumnsValue.GetJStockRow(sc, r);
                    break;
                case Price.Index:
                    CalculateColumnsValue.GetJIndexRow(sc, r);
                    break;
                case Price.Fund:
                    CalculateColumnsValue.GetJFundRow(sc, r);
                    break;
                case Price.Bond:
                    CalculateColumnsValue.GetJBondRow(sc, r);
                    break;
                case Price.Warrant:
                    CalculateColumnsValue.GetJWarrantRow(sc, r);
                    break;
                case Price.Future:
                    CalculateColumnsValue.GetJFutureRow(sc, r);
                    break;
            }
        }
        #endregion

        #region 内部方法

        /// <summary>
        /// Entries equal to any of scs are removed first, so each code appears once after scs is
        /// inserted at the offset, or at the end when the removal left fewer entries than that.
        /// </summary>
        private void ReplaceStockCodeList(int offset, List<StockCode> scs)
        {
            // An offset at or past the end changes nothing. Example: [A,B,C,D,E], offset 2, scs
            // [E,B]: removal gives [A,C,D], insertion at 2 gives [A,C,E,B,D].
            if (offset < this.stockList.Count)
            {
                this.stockList.RemoveAll(sc => scs.Exists(s => s.Equals(sc)));
                this.stockList.InsertRange(Math.Min(offset, this.stockList.Count), scs);
                // StockDA takes the new order so later sorts start from it.
                StockDA.ResetStockCodeList(this.stockList);
            }
        }

        /// <summary>
        /// The switch is shown by default; only Index and Stockfutures hide it.
        /// </summary>
        private void ReadGridViewColumns(InstrumentType it)
        {
            this.topControl.Visible = true;
            // An instrument type not listed keeps the price of the previous category.
            switch (it)
            {
                case InstrumentType.EquityA:
                case InstrumentType.EquityB:
                case InstrumentType.SmallMediumEnterprise:
                case InstrumentType.StartUpSecondBoard:
                    this.price = Price.Stock;
                    // Index and futures views hide the market/finance switch and force the market
                    // group with its first item selected.
                    break;
                case InstrumentType.Fund:
                    this.price = Price.Fund;
                    break;
                case InstrumentType.Index:
                    this.price = Price.Index;
                    this.topControl.Visible = false;
                    this.priceGroup = PriceGroup.Market;
                    this.topControl.SetCurrentItem(0);
                    break;
                case InstrumentType.Warrant:
                case InstrumentType.TradableWarrant:
                    this.price = Price.Warrant;
                    break;
                case InstrumentType.GovermentBond:
                case InstrumentType.CorporationBond:
                case InstrumentType.ConvertibleBond:
                case InstrumentType.BuyBackRepurchaseBond:
                case InstrumentType.ExchangeableCorporationBond:
                    this.price = Price.Bond;
                    break;
                case InstrumentType.Stockfutures:
                    this.price = Price.Future;
                    this.topControl.Visible = false;
                    this.priceGroup = PriceGroup.Market;
                    this.topControl.SetCurrentItem(0);
                    break;
            }

            // Columns are loaded per Price, so the price must be set above before loading.
            this.columns = ColumnManager.Load(this.price);
            BindVisibleColumns();
        }

        /// <summary>
        /// Pushes the visibility of this.columns for the shown group to the grid; Draw must follow
        /// to fill the values.
        /// </summary>
        private void BindVisibleColumns()
        {
            if (null != this.columns)
            {
                // Columns in the current group are shown and unfrozen. Columns in another group
                // are hidden and frozen, and so are removed columns, whose group is None. Columns
                // in PriceGroup.All are left untouched, so they keep their previous visibility in
                // both groups.
                foreach (JDataGridColumn column in this.columns.FindAll(dc => dc.PG == this.priceGroup))
                {
                    column.Visible = true;
                    column.Frozen = false;
                }

                foreach (JDataGridColumn column in this.columns.FindAll(dc => dc.PG != this.priceGroup && dc.PG != PriceGroup.All))
                {
                    column.Visible = false;
                    column.Frozen = true;
                }

                // The grid only sees column changes through this assignment. Edits to this.columns
                // are not shown until this method runs.
                this.jdgReport.Columns = this.columns.ToArray();
            }


        }

        /// <summary>
        /// 改变顶部标题
        /// </summary>
        /// <param name="category"></param>
        private void ChangeTitleMessage(Category category)
        {
            // Bottom item 0 is the fallback; the cases below select another item where one
            // applies.
            this.bottomControl.SetCurrentItem(0);
            // Only Instrument categories change the title here; Define, StockGroup and Pick keep
            // the title InitData set.
            switch (category.Type)
            {
                case CategoryType.Instrument:
                    {
                        switch ((InstrumentType)category.Value)
                        {
                            // SZSE and SSE get exchange titles with bottom item 0; any other
                            // exchange gets the combined title and its own bottom item.
                            case InstrumentType.EquityA:    //普通股票
                                {
                                    if (category.Exchange == (Byte)ExchangeType.SZSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "深证A股";
                                    }
                                    else if (category.Exchange == (Byte)ExchangeType.SSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "上证A股";
                                    }
                                    else
                                    {
                                        QuoteConst.QuoteTitleMessage = "沪深A股";
                                        this.bottomControl.SetCurrentItem(1);
                                    }
                                }
                                break;
                            case InstrumentType.EquityB:    //B股
                                {
                                    if (category.Exchange == (Byte)ExchangeType.SZSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "深证B股";
                                    }
                                    else if (category.Exchange == (Byte)ExchangeType.SSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "上证B股";
                                    }
                                    else
                                    {
                                        QuoteConst.QuoteTitleMessage = "沪深B股";
                                        this.bottomControl.SetCurrentItem(4);
                                    }
                                }
                                break;
                            case InstrumentType.Fund:
                                {
                                    if (category.Exchange == (Byte)ExchangeType.SZSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "深证基金";
                                    }
                                    else if (category.Exchange == (Byte)ExchangeType.SSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "上证基金";
                                    }
                                    else
                                    {
                                        QuoteConst.QuoteTitleMessage = "沪深基金";
                                        this.bottomControl.SetCurrentItem(5);
                                    }
                                }
                                break;
                            // Warrants, bonds and indexes have no bottom item of their own, so
                            // item 0 stays selected for every exchange.
                            case InstrumentType.Warrant:   //权证
                                {
                                    if (category.Exchange == (Byte)ExchangeType.SZSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "深证权证";
                                    }
                                    else if (category.Exchange == (Byte)ExchangeType.SSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "上证权证";
                                    }
                                    else
                                    {
                                        QuoteConst.QuoteTitleMessage = "沪深权证";
                                    }
                                }
                                break;
                            case InstrumentType.GovermentBond:   //国债
                                {
                                    if (category.Exchange == (Byte)ExchangeType.SZSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "深证国债";
                                    }
                                    else if (category.Exchange == (Byte)ExchangeType.SSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "上证国债";
                                    }
                                    else
                                    {
                                        QuoteConst.QuoteTitleMessage = "沪深国债";
                                    }
                                }
                                break;
                            case InstrumentType.CorporationBond:   //企债
                                {
                                    if (category.Exchange == (Byte)ExchangeType.SZSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "深证企债";
                                    }
                                    else if (category.Exchange == (Byte)ExchangeType.SSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "上证企债";
                                    }
                                    else
                                    {
                                        QuoteConst.QuoteTitleMessage = "沪深企债";
                                    }
                                }
                                break;
                            case InstrumentType.ConvertibleBond:    //可转债
                                {
                                    if (category.Exchange == (Byte)ExchangeType.SZSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "深证可转债";
                                    }
                                    else if (category.Exchange == (Byte)ExchangeType.SSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "上证可转债";
                                    }
                                    else
                                    {
                                        QuoteConst.QuoteTitleMessage = "沪深可转债";
                                    }
                                }
                                break;
                            case InstrumentType.BuyBackRepurchaseBond:    //回购债券
                                {
                                    if (category.Exchange == (Byte)ExchangeType.SZSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "深证回购债券";
                                    }
                                    else if (category.Exchange == (Byte)ExchangeType.SSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "上证回购债券";
                                    }
                                    else
                                    {
                                        QuoteConst.QuoteTitleMessage = "沪深回购债券";
                                    }
                                }
                                break;
                            // This board's title and bottom item do not depend on the exchange.
                            case InstrumentType.SmallMediumEnterprise:  //中小企业板块
                                {
                                    QuoteConst.QuoteTitleMessage = "中小企业板块";
                                    this.bottomControl.SetCurrentItem(2);
                                }
                                break;
                            case InstrumentType.StartUpSecondBoard:     //创业板
                                {
                                    QuoteConst.QuoteTitleMessage = "创业板";
                                    this.bottomControl.SetCurrentItem(3);
                                }
                                break;
                            case InstrumentType.Index:
                                {
                                    if (category.Exchange == (Byte)ExchangeType.SZSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "深证指数";
                                    }
                                    else if (category.Exchange == (Byte)ExchangeType.SSE)
                                    {
                                        QuoteConst.QuoteTitleMessage = "上证指数";
                                    }
                                    else
                                    {
                                        QuoteConst.QuoteTitleMessage = "沪深指数";
                                    }
                                }
                                break;
                            // Futures get one title for every exchange and keep bottom item 0.
                            case InstrumentType.Stockfutures:
                                {
                                    QuoteConst.QuoteTitleMessage = "股指期货";
                                }
                                break;
                        }
                    }
                    break;
                case CategoryType.Define:
                    // The watchlist selects bottom item 6; every other user group shares item 8.
                    if (Convert.ToInt32(category.Value) == (Int32)UserDefineCategory.SelfSelectStock)
                    {
                        this.bottomControl.SetCurrentItem(6);
                    }
                    else
                    {
                        this.bottomControl.SetCurrentItem(8);
                    }
                    break;
                case CategoryType.StockGroup:
                    {
                        this.bottomControl.SetCurrentItem(7);
                    }
                    break;
                // Picks keep bottom item 0 and the title set in InitData.
                case CategoryType.Pick:
                    break;
            }
        }

        /// <summary>
        /// Builds a row per stock with current values for the active price type, sorts by the named
        /// column's data type, and rebuilds the grid in that order.
        /// </summary>
        private void SortGridFields(string columnName, bool ascending)
        {
            // One row per code in stockList, built by the calculator for the current price type.
            List<JGenericRow> rows = new List<JGenericRow>();

            switch (this.price)
            {
                case Price.Stock:
                    foreach (StockCode sc in this.stockList)
                    {
                        rows.Add(CalculateColumnsValue.GetJStockRow(sc));
                    }
                    break;
                case Price.Index:
                    foreach (StockCode sc in this.stockList)
                    {
                        rows.Add(CalculateColumnsValue.GetJIndexRow(sc));
                    }
                    break;
                case Price.Fund:
                    foreach (StockCode sc in this.stockList)
                    {
                        rows.Add(CalculateColumnsValue.GetJFundRow(sc));
                    }
                    break;
                case Price.Bond:
                    foreach (StockCode sc in this.stockList)
                    {
                        rows.Add(CalculateColumnsValue.GetJBondRow(sc));
                    }
                    break;
                case Price.Warrant:
                    foreach (StockCode sc in this.stockList)
                    {
                        rows.Add(CalculateColumnsValue.GetJWarrantRow(sc));
                    }
                    break;
                case Price.Future:
                    foreach (StockCode sc in this.stockList)
                    {
                        rows.Add(CalculateColumnsValue.GetJFutureRow(sc));
                    }
                    break;
            }

            // The comparer uses the column's name and data type, so sorting follows the column's
            // value type.
            JDataGridColumn column = Array.Find<JDataGridColumn>(this.jdgReport.Columns, c => c.Name == columnName);
            SortGenericRowCompare comp = new SortGenericRowCompare(column.Name, column.DataType);
            // Rows are always sorted ascending first; the direction is applied afterwards.
            rows.Sort(comp);

            // Descending order is the ascending sort reversed.
            if (!ascending)
            {
                rows.Reverse();
            }

            List<StockCode> sortedCodes = new List<StockCode>();
            foreach (var row in rows)
            {
                // Null rows, from codes without data, are skipped here and appended below.
                if (null != row)
                {
                    sortedCodes.Add(new StockCode((ExchangeType)row.SecurityExchange, row.SecurityId));
                }
            }
            // Codes with no data in StockDA get null rows; they stay at the end in list order.
            sortedCodes.AddRange(this.stockList.FindAll(sc => null == StockDA.Get(sc)));

            // With an empty stockList the sort leaves the list as it was. Otherwise StockDA takes
            // the new order, and stockList is re-read from it so both hold the same sequence.
            if (sortedCodes.Count > 0)
            {
                StockDA.ResetStockCodeList(sortedCodes);
                // stockList becomes a new list read back from StockDA, not the sortedCodes list.
                this.stockList = new List<StockCode>(StockDA.GetOrderStockCodeList());
            } 

            // All grid rows are rebuilt in the new order before Draw fills in their values.
            this.jdgReport.Grid.RemoveAll();
            foreach (StockCode sc in this.stockList)
            {
                DataRowView newRow = this.jdgReport.AddRow(sc.StockId, "代码");
                newRow["交易所"] = (Byte)sc.Exchange;
            }
            
            // Draw picks the page from sortOffset, which callers set before sorting.
            Draw();
        }

        /// <summary>
        /// Builds the header menu at the click point; index is the clicked column's position in
        /// this.columns and editable adds the add and remove entries.
        /// </summary>
        private void PopUp(int x, int y, string name, int index, bool editable)
        {
            // The menu of the previous header right-click is released before a new one is built.
            if (null != this.columnMenu)
            {
                this.columnMenu.Dispose();
            }
            // The new menu is stored so the next right-click can dispose it.
            ContextMenuStrip menu = this.columnMenu = new ContextMenuStrip();

            if (editable)
            {
                ToolStripMenuItem mainMenu = new ToolStripMenuItem("添加列");
                menu.Items.Add(mainMenu);
                ToolStripMenuItem market = new ToolStripMenuItem("行情");
                mainMenu.DropDownItems.Add(market);
                ToolStripMenuItem finance = new ToolStripMenuItem("财务");
                mainMenu.DropDownItems.Add(finance);

                // Candidate columns come from a fresh column set for the current price; each
                // item's Tag carries the candidate column.
                foreach (JDataGridColumn column in ColumnManager.GenerateColumns(this.price).FindAll(j => j.PG == PriceGroup.Market))
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(column.Name);
                    item.Tag = column;
                    // The handler keeps the index of the header that was right-clicked when the
                    // menu was built.
                    item.Click += (obj, arg) =>
                        {
                            ToolStripMenuItem menuItem = obj as ToolStripMenuItem;
                            if (null != menuItem)
                            {
                                // Columns are matched by Name. An existing column is moved to the
                                // clicked header's position and switched to the group now shown; a
                                // new one is inserted there.
                                JDataGridColumn exists = this.columns.Find(g => g.Name == (menuItem.Tag as JDataGridColumn).Name);
                                if (null != exists)
                                {
                                    if (exists.PG != this.priceGroup)
                                    {
                                        exists.PG = this.priceGroup;
                                    }

                                    this.columns.Remove(exists);
                                    // index is taken before removal: with [a,b,c,d,e], clicking d
                                    // (3) and picking b gives [a,c,d,b,e], while picking e gives
                                    // [a,b,c,e,d].
                                    this.columns.Insert(index, exists);
                                }
                                else
                                {
                                    if ((menuItem.Tag as JDataGridColumn).PG != this.priceGroup)
                                    {
                                        (menuItem.Tag as JDataGridColumn).PG = this.priceGroup;
                                    }

                                    // The candidate object from the Tag itself is inserted and
                                    // becomes part of this.columns.
                                    this.columns.Insert(index, menuItem.Tag as JDataGridColumn);
                                }

                                BindVisibleColumns();
                                Draw();
                                // Saved only after the view is rebuilt, so the stored order
                                // matches what is displayed.
                                ColumnManager.Serializer(this.price, this.columns);
                            }
                        };

                    market.DropDownItems.Add(item);
                }

                // Finance candidates behave exactly like market ones, including the switch to the
                // group now shown.
                foreach (JDataGridColumn column in ColumnManager.GenerateColumns(this.price).FindAll(j => j.PG == PriceGroup.Finance))
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(column.Name);
                    item.Tag = column;
                    item.Click += (obj, arg) =>
                        {
                            ToolStripMenuItem menuItem = obj as ToolStripMenuItem;
                            if (null != menuItem)
                            {
                                // As in the market handler, a name match moves the existing column
                                // rather than adding a second one.
                                JDataGridColumn exists = this.columns.Find(g => g.Name == (menuItem.Tag as JDataGridColumn).Name);
                                if (null != exists)
                                {
                                    if (exists.PG != this.priceGroup)
                                    {
                                        exists.PG = this.priceGroup;
                                    }

                                    this.columns.Remove(exists);
                                    this.columns.Insert(index, exists);
                                }
                                else
                                {
                                    if ((menuItem.Tag as JDataGridColumn).PG != this.priceGroup)
                                    {
                                        (menuItem.Tag as JDataGridColumn).PG = this.priceGroup;
                                    }

                                    this.columns.Insert(index, menuItem.Tag as JDataGridColumn);
                                }

                                BindVisibleColumns();
                                Draw();
                                // Saved after the redraw, so the stored layout matches what is
                                // displayed.
                                ColumnManager.Serializer(this.price, this.columns);
                            }
                        };

                    finance.DropDownItems.Add(item);
                }

                ToolStripMenuItem removeToolStripMenuItem = new ToolStripMenuItem("删除列", null, (sender, e) =>
                    {
                        // name is the clicked header's column name captured when the menu was
                        // built.
                        var column = columns.Find(g => g.Name == name);

                        if (null != column)
                        {
                            // A removed column is kept in the list, but at the end with group
                            // None, so it stays hidden. Re-adding it through the menu finds it
                            // again by name and moves it back.
                            column.PG = PriceGroup.None;
                            this.columns.Remove(column);
                            this.columns.Add(column);
                            BindVisibleColumns();
                            Draw();
                            // The hidden column is saved with the layout, so it stays removed
                            // after a reload.
                            ColumnManager.Serializer(this.price, this.columns);
                        }
                    });

                menu.Items.Add(removeToolStripMenuItem);

                menu.Items.Add("-");
            }



            // Present in both menus, including the one for the first two columns.
            ToolStripMenuItem restoreToolStripMenuItem = new ToolStripMenuItem
                                                           ("恢复默认", null,
                                                            (sender, e) =>
                                                                {
                                                                    // The default columns are loaded and bound but not
                                                                    // saved back through Serializer here.
                                                                    ColumnManager.UseDefaultGridColumns(
                                                                        this.price);
                                                                    // this.columns is replaced by a fresh default set,
                                                                    // so earlier edits are dropped from the view.
                                                                    this.columns = ColumnManager.GenerateColumns(this.price);
                                                                    BindVisibleColumns();
                                                                    Draw();
                                                                });
            menu.Items.Add(restoreToolStripMenuItem);

            // Shown at the click point in this control's coordinates.
            menu.Show(this, x, y);
        }
        #endregion

        #region 拖动大小事件

        /// <summary>
        /// Every window message is passed on to the base handling before focus is moved.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // Focus goes back to the grid after every window message, so Tab, arrow and
            // PageUp/PageDown keys reach it.
            this.jdgReport.Focus();
        }
        #endregion
    }
}
