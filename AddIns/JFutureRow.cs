/*
 * Describes one futures quote row in the same pattern as the bond row: each property maps one
 * string key of the inherited indexer to a typed value and carries a JTableColumn attribute. All
 * columns are in PriceGroup.Market, with Orders 3 to 18 and no gaps. Int columns such as 现手, 买量
 * and 持仓量 are read by unboxing, so they must be stored as boxed ints, while Decimal columns go
 * through Convert.ToSingle.
 */
using System;
using BRITEZA.RENRILIN.Framework.Model;
using BRITEZA.RENRILIN.AddIns;

namespace BRITEZA.RENRILIN.AddIns
{
    [JTable(Price.Future)]
  	public class JFutureRow : JGenericRow
  	{
       [JTableColumn("最新", "最新", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=3, ColumnWidth=80, ToCompareColumn="昨收")]
		public float NowPrice {
			get{return System.Convert.ToSingle(this["最新"]);}
			set{this["最新"]=value;}
		}

       /// <summary>
       /// 现手 is an Int column yet, like the price columns, names 昨收 as its ToCompareColumn; the
       /// stored value must be a boxed int or the cast throws.
       /// </summary>
       [JTableColumn("现手", "现手", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=4, ColumnWidth=90, ToCompareColumn="昨收")]
		public int NowHand {
			get{return (int)this["现手"];}
			set{this["现手"]=value;}
		}

       [JTableColumn("买价", "买价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=5, ColumnWidth=90, ToCompareColumn="昨收")]
		public float BuyPrice {
			get{return System.Convert.ToSingle(this["买价"]);}
			set{this["买价"]=value;}
		}

       [JTableColumn("卖价", "卖价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=6, ColumnWidth=90, ToCompareColumn="昨收")]
		public float SellPrice {
			get{return System.Convert.ToSingle(this["卖价"]);}
			set{this["卖价"]=value;}
		}

       /// <summary>
       /// 买量 and 卖量 are Dynamic but, unlike 买价 and 卖价, name no ToCompareColumn.
       /// </summary>
       [JTableColumn("买量", "买量", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=7, ColumnWidth=90)]
		public int BuyHand {
			get{return (int)this["买量"];}
			set{this["买量"]=value;}
		}

       [JTableColumn("卖量", "卖量", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=8, ColumnWidth=90)]
		public int SellHand {
			get{return (int)this["卖量"];}
			set{this["卖量"]=value;}
		}

       /// <summary>
       /// 成交量, 持仓量 and 仓差 use the Default colour type and name no comparison column.
       /// </summary>
       [JTableColumn("成交量", "成交量", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort=true, Frozen=false, Order=9, ColumnWidth=90)]
		public int TotalVolume {
			get{return (int)this["成交量"];}
			set{this["成交量"]=value;}
		}

       [JTableColumn("涨跌", "涨跌", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=10, ColumnWidth=90)]
		public float DownUp {
			get{return System.Convert.ToSingle(this["涨跌"]);}
			set{this["涨跌"]=value;}
		}

       [JTableColumn("持仓量", "持仓量", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort=true, Frozen=false, Order=11, ColumnWidth=90)]
		public int HoldVolume {
			get{return (int)this["持仓量"];}
			set{this["持仓量"]=value;}
		}

       [JTableColumn("仓差", "仓差", JDataGridColumnDataType.Int, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort=true, Frozen=false, Order=12, ColumnWidth=90)]
		public int HoldLack {
			get{return (int)this["仓差"];}
			set{this["仓差"]=value;}
		}

       [JTableColumn("结算价", "结算价", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=13, ColumnWidth=90, ToCompareColumn="昨收")]
		public float ResultPrice {
			get{return System.Convert.ToSingle(this["结算价"]);}
			set{this["结算价"]=value;}
		}

       [JTableColumn("开盘", "开盘", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=14, ToCompareColumn="昨收")]
		public float OPrice {
			get{return System.Convert.ToSingle(this["开盘"]);}
			set{this["开盘"]=value;}
		}

       [JTableColumn("最高", "最高", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=15, ToCompareColumn="昨收")]
		public float HPrice {
			get{return System.Convert.ToSingle(this["最高"]);}
			set{this["最高"]=value;}
		}

       [JTableColumn("最低", "最低", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=16, ToCompareColumn="昨收")]
		public float LPrice {
			get{return System.Convert.ToSingle(this["最低"]);}
			set{this["最低"]=value;}
		}

       /// <summary>
       /// The key stays 昨收, matching the ToCompareColumn of eight columns in this class, while the
       /// second argument reads 昨结算.
       /// </summary>
       [JTableColumn("昨收", "昨结算", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Default, PriceGroup.Market, AllowSort=true, Frozen=false, Order=17)]
		public float LastPrice {
			get{return System.Convert.ToSingle(this["昨收"]);}
			set{this["昨收"]=value;}
		}

       /// <summary>
       /// Both this property and the bond row's property are named UpRange but read different keys,
       /// 幅度 here and 涨跌幅 there.
       /// </summary>
       [JTableColumn("幅度", "幅度%", JDataGridColumnDataType.Decimal, JDataGridColumnTextColorType.Dynamic, PriceGroup.Market, AllowSort=true, Frozen=false, Order=18)]
		public float UpRange {
			get{return System.Convert.ToSingle(this["幅度"]);}
			set{this["幅度"]=value;}
		}
  	}
}
