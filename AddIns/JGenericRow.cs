/*
 * Defines a row whose fields live in one SortedList keyed by field name. Typed properties read and
 * write that list under fixed keys and carry JTableColumn metadata for each field. A comparer
 * orders such rows by one named field, comparing text or numbers according to the column data type
 * it was built with.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 行
    /// </summary>
    [JTable(Price.All)]
    public abstract class JGenericRow
    {
        /// <summary>
        /// 按字段名称存取值
        /// </summary>
        public object this[string name]
        {
            // The SortedList indexer returns null for a missing key, and setting a value adds the
            // key or replaces the old value.
            get { return value[name]; }
            set { this.value[name] = value; }
        }

        /// <summary>
        /// 证券代码
        /// </summary>
        [JTableColumn("代码", "代码", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Normal, PriceGroup.All, AllowSort = true, Frozen = true, Order = 1)]
        public string SecurityId { get { return (string)this["代码"]; } set { this["代码"] = value; } }

        /// <summary>
        /// 证券交易所
        /// </summary>
        [JTableColumn("交易所", "交易所", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Normal, PriceGroup.All, AllowSort = true, Frozen = true, Order = 1000, Visible = false, ColumnWidth = 50)]
        public Byte SecurityExchange { get { return Convert.ToByte(this["交易所"]); } set { this["交易所"] = value; } }

        /// <summary>
        /// 证券名字
        /// </summary>
        [JTableColumn("名称", "名称", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Normal, PriceGroup.All, AllowSort = false, Frozen = true, Order = 2, ColumnWidth = 100)]
        public string Symbol { get { return (string)this["名称"]; } set { this["名称"] = value; } }

        /// <summary>
        /// 产品标识
        /// </summary>
        [JTableColumn("FLAG", "FLAG", JDataGridColumnDataType.String, JDataGridColumnTextColorType.Normal, PriceGroup.All, AllowSort = true, Frozen = true, Order = 1001, Visible = false, ColumnWidth = 50)]
        public string FLAG { get { return (string)this["FLAG"]; } set { this["FLAG"] = value; } }

        /// <summary>
        /// 实际字段值的数组
        /// </summary>
        public SortedList value = new SortedList();
        /// <summary>
        /// JGenericRow构造函数
        /// </summary>
        protected JGenericRow()
        {
        }
    }

    /// <summary>
    /// The field name and data type given to the constructor decide how every pair of rows is
    /// compared.
    /// </summary>
    public class SortGenericRowCompare : IComparer<JGenericRow>
    {
        private string name;
        private JDataGridColumnDataType dataType;
        public SortGenericRowCompare(string name, JDataGridColumnDataType dataType)
        {
            this.name = name;
            this.dataType = dataType;
        }
        #region IComparer<JGenericRow> 成员

        public int Compare(JGenericRow x, JGenericRow y)
        {
            int result = 0;
            // A null row sorts before any row that is not null, and two nulls are equal.
            if (x == null && null == y)
            {
                return 0;
            }
            else if (x != null && null == y)
            {
                return 1;
            }
            else if (x == null && null != y)
            {
                return -1;
            }
            switch (dataType)
            {
                case JDataGridColumnDataType.String:
                    {
                       
                        // For this one field, only the text length is compared, so a value of 2
                        // characters sorts before one of 3 characters whatever the characters are.
                        if (name == "评级")
                        {
                            //默认的比较不是很完美，这里比较少的那列小为较少的小
                            result = x[name].ToString().Length.CompareTo(y[name].ToString().Length);
                        }
                        else
                        {
                            // String.CompareTo uses the current culture's ordering.
                            result = x[name].ToString().CompareTo(y[name].ToString());
                        }
                        break;
                    }
                default:
                    {
                        // Both values are converted to float, and a null value converts to 0.
                        // Numbers that differ only past about seven significant digits compare as
                        // equal.
                        if (Convert.ToSingle(x[name]) > Convert.ToSingle(y[name]))
                        {
                            result = 1;
                        }
                        else if (Convert.ToSingle(x[name]) < Convert.ToSingle(y[name]))
                        {
                            result = -1;
                        }
                        else
                        {
                            result = 0;
                        }
                        break;
                    }
            }
            return result;
        }


        #endregion
    }
    
}
