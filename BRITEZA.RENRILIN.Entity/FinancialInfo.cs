/*
 * Carries one reporting period's financial figures for a security as a mutable value type.
 * ReportDate is an integer date and the rest are float figures. As a struct it is copied on
 * assignment, and default gives all zeros.
 */
namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 财务数据
    /// </summary>
    public struct FinancialInfo
    {
        /// <summary>
        /// 报告期 yyyyMMdd
        /// </summary>
        public int ReportDate { get; set; }
        public float NetProfit { get; set; }
        /// <summary>
        /// 总股本
        /// </summary>
        public float OutStandingShares { get; set; }
        /// <summary>
        /// 流通股本
        /// </summary>
        public float PublicFloatShareQty { get; set; }
        public float TotalProperty { get; set; }
        public float FlowProperty { get; set; }
        public float MainIncoming { get; set; }
        public float TotalProfit { get; set; }
        public float EarningPerShare { get; set; }
        public float AvgValuePerShare { get; set; }
        public float TotalHolders { get; set; }
        public float CurrentRatio { get; set; }
    }
}
