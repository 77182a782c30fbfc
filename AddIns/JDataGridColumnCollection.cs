/*
 * Holds a grid's columns in display order and looks them up by field name or by a point inside a
 * column's Bounds. It also hides a leading run of non-frozen columns to scroll sideways and moves
 * columns to new positions. Frozen columns are never hidden or moved by these methods.
 */
using System;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 表格列集合
    /// </summary>
    public class JDataGridColumnCollection : JCollection<JDataGrid, JDataGridColumn>
    {
        public JDataGridColumnCollection(JDataGrid contain)
            : base(contain)
        {
        }

        /// <summary>
        /// 按字段名称取列
        /// </summary>
        public JDataGridColumn this[string name]
        {
            get
            {
                // The first column with that name is returned, or null when there is none.
                foreach (JDataGridColumn jc in this)
                {
                    if (jc.Name == name)
                    {
                        return jc;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 按坐标取列
        /// </summary>
        public JDataGridColumn this[int x, int y]
        {
            get
            {
                // Columns are tested in list order, and the first one whose Bounds contain the
                // point wins; null means the point is outside every column.
                foreach (JDataGridColumn jc in this)
                {
                    if (jc.Bounds.Contains(x, y))
                    {
                        return jc;
                    }
                }
                return null;
            }
        }

        public bool Contains(string colname)
        {
            foreach (JDataGridColumn jc in this)
            {
                if (jc.Name == colname)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 隐藏前n个非冻结列
        /// </summary>
        public bool HiddenColumns(int n)
        {
            // The request is skipped when the number of hidden columns already equals n, even if a
            // different set of columns is hidden.
            if (GetHiddenColumnsCount() != n)
            {
                int count = 0;
                foreach (JDataGridColumn jc in this)
                {
                    if (!jc.Frozen)
                    {
                        // For example, with n = 2 and five non-frozen columns, the first two are
                        // hidden and the other three are shown; frozen columns keep their state.
                        jc.Visible = count >= n;
                        count++;
                    }
                }
                return true;
            }
            return false;
        }

        public int GetHiddenColumnsCount()
        {
            int count = 0;
            foreach (JDataGridColumn jc in this)
            {
                if (!jc.Frozen && !jc.Visible)
                {
                    count++;
                }
            }
            return count;
        }

        public int GetDynamicColumnsCount()
        {
            int count = 0;
            foreach (JDataGridColumn jc in this)
            {
                if (!jc.Frozen)
                {
                    count++;
                }
            }
            return count;
        }

        public bool MoveColumns(int iFrom, int iTo)
        {
            if (iFrom >= 0 && iFrom < Count && iTo >= 0 && iTo < Count)
            {
                if (iFrom != iTo && !this[iFrom].Frozen && !this[iTo].Frozen)
                {
                    JDataGridColumn column = this[iFrom];
                    // Removing first shifts the later columns down, so Insert places the column at
                    // final position iTo. For example, moving 0 to 2 in [A, B, C, D] gives [B, C,
                    // A, D].
                    Remove(column);
                    Insert(iTo, column);
                    return true;
                }
            }
            return false;
        }
    }
}
