/*
 * Resolves, reads and writes small XML files in a UserData folder under the program directory.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 客户端本地文件(程序目录下的 UserData 文件夹中的小 XML 文件)
    /// </summary>
    internal static class LocalFile
    {
        public static string GetPath(string name)
        {
            string dir = Path.Combine(Application.StartupPath, "UserData");
            // Creates the folder on every call if it is missing, so callers never see a missing
            // directory.
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// 读取文件;文件不存在时返回只有根元素的新文档
        /// </summary>
        public static XmlDocument Load(string name, string root)
        {
            XmlDocument doc = new XmlDocument();
            string path = GetPath(name);
            if (File.Exists(path))
                doc.Load(path);
            else
                doc.AppendChild(doc.CreateElement(root));
            return doc;
        }

        public static void Save(XmlDocument doc, string name)
        {
            doc.Save(GetPath(name));
        }
    }
}
