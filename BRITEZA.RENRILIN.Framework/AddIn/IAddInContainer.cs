namespace BRITEZA.RENRILIN.AddIn
{
    /// <summary>
    /// 插件宿主（外壳）。
    /// </summary>
    public interface IAddInContainer
    {
        /// <summary>
        /// 打开文档，如 "报价 0.Category=StockGroup-3-0;0.ItemFunctionId=分时"：
        /// 文档名经文档表映射到部件，"序号.参数=值" 设置第几个部件的 [AddInParameter]。
        /// </summary>
        void LoadDocument(string document);

        /// <summary>
        /// 把值交给当前文档各部件中该类型的 [AddInParameter]。
        /// </summary>
        void SetValue(object value);
    }
}
