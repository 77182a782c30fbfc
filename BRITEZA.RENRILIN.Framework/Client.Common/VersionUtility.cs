/*
 * Reads release settings from ClientSettings, fills missing string settings from a built-in
 * default table, and turns icon settings into Icon objects.
 */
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
        /// T 为 Icon 时设置是程序目录下的图标文件,没有时为 null
        /// </summary>
        public static T GetObject<T>(string key)
        {
            string value = ClientSettings.Get(key);
            if (typeof(T) == typeof(Icon))
            {
                // The setting is a file name relative to the program directory. A missing setting
                // or missing file gives null instead of an exception.
                string path = value == null ? null : Path.Combine(Application.StartupPath, value);
                return (T)(object)(path != null && File.Exists(path) ? new Icon(path) : null);
            }
            if (value == null)
                defaults.TryGetValue(key, out value);
            return (T)(object)value;
        }
    }
}
