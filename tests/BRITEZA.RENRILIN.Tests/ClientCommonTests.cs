/*
 * Tests that StockDA.Next steps through the code list in the order given to ResetStockCodeList,
 * not the order of registration, and wraps around both ends for steps of any size or sign.
 */
using System.Collections.Generic;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using Xunit;

namespace BRITEZA.RENRILIN.Tests
{
    public class ClientCommonTests
    {
        [Fact]
        public void NextWrapsInListOrder()
        {
            StockCode a = new StockCode(ExchangeType.SH, "900901"), b = new StockCode(ExchangeType.SZSE, "200002"), c = new StockCode(ExchangeType.SH, "900902");
            foreach (StockCode code in new[] { a, b, c })
                StockDA.Set(code, new StockInfo { StockId = code.StockId });
            StockDA.ResetStockCodeList(new List<StockCode> { c, a, b });

            // With the list c, a, b, Next wraps by index modulo 3: c is 0 and 0-1 gives 2, so b; b
            // is 2 and 2+1 gives 0, so c; a is 1 and 1+3 gives 1, so a; 1-4 = -3 gives 0, so c.
            Assert.Equal(b, StockDA.Next(c, -1));
            Assert.Equal(c, StockDA.Next(b, 1));
            Assert.Equal(a, StockDA.Next(a, 3));
            Assert.Equal(c, StockDA.Next(a, -4));
        }
    }
}
