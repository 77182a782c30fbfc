/*
 * Encodes text as fixed-length UTF-16LE at two bytes per character. For example, "AB" with length
 * 6 gives four text bytes followed by two zeros, and null gives all zeros.
 */
using System;
using System.Text;

namespace BRITEZA.RENRILIN.Client.Common
{
    public static class UnicodeUtility
    {
        /// <summary>
        /// 字符串的 UTF-16LE 字节,截断或补零到 length 个字节
        /// </summary>
        public static byte[] GetBytes(string value, int length)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(value ?? string.Empty);
            Array.Resize(ref bytes, length);
            return bytes;
        }
    }
}
