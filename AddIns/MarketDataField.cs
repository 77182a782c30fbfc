/*
 * Numbers the market data fields with explicit values: 代码 is 0 and the numbering resumes at 2, so
 * casting 1 yields an unnamed value. The futures keys 买价 to 幅度 occupy 26 to 35.
 */
namespace BRITEZA.RENRILIN.AddIns
{
    public enum MarketDataField
    {
        代码 = 0,
        最新 = 2,
        涨跌 = 3,
        涨跌幅 = 4,
        总手 = 5,
        现手 = 6,
        今开 = 7,
        最高 = 8,
        最低 = 9,
        委买价 = 10,
        委卖价 = 11,
        总额 = 12,
        振幅 = 13,
        量比 = 14,
        均价 = 15,
        委比 = 16,
        委差 = 17,
        换手率 = 18,
        多空能量 = 19,
        手笔 = 20,
        内盘 = 21,
        外盘 = 22,
        一分钟涨速 = 23,
        三分钟涨速 = 24,
        五分钟涨速 = 25,
        买价 = 26,
        卖价 = 27,
        买量 = 28,
        卖量 = 29,
        成交量 = 30,
        持仓量 = 31,
        仓差 = 32,
        结算价 = 33,
        开盘 = 34,
        幅度 = 35
    }
}
