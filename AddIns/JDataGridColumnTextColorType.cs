namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 数据表格文字颜色类型
    /// </summary>
    public enum JDataGridColumnTextColorType
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default,
        /// <summary>
        /// 涨
        /// </summary>
        Up,
        /// <summary>
        /// 跌
        /// </summary>
        Down,
        /// <summary>
        /// 动态
        /// </summary>
        Dynamic,
        /// <summary>
        /// 其它
        /// </summary>
        Other,
        /// <summary>
        /// 普通
        /// </summary>
        Normal
    }
}
