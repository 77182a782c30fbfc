/*
 * Gives column-based access to grid cells without one object per cell. The indexer reuses a single
 * cell instance, moving it to the requested row on each read. A returned cell is therefore only
 * valid until the next index access.
 */
using System;
using System.ComponentModel;
using Office2007Renderer;

namespace BRITEZA.RENRILIN.AddIns
{
    public class JDataGridCellCollection<T> : JElement<JDataGrid> where T : JDataGridCellBase, new()
    {
        private T cell = new T();
        private JDataGridColumnBase<T> column = null;

        public JDataGridCellCollection(JDataGridColumnBase<T> contain)
            :base(contain.Container)
        {
            this.column = contain;
            cell.Grid = contain.Container;
        }
        public T this[int irow]
        {
            get
            {
                cell.RowIndex = irow;
                cell.ColumnIndex = column.Index;
                // Row 0 sits one row height below the column's top. With RowHeight 20, a column Y
                // of 0 and irow 2, the cell's Y is 60.
                this.cell.SetBounds(column.Bounds.X, column.Bounds.Y + cell.Style.RowHeight * (irow + 1), column.Bounds.Width, cell.Style.RowHeight);

                return cell;
                
            }
        }
    }
}
