/*
 * Holds a timestamp and rising and falling counts as three 4-byte integers. Pack 1 with sequential
 * layout marshals them as a 12-byte record in that order, with no padding. ToString joins them
 * with commas.
 */
using System.Runtime.InteropServices;
namespace BRITEZA.RENRILIN.Entity
{
	/// <summary>
	/// 服务器返回的分析数据.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
	public struct StockUpDownStatData
	{
		[MarshalAs(UnmanagedType.I4)]
		private int timeStamp;

		/// <summary>
		/// 时间戳.
		/// </summary>
		public int TimeStamp
		{
			get { return timeStamp; }
			set { timeStamp = value; }
		}

		[MarshalAs(UnmanagedType.I4)]
		private int upCount;

		/// <summary>
		/// 上涨数.
		/// </summary>
		public int UpCount
		{
			get { return upCount; }
			set { upCount = value; }
		}

		[MarshalAs(UnmanagedType.I4)]
		private int downCount;

		/// <summary>
		/// 下跌数.
		/// </summary>
		public int DownCount
		{
			get { return downCount; }
			set { downCount = value; }
		}

		/// <summary>
		/// 转换成字符串.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Example: timestamp 930, 12 up and 5 down give "930,12,5".
			return string.Format("{0},{1},{2}", timeStamp, upCount, downCount);
		}
	}

}
