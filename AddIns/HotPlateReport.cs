/*
 * Shows a paged grid of stock groups, one row per group, filled with figures for each group.
 * InitData picks the groups for a parent id from the local basic database, keeps their IDs in ids
 * in display order and adds a row for each. When the page or the sort changes, the Request event
 * fires; outside code can then pass fresh HotPlate figures and the current page's IDs to
 * RegainInitData, and Draw copies the rows from firstIndex on into the grid. sortOffset is shared
 * by these steps: its sign holds the sort direction and its size minus one is the index in ids of
 * the page's first row. After each draw or column change, both scroll bars are set from the grid's
 * page and hidden-column counts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRITEZA.RENRILIN.IoC;
using BRITEZA.RENRILIN.MVC;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Controls;
using BRITEZA.RENRILIN.AddIn;
using DevExpress.Data;
using System.Data;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 热门板块报价表控件
    /// </summary>
    public partial class HotPlateReport : UserControl
    {
        /// <summary>
        /// Replaced from ColumnManager on every InitData, then handed to the grid as an array.
        /// </summary>
        private List<JDataGridColumn> columns = null;
        /// <summary>
        /// Kept in load order, while ids can be reordered, so Draw finds names by ID rather than by
        /// index.
        /// </summary>
        private List<StockGroupItem> groups = new List<StockGroupItem>();
        private List<HotPlate> hotPlates = new List<HotPlate>();
        /// <summary>
        /// Group IDs in display order. Draw reads ids[i] for grid row i, and ReplaceStockCodeList
        /// moves a page's IDs to that page's start.
        /// </summary>
        private List<int> ids = new List<int>();
        /// <summary>
        /// ±1 means the first page; otherwise the page's first index in ids is |sortOffset| - 1.
        /// With 20 rows per page, page 3 sorted descending gives -41, so the page starts at index
        /// 40.
        /// </summary>
        private int sortOffset = -1;
        /// <summary>
        /// Shown in jLabelPoint, and rebuilt from the column name and arrow on each sort.
        /// </summary>
        private string sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", "代码", "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
        private PlateSortField sortField = PlateSortField.涨幅; 
        private Style style = new Style();
        /// <summary>
        /// Overwritten by every UpdateRow call and only read within that call.
        /// </summary>
        private StockData sd = null;

        /// <summary>
        /// Raised after a page change and after a sort, so handlers can fetch figures for the new
        /// page or order.
        /// </summary>
        public event EventHandler Request;
        public event EventHandler Selected;
        public event EventHandler DCSelected;
        public event EventHandler<MouseEventArgs> OnRightButtonClick;

        public PlateSortField SortField
        {
            get { return sortField; }
        }

        public int SortOffset
        {
            get { return sortOffset; }
        }

        public HotPlateReport()
        {
            InitializeComponent();
            // Applies the control's own default Style; InitData applies it again in case an
            // injected Style replaced it.
            this.jdgReport.Grid.Style = this.style;
            this.jdgReport.PagiNationChanged += delegate(object sender, PagiNationEventArgs e)
            {
                // Worked example: 20 rows per page, page 2, ascending gives (2-1)*20+1 = 21,
                // descending gives -21. The sign of the old value keeps the direction.
                int pageRowCount = this.jdgReport.Grid.RowCount;
                if (e.PageIndex == 1 && sortOffset < 0)
                {
                    sortOffset = -1;
                }
                else if (e.PageIndex == 1 && sortOffset > 0)
                {
                    sortOffset = 1;
                }
                else if (e.PageIndex > 1 && sortOffset < 0)
                {
                    sortOffset = ((e.PageIndex - 1) * pageRowCount) * -1 - 1;
                }
                else if (e.PageIndex > 1 && sortOffset > 0)
                {
                    sortOffset = (e.PageIndex - 1) * pageRowCount + 1;
                }
                if (null != this.Request) { this.Request(sender, e); }
                // Runs right after Request returns, so anything a Request handler passes to
                // RegainInitData before returning is included in this draw.
                Draw();
            };
            //排序
            this.jdgReport.Sorted += delegate(object sender, ColumnEventArgs e)
            {
                this.jdgReport.Grid.FirstRowIndex = 0; // 设置起始行
                // Found by name in the grid's current columns. Its Label is read below for the
                // sort arrow.
                JDataGridColumn column = Array.Find<JDataGridColumn>(jdgReport.Columns, c => e.Name == c.Name);
                var names = Enum.GetNames(typeof(PlateSortField));
                var fieldIndex = Array.IndexOf(names, e.Name);
                // Casts the name's position among the enum names to the enum. Names that are not
                // in the enum fall back to 代码.
                if (fieldIndex != -1)
                {
                   this.sortField = (PlateSortField)fieldIndex;
                }
                else
                {
                    this.sortField = PlateSortField.代码; 
                }
                // The arrow in the column label sets the direction and moves back to the first
                // page (±1). With neither arrow, sortOffset keeps its old value.
                if (column.Label.Contains("￪"))
                {
                    this.sortOffset = 1;
                    this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", e.Name, "￪", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
                }
                if (column.Label.Contains("￬"))
                {
                    this.sortOffset = -1;
                    this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", e.Name, "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
                }
                // Unlike a page change, this does not call Draw itself.
                if (null != this.Request) { this.Request(sender, e); }
                this.jLabelPoint.Text = sortMessage;
            };

            //右键点击
            this.jdgReport.MouseClick += delegate(object sender, MouseEventArgs e)
            {
                // Only right clicks are passed on, with this control as sender.
                if (e.Button == MouseButtons.Right && null != OnRightButtonClick)
                {
                    OnRightButtonClick(this, e);
                }
            };

            this.jdgReport.Selected += delegate(object sender, EventArgs e)
            {
                if (null != this.Selected) { this.Selected(this, e); }
            };

            this.jdgReport.DCSelected += delegate(object sender, EventArgs e)
            {
                if (null != this.DCSelected) { this.DCSelected(this, e); }
            };

            //列改变和隐藏时刷新
            this.jdgReport.ColumnsVisibleChanged += delegate(object sender, ColumnsVisibleChangedEventArgs e)
            {
                // Same scroll-bar sync as at the end of Draw. The vertical bar's maximum is at
                // least 1, and the bar is enabled only when there is more than one page.
                int pageTotal = this.jdgReport.GetPageTotal();
                this.jvScrollBar.Maximum = pageTotal > 0 ? pageTotal : 1;
                this.jvScrollBar.Minimum = 1;
                this.jvScrollBar.Value = jdgReport.GetPageIndex();
                this.jvScrollBar.Enabled = (jvScrollBar.Maximum > 1);
                this.jhScrollBar.Maximum = jdgReport.GetDynamicColumnsCount();
                this.jhScrollBar.Minimum = 0;
                this.jhScrollBar.Value = jdgReport.GetHiddenColumnsCount();
            };
        }


        /// <summary>
        /// Filled by setter injection. It only takes effect on the grid and labels at the next
        /// InitData.
        /// </summary>
        [IoC.Dependency]
        public Style Style { set { this.style = value; } }

        /// <summary>
        /// Resets paging and sorting to the first page, descending by 涨幅. It then clears the rows
        /// and figures and rebuilds rows, ids and the title for the group id given.
        /// </summary>
        public void InitData(int id)
        {
            this.jdgReport.Grid.Style = this.style;
            this.jLabelTitleMessage.ForeColor = style.FlagColor;
            this.jLabelPoint.BackColor = style.BackColor;
            this.jLabelPoint.ForeColor = style.FlagColor;
            this.BackColor = style.BackColor;
            this.panelTitle.BackColor = style.BackColor;
            this.jdgReport.Grid.FirstRowIndex = 0;
            this.sortOffset = -1;
            this.sortField = PlateSortField.涨幅;
            this.sortMessage = string.Format("({0} {1}{2}) {3}", "排序:", "代码", "￬", "列移动: ←→ 键; 翻页: PageUp PageDown 键");
            ReadGridViewColumns();
            this.hotPlates.Clear();
            this.jdgReport.Grid.RemoveAll();
            this.groups.Clear();
            var group = StockDA.Load<StockGroup>(LocalDBType.Basic);
            if (id == 0)
            {
                // For id 0: groups whose parent is 3 or 5 (excluding the listed IDs and children
                // of 13), plus the grandchildren of 14.
                this.groups = group.Items.FindAll(si => si.ParentId != 13 && si.ID != 1 && si.ID != 3 && si.ID != 5 && si.ID != 14 && si.ID != 13 && (si.ParentId == 3 || si.ParentId == 5));
                var parents = group.Items.FindAll(si => si.ParentId == 14);
                this.groups.AddRange(group.Items.FindAll(si => parents.Exists(s => s.ID == si.ParentId)));
            }
            else if (id == 14)
            {
                var parents = group.Items.FindAll(si => si.ParentId == id);
                // For id 14: children of the children of 14, not its direct children.
                this.groups = group.Items.FindAll(si => parents.Exists(s => s.ID == si.ParentId));
            }
            else
            {
                // Any other id: only direct children of it.
                this.groups = group.Items.FindAll(si => si.ParentId == id);
            }

            this.ids = groups.ConvertAll<int>(si => si.ID);
            foreach (StockGroupItem si in this.groups)
            {
                // The key column 代码 holds the group ID, which GetCurrentSecurityID and
                // GetSecurityIDs later read back.
                DataRowView rv = this.jdgReport.AddRow(si.ID, "代码");
                rv["名称"] = si.Name;
            }
            // Sets a static title shared through QuoteConst. Ids other than the four listed,
            // including 0, use the default title.
            switch (id)
            {
                case 1:
                    QuoteConst.QuoteTitleMessage = "热门板块报价表—证监会行业板块";
                    break;
                case 3:
                    QuoteConst.QuoteTitleMessage = "热门板块报价表—地域板块";
                    break;
                case 5:
                    QuoteConst.QuoteTitleMessage = "热门板块报价表—概念板块";
                    break;
                case 14:
                    QuoteConst.QuoteTitleMessage = "热门板块报价表—行业板块";
                    break;
                default:
                    QuoteConst.QuoteTitleMessage = "热门板块报价表—全部板块";
                    break;
            }
            // 每次都重新设置 MessageLabel
            this.jLabelPoint.Text = sortMessage;
 
            // 窗口宽度改变但控件宽度没变
            // 动态调整 位置
            this.jLabelTitleMessage.Location = new Point(this.jdgReport.Width / 4, 3);
            // Placed a quarter of the grid's width from the left on each call.
            this.jLabelTitleMessage.Text = string.Format("{0}{1}", QuoteConst.QuoteTitleMessage, "报价表");
        }

        /// <summary>
        /// Stores the figures and moves pageIds to the current page's start in ids. ±1 gives offset
        /// 0, and -41 gives offset 40.
        /// </summary>
        public void RegainInitData(List<HotPlate> plates, List<int> pageIds)
        {
            this.hotPlates = plates;
            if (sortOffset == -1 || sortOffset == 1)
            {
                ReplaceStockCodeList(0, pageIds);
            }
            else if (sortOffset < -1)
            {
                ReplaceStockCodeList(Math.Abs(sortOffset) - 1, pageIds);
            }
            else if (sortOffset > 1)
            {
                ReplaceStockCodeList(sortOffset - 1, pageIds);
            }
        }

        /// <summary>
        /// Fills the rows of the current page from ids, names and hotPlates, then draws the grid
        /// and syncs the scroll bars.
        /// </summary>
        public void Draw()
        {
            int pageRowCount = this.jdgReport.Grid.RowCount; // 页行数
            int endIndex = 0;
            int firstIndex = 0;
            if (this.sortOffset == -1 || this.sortOffset == 1)
            {
                firstIndex = 0;
            }
            else
            {
                firstIndex = Math.Abs(this.sortOffset) - 1;
            }
            // Worked example with 50 groups and 20 rows per page: 10 groups gives endIndex 10;
            // firstIndex 20 gives 40; firstIndex 40 gives 40+50-41+1 = 50.
            if (!(groups.Count > pageRowCount))
            {
                endIndex = groups.Count;
            }
            else if (!(firstIndex + pageRowCount > groups.Count)) //小于最大行
            {
                endIndex = firstIndex + pageRowCount;
            }
            else if (firstIndex + pageRowCount > groups.Count) //超过最大行
            {
                endIndex = firstIndex + groups.Count - Math.Abs(this.sortOffset) + 1;
            }

            for (int i = firstIndex; i < endIndex; i++)
            {
                int groupId = this.ids[i];
                // Inserts row i keyed by the group ID in 代码.
                DataRowView rv = this.jdgReport.InsertRow(i, groupId, "代码");
                var target = this.groups.Find(s => s.ID == groupId);
                if (null != target)
                {
                    // Names are cut to their first 10 characters.
                    if (target.Name.Length > 10)
                    {
                        rv["名称"] = target.Name.Substring(0, 10);
                    }
                    else
                    {
                        rv["名称"] = target.Name;
                    }
                }
                else
                {
                    rv["名称"] = string.Empty;
                }
                // Matched by SubCategoryId. A row with no match keeps only its code and name.
                HotPlate hotPlate = this.hotPlates.Find(h => h.SubCategoryId == groupId);
                this.jdgReport.Grid.CellDecimal = 2;
                if (null != rv && null != hotPlate)
                {
                    this.UpdateRow(rv, hotPlate);
                }
            }
            this.jdgReport.Draw();
            int pageTotal = this.jdgReport.GetPageTotal();
            this.jvScrollBar.Maximum = pageTotal > 0 ? pageTotal : 1;
            this.jvScrollBar.Minimum = 1;
            this.jvScrollBar.Value = jdgReport.GetPageIndex();
            this.jvScrollBar.Enabled = (jvScrollBar.Maximum > 1);
            this.jhScrollBar.Maximum = jdgReport.GetDynamicColumnsCount();
            this.jhScrollBar.Minimum = 0;
            this.jhScrollBar.Value = jdgReport.GetHiddenColumnsCount();
        }

        /// <summary>
        /// Converts the 代码 value of the grid's current row, which is a group ID, to int.
        /// </summary>
        public int GetCurrentSecurityID()
        {
            return Convert.ToInt32(this.jdgReport.GetValue("代码"));
        }

        public List<int> GetSecurityIDs()
        {
            return this.jdgReport.GetValues("代码").ConvertAll<int>(obj => Convert.ToInt32(obj));
        }

        public void SetRowHighLight(int x, int y)
        {
            this.jdgReport.SetRowHighLight(x, y);
        }

        private void jvScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Acts only when a scroll ends, so dragging the thumb does not page the grid at each
            // step.
            if (e.Type != ScrollEventType.EndScroll) { return; }

            jdgReport.SetPageIndex(e.NewValue);
        }

        private void jhScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            if (e.Type != ScrollEventType.EndScroll) { return; }

            // The new value is passed to the grid as the number of columns to hide.
            jdgReport.HiddenColumns(e.NewValue);
        }

        /// <summary>
        /// Copies one group's figures into its row. The leading stock's symbol is looked up through
        /// StockDA.
        /// </summary>
        private void UpdateRow(DataRowView rv, HotPlate hp)
        {
            if (!string.IsNullOrEmpty(hp.UpStock))
            {
                // The code is parsed as a number: "600519" (≥ 600000) maps to Shanghai and
                // "000001" to Shenzhen. A non-numeric code makes int.Parse throw.
                this.sd = StockDA.Get(new StockCode(int.Parse(hp.UpStock) >= 600000
                     ? ExchangeType.Shanghai : ExchangeType.Shenzhen, hp.UpStock));
            }
            else
            {
                this.sd = null;
            }
            rv["涨幅"] = hp.UpRange;
            rv["均价"] = hp.AvgPrice;
            rv["均复权涨幅"] = hp.AvgUpDownRatio;
            rv["成交量"] = hp.TotalVolume / 10000;
            // Scaled to units of 10^8: 250000000 becomes 2.5.
            rv["金额"] = hp.TotalValue / 100000000f;
            rv["内外市场比"] = hp.DealRate;
            rv["换手率"] = hp.TurnOverRate;
            rv["市盈率"] = hp.PE;
            if (null != this.sd)
            {
                rv["领涨股票"] = this.sd.Get<StockInfo>().Symbol;
            }
            else
            {
                rv["领涨股票"] = "-";
            }
            rv["股票数"] = hp.StockNum;
            rv["涨股比例"] = hp.UpsRatio;
            rv["三分钟涨速"] = hp.ThreeMinuteUpRange;
        }

        private void ReplaceStockCodeList(int offset, List<int> pageIds)
        {
            // pageIds is moved to the page's start: its ids are removed wherever they are, then
            // inserted at offset, or at the end when fewer ids are left. With ids [1,2,3,4], pageIds
            // [4,1] and offset 1, the result is [2,4,1,3].
            if (offset < this.ids.Count)
            {
                // Reached only when offset lies inside ids; otherwise the order is left as is.
                // Math.Min keeps the insert index valid after the removal shrinks the list.
                this.ids.RemoveAll(h => pageIds.Exists(p => p == h));
                this.ids.InsertRange(Math.Min(offset, this.ids.Count), pageIds);
            }
        }

        private void ReadGridViewColumns()
        {
            // Loads the plate column layout. Assigning it replaces the grid's columns.
            this.columns = ColumnManager.Load(Price.Plate);
            this.jdgReport.Columns = columns.ToArray();
        }

        private void SortGridFields(string columnName, bool ascending)
        {

        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);
            // Gives focus back to the grid after every window message, so arrow and
            // PageUp/PageDown keys reach it.
            jdgReport.Focus();
        }
    }
}
