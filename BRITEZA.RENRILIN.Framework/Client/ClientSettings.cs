using System.Collections.Specialized;
using System.Configuration;

namespace BRITEZA.RENRILIN.Client
{
    /// <summary>
    /// 程序设置：启动时读自 BRITEZA.RENRILIN.Client.exe.config 的 appSettings，Set 只改内存中的值。
    /// 文档表键 "Document.文档名"（值为逗号分隔的部件名），联动表键 "Linkage.发布名"（值为订阅名）。
    /// </summary>
    public static class ClientSettings
    {
        private static NameValueCollection values;

        private static NameValueCollection Values
        {
            get
            {
                if (values == null)
                    values = new NameValueCollection(ConfigurationManager.AppSettings);
                return values;
            }
        }

        /// <summary>未设置时返回 null。</summary>
        public static string Get(string key)
        {
            return Values[key];
        }

        public static void Set(string key, string value)
        {
            Values[key] = value;
        }
    }
}
