/*
 * Declares the quote-table columns for stock rows in two groups: a market group (Order 3 to 31)
 * and a finance group (Order 32 to 47), with no gaps. As with the index row, each JTableColumn
 * attribute tells JDataGridCell how to format and color the value stored under its key. Each
 * property reads that key through the base indexer with a Convert call and writes it back
 * unchanged. Seven price columns take their color from a comparison with 昨收, most other market
 * figures are colored by sign or with a fixed color, and every finance column uses the fixed other
 * color.
 */
using System;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 股票行: 键即 CalculateColumnsValue 写入表格的列名, 涨跌幅 为默认排序列(降序).
    /// </summary>
    [JTable(Price.Stock)]
    public class JStockRow : JGenericRow
    {
        //市场
        [JTableColumn("评级", "评级", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 3, ColumnWidth = 90)]
        public string Star { get { return (string)this["评级"]; } set { this["评级"] = value; } }

        /// <summary>
        /// The label ends in ￬, the arrow JdgReport looks for to find the sorted column after a
        /// header click. As a Dynamic column without a compare column, 2.35 shows in the up color
        /// and -1.2 in the down color.
        /// </summary>
        [JTableColumn("涨跌幅", "涨幅%￬", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 4, ColumnWidth = 100)]
        public float UpRange { get { return Convert.ToSingle(this["涨跌幅"]); } set { this["涨跌幅"] = value; } }

        /// <summary>
        /// Compared with 昨收: 10.20 against 10.00 is up-colored and 9.80 is down-colored. A 最新 of 0
        /// shows the equal color rather than down, because the cell skips the comparison for a zero
        /// own value. No ColumnWidth is given here, unlike the index row.
        /// </summary>
        [JTableColumn("最新", "现价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 5, ToCompareColumn = "昨收")]
        public float NowPrice { get { return Convert.ToSingle(this["最新"]); } set { this["最新"] = value; } }

        /// <summary>
        /// Colored by its sign alone, so -0.15 is down-colored and 0 is equal-colored.
        /// </summary>
        [JTableColumn("涨跌", "涨跌", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 6)]
        public float DownRange { get { return Convert.ToSingle(this["涨跌"]); } set { this["涨跌"] = value; } }

        /// <summary>
        /// A fixed other color is used whatever the value. The 万 in the label is not applied by the
        /// cell, which prints the stored number with CellDecimal digits.
        /// </summary>
        [JTableColumn("总手", "总手(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 7, ColumnWidth = 100)]
        public float TotalHandNum { get { return Convert.ToSingle(this["总手"]); } set { this["总手"] = value; } }

        /// <summary>
        /// DataType Int makes the cell print Convert.ToInt64 of the value, so a stored 12.6 shows
        /// as 13 even though the property is float.
        /// </summary>
        [JTableColumn("现手", "现手", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 8)]
        public float NowHandNum { get { return Convert.ToSingle(this["现手"]); } set { this["现手"] = value; } }

        /// <summary>
        /// ColorType Default falls through to the tag color in the cell's switch. This column is
        /// the reference for seven others: 最新, 今开, 最高, 最低, 委买价, 委卖价 and 均价. If it is empty in a row
        /// while they hold values, those cells all show the equal color.
        /// </summary>
        [JTableColumn("昨收", "昨收", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 9)]
        public float LastPrice { get { return Convert.ToSingle(this["昨收"]); } set { this["昨收"] = value; } }

        /// <summary>
        /// An open of 10.05 against a 昨收 of 10.00 is up-colored.
        /// </summary>
        [JTableColumn("今开", "今开", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 10, ToCompareColumn = "昨收")]
        public float OPrice { get { return Convert.ToSingle(this["今开"]); } set { this["今开"] = value; } }

        /// <summary>
        /// 最高 and the following 最低 use the same 昨收 comparison, so a low above the previous close is
        /// still up-colored.
        /// </summary>
        [JTableColumn("最高", "最高", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 11, ToCompareColumn = "昨收")]
        public float HPrice { get { return Convert.ToSingle(this["最高"]); } set { this["最高"] = value; } }

        [JTableColumn("最低", "最低", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 12, ToCompareColumn = "昨收")]
        public float LPrice { get { return Convert.ToSingle(this["最低"]); } set { this["最低"] = value; } }

        /// <summary>
        /// A bid stored as 0 shows the equal color, not down, because the cell skips the comparison
        /// for a zero own value.
        /// </summary>
        [JTableColumn("委买价", "委买价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 13, ToCompareColumn = "昨收")]
        public float DBuyPrice { get { return Convert.ToSingle(this["委买价"]); } set { this["委买价"] = value; } }

        /// <summary>
        /// Same 昨收 rule as 委买价, including the equal color for a stored 0.
        /// </summary>
        [JTableColumn("委卖价", "委卖价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 14, ToCompareColumn = "昨收")]
        public float DSellPrice { get { return Convert.ToSingle(this["委卖价"]); } set { this["委卖价"] = value; } }

        /// <summary>
        /// Dynamic with no compare column: a speed of 0.5 is up-colored and -0.5 down-colored. The
        /// 3 and 5 minute columns below behave the same way.
        /// </summary>
        [JTableColumn("一分钟涨速", "1分钟涨速", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 15, ColumnWidth = 100)]
        public float OneMinuteUpRadio { get { return Convert.ToSingle(this["一分钟涨速"]); } set { this["一分钟涨速"] = value; } }

        [JTableColumn("三分钟涨速", "3分钟涨速", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 16, ColumnWidth = 100)]
        public float ThreeMinuteUpRadio { get { return Convert.ToSingle(this["三分钟涨速"]); } set { this["三分钟涨速"] = value; } }

        [JTableColumn("五分钟涨速", "5分钟涨速", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 17, ColumnWidth = 100)]
        public float FiveMinuteUpRadio { get { return Convert.ToSingle(this["五分钟涨速"]); } set { this["五分钟涨速"] = value; } }

        /// <summary>
        /// Here the label unit is 万, while the index row labels 总额 in 亿. The cell applies neither
        /// unit and prints the stored number.
        /// </summary>
        [JTableColumn("总额", "总额(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 18, ColumnWidth = 110)]
        public float TotalValueTraded { get { return Convert.ToSingle(this["总额"]); } set { this["总额"] = value; } }

        /// <summary>
        /// Percent columns such as this one are plain Decimal values printed with CellDecimal
        /// digits; the % appears only in the label.
        /// </summary>
        [JTableColumn("振幅", "振幅%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 19)]
        public float AM { get { return Convert.ToSingle(this["振幅"]); } set { this["振幅"] = value; } }

        /// <summary>
        /// Fixed other color, so a ratio above or below 1 is not highlighted.
        /// </summary>
        [JTableColumn("量比", "量比", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 20)]
        public float QRatio { get { return Convert.ToSingle(this["量比"]); } set { this["量比"] = value; } }

        /// <summary>
        /// The average price is compared with 昨收 like 最新; for example, 10.12 against 10.00 is
        /// up-colored.
        /// </summary>
        [JTableColumn("均价", "均价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 21, ToCompareColumn = "昨收")]
        public float APrice { get { return Convert.ToSingle(this["均价"]); } set { this["均价"] = value; } }

        /// <summary>
        /// Colored by sign against zero: +35.2 is up-colored and -12 is down-colored.
        /// </summary>
        [JTableColumn("委比", "委比%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 22)]
        public float DRatio { get { return Convert.ToSingle(this["委比"]); } set { this["委比"] = value; } }

        /// <summary>
        /// Same sign rule as 委比: a negative difference is down-colored.
        /// </summary>
        [JTableColumn("委差", "委差", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 23)]
        public float DMinus { get { return Convert.ToSingle(this["委差"]); } set { this["委差"] = value; } }

        [JTableColumn("市盈率", "市盈率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 24)]
        public float PE { get { return Convert.ToSingle(this["市盈率"]); } set { this["市盈率"] = value; } }

        [JTableColumn("换手率", "换手%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 25)]
        public float TurnOverRate { get { return Convert.ToSingle(this["换手率"]); } set { this["换手率"] = value; } }

        /// <summary>
        /// With CellDecimal 2, a stored 123.456 prints as 123.46, and the 亿 is not applied by the
        /// cell.
        /// </summary>
        [JTableColumn("总市值", "总市值(亿)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 26, ColumnWidth = 100)]
        public float TotalPrice { get { return Convert.ToSingle(this["总市值"]); } set { this["总市值"] = value; } }

        [JTableColumn("流通市值", "流通市值(亿)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 27, ColumnWidth = 110)]
        public float CirculateTotalPrice { get { return Convert.ToSingle(this["流通市值"]); } set { this["流通市值"] = value; } }

        /// <summary>
        /// Dynamic with no compare column, so a positive energy is up-colored and a negative one
        /// down-colored.
        /// </summary>
        [JTableColumn("多空能量", "多空能量", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 28, ColumnWidth = 90)]
        public float Energy { get { return Convert.ToSingle(this["多空能量"]); } set { this["多空能量"] = value; } }

        [JTableColumn("手笔", "手笔", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 29)]
        public float Hand { get { return Convert.ToSingle(this["手笔"]); } set { this["手笔"] = value; } }

        /// <summary>
        /// ColorType Down fixes the down color for every value, regardless of sign.
        /// </summary>
        [JTableColumn("内盘", "内盘", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Down, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 30, ColumnWidth = 90)]
        public float TotalSell { get { return Convert.ToSingle(this["内盘"]); } set { this["内盘"] = value; } }

        /// <summary>
        /// ColorType Up fixes the up color for every value, regardless of sign.
        /// </summary>
        [JTableColumn("外盘", "外盘", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Up, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 31, ColumnWidth = 90)]
        public float TotalBuy { get { return Convert.ToSingle(this["外盘"]); } set { this["外盘"] = value; } }

        //财务
        [JTableColumn("报表日期", "报表日期", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 32, ColumnWidth = 90)]
        public int ReportDate { get { return Convert.ToInt32(this["报表日期"]); } set { this["报表日期"] = value; } }

        /// <summary>
        /// Int column: the getter uses Convert.ToInt32, and the cell prints the whole number
        /// through Convert.ToInt64 with no date formatting.
        /// </summary>
        [JTableColumn("上市日期", "上市日期", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 33, ColumnWidth = 90)]
        public int ListDate { get { return Convert.ToInt32(this["上市日期"]); } set { this["上市日期"] = value; } }

        /// <summary>
        /// Finance values are Decimal with the fixed other color. With CellDecimal 2, 0.4567 prints
        /// as 0.46, and a negative value keeps its minus sign but is not down-colored.
        /// </summary>
        [JTableColumn("每股收益", "每股收益", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 34, ColumnWidth = 90)]
        public float EarningPerShare { get { return Convert.ToSingle(this["每股收益"]); } set { this["每股收益"] = value; } }

        [JTableColumn("每股净值", "每股净值", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 35, ColumnWidth = 90)]
        public float AvgValuePerShare { get { return Convert.ToSingle(this["每股净值"]); } set { this["每股净值"] = value; } }

        /// <summary>
        /// The % appears only in the label; with CellDecimal 2, 12.3 prints as 12.30.
        /// </summary>
        [JTableColumn("净资产收益率", "净资产收益率%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 36, ColumnWidth = 120)]
        public float NetProfitEarningRate { get { return Convert.ToSingle(this["净资产收益率"]); } set { this["净资产收益率"] = value; } }

        [JTableColumn("每股经营现金", "每股经营现金", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 37, ColumnWidth = 110)]
        public float MoneyPerShare { get { return Convert.ToSingle(this["每股经营现金"]); } set { this["每股经营现金"] = value; } }

        [JTableColumn("每股公积金", "每股公积金", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 38, ColumnWidth = 100)]
        public float AccuFundPerShare { get { return Convert.ToSingle(this["每股公积金"]); } set { this["每股公积金"] = value; } }

        /// <summary>
        /// Amounts in this group show their unit (万) in the label only, and the cell does no
        /// scaling.
        /// </summary>
        [JTableColumn("总资产", "总资产(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 39, ColumnWidth = 110)]
        public float TotalProperty { get { return Convert.ToSingle(this["总资产"]); } set { this["总资产"] = value; } }

        [JTableColumn("流动资产", "流动资产(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 40, ColumnWidth = 110)]
        public float FlowProperty { get { return Convert.ToSingle(this["流动资产"]); } set { this["流动资产"] = value; } }

        [JTableColumn("主营收入", "主营收入(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 41, ColumnWidth = 110)]
        public float MainIncoming { get { return Convert.ToSingle(this["主营收入"]); } set { this["主营收入"] = value; } }

        /// <summary>
        /// A loss stored as a negative number still uses the other color, since the column is not
        /// Dynamic.
        /// </summary>
        [JTableColumn("利润总额", "利润总额(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 42, ColumnWidth = 110)]
        public float TotalProfit { get { return Convert.ToSingle(this["利润总额"]); } set { this["利润总额"] = value; } }

        [JTableColumn("净利润", "净利润(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 43, ColumnWidth = 100)]
        public float NetProfit { get { return Convert.ToSingle(this["净利润"]); } set { this["净利润"] = value; } }

        /// <summary>
        /// Share counts, here and in 流通股本, are Decimal, so they also print with CellDecimal digits.
        /// </summary>
        [JTableColumn("总股本", "总股本(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 44, ColumnWidth = 100)]
        public float OutStandingShares { get { return Convert.ToSingle(this["总股本"]); } set { this["总股本"] = value; } }

        [JTableColumn("流通股本", "流通股本(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 45, ColumnWidth = 110)]
        public float PublicFloatShareQty { get { return Convert.ToSingle(this["流通股本"]); } set { this["流通股本"] = value; } }

        /// <summary>
        /// This is a count, but it is typed Decimal, so 12345 prints as 12345.00 with CellDecimal
        /// 2.
        /// </summary>
        [JTableColumn("股东总数", "股东总数", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 46, ColumnWidth = 90)]
        public float TotalHolders { get { return Convert.ToSingle(this["股东总数"]); } set { this["股东总数"] = value; } }

        /// <summary>
        /// Closes the finance group at Order 47.
        /// </summary>
        [JTableColumn("流动比率", "流动比率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 47, ColumnWidth = 90)]
        public float CurrentRatio { get { return Convert.ToSingle(this["流动比率"]); } set { this["流动比率"] = value; } }
    }
}
