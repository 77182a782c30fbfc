/*
 * Declares the quote-table columns for index rows. Each property is a typed view over the base
 * row's string-keyed indexer, and its JTableColumn attribute gives the key, the header label, the
 * data type, the text color rule, the group, the display order and an optional width.
 * JDataGridCell formats cell text by DataType and picks colors by ColorType; Dynamic columns are
 * compared against ToCompareColumn in the same row, or against zero when there is none. Getters
 * convert the stored object with Convert, so a null entry reads as 0, and setters store the value
 * unchanged.
 */
using System;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 指数行: 键即 CalculateColumnsValue 写入表格的列名.
    /// </summary>
    [JTable(Price.Index)]
    public class JIndexRow : JGenericRow
    {
        //市场
        [JTableColumn("涨跌幅", "涨幅%￬", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 3, ColumnWidth = 100)]
        public float UpRange { get { return Convert.ToSingle(this["涨跌幅"]); } set { this["涨跌幅"] = value; } }

        /// <summary>
        /// Compared with 昨收 in the same row: 3050 against 3000 gives the up color. A 最新 of 0 or an
        /// empty 昨收 gives the equal color instead of down.
        /// </summary>
        [JTableColumn("最新", "现价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 4, ColumnWidth = 90, ToCompareColumn = "昨收")]
        public float NowPrice { get { return Convert.ToSingle(this["最新"]); } set { this["最新"] = value; } }

        /// <summary>
        /// No compare column, so the sign alone sets the color: +12.5 up, -3 down, 0 equal.
        /// </summary>
        [JTableColumn("涨跌", "涨跌", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 5)]
        public float DownRange { get { return Convert.ToSingle(this["涨跌"]); } set { this["涨跌"] = value; } }

        /// <summary>
        /// Other always uses the fixed other color, whatever the value. The unit in the label is
        /// not applied by the cell, which formats the stored number as it is.
        /// </summary>
        [JTableColumn("总手", "总手(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 6, ColumnWidth = 100)]
        public float TotalHandNum { get { return Convert.ToSingle(this["总手"]); } set { this["总手"] = value; } }

        /// <summary>
        /// Int columns are shown through Convert.ToInt64, which rounds a stored 12.6 to 13, while
        /// the property itself stays float.
        /// </summary>
        [JTableColumn("现手", "现手", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 7, ColumnWidth = 90)]
        public float NowHandNum { get { return Convert.ToSingle(this["现手"]); } set { this["现手"] = value; } }

        /// <summary>
        /// ColorType Default has no case in the cell's color switch, so this column uses the tag
        /// color. It is also the reference value for 最新, 今开, 最高 and 最低.
        /// </summary>
        [JTableColumn("昨收", "昨收", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 8, ColumnWidth = 90)]
        public float LastPrice { get { return Convert.ToSingle(this["昨收"]); } set { this["昨收"] = value; } }

        /// <summary>
        /// Same comparison as 最新: an open above the previous close is drawn in the up color.
        /// </summary>
        [JTableColumn("今开", "今开", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 9, ColumnWidth = 90, ToCompareColumn = "昨收")]
        public float OPrice { get { return Convert.ToSingle(this["今开"]); } set { this["今开"] = value; } }

        [JTableColumn("最高", "最高", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 10, ColumnWidth = 90, ToCompareColumn = "昨收")]
        public float HPrice { get { return Convert.ToSingle(this["最高"]); } set { this["最高"] = value; } }

        [JTableColumn("最低", "最低", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 11, ColumnWidth = 90, ToCompareColumn = "昨收")]
        public float LPrice { get { return Convert.ToSingle(this["最低"]); } set { this["最低"] = value; } }

        [JTableColumn("总额", "总额(亿)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 12, ColumnWidth = 100)]
        public float TotalValueTraded { get { return Convert.ToSingle(this["总额"]); } set { this["总额"] = value; } }

        /// <summary>
        /// Decimal columns print with the grid's CellDecimal digits; with 2, an amplitude of 1.456
        /// shows as 1.46.
        /// </summary>
        [JTableColumn("振幅", "振幅%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 13)]
        public float AM { get { return Convert.ToSingle(this["振幅"]); } set { this["振幅"] = value; } }

        [JTableColumn("量比", "量比", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 14)]
        public float QRatio { get { return Convert.ToSingle(this["量比"]); } set { this["量比"] = value; } }

        [JTableColumn("换手率", "换手%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 15)]
        public float TurnOverRate { get { return Convert.ToSingle(this["换手率"]); } set { this["换手率"] = value; } }

        [JTableColumn("市盈率", "市盈率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 16)]
        public float PE { get { return Convert.ToSingle(this["市盈率"]); } set { this["市盈率"] = value; } }

        [JTableColumn("市现率", "市现率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 17)]
        public float PC { get { return Convert.ToSingle(this["市现率"]); } set { this["市现率"] = value; } }

        [JTableColumn("市净率", "市净率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 18)]
        public float PB { get { return Convert.ToSingle(this["市净率"]); } set { this["市净率"] = value; } }

        [JTableColumn("总市值", "总市值(亿)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 19, ColumnWidth = 100)]
        public float TotalPrice { get { return Convert.ToSingle(this["总市值"]); } set { this["总市值"] = value; } }

        [JTableColumn("流通市值", "流通市值(亿)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 20, ColumnWidth = 110)]
        public float CirculateTotalPrice { get { return Convert.ToSingle(this["流通市值"]); } set { this["流通市值"] = value; } }

        /// <summary>
        /// Speed columns are Dynamic without a compare column, so a positive speed is up-colored
        /// and a negative one down-colored. 三分钟 and 五分钟 follow the same rule.
        /// </summary>
        [JTableColumn("一分钟涨速", "1分钟涨速", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 21, ColumnWidth = 100)]
        public float OneMinuteUpRadio { get { return Convert.ToSingle(this["一分钟涨速"]); } set { this["一分钟涨速"] = value; } }

        [JTableColumn("三分钟涨速", "3分钟涨速", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 22, ColumnWidth = 100)]
        public float ThreeMinuteUpRadio { get { return Convert.ToSingle(this["三分钟涨速"]); } set { this["三分钟涨速"] = value; } }

        [JTableColumn("五分钟涨速", "5分钟涨速", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 23, ColumnWidth = 100)]
        public float FiveMinuteUpRadio { get { return Convert.ToSingle(this["五分钟涨速"]); } set { this["五分钟涨速"] = value; } }

        /// <summary>
        /// The getter uses Convert.ToInt32, and the cell prints the whole number with no separators
        /// or date formatting.
        /// </summary>
        [JTableColumn("发布日期", "发布日期", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 24, ColumnWidth = 90)]
        public int PublishDate { get { return Convert.ToInt32(this["发布日期"]); } set { this["发布日期"] = value; } }

        /// <summary>
        /// Order values in this class run from 3 to 26 with no gaps or repeats.
        /// </summary>
        [JTableColumn("成份证券数量", "成份证券数量", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 25, ColumnWidth = 110)]
        public int StockCount { get { return Convert.ToInt32(this["成份证券数量"]); } set { this["成份证券数量"] = value; } }

        /// <summary>
        /// String columns skip Dynamic coloring and are printed with ToString. The getter casts, so
        /// a stored non-string value would throw InvalidCastException, while null passes through.
        /// </summary>
        [JTableColumn("加权方式", "加权方式", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 26, ColumnWidth = 90)]
        public string WeightMode { get { return (string)this["加权方式"]; } set { this["加权方式"] = value; } }
    }
}
