namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 取图表数据的周期(baseData: 基础数据)；RTMinDiagram.TransFSPeriods 是一例
    /// </summary>
    public delegate int TransFSPeriods(bool baseData);
}
