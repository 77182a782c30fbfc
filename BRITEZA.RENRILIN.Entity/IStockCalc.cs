/*
 * Per-security calculations that each return a float; only the historical turnover rate takes an
 * input, a K-line record.
 */
namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 现货数据计算接口
    /// </summary>
    public interface IStockCalc
    {
        float GetUpDownRange();
        float GetUpDownRadio();
        float GetWaveRadio();
        float GetTurnOverRate();
        float GetHistoryTurnOverRate(KLineData ki);
        float GetPERadio();
        float GetTotalPrice();
    }
}
