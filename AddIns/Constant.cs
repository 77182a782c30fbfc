/*
 * Defines two grid row shapes, one for warrants and one for funds, plus a Category value that
 * picks a set of instruments and can be saved to and read back from text. Each row property reads
 * and writes one named cell through the indexer inherited from JGenericRow. Its JTableColumn
 * attribute gives the cell key, the header text, the data type, the colour rule, the group (Market
 * or Finance), the display order and optional width, sorting and a compare column. Category holds
 * one of four selector kinds and round-trips through a "type-value-exchange" string built by
 * ToString and split by Parse. CategoryEventArgs passes a Category to event handlers.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using BRITEZA.RENRILIN.Entity;
using BRITEZA.RENRILIN.Controls;
using BRITEZA.RENRILIN.AddIn;
using BRITEZA.RENRILIN.MVC;
using BRITEZA.RENRILIN.Client.Common;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// Row for the Price.Warrant table. Market columns use Order 3 to 22 and finance columns use
    /// Order 23 to 35, each value used once. Float properties read through Convert.ToSingle, which
    /// gives 0 for a null cell and converts any IConvertible value. The int and string properties
    /// use plain casts, so their cells must already hold a boxed int or a string.
    /// </summary>
    [JTable(Price.Warrant)]
    public class JWarrantRow : JGenericRow
    {
        //市场
        [JTableColumn("涨跌幅", "涨幅%￬", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 3, ColumnWidth = 105)]
        public float UpRange { get { return Convert.ToSingle(this["涨跌幅"]); } set { this["涨跌幅"] = value; } }

        /// <summary>
        /// The cell key is 今开 and the header is 开盘; the property reads whatever the grid stores
        /// under that key.
        /// </summary>
        [JTableColumn("今开", "开盘", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 4)]
        public float NowPrice { get { return Convert.ToSingle(this["今开"]); } set { this["今开"] = value; } }

        /// <summary>
        /// ToCompareColumn names 昨收, which is also a key in this row (LastPrice, Order 22), so both
        /// cells are read from the same row.
        /// </summary>
        [JTableColumn("现价", "现价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 5, ToCompareColumn = "昨收")]
        public float LatestPrice { get { return Convert.ToSingle(this["现价"]); } set { this["现价"] = value; } }

        /// <summary>
        /// Same key and header as the matching fund column, so code that reads 涨跌 by key works for
        /// both row types.
        /// </summary>
        [JTableColumn("涨跌", "涨跌", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 6)]
        public float DownRange { get { return Convert.ToSingle(this["涨跌"]); } set { this["涨跌"] = value; } }

        /// <summary>
        /// The column is declared Int but the property converts through Convert.ToSingle. Any
        /// numeric value stored in the cell reads back as a float.
        /// </summary>
        [JTableColumn("总量", "总手", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 7, ColumnWidth = 120)]
        public float TotalHandNum { get { return Convert.ToSingle(this["总量"]); } set { this["总量"] = value; } }

        /// <summary>
        /// Same pattern as 总量: an Int column read back as a float.
        /// </summary>
        [JTableColumn("现量", "现手", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 8)]
        public float NowHandNum { get { return Convert.ToSingle(this["现量"]); } set { this["现量"] = value; } }

        /// <summary>
        /// Uses the same compare column 昨收 as the current price and the low price.
        /// </summary>
        [JTableColumn("最高", "最高", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 9, ToCompareColumn = "昨收")]
        public float HPrice { get { return Convert.ToSingle(this["最高"]); } set { this["最高"] = value; } }

        /// <summary>
        /// Same setup as the high column, one Order later.
        /// </summary>
        [JTableColumn("最低", "最低", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 10, ToCompareColumn = "昨收")]
        public float LPrice { get { return Convert.ToSingle(this["最低"]); } set { this["最低"] = value; } }

        /// <summary>
        /// Declares no compare column, unlike the bid and ask columns of the fund row.
        /// </summary>
        [JTableColumn("买入价", "买入价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 11)]
        public float DBuyPrice { get { return Convert.ToSingle(this["买入价"]); } set { this["买入价"] = value; } }

        /// <summary>
        /// Declares no compare column, the same as the bid column above.
        /// </summary>
        [JTableColumn("卖出价", "卖出价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 12)]
        public float DSellPrice { get { return Convert.ToSingle(this["卖出价"]); } set { this["卖出价"] = value; } }

        /// <summary>
        /// The header adds a % sign. The stored cell value is shown as it is; this code does no
        /// scaling.
        /// </summary>
        [JTableColumn("溢价", "溢价%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 13)]
        public float PremiumPrice { get { return Convert.ToSingle(this["溢价"]); } set { this["溢价"] = value; } }

        /// <summary>
        /// Width 100 is set explicitly; columns with no ColumnWidth get whatever default the grid
        /// uses.
        /// </summary>
        [JTableColumn("杠杆比率", "杠杆比率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 14, ColumnWidth = 100)]
        public float LeverRadio { get { return Convert.ToSingle(this["杠杆比率"]); } set { this["杠杆比率"] = value; } }

        /// <summary>
        /// Same layout as the other ratio columns: Decimal, Dynamic colour, width 100.
        /// </summary>
        [JTableColumn("内在价值", "内在价值", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 15, ColumnWidth = 100)]
        public float InnerValue { get { return Convert.ToSingle(this["内在价值"]); } set { this["内在价值"] = value; } }

        /// <summary>
        /// Same layout as 杠杆比率 and 内在价值.
        /// </summary>
        [JTableColumn("等价比率", "等价比率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 16, ColumnWidth = 100)]
        public float SameRadio { get { return Convert.ToSingle(this["等价比率"]); } set { this["等价比率"] = value; } }

        /// <summary>
        /// Uses the Default colour rule, not Dynamic, like 昨收 at Order 22.
        /// </summary>
        [JTableColumn("换手率", "换手%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 17, ColumnWidth = 100)]
        public float TurnOverRate { get { return Convert.ToSingle(this["换手率"]); } set { this["换手率"] = value; } }

        /// <summary>
        /// Key 振幅 with header 振幅%. The fund row uses the same key and header.
        /// </summary>
        [JTableColumn("振幅", "振幅%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 18, ColumnWidth = 100)]
        public float AM { get { return Convert.ToSingle(this["振幅"]); } set { this["振幅"] = value; } }

        /// <summary>
        /// The header shows the unit (万). No scaling is done here, so the cell must already hold
        /// the value in that unit.
        /// </summary>
        [JTableColumn("成交金额", "成交金额(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 19, ColumnWidth = 125)]
        public float TotalValueTraded { get { return Convert.ToSingle(this["成交金额"]); } set { this["成交金额"] = value; } }
        
        /// <summary>
        /// The key 量比 is shared with the fund row.
        /// </summary>
        [JTableColumn("量比", "量比", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 20)]
        public float QRatio { get { return Convert.ToSingle(this["量比"]); } set { this["量比"] = value; } }

        /// <summary>
        /// The key 委比 and header 委比% match the fund row's DRatio column.
        /// </summary>
        [JTableColumn("委比", "委比%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 21, ColumnWidth = 100)]
        public float DRatio { get { return Convert.ToSingle(this["委比"]); } set { this["委比"] = value; } }

        /// <summary>
        /// This key is the target of the ToCompareColumn settings on 现价, 最高 and 最低.
        /// </summary>
        [JTableColumn("昨收", "昨收", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 22)]
        public float LastPrice { get { return Convert.ToSingle(this["昨收"]); } set { this["昨收"] = value; } }

        //财务
        [JTableColumn("行权价", "行权价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 23, ColumnWidth = 90)]
        public float Warrant_LAST_EXE_PRC { get { return Convert.ToSingle(this["行权价"]); } set { this["行权价"] = value; } }

        /// <summary>
        /// Starts the Finance group columns that use the Other colour rule. Each one carries an
        /// explicit width.
        /// </summary>
        [JTableColumn("行权比例", "行权比例", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 24, ColumnWidth = 110)]
        public float Warrant_EXE_PROP { get { return Convert.ToSingle(this["行权比例"]); } set { this["行权比例"] = value; } }

        /// <summary>
        /// Declared Decimal and read through Convert.ToSingle, so a null cell reads as 0.
        /// </summary>
        [JTableColumn("权证流通总量", "权证流通总量", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 25, ColumnWidth = 120)]
        public float Warrant_CIR_NO { get { return Convert.ToSingle(this["权证流通总量"]); } set { this["权证流通总量"] = value; } }

        /// <summary>
        /// Same pattern as the other finance float columns.
        /// </summary>
        [JTableColumn("隐含波动率", "隐含波动率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 26, ColumnWidth = 120)]
        public float Warrant_HID_VOLAT { get { return Convert.ToSingle(this["隐含波动率"]); } set { this["隐含波动率"] = value; } }

        /// <summary>
        /// A String column. The cast gives null for a null cell and throws InvalidCastException if
        /// the cell holds a value that is not a string.
        /// </summary>
        [JTableColumn("权证类别", "权证类别", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 27, ColumnWidth = 100)]
        public string Warrant_WRT_CLS { get { return (string)this["权证类别"]; } set { this["权证类别"] = value; } }

        /// <summary>
        /// Unboxing with (int) needs a boxed int exactly. A null cell throws
        /// NullReferenceException, and a boxed long or decimal throws InvalidCastException.
        /// </summary>
        [JTableColumn("上市日期", "上市日期", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 28, ColumnWidth = 100)]
        public int Warrant_LISTDATE { get { return (int)this["上市日期"]; } set { this["上市日期"] = value; } }

        /// <summary>
        /// Same unboxing rule as 上市日期: the cell must hold a boxed int.
        /// </summary>
        [JTableColumn("最后交易日", "最后交易日", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 29, ColumnWidth = 110)]
        public int Warrant_LAST_DATE { get { return (int)this["最后交易日"]; } set { this["最后交易日"] = value; } }

        /// <summary>
        /// Same unboxing rule: the cell must hold a boxed int.
        /// </summary>
        [JTableColumn("行权起始日", "行权起始日", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 30, ColumnWidth = 110)]
        public int Warrant_EXE_STARTDATE { get { return (int)this["行权起始日"]; } set { this["行权起始日"] = value; } }

        /// <summary>
        /// Same unboxing rule. Its width is 100, while the exercise-start column uses 110.
        /// </summary>
        [JTableColumn("行权终止日", "行权终止日", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 31, ColumnWidth = 100)]
        public int Warrant_EXE_ENDDATE { get { return (int)this["行权终止日"]; } set { this["行权终止日"] = value; } }

        /// <summary>
        /// String cast: null passes through and any non-string value throws.
        /// </summary>
        [JTableColumn("行权方式", "行权方式", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 32, ColumnWidth = 90)]
        public string Warrant_EXE_CLS { get { return (string)this["行权方式"]; } set { this["行权方式"] = value; } }

        /// <summary>
        /// String cast, the same as the other text columns in this group.
        /// </summary>
        [JTableColumn("标的证券", "标的证券", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 33, ColumnWidth = 90)]
        public string Warrant_SECCODE { get { return (string)this["标的证券"]; } set { this["标的证券"] = value; } }

        /// <summary>
        /// Float through Convert.ToSingle, so a null cell gives 0.
        /// </summary>
        [JTableColumn("累计创设量", "累计创设量", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 34, ColumnWidth = 90)]
        public float Warrant_CREAT_NO { get { return Convert.ToSingle(this["累计创设量"]); } set { this["累计创设量"] = value; } }

        /// <summary>
        /// Last warrant column, at Order 35.
        /// </summary>
        [JTableColumn("累计注销量", "累计注销量", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 35, ColumnWidth = 100)]
        public float Warrant_TCNCL_NO { get { return Convert.ToSingle(this["累计注销量"]); } set { this["累计注销量"] = value; } }
    }

    /// <summary>
    /// Row for the Price.Fund table. Its Order values are 3, 4, 7 and then 9 to 38. TotalPrice uses
    /// a direct (float) cast, while the other float properties use Convert.ToSingle.
    /// </summary>
    [JTable(Price.Fund)]
    public class JFundRow : JGenericRow
    {
        /// <summary>
        /// Same key as the warrant row, with width 100 here instead of 105.
        /// </summary>
        [JTableColumn("涨跌幅", "涨幅%￬", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 3, ColumnWidth = 100)]
        public float UpRange { get { return Convert.ToSingle(this["涨跌幅"]); } set { this["涨跌幅"] = value; } }

        /// <summary>
        /// The cell key is 最新 while the header is 现价; code that reads by key must use 最新 for funds.
        /// </summary>
        [JTableColumn("最新", "现价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 4, ToCompareColumn = "昨收")]
        public float YPrice { get { return Convert.ToSingle(this["最新"]); } set { this["最新"] = value; } }

        /// <summary>
        /// Order 7 follows Order 4; 5, 6 and 8 are not used in this row.
        /// </summary>
        [JTableColumn("涨跌", "涨跌", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 7)]
        public float DownRange { get { return Convert.ToSingle(this["涨跌"]); } set { this["涨跌"] = value; } }

        /// <summary>
        /// Key 总手 with header 总手(万), a Decimal column. The warrant row stores total volume under 总量
        /// instead.
        /// </summary>
        [JTableColumn("总手", "总手(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 9, ColumnWidth = 120)]
        public float TotalHandNum { get { return Convert.ToSingle(this["总手"]); } set { this["总手"] = value; } }

        /// <summary>
        /// An Int column read back as a float through Convert.ToSingle.
        /// </summary>
        [JTableColumn("现手", "现手", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 10)]
        public float NowHandNum { get { return Convert.ToSingle(this["现手"]); } set { this["现手"] = value; } }

        /// <summary>
        /// The compare target for 现价, 今开, 最高 and 最低 in this row.
        /// </summary>
        [JTableColumn("昨收", "昨收", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 11)]
        public float LastPrice { get { return Convert.ToSingle(this["昨收"]); } set { this["昨收"] = value; } }

        /// <summary>
        /// Unlike the warrant row, this 今开 column compares against 昨收 and uses Dynamic colour.
        /// </summary>
        [JTableColumn("今开", "今开", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 12, ToCompareColumn = "昨收")]
        public float OPrice { get { return Convert.ToSingle(this["今开"]); } set { this["今开"] = value; } }

        /// <summary>
        /// Compares against 昨收, as in the warrant row.
        /// </summary>
        [JTableColumn("最高", "最高", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 13, ToCompareColumn = "昨收")]
        public float HPrice { get { return Convert.ToSingle(this["最高"]); } set { this["最高"] = value; } }

        /// <summary>
        /// Compares against 昨收, as in the warrant row.
        /// </summary>
        [JTableColumn("最低", "最低", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 14, ToCompareColumn = "昨收")]
        public float LPrice { get { return Convert.ToSingle(this["最低"]); } set { this["最低"] = value; } }

        /// <summary>
        /// The bid column and the ask column below name each other as compare columns, so they form
        /// a pair.
        /// </summary>
        [JTableColumn("委买价", "委买价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 15, ToCompareColumn = "委卖价")]
        public float DBuyPrice { get { return Convert.ToSingle(this["委买价"]); } set { this["委买价"] = value; } }

        /// <summary>
        /// Names 委买价 as its compare column, the other half of the pair above.
        /// </summary>
        [JTableColumn("委卖价", "委卖价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 16, ToCompareColumn = "委买价")]
        public float DSellPrice { get { return Convert.ToSingle(this["委卖价"]); } set { this["委卖价"] = value; } }

        /// <summary>
        /// The key is written in Chinese numerals while the header uses the digit 1; code must look
        /// it up by key.
        /// </summary>
        [JTableColumn("一分钟涨速", "1分钟涨速", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 17, ColumnWidth = 120)]
        public float OneMinuteUpRadio { get { return Convert.ToSingle(this["一分钟涨速"]); } set { this["一分钟涨速"] = value; } }

        /// <summary>
        /// Same key and header pattern as the one-minute column.
        /// </summary>
        [JTableColumn("三分钟涨速", "3分钟涨速", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 18, ColumnWidth = 120)]
        public float ThreeMinuteUpRadio { get { return Convert.ToSingle(this["三分钟涨速"]); } set { this["三分钟涨速"] = value; } }

        /// <summary>
        /// Same key and header pattern as the one-minute column.
        /// </summary>
        [JTableColumn("五分钟涨速", "5分钟涨速", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 19, ColumnWidth = 120)]
        public float FiveMinuteUpRadio { get { return Convert.ToSingle(this["五分钟涨速"]); } set { this["五分钟涨速"] = value; } }

        /// <summary>
        /// Key 总额; the warrant row keeps traded value under 成交金额.
        /// </summary>
        [JTableColumn("总额", "总额(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 20, ColumnWidth = 110)]
        public float TotalValueTraded { get { return Convert.ToSingle(this["总额"]); } set { this["总额"] = value; } }

        /// <summary>
        /// Uses the default width.
        /// </summary>
        [JTableColumn("振幅", "振幅%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 21)]
        public float AM { get { return Convert.ToSingle(this["振幅"]); } set { this["振幅"] = value; } }

        /// <summary>
        /// The same key as the warrant QRatio.
        /// </summary>
        [JTableColumn("量比", "量比", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 22)]
        public float QRatio { get { return Convert.ToSingle(this["量比"]); } set { this["量比"] = value; } }

        /// <summary>
        /// A Decimal column with Dynamic colour and no compare column.
        /// </summary>
        [JTableColumn("均价", "均价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 23)]
        public float APrice { get { return Convert.ToSingle(this["均价"]); } set { this["均价"] = value; } }

        /// <summary>
        /// Uses the default width; the warrant version sets 100.
        /// </summary>
        [JTableColumn("委比", "委比%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 24)]
        public float DRatio { get { return Convert.ToSingle(this["委比"]); } set { this["委比"] = value; } }

        /// <summary>
        /// A Decimal column read through Convert.ToSingle, so a null cell gives 0.
        /// </summary>
        [JTableColumn("委差", "委差", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 25)]
        public float DMinus { get { return Convert.ToSingle(this["委差"]); } set { this["委差"] = value; } }

        /// <summary>
        /// Default colour rule, the same as in the warrant row.
        /// </summary>
        [JTableColumn("换手率", "换手%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 26, ColumnWidth = 100)]
        public float TurnOverRate { get { return Convert.ToSingle(this["换手率"]); } set { this["换手率"] = value; } }

        /// <summary>
        /// Unlike the other float properties, this one unboxes with (float). The cell must hold a
        /// boxed float exactly: a boxed double or decimal throws InvalidCastException, and null
        /// throws NullReferenceException.
        /// </summary>
        [JTableColumn("总市值", "总市值(亿)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort = true, Frozen = false, Order = 27, ColumnWidth = 120)]
        public float TotalPrice { get { return (float)this["总市值"]; } set { this["总市值"] = value; } }

        /// <summary>
        /// Last Market column, a string read through a cast.
        /// </summary>
        [JTableColumn("成交方向", "成交方向", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Other,
        PriceGroup.Market, AllowSort = true, Frozen = false, Order = 28, ColumnWidth = 110)]
        public string DealDirection { get { return (string)this["成交方向"]; } set { this["成交方向"] = value; } }

        //财务
        [JTableColumn("上市日期", "上市日期", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 29, ColumnWidth = 100)]
        public int Fund_LIST_DATE { get { return (int)this["上市日期"]; } set { this["上市日期"] = value; } }

        /// <summary>
        /// Float through Convert.ToSingle; a null cell reads as 0.
        /// </summary>
        [JTableColumn("总份数", "总份数", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 30, ColumnWidth = 100)]
        public float Fund_B510101 { get { return Convert.ToSingle(this["总份数"]); } set { this["总份数"] = value; } }

        /// <summary>
        /// Same pattern as 总份数.
        /// </summary>
        [JTableColumn("总资产", "总资产", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 31, ColumnWidth = 100)]
        public float Fund_B310601 { get { return Convert.ToSingle(this["总资产"]); } set { this["总资产"] = value; } }

        /// <summary>
        /// The property casts to string, so the cell must hold a string or null whatever data type
        /// the attribute declares.
        /// </summary>
        [JTableColumn("投资风格", "投资风格", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 32, ColumnWidth = 110)]
        public string Fund_INVST_STYLE_MARK { get { return (string)this["投资风格"]; } set { this["投资风格"] = value; } }

        /// <summary>
        /// Starts a run of float income columns (Order 33 to 37) with widths from 110 to 125.
        /// </summary>
        [JTableColumn("投资收益", "投资收益", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order =33, ColumnWidth = 110)]
        public float Fund_JP120000 { get { return Convert.ToSingle(this["投资收益"]); } set { this["投资收益"] = value; } }

        /// <summary>
        /// Same float conversion as the other income columns.
        /// </summary>
        [JTableColumn("股票投资收益", "股票投资收益", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order =34, ColumnWidth = 125)]
        public float Fund_JP120101 { get { return Convert.ToSingle(this["股票投资收益"]); } set { this["股票投资收益"] = value; } }

        /// <summary>
        /// Same float conversion as the other income columns.
        /// </summary>
        [JTableColumn("债券投资收益", "债券投资收益", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order =35, ColumnWidth = 125)]
        public float Fund_JP120201 { get { return Convert.ToSingle(this["债券投资收益"]); } set { this["债券投资收益"] = value; } }

        /// <summary>
        /// Same float conversion as the other income columns.
        /// </summary>
        [JTableColumn("衍生工具收益", "衍生工具收益", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order =36, ColumnWidth = 125)]
        public float Fund_JP120401 { get { return Convert.ToSingle(this["衍生工具收益"]); } set { this["衍生工具收益"] = value; } }

        /// <summary>
        /// Same float conversion as the other income columns.
        /// </summary>
        [JTableColumn("股利收益", "股利收益", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 37, ColumnWidth = 120)]
        public float Fund_JP120501 { get { return Convert.ToSingle(this["股利收益"]); } set { this["股利收益"] = value; } }

        /// <summary>
        /// Last fund column, at Order 38.
        /// </summary>
        [JTableColumn("管理人报酬", "管理人报酬", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other,
PriceGroup.Finance, AllowSort = true, Frozen = false, Order = 38, ColumnWidth = 125)]
        public float Fund_JP200101 { get { return Convert.ToSingle(this["管理人报酬"]); } set { this["管理人报酬"] = value; } }
    }

    /// <summary>
    /// Selects a set of instruments in one of four ways: by instrument type, by a stock group id,
    /// by an integer in the define field, or by an explicit list of stock codes. Only the field
    /// that matches the type is set; the others keep their starting values.
    /// </summary>
    public class Category
    {
        /// <summary>
        /// The starting values (Instrument, AStock) match the fallback that Parse returns for text
        /// it cannot split into three parts.
        /// </summary>
        private CategoryType categoryType = CategoryType.Instrument;
        private InstrumentType instrumentType = InstrumentType.AStock;
        private int stockGroupId = 0;
        private int define = 0;
        /// <summary>
        /// Defaults to 1, the same exchange used by the Parse fallback.
        /// </summary>
        private byte exchange = 1;
        /// <summary>
        /// Starts as an empty list, but the Pick branch of the constructor replaces it with
        /// whatever the value argument gives, which can be null.
        /// </summary>
        private List<StockCode> pickIDs = new List<StockCode>();

        /// <summary>
        /// The type decides how value is read. A type not in the switch leaves every selector at
        /// its starting value.
        /// </summary>
        public Category(CategoryType categoryType, Object value, byte exchange)
        {
            this.exchange = exchange;
            this.categoryType = categoryType;
            switch (this.categoryType)
            {
                case CategoryType.Instrument:
                    // Enum.Parse accepts an enum name or a numeric string and throws
                    // ArgumentException for an unknown name. A null value throws on ToString
                    // before that.
                    this.instrumentType = (InstrumentType)Enum.Parse(typeof(InstrumentType), value.ToString());
                    break;
                case CategoryType.StockGroup:
                    // Convert.ToInt32 turns a null value into 0, parses numeric strings such as
                    // "12", and throws FormatException for other text.
                    this.stockGroupId = Convert.ToInt32(value);
                    break;
                case CategoryType.Define:
                    // Same conversion rules as the stock group id.
                    this.define = Convert.ToInt32(value);
                    break;
                case CategoryType.Pick:
                    // The as cast gives null for anything that is not a List<StockCode>, so
                    // pickIDs can end up null.
                    this.pickIDs = value as List<StockCode>;
                    break;
            }
        }
        /// <summary>
        /// This is the byte given at construction, written as the third part of the string form.
        /// </summary>
        public byte Exchange { get { return this.exchange; } }
        public CategoryType Type { get { return this.categoryType; } }
        /// <summary>
        /// Returns the selector that matches Type, boxed. The result is an InstrumentType, an int
        /// or the list itself, depending on the type.
        /// </summary>
        public Object Value
        {
            get
            {
                switch (this.categoryType)
                {
                    case CategoryType.Instrument:
                        return this.instrumentType;
                    case CategoryType.StockGroup:
                        return this.stockGroupId;
                    case CategoryType.Define:
                        return this.define;
                    case CategoryType.Pick:
                        return this.pickIDs;
                }
                // Reached only for a CategoryType value outside the four handled cases.
                return null;
            }
        }

        /// <summary>
        /// Writes the same "type-value-exchange" layout that Parse splits on. For example, an
        /// Instrument category of AStock on exchange 1 gives "Instrument-AStock-1". A picked list
        /// is written as the flat exchange,code list that Parse reads back.
        /// </summary>
        public override string ToString()
        {
            // A Pick category with a null list falls through to Value, which is null and is
            // formatted as empty. That gives "Pick--1" for exchange 1, which Parse reads back as
            // an empty list. Because Parse splits on '-', a value containing '-' (such as Define
            // of -5, written "Define--5-1") splits into more than three parts, so it does not
            // parse back.
            return String.Format("{0}-{1}-{2}", categoryType, this.categoryType == CategoryType.Pick && null != this.pickIDs ? String.Join(",", this.pickIDs.ConvertAll(sc => sc.Exchange + "," + sc.StockId).ToArray()) : Value, exchange);
        }

        /// <summary>
        /// Exceptions from Enum.Parse or Convert.ToByte are not caught, so badly formed parts still
        /// throw. Only a part count other than three gives the default category. A null string
        /// throws on Split.
        /// </summary>
        public static Category Parse(String s)
        {
            Category c = null;
            // Splitting "Instrument-AStock-1" gives exactly the three parts type, value and
            // exchange.
            var parts = s.Split('-');
            if (parts.Length == 3)
            {
                var type = (CategoryType)Enum.Parse(typeof(CategoryType), parts[0]);
                var value = parts[1];
                // Convert.ToByte throws OverflowException above 255 and FormatException for text
                // that is not a number.
                var exchange = Convert.ToByte(parts[2]);
                if (type == CategoryType.Pick)
                {
                    var codes = new List<StockCode>();
                    // For example, "SH,600000,SZ,000001" gives four items, read as two exchange
                    // and code pairs.
                    var items = parts[1].Split(',');
                    // An odd item count, such as the single empty item from "Pick--1", adds no
                    // codes, so the category gets an empty list.
                    if (items != null && items.Length > 0 && items.Length % 2 == 0)
                    {
                        for (int i = 0; i < items.Length; i += 2)
                        {
                            // items[i] must be an ExchangeType name, or Enum.Parse throws. items[i +
                            // 1] is kept as the raw code text.
                            codes.Add(new StockCode((ExchangeType)Enum.Parse(typeof(ExchangeType), items[i]), items[i + 1]));
                        }
                    }
                    // The list built here becomes pickIDs directly through the constructor's as
                    // cast.
                    c = new Category(type, codes, exchange);
                }
                else
                {
                    // Hands the raw value text to the constructor, which parses it according to
                    // the type.
                    c = new Category(type, value, exchange);
                }
            }
            if (null == c)
                return new Category(CategoryType.Instrument, InstrumentType.AStock, 1);
            return c;
        }
    }

    /// <summary>
    /// Carries one Category to event handlers. The category is fixed at construction and exposed
    /// read-only through Category.
    /// </summary>
    public class CategoryEventArgs : EventArgs
    {
        private Category category;
        /// <summary>
        /// The argument is stored as given; a null category is not checked.
        /// </summary>
        public CategoryEventArgs(Category category)
        {
            this.category = category;
        }

        public Category Category { get { return this.category; } }
    }
}
