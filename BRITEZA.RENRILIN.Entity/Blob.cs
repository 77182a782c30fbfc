using System;
using System.Text;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 应答记录的读取(小端, 同 BitConverter); 每次读取后 i 移到下一字段
    /// </summary>
    internal static class Blob
    {
        public static int ReadInt32(byte[] blob, ref int i)
        {
            int v = BitConverter.ToInt32(blob, i);
            i += 4;
            return v;
        }

        public static float ReadSingle(byte[] blob, ref int i)
        {
            float v = BitConverter.ToSingle(blob, i);
            i += 4;
            return v;
        }

        /// <summary>
        /// 12字节 UTF-16 代码(6个字符, 不足时以'\0'补齐)
        /// </summary>
        public static string ReadCode(byte[] blob, ref int i)
        {
            string v = Encoding.Unicode.GetString(blob, i, 12).TrimEnd('\0');
            i += 12;
            return v;
        }

        /// <summary>
        /// int32 档数 n, 然后 n × (float32 Price, int32 Size)
        /// </summary>
        public static PriceLevel[] ReadLevels(byte[] blob, ref int i)
        {
            PriceLevel[] levels = new PriceLevel[ReadInt32(blob, ref i)];
            for (int k = 0; k < levels.Length; k++)
            {
                levels[k].Price = ReadSingle(blob, ref i);
                levels[k].Size = ReadInt32(blob, ref i);
            }
            return levels;
        }
    }
}
