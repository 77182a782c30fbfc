/*
 * Converts between values and raw bytes. GetBytes packs a StockCode into a fixed 13-byte key.
 * GetObjects reads a run of fixed-size structs out of a byte array by marshaling from a pinned
 * buffer.
 */
using System;
using System.Runtime.InteropServices;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    public static class BinaryUtility
    {
        /// <summary>
        /// 13 字节的证券代码:交易所 1 字节 + 代码 12 字节(UTF-16LE,补零)
        /// </summary>
        public static byte[] GetBytes(StockCode stockCode)
        {
            byte[] bytes = new byte[13];
            bytes[0] = (byte)stockCode.Exchange;
            Buffer.BlockCopy(UnicodeUtility.GetBytes(stockCode.StockId, 12), 0, bytes, 1, 12);
            return bytes;
        }

        /// <summary>
        /// 从 offset 起读 count 个连续的结构记录(按 T 的内存布局,如 Pack=1)
        /// </summary>
        public static T[] GetObjects<T>(byte[] data, int offset, int count) where T : struct
        {
            // Uses the marshaled size, which follows the struct's layout attributes rather than
            // its managed size.
            int size = Marshal.SizeOf(typeof(T));
            // For example, size 8, offset 4 and count 3 need 28 bytes; a shorter array throws
            // before anything is read.
            if (offset < 0 || count < 0 || offset + count * size > data.Length)
                throw new ArgumentOutOfRangeException("count");
            T[] items = new T[count];
            // Pinning keeps the array from moving while raw addresses into it are in use; the
            // finally block frees it on every path.
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                IntPtr p = handle.AddrOfPinnedObject();
                for (int i = 0; i < count; i++)
                    items[i] = (T)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + offset + i * size), typeof(T));
            }
            finally
            {
                handle.Free();
            }
            return items;
        }
    }
}
