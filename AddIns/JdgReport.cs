/*
 * Wraps a JDataGrid in a focusable chart control. It forwards data calls to the grid and turns
 * keyboard and mouse input into grid navigation, then redraws and raises events. Navigation calls
 * on the grid return a bool, and OnPageChanged, OnColumnsChanged and OnRowChanged redraw and
 * notify listeners only when it is true. Mouse handling is a down-move-up sequence: OnMouseDown
 * records the pressed header column or row in downColumn and downRow, OnMouseMove drags a header,
 * and OnMouseUp chooses between moving a column, sorting and reporting a row move, then clears
 * both fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 报价表格控件: 承载一个 JDataGrid, 由键盘和鼠标驱动它的翻页、选行、列移动和排序.
    /// ↑↓ 选行, PageUp/PageDown 翻页(Ctrl 到首页/末页), Home/End 首行/末行, ←→ 列移动,
    /// 单击列头排序, 拖动列头移列, 拖动行(自选股)排行, 双击行选中打开.
    /// </summary>
    public class JdgReport : JStyleChart
    {
        private JDataGrid grid = new JDataGrid();
        /// <summary>
        /// Header column pressed at mouse-down. While it is non-null, a header click or drag is in
        /// progress until mouse-up.
        /// </summary>
        private JDataGridColumn downColumn = null;
        /// <summary>
        /// Row pressed at mouse-down. It stays -1 when the press was on a header, was not a left
        /// press, or hit no row.
        /// </summary>
        private int downRow = -1;

        public event EventHandler<PagiNationEventArgs> PagiNationChanged;
        /// <summary>
        /// 行拖动: PageIndex 为原行, PageTotal 为目标行(均为当前页内的行号)
        /// </summary>
        public event EventHandler<PagiNationEventArgs> MovedRowsChanged;
        public event EventHandler<ColumnEventArgs> Sorted;
        public event EventHandler Selected;
        public event EventHandler DCSelected;
        public event EventHandler<ColumnsVisibleChangedEventArgs> ColumnsVisibleChanged;

        public JdgReport()
        {
            this.SetStyle(ControlStyles.Selectable, true);
        }

        public JDataGrid Grid
        {
            get { return grid; }
        }

        /// <summary>
        /// 表格的列. 换列时已有的行按列名保留下来.
        /// </summary>
        public JDataGridColumn[] Columns
        {
            get { return grid.Columns.ToArray(); }
            set
            {
                // Copies the current table before RemoveAll and Columns.Clear so the old rows can
                // be replayed afterwards. With no columns yet, there is nothing to keep.
                DataTable old = grid.Columns.Count > 0 ? grid.GetDataSource().Table.Copy() : null;
                grid.RemoveAll();
                grid.Columns.Clear();
                grid.Columns.AddRange(value, grid);
                if (null != old && old.Rows.Count > 0)
                {
                    DataTable table = grid.GetDataSource().Table;
                    foreach (DataRow dr in old.Rows)
                    {
                        DataRow nr = table.NewRow();
                        foreach (DataColumn dc in old.Columns)
                        {
                            // Only names present in both column sets carry over. For example, old
                            // columns A, B, C moved into new columns A, B keep two values per row
                            // and drop C.
                            if (table.Columns.Contains(dc.ColumnName))
                            {
                                nr[dc.ColumnName] = dr[dc];
                            }
                        }
                        table.Rows.Add(nr);
                    }
                    // Marks the replayed rows as unchanged so their row state does not read as
                    // newly added.
                    table.AcceptChanges();
                }
            }
        }

        public bool Line
        {
            get { return grid.Line; }
            set { grid.Line = value; }
        }

        public DataRowView AddRow(object id, string id_colname)
        {
            return grid.AddRow(id, id_colname);
        }

        public DataRowView InsertRow(int index, object id, string id_colname)
        {
            return grid.InsertRow(index, id, id_colname);
        }

        public object GetValue(string colname)
        {
            return grid.GetValue(colname);
        }

        public List<object> GetValues(string colname)
        {
            return grid.GetValues(colname);
        }

        public void SetRowHighLight(int x, int y)
        {
            // Redraws only when the highlighted row actually changed. Unlike a mouse click, this
            // raises no Selected event.
            if (grid.SetCurrentRow(x, y))
            {
                Draw();
            }
        }

        public bool SetPageIndex(int iPage)
        {
            if (grid.SetPageIndex(iPage))
            {
                OnPageChanged();
                return true;
            }
            return false;
        }

        public bool HiddenColumns(int n)
        {
            if (grid.HiddenColumns(n))
            {
                OnColumnsChanged();
                return true;
            }
            return false;
        }

        public int GetPageTotal()
        {
            return grid.GetPageTotal();
        }

        public int GetPageIndex()
        {
            return grid.GetPageIndex();
        }

        public int GetDynamicColumnsCount()
        {
            return grid.GetDynamicColumnsCount();
        }

        public int GetHiddenColumnsCount()
        {
            return grid.GetHiddenColumnsCount();
        }

        private void OnPageChanged()
        {
            Draw();
            if (null != PagiNationChanged)
            {
                PagiNationChanged(this, new PagiNationEventArgs(grid.GetPageIndex(), grid.GetPageTotal()));
            }
        }

        private void OnColumnsChanged()
        {
            Draw();
            if (null != ColumnsVisibleChanged)
            {
                ColumnsVisibleChanged(this, new ColumnsVisibleChangedEventArgs(grid.GetHiddenColumnsCount(), grid.GetDynamicColumnsCount()));
            }
        }

        /// <summary>
        /// Shared by keys, wheel and clicks. A false result from the grid means no redraw and no
        /// Selected event.
        /// </summary>
        private void OnRowChanged(bool changed)
        {
            if (changed)
            {
                Draw();
                if (null != Selected) { Selected(this, EventArgs.Empty); }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The grid always covers the whole control, so its layout follows every resize.
            grid.SetBounds(0, 0, this.Width, this.Height);
            base.OnSizeChanged(e);
        }

        protected override void OnDrawBackground(Graphics g)
        {
            g.Clear(grid.Style.BackColor);
        }

        protected override void OnDraw(Graphics g, RectangleF bounds)
        {
            grid.Draw(g);
        }

        /// <summary>
        /// Claims the navigation keys so they reach OnKeyDown instead of moving focus. Masking with
        /// Keys.KeyCode drops modifiers, so Ctrl+PageUp also qualifies.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Tab:
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.PageUp:
                    // Ctrl jumps to the first or last page. Either way, listeners hear of it only
                    // if the page changed.
                    if (e.Control ? grid.CtrlPageUp() : grid.PageUp()) { OnPageChanged(); }
                    break;
                case Keys.PageDown:
                    if (e.Control ? grid.CtrlPageDown() : grid.PageDown()) { OnPageChanged(); }
                    break;
                case Keys.Up:
                    OnRowChanged(grid.MoveToPreRow());
                    break;
                case Keys.Down:
                    OnRowChanged(grid.MoveToNextRow());
                    break;
                case Keys.Home:
                    OnRowChanged(grid.MoveToFirstRow());
                    break;
                case Keys.End:
                    OnRowChanged(grid.MoveToLastRow());
                    break;
                case Keys.Left:
                    if (grid.MoveToLeft()) { OnColumnsChanged(); }
                    break;
                case Keys.Right:
                    if (grid.MoveToRight()) { OnColumnsChanged(); }
                    break;
                case Keys.Enter:
                    if (null != DCSelected && grid.RecordCount > 0) { DCSelected(this, EventArgs.Empty); }
                    break;
            }
            base.OnKeyDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // One wheel notch is 120, so a Delta of 240 moves two rows, and a partial delta such
            // as 60 still moves one. A positive delta moves toward earlier rows.
            int n = Math.Max(1, Math.Abs(e.Delta) / 120);
            OnRowChanged(e.Delta > 0 ? grid.MoveToPreRow(n) : grid.MoveToNextRow(n));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Focus();
            // Cleared first so a right-click, or a press that starts no gesture, never carries a
            // stale drag into OnMouseUp.
            downColumn = null;
            downRow = -1;
            if (e.Button != MouseButtons.Left) { return; }
            // A press on a header starts a column gesture. A press anywhere else selects a row and
            // records it for a possible row drag.
            if (grid.TrackHeader(e.X, e.Y))
            {
                downColumn = grid.Columns[e.X, e.Y];
                grid.SetCurrentColumn(e.X, e.Y);
            }
            else
            {
                downRow = grid.GetRowIndex(e.X, e.Y);
                OnRowChanged(grid.SetCurrentRow(e.X, e.Y));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left && null != downColumn)
            {
                if (grid.SetTempXY(e.X, e.Y)) { Draw(); }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left) { return; }
            if (null != downColumn)
            {
                JDataGridColumn upColumn = grid.Columns[e.X, e.Y];
                grid.ResetTempXY();
                // A frozen column cannot be a drop target, and releasing on the pressed column
                // itself falls through to sorting.
                if (null != upColumn && upColumn != downColumn && !upColumn.Frozen)
                {
                    // 列头拖到另一列上: 移列
                    if (grid.MoveColumn(e.X, e.Y))
                    {
                        grid.ResetCurrentColumn();
                        OnColumnsChanged();
                        return;
                    }
                }
                // Reached when no column moved; the pressed-column highlight ends either way.
                grid.ResetCurrentColumn();
                // 列头单击: 排序, 排序列的标签带上方向箭头
                if (upColumn == downColumn && grid.Sorted(e.X, e.Y))
                {
                    // A label ending in ￪ or ￬ marks the sorted column, like 涨跌幅's initial label
                    // in the row classes. Find returns the first such column, and no Sorted event
                    // is raised when none is found.
                    JDataGridColumn sorted = grid.Columns.Find(c => c.Label.EndsWith("￪") || c.Label.EndsWith("￬"));
                    // After a sort, the view returns to the top of the data and selects the first
                    // row rather than staying on a page of the old order.
                    grid.FirstRowIndex = 0;
                    grid.SetCurrentRow(0);
                    if (null != Sorted && null != sorted) { Sorted(this, new ColumnEventArgs(sorted.Name)); }
                }
                Draw();
            }
            else if (downRow >= 0 && grid.IsDefinePlate)
            {
                // The grid is not reordered here; a MovedRowsChanged listener has to do that.
                // Releases on the same row, or off any row, are ignored.
                int upRow = grid.GetRowIndex(e.X, e.Y);
                if (upRow >= 0 && upRow != downRow && null != MovedRowsChanged)
                {
                    MovedRowsChanged(this, new PagiNationEventArgs(downRow, upRow));
                }
            }
            // Ends the gesture so that a later mouse-up without a fresh press does nothing.
            downColumn = null;
            downRow = -1;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Header double-clicks are excluded so that quick sort clicks do not open a row, and
            // double-clicks on empty space below the rows are ignored.
            if (e.Button == MouseButtons.Left && !grid.TrackHeader(e.X, e.Y) && grid.GetRowIndex(e.X, e.Y) >= 0)
            {
                if (null != DCSelected) { DCSelected(this, EventArgs.Empty); }
            }
        }
    }
}
