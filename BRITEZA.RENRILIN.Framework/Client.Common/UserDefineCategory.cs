namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 用户自定义分类(Category.Define 的值)
    /// </summary>
    public enum UserDefineCategory
    {
        /// <summary>
        /// 自选股
        /// </summary>
        SelfSelectStock = 0,
    }
}
