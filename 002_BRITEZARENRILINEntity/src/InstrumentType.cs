namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 证券类型标识
    /// </summary>
    public enum InstrumentType
    {
        /// <summary>
        /// 未定义
        /// </summary>
        Unknown = 0x0c,
        /// <summary>
        /// 指数
        /// </summary>
        CNIndex = 0x01,
        /// <summary>
        /// A股
        /// </summary>
        CNAEquity = 0x02,
        /// <summary>
        /// A股权证
        /// </summary>
        CNAWarrant = 0x03,
        /// <summary>
        /// B股
        /// </summary>
        CNBEquity = 0x04,
        /// <summary>
        /// B股权证
        /// </summary>
        CNBWarrant = 0x05,
        /// <summary>
        /// 基金
        /// </summary>
        CNFund = 0x06,
        /// <summary>
        /// 国债
        /// </summary>
        CNGovBond = 0x07,
        /// <summary>
        /// 企业债
        /// </summary>
        CNEnterpriceBond = 0x08,
        /// <summary>
        /// 金融债
        /// </summary>
        CNFinancalBond = 0x09,
        /// <summary>
        /// 可转换债
        /// </summary>
        CNConvertableBond = 0x0A,
        /// <summary>
        /// 回购
        /// </summary>
        CNRepoBond = 0x0B,
        /// <summary>
        /// 成长股
        /// </summary>
        CNGrowingEquity = 0x0D,
        /// <summary>
        /// 创业板
        /// </summary>
        GEM = 0x15,
        /// <summary>
        /// 股票指数期货
        /// </summary>
        IF = 0x16
    }
}
