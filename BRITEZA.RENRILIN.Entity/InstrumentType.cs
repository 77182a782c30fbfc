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
        Index = CNIndex,
        /// <summary>
        /// A股
        /// </summary>
        CNAEquity = 0x02,
        A = CNAEquity,
        AStock = CNAEquity,
        EquityA = CNAEquity,
        ShangHaiA = CNAEquity,
        ShenZhenA = CNAEquity,
        /// <summary>
        /// 沪深A股
        /// </summary>
        HS = CNAEquity,
        /// <summary>
        /// A股权证
        /// </summary>
        CNAWarrant = 0x03,
        Warrant = CNAWarrant,
        /// <summary>
        /// B股
        /// </summary>
        CNBEquity = 0x04,
        B = CNBEquity,
        EquityB = CNBEquity,
        /// <summary>
        /// B股权证
        /// </summary>
        CNBWarrant = 0x05,
        /// <summary>
        /// 基金
        /// </summary>
        CNFund = 0x06,
        Fund = CNFund,
        /// <summary>
        /// 国债
        /// </summary>
        CNGovBond = 0x07,
        GovernmentBonds = CNGovBond,
        GovermentBond = CNGovBond,
        /// <summary>
        /// 企业债
        /// </summary>
        CNEnterpriceBond = 0x08,
        CorporateBonds = CNEnterpriceBond,
        CorporationBond = CNEnterpriceBond,
        /// <summary>
        /// 金融债
        /// </summary>
        CNFinancalBond = 0x09,
        /// <summary>
        /// 可转换债
        /// </summary>
        CNConvertableBond = 0x0A,
        ConvertBond = CNConvertableBond,
        ConvertibleBond = CNConvertableBond,
        /// <summary>
        /// 回购
        /// </summary>
        CNRepoBond = 0x0B,
        BuyBackRepurchaseBond = CNRepoBond,
        /// <summary>
        /// 成长股
        /// </summary>
        CNGrowingEquity = 0x0D,
        /// <summary>
        /// 中小企业板
        /// </summary>
        SME = CNGrowingEquity,
        SmallMediumEnterprise = CNGrowingEquity,
        /// <summary>
        /// 创业板
        /// </summary>
        GEM = 0x15,
        StartUpSecondBoard = GEM,
        GrowthEnterprise = GEM,
        /// <summary>
        /// 股票指数期货
        /// </summary>
        IF = 0x16,
        FutureIndex = IF,
        Stockfutures = IF,
        Future = IF,
        /// <summary>
        /// 流通权证
        /// </summary>
        TradableWarrant = 0x17,
        /// <summary>
        /// 可交换公司债
        /// </summary>
        ExchangeableCorporationBond = 0x18,
        /// <summary>
        /// 商品期货
        /// </summary>
        QH = 0x19,
        /// <summary>
        /// 期权
        /// </summary>
        QY = 0x1A,
        /// <summary>
        /// 台湾
        /// </summary>
        TW = 0x1B,
        /// <summary>
        /// 环球(外盘)
        /// </summary>
        环球 = 0x1C,
        /// <summary>
        /// 环球指数
        /// </summary>
        环球指数 = 0x1D,
    }
}
