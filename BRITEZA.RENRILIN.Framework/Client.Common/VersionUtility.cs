using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 随版本发布的设置(ClientSettings,即程序配置文件的 appSettings)
    /// </summary>
    public static class VersionUtility
    {
        private static readonly Dictionary<string, string> defaults = new Dictionary<string, string>
        {
            { "KLine_Page", "K线" },
            // {0} 为板块编号
            { "QuoteTableByStockGroup", "报价 0.Category=StockGroup-{0}-0;0.ItemFunctionId=分时" },
        };

        /// <summary>
        /// 取设置 key:T 为 string 时是设置的文本(没有时取默认值);
        /// T 为 Icon 时设置是程序目录下的图标文件,没有时是空白图标
        /// </summary>
        public static T GetObject<T>(string key)
        {
            string value = ClientSettings.Get(key);
            if (typeof(T) == typeof(Icon))
            {
                string path = value == null ? null : Path.Combine(Application.StartupPath, value);
                return (T)(object)(path != null && File.Exists(path) ? new Icon(path) : BlankIcon());
            }
            if (value == null)
                defaults.TryGetValue(key, out value);
            return (T)(object)value;
        }

        /// <summary>
        /// 16x16 全透明的 32 位图标
        /// </summary>
        private static Icon BlankIcon()
        {
            const int size = 16, xor = size * size * 4, and = size * 4;
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                w.Write((short)0); w.Write((short)1); w.Write((short)1);
                w.Write((byte)size); w.Write((byte)size); w.Write((byte)0); w.Write((byte)0);
                w.Write((short)1); w.Write((short)32); w.Write(40 + xor + and); w.Write(22);
                w.Write(40); w.Write(size); w.Write(size * 2); w.Write((short)1); w.Write((short)32);
                w.Write(0); w.Write(xor + and); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
                w.Write(new byte[xor + and]);
                w.Flush();
                ms.Position = 0;
                return new Icon(ms);
            }
        }
    }
}
