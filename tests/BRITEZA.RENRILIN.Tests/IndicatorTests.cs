using System;
using System.Collections.Generic;
using BRITEZA.IndexCenterCore.Common;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using Xunit;

namespace BRITEZA.RENRILIN.Tests
{
    public class IndicatorTests
    {
        /// <summary>
        /// The chart's side of the engine (RTMinDiagram): minute closes as K-lines through Logic.GetProvideKData.
        /// </summary>
        private class Chart : IRealTimeDataMgr.IRealTimeDataMgr
        {
            private readonly HistoryKData data;

            public Chart(params float[] closes)
            {
                KLineData[] k = Array.ConvertAll(closes, c => new KLineData { OpenPx = c, HighPx = c, LowPx = c, LastPx = c, TradeQty = 100 });
                data = Logic.GetProvideKData(new StockCode(ExchangeType.SHSE, "600000"), k, b => 4, false);
            }

            public HistoryKData CurrentBaseQuoteData { get { return data; } }
            public HistoryKData GetCurrentQuoteData() { return data; }
            public IRealTimeDataMgr.RealTimeData GetCurrentQuoteLatestData() { throw new NotImplementedException(); }
            public HistoryKData GetSpecifiedQuoteData(IndexCenterCore.Common.StockInfo info) { throw new NotImplementedException(); }
        }

        // As IndexPortionDiagram.CalculateIdx: the default parameters of the index info, then GetResults.
        private static IndexResultSet Calculate(string name, Chart chart)
        {
            List<float> parms = Logic.SimpleIndexManager.GetIndexInfo(name).ParasList.ConvertAll(p => p.DefaultValue);
            return Logic.GetResults(name, parms, chart);
        }

        [Fact]
        public void MacdOfShortSeriesMatchesHandValues()
        {
            // Slot 0 has no trade yet (price 0), then closes 10, 11, 12.
            // EMA12: 10, 132/13, ...; EMA26: 10, 272/27, ...; at the last bar DIF = 27244/123201,
            // DEA = EMA9(DIF) = 175532/3080025, MACD = 2*(DIF-DEA).
            IndexResultSet rs = Calculate("MACD", new Chart(0, 10, 11, 12));

            Assert.Equal(new[] { "DIF", "DEA", "MACD" }, rs.Lines.ConvertAll(l => l.Name).ToArray());
            Assert.True(float.IsNaN(rs.Lines[0].CurrentValues[0]));
            Assert.Equal(0f, rs.Lines[0].CurrentValues[1]);
            Assert.Equal(0.221135, rs.Lines[0].CurrentValues[3], 6);
            Assert.Equal(0.056990, rs.Lines[1].CurrentValues[3], 6);
            Assert.Equal(0.328288, rs.Lines[2].CurrentValues[3], 6);
            Assert.Equal(LineStyle.StockVolume, rs.Lines[2].LineStyle);
            // IndexPortionDiagram hands on Array lines, LineDiagram draws Dynamic ones (O4).
            Assert.True(rs.Lines[0].ValueType == Value_Type.Array && rs.Lines[0].ValueType == Value_Type.Dynamic);
        }

        [Fact]
        public void RsiOfShortSeriesMatchesHandValues()
        {
            // Changes +1, -0.5, +1. RSI6: up 1, 5/6, 31/36 over |change| 1, 5.5/6, 33.5/36.
            IndexResultSet rs = Calculate("RSI", new Chart(10, 11, 10.5f, 11.5f));

            Assert.Equal(new float[] { 6, 12, 24 }, Logic.SimpleIndexManager.GetIndexInfo("RSI").ParasList.ConvertAll(p => p.DefaultValue).ToArray());
            Assert.True(float.IsNaN(rs.Lines[0].CurrentValues[0]));
            Assert.Equal(100f, rs.Lines[0].CurrentValues[1], 3);
            Assert.Equal(90.909, rs.Lines[0].CurrentValues[2], 3);
            Assert.Equal(92.537, rs.Lines[0].CurrentValues[3], 3);
            Assert.Equal(96.029, rs.Lines[1].CurrentValues[3], 3);
            Assert.Equal(97.963, rs.Lines[2].CurrentValues[3], 3);
            Assert.Equal(new float[] { 20, 50, 80 }, rs.Axises.ToArray());
        }

        [Fact]
        public void UnknownIndicatorHasNoInfoAndNoResult()
        {
            // "涨跌家数" is a tab the engine doesn't know: IndexPortionDiagram then keeps parms null
            // and draws the up/down counts only while the result is null.
            Assert.Null(Logic.SimpleIndexManager.GetIndexInfo("涨跌家数"));
            Assert.Null(Logic.GetResults("涨跌家数", null, new Chart(10, 11)));
        }
    }
}
