/*
 * Draws the cells of a quote grid and carries page-change data. Each cell gets its text, colour,
 * font and column metadata from the JDataGrid assigned to it. OnDraw picks the alignment and
 * drawing mode (text or rating stars) from the column index, the row index and the column's data
 * type. It then draws a border when the grid's Line flag is set. The header cell overrides only
 * the text and colour, and maps out-of-range column indices to a row-number label.
 */
using System;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Entity.Interface;
using BRITEZA.RENRILIN.Controls;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using BRITEZA.RENRILIN.AddIn;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// Page number and total page count for a pagination event.
    /// </summary>
    public class PagiNationEventArgs : EventArgs
    {
        private int pageIndex;
        /// <summary>
        /// Both values are stored exactly as given, with no range checks, and cannot be changed
        /// after construction.
        /// </summary>
        public PagiNationEventArgs(int pageIndex, int pageTotal)
        {
            this.pageIndex = pageIndex;
            this.pageTotal = pageTotal;
        }

        public int PageIndex
        {
            get { return pageIndex; }
        }

        private int pageTotal;
        public int PageTotal
        {
            get { return pageTotal; }
        }
    }

    /// <summary>
    /// Base grid cell. Grid must be set before Style, Color or drawing are used.
    /// </summary>
    public abstract class JDataGridCellBase : BoundsDiagram
    {
        #region Member Fields

        JDataGrid grid = null;

        int irow;

        int icol;

        #endregion

        #region Properties

        /// <summary>
        /// OnDraw draws whatever this returns, so a cell that does not override it draws an empty
        /// string.
        /// </summary>
        public virtual string Value
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// OnDraw uses this as the text brush colour. Subclasses can override it to colour cells
        /// differently from the grid default.
        /// </summary>
        protected virtual Color Color
        {
            get
            {
                return Style.TagColor;
            }
        }

        public JDataGrid Grid
        {
            get
            {
                return grid;
            }
            set
            {
                grid = value;
            }
        }

        public Style Style
        {
            get
            {
                return grid.Style;
            }
        }

        public int RowIndex
        {
            get { return irow; }
            set { irow = value; }
        }

        /// <summary>
        /// A value of -1 marks the row-number column, and OnDraw tests for it before it indexes
        /// grid.Columns.
        /// </summary>
        public int ColumnIndex
        {
            get { return icol; }
            set { icol = value; }
        }
        #endregion

        #region 将字符串转化为更长的数字表示
        /// <summary>
        /// Values below 10000, or strings that do not parse, are returned unchanged. Larger values
        /// are scaled to one decimal with a unit suffix and a trailing space. For example, "123456"
        /// becomes 12.3456 and is shown as "12.3万 ". Exactly 100000000 is not greater than the
        /// limit, so it becomes "10000.0万 ".
        /// </summary>
        private string FormatNumberString(string num)
        {
            double numDouble = 0;
            try
            {
                numDouble = Convert.ToDouble(num);
                if (numDouble < 10000)
                    return num;
            }
            catch
            {
                return num;
            }
            if (numDouble > 100000000)
                return String.Format("{0:F1}亿 ", numDouble / 100000000);
            else
                return String.Format("{0:F1}万 ", numDouble / 10000);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Text is drawn starting one quarter of the cell height below the top edge, and nothing
        /// clips it to the cell bounds.
        /// </summary>
        protected override void OnDraw(Graphics g)
        {
            using (SolidBrush brush = new SolidBrush(Color))
            {

                using (StringFormat format = new StringFormat())
                {
                    // && binds tighter than ||. The row-number column (-1) and String columns are
                    // left-aligned from the left edge. All other cells are right-aligned to the
                    // right edge.
                    if (ColumnIndex == -1 || grid.Columns.Count > 0 && ColumnIndex != -1 && grid.Columns[ColumnIndex].DataType == JDataGridColumnDataType.String)
                    {
                        format.Alignment = StringAlignment.Near;

                        // In the rating column, row 0 holding the label is drawn as text. Other
                        // rows are drawn as stars in the lower three quarters of the cell.
                        if (RowIndex >= 0 && ColumnIndex != -1 && grid.Columns[ColumnIndex].Name=="评级")
                        {
                            // Row 0 is treated as the label only when its text contains the column
                            // name. Otherwise row 0 is drawn as stars like the other rows.
                            if (RowIndex == 0 && this.Value.Contains("评级"))
                            {
                                g.DrawString(Value, Style.DefaultFont, brush, this.Bounds.Left, this.Bounds.Y + this.Bounds.Height / 4, format);
                            }
                            else
                            {
                                // With a cell at Y=100 and height 20, the stars fill Y 105 to 120,
                                // below the same quarter-height offset that is used for text.
                                this.Style.DrawStar(Value, grid.Ico, grid.Icoa, new RectangleF(this.Bounds.X, this.Bounds.Y + (this.Bounds.Height / 4), this.Bounds.Width, (this.Bounds.Height * 3 / 4)), g);
                            }
                        }
                        else
                        {
                            g.DrawString(Value, Style.DefaultFont, brush, this.Bounds.Left, this.Bounds.Y + this.Bounds.Height / 4, format);
                        }
                    }
                    else
                    {
                        format.Alignment = StringAlignment.Far;
                        // With Far alignment, the x coordinate is the point where the text ends,
                        // so the text is anchored to the cell's right edge.
                        g.DrawString(Value, Style.DefaultFont, brush, this.Bounds.Right, this.Bounds.Y + this.Bounds.Height / 4, format);
                    }
                }

            }

            // Cell borders are drawn after the text, in ForeColor.
            if (grid.Line)
            {
                // The rectangle is drawn from Bounds with its full width and height, so
                // neighbouring cells share border pixels.
                using (Pen p = new Pen(Style.ForeColor))
                {
                    g.DrawRectangle(p, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Header cell. An index outside the column list is the row-number column.
    /// </summary>
    public class JDataGridHeaderCell : JDataGridCellBase
    {
        #region Methods
        public override string Value
        {
            get
            {
                // Any index outside 0 to Count-1, not only -1, gets the row-number label.
                if (ColumnIndex >= 0 && ColumnIndex < this.Grid.Columns.Count)
                {
                    return this.Grid.Columns[ColumnIndex].Label;
                }
                else
                {
                    // Fallback label for the row-number column, index -1.
                    return "序号";
                }
            }
        }

        protected override Color Color
        {
            get
            {
                // The same range test as Value is used, so the row-number column and any
                // out-of-range index share TagColor.
                if (ColumnIndex >= 0 && ColumnIndex < this.Grid.Columns.Count)
                {
                    // Frozen columns use TagColor and the others TitleColor.
                    if (this.Grid.Columns[ColumnIndex].Frozen)
                    {
                        return Style.TagColor;
                    }
                    else
                    {
                        return Style.TitleColor;
                    }
                }
                else
                {
                    return Style.TagColor;
                }
            }
        }
        #endregion
    }
}
