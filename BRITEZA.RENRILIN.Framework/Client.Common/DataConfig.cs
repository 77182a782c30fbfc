/*
 * Keeps client key/value settings in a dictionary that is filled on first use and mirrors
 * UserData\DataConfig.xml through LocalFile. The first GetValue or SetValue call loads the file.
 * Every SetValue then rewrites the whole file from the dictionary, so the file holds every key
 * seen so far. All access goes through one lock, and Load takes the lock again, which is allowed
 * because Monitor locks are reentrant.
 */
using System.Collections.Generic;
using System.Xml;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 客户端配置项(键值),保存在 UserData\DataConfig.xml,重启后仍然有效
    /// </summary>
    public static class DataConfig
    {
        private const string FileName = "DataConfig.xml";
        private static readonly object sync = new object();
        /// <summary>
        /// Null until the first read or write. Load replaces it with a new dictionary, and a key
        /// repeated in the file keeps its last value.
        /// </summary>
        private static Dictionary<string, string> values;

        /// <summary>
        /// 取配置值,没有时返回 null
        /// </summary>
        public static string GetValue(string key)
        {
            lock (sync)
            {
                if (values == null)
                    Load();
                string value;
                return values.TryGetValue(key, out value) ? value : null;
            }
        }

        /// <summary>
        /// 设置配置值并写入文件
        /// </summary>
        public static void SetValue(string key, string value)
        {
            lock (sync)
            {
                if (values == null)
                    Load();
                values[key] = value;
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("DataConfig");
                doc.AppendChild(root);
                foreach (KeyValuePair<string, string> pair in values)
                {
                    XmlElement item = doc.CreateElement("Item");
                    item.SetAttribute("Key", pair.Key);
                    item.SetAttribute("Value", pair.Value);
                    root.AppendChild(item);
                }
                // Saved inside the lock so two writers cannot interleave their files.
                LocalFile.Save(doc, FileName);
            }
        }

        /// <summary>
        /// 从文件重新读入全部配置值
        /// </summary>
        private static void Load()
        {
            lock (sync)
            {
                values = new Dictionary<string, string>();
                foreach (XmlElement item in LocalFile.Load(FileName, "DataConfig").DocumentElement.SelectNodes("Item"))
                    values[item.GetAttribute("Key")] = item.GetAttribute("Value");
            }
        }
    }
}
