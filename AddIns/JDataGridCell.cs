/*
 * Supplies a grid cell's display text and color from the owning JDataGrid's row data and the
 * column at ColumnIndex. An out-of-range ColumnIndex yields a null column, which marks the
 * row-number column: its text is the running row number and its color is the tag color. Otherwise
 * the text is formatted by the column's data type and the color is chosen by its ColorType, where
 * Dynamic compares the value against zero or against another column in the same row.
 */
using System;
using System.Drawing;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 数据单元格: 文字取自表格当前页的行, 颜色按列的 ColorType 定.
    /// </summary>
    public class JDataGridCell : JDataGridCellBase
    {
        private JDataGridColumn Column
        {
            get { return ColumnIndex >= 0 && ColumnIndex < Grid.Columns.Count ? Grid.Columns[ColumnIndex] : null; }
        }

        private object RawValue
        {
            // Valid only with a non-null Column; every caller below checks Column first.
            get { return Grid.GetValue(Column.Name, RowIndex); }
        }

        public override string Value
        {
            get
            {
                JDataGridColumn column = Column;
                // 序号列显示行号, 从 1 起连续翻页
                if (null == column)
                {
                    // Example: FirstRowIndex 20 and RowIndex 0 show 21, so numbering continues
                    // across pages.
                    return (Grid.FirstRowIndex + RowIndex + 1).ToString();
                }
                object v = RawValue;
                if (null == v || DBNull.Value == v)
                {
                    return string.Empty;
                }
                switch (column.DataType)
                {
                    case JDataGridColumnDataType.Decimal:
                        // CellDecimal sets the number of digits: with 2, a value of 3.456 shows as
                        // 3.46.
                        return Convert.ToDecimal(v).ToString("F" + Grid.CellDecimal);
                    case JDataGridColumnDataType.Int:
                        return Convert.ToInt64(v).ToString();
                    default:
                        return v.ToString();
                }
            }
        }

        protected override Color Color
        {
            get
            {
                JDataGridColumn column = Column;
                if (null == column)
                {
                    return Style.TagColor;
                }
                switch (column.ColorType)
                {
                    case JDataGridColumnTextColorType.Up:
                        return Style.UpColor;
                    case JDataGridColumnTextColorType.Down:
                        return Style.DownColor;
                    case JDataGridColumnTextColorType.Other:
                        return Style.OtherColor;
                    case JDataGridColumnTextColorType.Dynamic:
                        return DynamicColor(column);
                    case JDataGridColumnTextColorType.Normal:
                        // 已在自选股中的证券(FLAG 为 1)用标记色
                        return "1" == Convert.ToString(Grid.GetValue("FLAG", RowIndex)) ? Style.FlagColor : Style.TagColor;
                    default:
                        return Style.TagColor;
                }
            }
        }

        /// <summary>
        /// 有 ToCompareColumn 时与同行该列比较, 否则按自身正负: 大为涨色, 小为跌色, 相等为平色.
        /// </summary>
        private Color DynamicColor(JDataGridColumn column)
        {
            object v = RawValue;
            if (null == v || DBNull.Value == v || column.DataType == JDataGridColumnDataType.String)
            {
                return Style.TagColor;
            }
            // Example with ToCompareColumn 昨收: 10.5 against 10.2 gives the up color. Without a
            // compare column, -0.3 against 0 gives the down color.
            decimal d = Convert.ToDecimal(v);
            decimal baseValue = 0m;
            if (!string.IsNullOrEmpty(column.ToCompareColumn))
            {
                object b = Grid.GetValue(column.ToCompareColumn, RowIndex);
                // An empty compare value, or an own value of exactly zero, shows the equal color
                // without comparing.
                if (null == b || DBNull.Value == b || d == 0m)
                {
                    return Style.EqualColor;
                }
                baseValue = Convert.ToDecimal(b);
            }
            return d > baseValue ? Style.UpColor : (d < baseValue ? Style.DownColor : Style.EqualColor);
        }
    }
}
