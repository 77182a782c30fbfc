using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Client.Common;
using BRITEZA.RENRILIN.Entity;
using Xunit;

namespace BRITEZA.RENRILIN.Tests
{
    [Collection("UserData")]
    public class ClientCommonTests
    {
        [Fact]
        public void NextWrapsInListOrder()
        {
            StockCode a = new StockCode(ExchangeType.SH, "900901"), b = new StockCode(ExchangeType.SZSE, "200002"), c = new StockCode(ExchangeType.SH, "900902");
            foreach (StockCode code in new[] { a, b, c })
                StockDA.Set(code, new StockInfo { StockId = code.StockId });
            StockDA.ResetStockCodeList(new List<StockCode> { c, a, b });

            Assert.Equal(b, StockDA.Next(c, -1));
            Assert.Equal(c, StockDA.Next(b, 1));
            Assert.Equal(a, StockDA.Next(a, 3));
            Assert.Equal(c, StockDA.Next(a, -4));
        }

        [Fact]
        public void SelfSelectStocksPersistAndReadBack()
        {
            File.Delete(Path.Combine(Application.StartupPath, "UserData", "UserDefine.xml"));
            StockCode a = new StockCode(ExchangeType.SH, "600000"), b = new StockCode(ExchangeType.SZSE, "000001");
            UserDefineFactory factory = new UserDefineFactory();
            factory.InsertStockToUserDefineGroup(a);
            factory.InsertStockToUserDefineGroup(b);
            factory.InsertStockToUserDefineGroup(a);
            factory.DeleteStockFromUserDefineGroup(a);
            factory.InsertStockToUserDefineGroup(a);

            Assert.Equal(new[] { b, a }, new UserDefineFactory().GetStockListById((int)UserDefineCategory.SelfSelectStock));
        }

        [Fact]
        public void GetObjectsReadsConsecutivePackedRecordsAtAnOffset()
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(new byte[] { 9, 9, 9 }, 0, 3);
            foreach (int v in new[] { 93000, 12, 34, 93100, 56, 78 })
                ms.Write(BitConverter.GetBytes(v), 0, 4);

            StockUpDownStatData[] items = BinaryUtility.GetObjects<StockUpDownStatData>(ms.ToArray(), 3, 2);

            Assert.Equal(new[] { 93000, 12, 34, 93100, 56, 78 },
                new[] { items[0].TimeStamp, items[0].UpCount, items[0].DownCount, items[1].TimeStamp, items[1].UpCount, items[1].DownCount });
        }

        [Fact]
        public void DataConfigKeepsAValueAcrossAReload()
        {
            DataConfig.SetValue("DefineNewsMine", "off");
            DataConfig.Load();
            Assert.Equal("off", DataConfig.GetValue("DefineNewsMine"));
        }
    }
}
