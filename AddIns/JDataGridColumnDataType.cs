using System;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 数据列数据类型
    /// </summary>
    public enum JDataGridColumnDataType
    {
        /// <summary>
        /// 字符类型
        /// </summary>
        String,
        /// <summary>
        /// 整型
        /// </summary>
        Int,
        /// <summary>
        /// 浮点型
        /// </summary>
        Decimal
    }
}
