/*
 * Defines one row type for the plate price table. Each property maps a named cell of the
 * JGenericRow indexer to a typed value, and its JTableColumn attribute gives that column's header,
 * data type, color rule, price group, sort flag, order and width. For every property, the
 * attribute's first string is the same key the property reads and writes, so renaming one requires
 * changing the other. Getters convert the stored object on every read, and setters box the value
 * into the cell.
 */
using System;
using BRITEZA.RENRILIN.AddIns;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// The table kind this row type is registered for.
    /// </summary>
    [JTableAttribute(Price.Plate)]
    public class JPlateRow : JGenericRow
    {
        /// <summary>
        /// Every column here belongs to PriceGroup.Market, is sortable and unfrozen, and takes an
        /// Order from 3 through 14 with no gaps. The second string is the header shown, which can
        /// differ from the cell key.
        /// </summary>
        [JTableColumn("涨幅", "均涨幅%￬", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 3, ColumnWidth = 95)]
        public float UpRang
        {
            set { this["涨幅"] = value; }
            // Convert.ToSingle accepts any boxed numeric value; for example, a stored double 1.5
            // reads back as 1.5f. A null cell reads as 0, and a string that does not parse throws
            // FormatException.
            get { return Convert.ToSingle(this["涨幅"]); }
        }
        [JTableColumn("三分钟涨速", "3分钟涨速", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 4, ColumnWidth = 120)]
        public float ThreeMinuteUpRang
        {
            set { this["三分钟涨速"] = value; }
            get { return Convert.ToSingle(this["三分钟涨速"]); }
        }
        [JTableColumn("均价", "均价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 5, ColumnWidth = 90)]
        public float AvgPrice
        {
            set { this["均价"] = value; }
            get { return Convert.ToSingle(this["均价"]); }
        }
        [JTableColumn("均复权涨幅", "权涨幅%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 6, ColumnWidth = 95)]
        public float AvgUpDownRatio
        {
            set { this["均复权涨幅"] = value; }
            get { return Convert.ToSingle(this["均复权涨幅"]); }
        }
        /// <summary>
        /// From this column on, the text color type is Other rather than Dynamic. Volume and value
        /// get the widest columns, at 130.
        /// </summary>
        [JTableColumn("成交量", "总量(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 7, ColumnWidth = 130)]
        public float TotalVolume
        {
            set { this["成交量"] = value; }
            get { return Convert.ToSingle(this["成交量"]); }
        }
        [JTableColumn("金额", "总额(亿)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 8, ColumnWidth = 130)]
        public float TotalValue
        {
            set { this["金额"] = value; }
            get { return Convert.ToSingle(this["金额"]); }
        }
        [JTableColumn("内外市场比", "市场比", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 9, ColumnWidth = 110)]
        public float DealRate
        {
            set { this["内外市场比"] = value; }
            get { return Convert.ToSingle(this["内外市场比"]); }
        }
        [JTableColumn("换手率", "均换手", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 10, ColumnWidth = 95)]
        public float TurnOverRate
        {
            set { this["换手率"] = value; }
            get { return Convert.ToSingle(this["换手率"]); }
        }
        [JTableColumn("市盈率", "均市盈率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 11, ColumnWidth = 100)]
        public float PE
        {
            set { this["市盈率"] = value; }
            get { return Convert.ToSingle(this["市盈率"]); }
        }
        [JTableColumn("领涨股票", "领涨股票", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 12, ColumnWidth = 100)]
        public string UpStock
        {
            set { this["领涨股票"] = value; }
            // The only string column. The cast returns null for a null cell and throws
            // InvalidCastException for any value that is not a string.
            get { return (string)(this["领涨股票"]); }
        }
        [JTableColumn("股票数", "股票数", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 13, ColumnWidth = 90)]
        public int StockNum
        {
            set { this["股票数"] = value; }
            // Unboxing needs exactly a boxed int. A stored long or float throws
            // InvalidCastException, and a null cell throws NullReferenceException, unlike the
            // Convert-based getters.
            get { return (int)(this["股票数"]); }
        }
        [JTableColumn("涨股比例", "上涨家数", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 14, ColumnWidth = 100)]
        public float UpsRatio
        {
            set { this["涨股比例"] = value; }
            // Reads through Convert.ToSingle, so a stored int matching the Int column type, such
            // as 12, comes back as 12f.
            get { return Convert.ToSingle(this["涨股比例"]); }
        }
    }
}
