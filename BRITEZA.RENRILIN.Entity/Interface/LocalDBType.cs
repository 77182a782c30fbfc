namespace BRITEZA.RENRILIN.Entity.Interface
{
    /// <summary>
    /// 本地数据库类型
    /// </summary>
    public enum LocalDBType
    {
        /// <summary>
        /// 普通类型
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Zip压缩类型
        /// </summary>
        Zip = 1,
        /// <summary>
        /// Dll压缩类型
        /// </summary>
        Compression = 2,
        /// <summary>
        /// 系统板块库
        /// </summary>
        System = 3,
        Sys = System,
        /// <summary>
        /// 基本板块库(热点板块)
        /// </summary>
        Basic = 4,
        /// <summary>
        /// 概念板块库
        /// </summary>
        Conceptual = 5,
    }
}
