/*
 * Draws and pages a table of rows inside its Bounds. Columns define the schema, and the private
 * DataSource builds a DataView with one typed table column per grid column; rows are added through
 * AddRow or InsertRow and read back with GetValue. Only the window that starts at FirstRowIndex
 * and holds up to RowCount rows is shown, and CurrentRowIndex is relative to that window, so the
 * paging methods move FirstRowIndex and put the selection back on the window's first row.
 * Mouse-coordinate methods hit-test the header to pick, drag, reorder and sort columns;
 * SetCurrentColumn must run first, since SetTempXY and MoveColumn act on the column it stores.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 表格控件
    /// </summary>
    public class JDataGrid : BoundsDiagram
    {
        #region 列表
        private JDataGridNoColumn noColumn = null;
        private JDataGridColumnCollection columns = null;

        public JDataGrid()
        {
            noColumn = new JDataGridNoColumn(this);
            columns = new JDataGridColumnCollection(this);
        }

        /// <summary>
        /// 绘制定制的板块
        /// </summary>
        private bool isDefinePlate = false;
        public bool IsDefinePlate
        {
            get { return isDefinePlate; }
            set { isDefinePlate = value; }
        }

        private bool line = false;
        public bool Line
        {
            get { return line; }
            set { line = value; }
        }

        private int cellDecimal = 2;
        public int CellDecimal
        {
            get { return cellDecimal; }
            set { cellDecimal = value; }
        }

        private Icon ico;
        public Icon Ico
        {
            get { return ico; }
            set { ico = value; }
        }

        private Icon icoa;
        public Icon Icoa
        {
            get { return icoa; }
            set { icoa = value; }
        }

        private Style style = new Style();
        /// <summary>
        /// 表格样式
        /// </summary>
        public Style Style
        {
            get { return style; }
            set { style = value; }
        }

        /// <summary>
        /// 所有字段列
        /// </summary>
        public JDataGridColumnCollection Columns
        {
            get { return columns; }
        }
        #endregion

        #region 数据集
        private DataView dataSource = null;

        private int firstRowIndex = 0;
        /// <summary>
        /// The setter skips the range check that SetFirstRow applies. If the value lies past the
        /// end of the data, RecordCount still returns 0 for the page.
        /// </summary>
        public int FirstRowIndex
        {
            get { return firstRowIndex; }
            set { firstRowIndex = value; }
        }

        private DataView DataSource
        {
            get
            {
                // The table is rebuilt whenever its column count differs from Columns.Count, and a
                // rebuild drops every existing row. A column type outside the three cases below
                // adds no table column, which leaves the counts unequal, so the table is rebuilt
                // again on the next read.
                if (dataSource == null || dataSource.Table.Columns.Count == 0 || dataSource.Table.Columns.Count != Columns.Count)
                {
                    DataTable dataTable = new DataTable();
                    foreach (JDataGridColumn jc in Columns)
                    {
                        switch (jc.DataType)
                        {
                            case JDataGridColumnDataType.String:

                                // Columns.Add with only a name creates a string column.
                                dataTable.Columns.Add(jc.Name);
                                break;
                            case JDataGridColumnDataType.Int:
                                dataTable.Columns.Add(jc.Name, typeof(int));
                                break;
                            case JDataGridColumnDataType.Decimal:
                                dataTable.Columns.Add(jc.Name, typeof(decimal));
                                break;
                        }
                    }
                    // The default view has no sort or filter, so view positions match table row
                    // positions until a caller changes that view.
                    dataSource = dataTable.DefaultView;
                }
                return dataSource;
            }
        }

        public JDataGridNoColumn NoColumn
        {
            get { return noColumn; }
        }

        /// <summary>
        /// 可显示的记录数
        /// </summary>
        public int RowCount
        {
            get
            {
                // One row height is taken by the header. For example, a height of 230 with a row
                // height of 20 leaves 210, which gives 10 data rows; a height below two rows gives
                // 0.
                int row = (int)((Bounds.Height - style.RowHeight) / style.RowHeight);
                return (row > 0 ? row : 0);
            }
        }
        /// <summary>
        /// 实际显示的记录总数
        /// </summary>
        public int RecordCount
        {
            get
            {
                // This is the number of rows on the current page: whatever is left after
                // FirstRowIndex, capped at RowCount. If FirstRowIndex is past the end, no row is
                // left and it returns 0.
                int record = DataSource.Count - FirstRowIndex;
                if (record < RowCount)
                {
                    return Math.Max(record, 0);
                }
                return RowCount;
            }
        }
        #endregion

        #region 操作记录
        /// <summary>
        /// This index is relative to the current page, not to DataSource: 0 is the row at
        /// FirstRowIndex.
        /// </summary>
        private int curRowIndex = 0;
        /// <summary>
        /// 选中行索引
        /// </summary>
        public int CurrentRowIndex
        {
            get { return curRowIndex; }
        }
        #endregion

        #region 绘图相关

        /// <summary>
        /// Holds a column position, or -1 when no column is picked; SetCurrentColumn sets it and
        /// ResetCurrentColumn clears it.
        /// </summary>
        private int curColumnIndex = -1;
        /// <summary>
        /// These hold the pointer position for the dragged column header; ResetTempXY sets both to
        /// -1, which turns that drawing off.
        /// </summary>
        private int tempX = 0;
        private int tempY = 0;
        /// <summary>
        /// These two are scratch values for each Draw: the running width of the counted columns and
        /// the Index of the last column counted.
        /// </summary>
        private float totalWidth = 0;
        private int colIndex = 0;
        public void Draw(Graphics g)
        {
            //绘制当前行的背景
            if (CurrentRowIndex >= 0 && CurrentRowIndex < RecordCount)
            {
                // The y position adds one row to skip the header, plus 5. For example, with a row
                // height of 20, page row 2 is filled from Bounds.Y + 65.
                style.FillRectangle(
                    new RectangleF(
                        Bounds.X, Bounds.Y + (CurrentRowIndex + 1) * style.RowHeight + 5, Bounds.Width, Style.RowHeight)
                    , style.HotColor, g);
            }
            NoColumn.Draw(g);
            totalWidth = 0;
            colIndex = 0;
            // Only columns with Index of at least 1 that are visible and not frozen count toward
            // the width. Other columns get column.Draw without any width check.
            foreach (JDataGridColumn column in Columns)
            {
                if (column.Index >= 1 && column.Visible && !column.Frozen)
                {
                    totalWidth += column.ColWidth;
                    colIndex = column.Index;
                    // The loop breaks before column.Draw, so the column that first pushes the
                    // total past Bounds.Width minus 225 is not drawn, and neither is any column
                    // after it, frozen ones included. colIndex still holds that column's Index.
                    if (totalWidth > Bounds.Width - 225)
                    {
                        break;
                    }
                }
                column.Draw(g);
            }
            //当鼠标移动的时候如果正在移动的列不为空则将此列高亮显示
            if (curColumnIndex >= 0 && curColumnIndex < Columns.Count && curColumnIndex <= colIndex)
            {
                style.FillRectangle(columns[curColumnIndex].Bounds, Color.FromArgb(150, Style.HotColor), g);

                //绘制临时列列头
                if (tempX >= 0 && tempY >= 0)
                {
                    // The ghost header appears only while the pointer is over a non-frozen column.
                    // The target column gets an outline, and a box the size of that column is
                    // filled and framed with dots at the pointer. The dragged column's label is
                    // drawn right-aligned in a rectangle that starts one column width to the right
                    // of the pointer.
                    JDataGridColumn jcolumn = Columns[tempX, tempY];
                    if (jcolumn != null && !jcolumn.Frozen)
                    {
                        style.DrawRectangle(new RectangleF(jcolumn.Bounds.X, jcolumn.Bounds.Y, jcolumn.Bounds.Width, jcolumn.Bounds.Height), style.HotColor, g);
                        style.FillRectangle(new RectangleF(tempX, tempY, jcolumn.Bounds.Width, Style.RowHeight), style.BackColor, g);
                        style.DrawRectangle(new RectangleF(tempX, tempY, jcolumn.Bounds.Width, Style.RowHeight), style.TagColor, DashStyle.Dot, g);
                        RectangleF rect = new RectangleF(tempX + Columns[curColumnIndex].Bounds.Width, tempY + Style.RowHeight / 2, columns[curColumnIndex].Bounds.Width, style.RowHeight);
                        style.DrawString(Columns[curColumnIndex].Label, style.TagColor, rect, StringAlignment.Far, g);
                    }
                }
            }
        }

        public bool HiddenColumns(int n)
        {
            return Columns.HiddenColumns(n);
        }

        public int GetHiddenColumnsCount()
        {
            return Columns.GetHiddenColumnsCount();
        }

        public int GetDynamicColumnsCount()
        {
            return Columns.GetDynamicColumnsCount();
        }
        #endregion

        #region 表格操作
        /// <summary>
        /// 获取当前行数据
        /// </summary>
        /// <param name="colname">字段名称</param>
        /// <returns>当前行数据</returns>
        public object GetValue(string colname)
        {
            return GetValue(colname, CurrentRowIndex);
        }

        /// <summary>
        /// 获取指定的行数据
        /// </summary>
        public object GetValue(string colname, int irow)
        {
            // irow is relative to the page. For example, with FirstRowIndex 40, irow 3 reads view
            // row 43.
            int index = FirstRowIndex + irow;
            if (index >= 0 && index < DataSource.Count)
            {
                if (Columns.Contains(colname))
                {
                    // A null return means only an out-of-range row or a name not in Columns. An
                    // empty cell comes back as DBNull.Value, not null.
                    return DataSource[index][colname];
                }
            }
            return null;
        }

        /// <summary>
        /// 获取所有行数据
        /// </summary>
        /// <param name="colname">字段名称</param>
        /// <returns>行数据</returns>
        public List<object> GetValues(string colname)
        {
            List<object> values = new List<object>();
            // Only the rows of the current page are read, from 0 to RecordCount - 1. Null results
            // are dropped, so list positions need not match row positions.
            for (int i = 0; i < RecordCount; i++)
            {
                object o = GetValue(colname, i);
                if (o != null)
                {
                    values.Add(o);
                }
            }
            return values;
        }

        /// <summary>
        /// 获取指定标识的行数据
        /// </summary>
        public DataRowView GetRow(object id, string id_colname)
        {
            // The search covers the RowCount page slots. Slots past the end of the data give null
            // from GetValue and are skipped.
            for (int i = RowCount, j = 0; j < i; j++)
            {
                object v = GetValue(id_colname, j);
                if (v != null)
                {
                    // Equals compares the boxed values, so id must have the column's own type, for
                    // example int for an Int column; a long with the same number does not match.
                    if (v.Equals(id))
                    {
                        // The returned view row is addressed by absolute position, that is, page
                        // slot plus FirstRowIndex.
                        return DataSource[j + FirstRowIndex];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 添加行数据
        /// </summary>
        /// <param name="id">数据标识</param>
        /// <param name="id_colname">数据标识字段</param>
        /// <returns>添加的行数据</returns>
        public DataRowView AddRow(object id, string id_colname)
        {
            // AddNew appends a row to the view, and EndEdit commits it with only the identifier
            // set; the other cells stay empty. id_colname must name a table column.
            DataRowView drv = DataSource.AddNew();
            drv[id_colname] = id;
            drv.EndEdit();
            return drv;
        }

        private bool DeleteRow(int index)
        {
            bool deleted = true;
            try
            {
                // index is an absolute view position, not a page slot. Any exception from Delete,
                // such as an index out of range, makes the method return false.
                DataSource.Delete(index);
            }
            catch
            {
                deleted = false;
            }
            return deleted;
        }

        /// <summary>
        /// 插入行数据
        /// </summary>
        /// <param name="index">插入游标</param>
        /// <param name="id">插入行的数据</param>
        /// <param name="id_colname">数据标识</param>
        public DataRowView InsertRow(int index, object id, string id_colname)
        {
            // index is an absolute table row position. When it is not below the row count, nothing
            // changes and null is returned.
            if (DataSource.Table.Rows.Count > index)
            {
                try
                {
                    // The old row is removed and a new row is put at the same position, so the row
                    // count stays the same and only the identifier is set in the new row.
                    DataSource.Table.Rows.RemoveAt(index);
                    DataRow dr = DataSource.Table.NewRow();
                    dr[id_colname] = id;
                    DataSource.Table.Rows.InsertAt(dr, index);
                    // AcceptChanges marks every row in the table as unchanged, not only the new
                    // one.
                    DataSource.Table.AcceptChanges();
                    DataSource.EndInit();
                    // The result is read by view position, which matches the table position only
                    // while the view is unsorted and unfiltered.
                    return DataSource[index];
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return null;
        }

        /// <summary>
        /// 清除表格数据列与行
        /// </summary>
        public void RemoveAll()
        {
            if (null != dataSource)
            {
                // Clearing the table columns makes the next DataSource read rebuild the table from
                // Columns. FirstRowIndex and the current row keep their values.
                dataSource.Table.Rows.Clear();
                dataSource.Table.Columns.Clear();
                dataSource.Table.AcceptChanges();
            }
        }

        /// <summary>
        /// 取得数据源
        /// </summary>
        public DataView GetDataSource()
        {
            // Callers receive the same view that the grid reads, so rows they change show up on
            // the next Draw.
            return DataSource;
        }

        /// <summary>
        /// 定位到分页行
        /// </summary>
        public bool SetPageIndex(int iPage)
        {
            int pageRow = RowCount;
            if (pageRow > 0)
            {
                // Pages are numbered from 1. For example, with 20 rows per page, page 3 starts at
                // row 40. A page past the last one is rejected by SetFirstRow and gives false.
                int iFirstRow = pageRow * (iPage - 1);
                // Asking for the page that is already shown returns false and keeps the selection.
                if (iFirstRow != FirstRowIndex && SetFirstRow(iFirstRow))
                {
                    SetCurrentRow(0);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 得到当前页
        /// </summary>
        public int GetPageIndex()
        {
            int pageRow = RowCount;
            if (pageRow > 0)
            {
                // For example, FirstRowIndex 40 with 20 rows per page gives page 3. A
                // FirstRowIndex that is not a multiple of the page size rounds down.
                return FirstRowIndex / pageRow + 1;
            }
            // When no row fits, the grid reports page 1.
            return 1;
        }

        /// <summary>
        /// 得到总页数
        /// </summary>
        public int GetPageTotal()
        {
            int pageRow = RowCount;
            if (pageRow > 0)
            {
                // This rounds up: 45 rows at 20 per page give 3 pages, 40 rows give 2, and no data
                // gives 0.
                if (DataSource.Count % pageRow > 0)
                {
                    return DataSource.Count / pageRow + 1;
                }
                else
                {
                    return DataSource.Count / pageRow;
                }
            }
            return 0;
        }

        /// <summary>
        /// 判断鼠标位置是否在表格列头
        /// </summary>
        public bool TrackHeader(int x, int y)
        {
            // Only y is tested, against the open band of one row height below Bounds.Y, so any x
            // counts as over the header.
            return (y > Bounds.Y && y < Bounds.Y + Style.RowHeight);
        }

        /// <summary>
        /// 获取当前移动列位置
        /// </summary>
        public bool SetTempXY(int x, int y)
        {
            // The point must be over a non-frozen column, and a non-frozen column must already be
            // picked by SetCurrentColumn; otherwise the drag position is left as it was.
            JDataGridColumn jcolumn = Columns[x, y];
            if (jcolumn != null && !jcolumn.Frozen)
            {
                if (curColumnIndex >= 0 && !Columns[curColumnIndex].Frozen)
                {
                    tempX = x;
                    tempY = y;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 恢复当前移动列位置
        /// </summary>
        public void ResetTempXY()
        {
            tempX = -1;
            tempY = -1;
        }

        /// <summary>
        /// 选择当前列
        /// </summary>
        public bool SetCurrentColumn(int x, int y)
        {
            if (TrackHeader(x, y))
            {
                JDataGridColumn column = Columns[x, y];
                // When no column is under the point, column is null, the loop is skipped and false
                // is returned.
                int index = Columns.FindIndex(delegate(JDataGridColumn jc) { return jc == column; });
                // A hidden column under the point hands the pick to the next column in list order.
                // The walk stops at the last column even if that one is hidden too.
                while (column != null && !column.Visible && index < Columns.Count - 1)
                {
                    column = Columns[index = index + 1];
                }
                if (column != null)
                {
                    // The stored value is the column's Index, which Draw and SetTempXY later use
                    // as a list position.
                    curColumnIndex = column.Index;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 取消当前列
        /// </summary>
        public bool ResetCurrentColumn()
        {
            if (curColumnIndex >= 0)
            {
                curColumnIndex = -1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 移动当前列
        /// </summary>
        public bool MoveColumn(int x, int y)
        {
            if (TrackHeader(x, y))
            {
                JDataGridColumn jcolumn = Columns[x, y];
                if (jcolumn != null)
                {
                    // The move runs from the column picked by SetCurrentColumn to the column under
                    // the point. MoveColumns returns false when nothing is picked (-1), when the
                    // two are the same column or when either is frozen.
                    return Columns.MoveColumns(curColumnIndex, jcolumn.Index);
                }
            }
            return false;
        }

        /// <summary>
        /// 移动当前行
        /// </summary>
        public bool MoveRow(int x, int y)
        {
            if (!TrackHeader(x, y))
            {
                int row = GetRowIndex(x, y);
                if (row != -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取当前行索引
        /// </summary>
        public int GetRowIndex(int x, int y)
        {
            JDataGridColumn jcolumn = Columns[x, y];
            if (jcolumn != null)
            {
                // The page rows are tested against the cells of the column under the point, and
                // the page slot of the first cell that contains the point is returned.
                for (int i = 0; i < RecordCount; i++)
                {
                    if (jcolumn.Cells[i].Bounds.Contains(x, y))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 选择当前行
        /// </summary>
        public bool SetCurrentRow(int x, int y)
        {
            int row = GetRowIndex(x, y);
            return SetCurrentRow(row);
        }

        public bool SetCurrentRow(int irow)
        {
            // The row must lie on the current page and differ from the selected row, so clicking
            // the row that is already selected returns false.
            if (irow >= 0 && irow < RecordCount && CurrentRowIndex != irow)
            {
                curRowIndex = irow;
                return true;
            }
            return false;
        }

        public bool SetFirstRow(int irow)
        {
            // The value must be a valid position in the data, so with no data every call returns
            // false.
            if (irow >= 0 && irow < DataSource.Count && FirstRowIndex != irow)
            {
                firstRowIndex = irow;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 对指定列进行排序
        /// </summary>
        public bool Sorted(int x, int y)
        {
            if (TrackHeader(x, y))
            {
                JDataGridColumn jcolumn = Columns[x, y];
                if (null == jcolumn) { return false; }
                int index = Columns.FindIndex(delegate(JDataGridColumn jc) { return jc == jcolumn; });
                // As in SetCurrentColumn, a hidden column passes the action to the next visible
                // column. If the walk reaches the last column and it is still hidden, nothing is
                // sorted.
                while (!jcolumn.Visible && index < Columns.Count - 1)
                {
                    jcolumn = Columns[index = index + 1];
                }
                if (jcolumn != null && jcolumn.Visible)
                {
                    return Sort(jcolumn);
                }
            }
            return false;
        }

        /// <summary>
        /// 将表格排序
        /// </summary>
        /// <param name="col">排序列</param>
        public bool Sort(JDataGridColumn col)
        {
            // Up and down arrow marks are stripped from the end of every other column's label, so
            // only one column shows a sort mark at a time.
            foreach (JDataGridColumn jc in Columns)
            {
                if (jc.Name != col.Name && (jc.Label.Contains("￪") || jc.Label.Contains("￬")))
                {
                    jc.Label = jc.Label.TrimEnd(' ', '￪');
                    jc.Label = jc.Label.TrimEnd(' ', '￬');
                }
            }

            // Only the label mark changes here; DataSource is not reordered. The first call adds
            // the down mark, and later calls switch between down and up.
            if (Columns.Contains(col.Name) && col.AllowSort)
            {
                if (col.Label.Contains("￪"))
                {
                    col.Label = col.Label.TrimEnd(' ', '￪');
                    col.Label = col.Label + "￬";
                }
                else if (col.Label.Contains("￬"))
                {
                    col.Label = col.Label.TrimEnd(' ', '￬');
                    col.Label = col.Label + "￪";
                }
                else
                {
                    col.Label = col.Label + "￬";
                }
                return true;
            }
            else
            {
                return false;
            }
        }


        public bool PageDown()
        {
            // For example, with 45 rows and 20 per page, FirstRowIndex goes from 0 to 20 and then
            // to 40; at 40, 40 + 20 is not below 45, so it returns false.
            if (FirstRowIndex + RowCount < DataSource.Count)
            {
                SetFirstRow(FirstRowIndex + RowCount);
                MoveToFirstRow();
                return true;
            }
            return false;
        }

        public bool CtrlPageDown()
        {
            // With no row on screen there is no last page to go to.
            if (RowCount > 0 && FirstRowIndex + RowCount < DataSource.Count)
            {
                // The remainder gives the size of the last partial page. For example, 45 rows at
                // 20 per page leave 5, so the first row becomes 40; with 40 rows the remainder is
                // 0 and the first row becomes 40 - 20 = 20.
                int lastPageRows = DataSource.Count % RowCount;
                if (lastPageRows != 0)
                {
                    firstRowIndex = DataSource.Count - lastPageRows;
                    // The field is already set, so this SetFirstRow sees no change and returns
                    // false; its result is not used.
                    SetFirstRow(FirstRowIndex);
                    MoveToFirstRow();
                }
                else
                {
                    firstRowIndex = DataSource.Count - RowCount;
                    SetFirstRow(FirstRowIndex);
                    MoveToFirstRow();
                }
                return true;
            }
            return false;

        }

        public bool CtrlPageUp()
        {
            if (FirstRowIndex > 0)
            {
                firstRowIndex = 0;
                SetFirstRow(FirstRowIndex);
                MoveToFirstRow();
                return true;
            }
            return false;
        }

        public bool PageUp()
        {
            if (FirstRowIndex > 0)
            {
                // This steps back one page without going below 0. For example, FirstRowIndex 15
                // with 20 rows per page goes to 0.
                int fRow = FirstRowIndex < RowCount ? 0 : FirstRowIndex - RowCount;
                SetFirstRow(fRow);
                MoveToFirstRow();
                return true;
            }
            return false;
        }

        public bool MoveToFirstRow()
        {
            return SetCurrentRow(0);
        }

        public bool MoveToLastRow()
        {
            // On an empty page this asks for row -1, which SetCurrentRow rejects.
            return SetCurrentRow(RecordCount - 1);
        }

        public bool MoveToPreRow()
        {
            int irow = CurrentRowIndex - 1;
            // Moving up from the first row wraps to the last row of the page.
            if (irow < 0)
            {
                irow = RecordCount - 1;
            }
            return SetCurrentRow(irow);
        }

        public bool MoveToPreRow(int n)
        {
            int irow = CurrentRowIndex;
            // Each step wraps, so the result compares only the start and end rows. For example,
            // with 5 rows on the page, n = 5 ends on the starting row and returns false.
            for (int i = 0; i < n; i++)
            {
                MoveToPreRow();
            }
            return irow != CurrentRowIndex;
        }

        public bool MoveToNextRow()
        {
            int irow = CurrentRowIndex + 1;
            // Moving down from the last row wraps to the first row of the page.
            if (irow >= RecordCount)
            {
                irow = 0;
            }
            return SetCurrentRow(irow);
        }

        public bool MoveToNextRow(int n)
        {
            int irow = CurrentRowIndex;
            for (int i = 0; i < n; i++)
            {
                MoveToNextRow();
            }
            return irow != CurrentRowIndex;
        }

        public bool MoveToLeft()
        {
            // The scan runs from the end, so the hidden non-frozen column nearest the visible ones
            // is shown again; this undoes one step of MoveToRight.
            for (int i = Columns.Count - 1; i >= 0; i--)
            {
                JDataGridColumn column = Columns[i];
                if (!column.Frozen && !column.Visible)
                {
                    column.Visible = true;
                    return true;
                }
            }
            return false;
        }

        public bool MoveToRight()
        {
            // The first visible non-frozen column is hidden, which shifts the scrolling part of
            // the grid one column to the left.
            for (int i = 0; i < Columns.Count; i++)
            {
                JDataGridColumn column = Columns[i];
                if (!column.Frozen && column.Visible)
                {
                    column.Visible = false;
                    return true;
                }
            }
            return false;
        }
        #endregion

    }
}
