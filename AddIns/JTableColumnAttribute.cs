/*
 * Defines the metadata attached to a row property to describe its grid column. The constructor
 * fixes the column name, label, data type, text color type and price group, which can then only be
 * read. Sorting, visibility, freezing, nullability, order, width and two compare-column names are
 * optional named settings with defaults.
 */
using System;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// Only one of these attributes may sit on a property, and it is inherited by overriding
    /// properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class JTableColumnAttribute : Attribute
    {
        /// <summary>
        /// Unless set, a column is not frozen, can be sorted, is visible and is nullable.
        /// </summary>
        private bool frozen = false;
        public bool Frozen
        {
            get { return frozen; }
            set { frozen = value; }
        }

        private bool allowSort = true;
        public bool AllowSort
        {
            get { return allowSort; }
            set { allowSort = value; }
        }

        private bool visible = true;
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        private bool nullable = true;
        public bool Nullable
        {
            get { return nullable; }
            set { nullable = value; }
        }

        private JDataGridColumnDataType dataType;
        private JDataGridColumnTextColorType colorType;
        private string labelName = string.Empty;
        private string columnName = string.Empty;
        /// <summary>
        /// Both compare-column names are empty strings unless set.
        /// </summary>
        private string beCompareColumn = string.Empty;
        private string toCompareColumn = string.Empty;
        /// <summary>
        /// Unless set, the order is 1 and the width is 75.
        /// </summary>
        private int order = 1;
        private int columnWidth = 75;
        private PriceGroup priceGroup;


        public JTableColumnAttribute(string columnName, string labelName, JDataGridColumnDataType dataType, JDataGridColumnTextColorType colorType, PriceGroup priceGroup)
        {
            this.columnName = columnName;
            this.labelName = labelName;
            this.dataType = dataType;
            this.colorType = colorType;
            this.priceGroup = priceGroup;
            this.priceGroup = priceGroup;
            
        }

        public int Order
        {
            get { return order; }
            set { order = value; }
        }


        public int ColumnWidth
        {
            get { return columnWidth; }
            set { columnWidth = value; }
        }

        public JDataGridColumnDataType DataType
        {
            get { return dataType; }
        }

        public JDataGridColumnTextColorType ColorType
        {
            get { return colorType; }
        }

        public string LableName
        {
            get { return labelName; }
        }

        public string ColumnName
        {
            get { return columnName; }
        }

        public PriceGroup PriceGroupCategory
        {
            get { return priceGroup; }
        }

        public string BeCompareColumn
        {
            get { return beCompareColumn; }
            set { beCompareColumn = value; }
        }

        public string ToCompareColumn
        {
            get { return toCompareColumn; }
            set { toCompareColumn = value; }
        }
    }
}
