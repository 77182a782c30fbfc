/*
 * Describes one bond quote row as typed float, int and string properties over the untyped,
 * string-keyed indexer inherited from JGenericRow, with each property reading and writing a single
 * key. Every property carries a JTableColumn attribute whose first argument is the same key its
 * accessors use. The attribute also gives a data type, a text colour type, a PriceGroup, a sort
 * flag and an Order, and sometimes a width or a ToCompareColumn. Market columns take Orders 7 to
 * 24 and Finance columns 25 to 43. Float getters convert whatever value is stored, while int and
 * string getters cast it, so those keys must hold exactly that type.
 */
using System;
using BRITEZA.RENRILIN.Framework.Model;
using BRITEZA.RENRILIN.AddIns;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// Ties this row class to the Bond member of the Price enum.
    /// </summary>
    [JTable(Price.Bond)]
  	public class JBondRow : JGenericRow
  	{
       /// <summary>
       /// The second attribute argument differs from the key here (涨幅%￬ versus 涨跌幅), while both
       /// accessors use the first, 涨跌幅.
       /// </summary>
       [JTableColumn("涨跌幅", "涨幅%￬", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=7, ColumnWidth=90)]
		public float UpRange {
			// Convert.ToSingle accepts any IConvertible stored value: a boxed double 1.5 becomes
			// 1.5f, a string is parsed with the current culture, and null yields 0.
			get{return System.Convert.ToSingle(this["涨跌幅"]);}
			set{this["涨跌幅"]=value;}
		}

       /// <summary>
       /// ToCompareColumn names 昨收, the key of LastPrice below; in this class the Dynamic columns
       /// that carry it are 最新, 今开, 最高 and 最低.
       /// </summary>
       [JTableColumn("最新", "现价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=8, ToCompareColumn="昨收")]
		public float NowPrice {
			get{return System.Convert.ToSingle(this["最新"]);}
			set{this["最新"]=value;}
		}

       /// <summary>
       /// 昨收 is the comparison target for four columns, yet it uses the Default colour type itself
       /// and names no ToCompareColumn.
       /// </summary>
       [JTableColumn("昨收", "昨收", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort=true, Frozen=false, Order=9)]
		public float LastPrice {
			get{return System.Convert.ToSingle(this["昨收"]);}
			set{this["昨收"]=value;}
		}

       [JTableColumn("今开", "今开", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=10, ToCompareColumn="昨收")]
		public float OPrice {
			get{return System.Convert.ToSingle(this["今开"]);}
			set{this["今开"]=value;}
		}

       [JTableColumn("最高", "最高", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=11, ToCompareColumn="昨收")]
		public float HPrice {
			get{return System.Convert.ToSingle(this["最高"]);}
			set{this["最高"]=value;}
		}

       [JTableColumn("最低", "最低", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=12, ToCompareColumn="昨收")]
		public float LPrice {
			get{return System.Convert.ToSingle(this["最低"]);}
			set{this["最低"]=value;}
		}

       [JTableColumn("均价", "均价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=13)]
		public float APrice {
			get{return System.Convert.ToSingle(this["均价"]);}
			set{this["均价"]=value;}
		}

       [JTableColumn("涨跌", "涨跌", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=14)]
		public float DownRange {
			get{return System.Convert.ToSingle(this["涨跌"]);}
			set{this["涨跌"]=value;}
		}

       /// <summary>
       /// Order 14 on 涨跌 is followed by 16 here, so no column in this class takes Order 15.
       /// </summary>
       [JTableColumn("总手", "总手", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=16, ColumnWidth=105)]
		public float TotalHandNum {
			get{return System.Convert.ToSingle(this["总手"]);}
			set{this["总手"]=value;}
		}

       /// <summary>
       /// The second argument adds a (万) unit suffix, but the getter applies no scaling, so the
       /// value is returned exactly as stored.
       /// </summary>
       [JTableColumn("总额", "总额(万)", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=17, ColumnWidth=120)]
		public float TotalValueTraded {
			get{return System.Convert.ToSingle(this["总额"]);}
			set{this["总额"]=value;}
		}

       [JTableColumn("量比", "量比", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=18)]
		public float QRatio {
			get{return System.Convert.ToSingle(this["量比"]);}
			set{this["量比"]=value;}
		}

       /// <summary>
       /// The second argument shows a % suffix, but as with 涨跌幅 the stored float is returned as is,
       /// with no percentage conversion.
       /// </summary>
       [JTableColumn("委比", "委比%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=19, ColumnWidth=100)]
		public float DRatio {
			get{return System.Convert.ToSingle(this["委比"]);}
			set{this["委比"]=value;}
		}

       /// <summary>
       /// A count, so it is drawn in the neutral colour rather than compared with a price.
       /// </summary>
       [JTableColumn("成交笔数", "成交笔数", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Market, AllowSort=true, Frozen=false, Order=20, ColumnWidth=100)]
		public float TradesNum {
			get{return System.Convert.ToSingle(this["成交笔数"]);}
			set{this["成交笔数"]=value;}
		}

       [JTableColumn("买一价", "买一价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=21)]
		public float OneBuyPrice {
			get{return System.Convert.ToSingle(this["买一价"]);}
			set{this["买一价"]=value;}
		}

       [JTableColumn("卖一价", "卖一价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=22)]
		public float OneSellPrice {
			get{return System.Convert.ToSingle(this["卖一价"]);}
			set{this["卖一价"]=value;}
		}

       [JTableColumn("买一量", "买一量", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=23)]
		public float OneBuyNum {
			get{return System.Convert.ToSingle(this["买一量"]);}
			set{this["买一量"]=value;}
		}

       [JTableColumn("卖一量", "卖一量", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=24)]
		public float OneSellNum {
			get{return System.Convert.ToSingle(this["卖一量"]);}
			set{this["卖一量"]=value;}
		}

       /// <summary>
       /// This is the first Finance-group column; from here to the end, every column uses the Other
       /// colour type, sets an explicit width and names no ToCompareColumn.
       /// </summary>
       [JTableColumn("上市日期", "上市日期", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=25, ColumnWidth=100)]
		public int Bond_LIST_DATE {
			// This is an unboxing cast, so the stored object must be a boxed int: a long or a
			// string under 上市日期 throws InvalidCastException and null throws
			// NullReferenceException, unlike the float getters, which convert.
			get{return (int)this["上市日期"];}
			set{this["上市日期"]=value;}
		}

       [JTableColumn("发行人", "发行人", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=26, ColumnWidth=90)]
		public String Bond_ISS_NAME {
			// The cast passes null through unchanged but throws for any non-string value, such as
			// a boxed number.
			get{return (String)this["发行人"];}
			set{this["发行人"]=value;}
		}

       /// <summary>
       /// This column is declared Decimal and read through Convert.ToSingle like the market floats,
       /// so the same conversion rules apply to rate and spread values.
       /// </summary>
       [JTableColumn("基础利率", "基础利率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=27, ColumnWidth=100)]
		public float Bond_BSC_INTR {
			get{return System.Convert.ToSingle(this["基础利率"]);}
			set{this["基础利率"]=value;}
		}

       [JTableColumn("基本利差", "基本利差", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=28, ColumnWidth=100)]
		public float Bond_BASIC_INT_DIFF {
			get{return System.Convert.ToSingle(this["基本利差"]);}
			set{this["基本利差"]=value;}
		}

       [JTableColumn("每年付息日", "每年付息日", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=29, ColumnWidth=110)]
		public int Bond_INT_PAY_DATE {
			// The same exact-int rule as 上市日期 applies here; the setter stores a boxed int, so a
			// value written through this property round-trips through the cast.
			get{return (int)this["每年付息日"];}
			set{this["每年付息日"]=value;}
		}

       [JTableColumn("转换价格", "转换价格", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=30, ColumnWidth=100)]
		public float Bond_CONV_PRC {
			get{return System.Convert.ToSingle(this["转换价格"]);}
			set{this["转换价格"]=value;}
		}

       [JTableColumn("转换比率", "转换比率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=31, ColumnWidth=100)]
		public float Bond_CONV_STK_RTO {
			get{return System.Convert.ToSingle(this["转换比率"]);}
			set{this["转换比率"]=value;}
		}

       [JTableColumn("转换平价", "转换平价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=32, ColumnWidth=100)]
		public float Bond_CONV_VAL {
			get{return System.Convert.ToSingle(this["转换平价"]);}
			set{this["转换平价"]=value;}
		}

       [JTableColumn("转换溢价率", "转换溢价率", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=33, ColumnWidth=110)]
		public float Bond_CONV_PREM_RTO {
			get{return System.Convert.ToSingle(this["转换溢价率"]);}
			set{this["转换溢价率"]=value;}
		}

       [JTableColumn("可转债最小价值", "可转债最小价值", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=34, ColumnWidth=135)]
		public float Bond_CBND_MIN_VAL {
			get{return System.Convert.ToSingle(this["可转债最小价值"]);}
			set{this["可转债最小价值"]=value;}
		}

       /// <summary>
       /// 久期, 修正久期, 基点价值 and 凸性 (Orders 35 to 38) are plain stored floats, and nothing here derives
       /// one from another.
       /// </summary>
       [JTableColumn("久期", "久期", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=35, ColumnWidth=85)]
		public float Bond_DURATION {
			get{return System.Convert.ToSingle(this["久期"]);}
			set{this["久期"]=value;}
		}

       [JTableColumn("修正久期", "修正久期", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=36, ColumnWidth=100)]
		public float Bond_MOD_DURA {
			get{return System.Convert.ToSingle(this["修正久期"]);}
			set{this["修正久期"]=value;}
		}

       [JTableColumn("基点价值", "基点价值", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=37, ColumnWidth=100)]
		public float Bond_VAL_BAS_POINT {
			get{return System.Convert.ToSingle(this["基点价值"]);}
			set{this["基点价值"]=value;}
		}

       [JTableColumn("凸性", "凸性", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=38, ColumnWidth=85)]
		public float Bond_CONVEX {
			get{return System.Convert.ToSingle(this["凸性"]);}
			set{this["凸性"]=value;}
		}

       /// <summary>
       /// The four size keys that follow (交易所规模, 银行间规模, 固定收益平台规模, 柜台规模) are stored independently,
       /// and the getters do not check how they relate to 总规模.
       /// </summary>
       [JTableColumn("总规模", "总规模", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=39, ColumnWidth=90)]
		public float Bond_TOT_SIZE {
			get{return System.Convert.ToSingle(this["总规模"]);}
			set{this["总规模"]=value;}
		}

       [JTableColumn("交易所规模", "交易所规模", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=40, ColumnWidth=125)]
		public float Bond_EXCHANGE_SIZE {
			get{return System.Convert.ToSingle(this["交易所规模"]);}
			set{this["交易所规模"]=value;}
		}

       [JTableColumn("银行间规模", "银行间规模", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=41, ColumnWidth=125)]
		public float Bond_IB_SIZE {
			get{return System.Convert.ToSingle(this["银行间规模"]);}
			set{this["银行间规模"]=value;}
		}

       [JTableColumn("固定收益平台规模", "固定收益平台规模", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=42, ColumnWidth=150)]
		public float Bond_FIX_PLAT_SIZE {
			get{return System.Convert.ToSingle(this["固定收益平台规模"]);}
			set{this["固定收益平台规模"]=value;}
		}

       [JTableColumn("柜台规模", "柜台规模", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Other, PriceGroup.Finance, AllowSort=true, Frozen=false, Order=43, ColumnWidth=110)]
		public float Bond_OTC_SIZE {
			// This is the last column, Order 43; the setter boxes the float, so a later read
			// converts it back without loss.
			get{return System.Convert.ToSingle(this["柜台规模"]);}
			set{this["柜台规模"]=value;}
		}
  	}
}
