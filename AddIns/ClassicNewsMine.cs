/*
 * Holds one security's information-mine items for a day: a list wrapper with the security's id and
 * name, and an item type with title, publish date and time as integers plus a date string, an
 * identifier string and its kind (announcement, news or comment). The wrapper creates its list
 * once and exposes it without a setter, so callers add items to it directly and it is never null.
 */
using System.Collections.Generic;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 一只证券当日的信息地雷(公告、新闻、点评)
    /// </summary>
    public class ClassicNewsMineList
    {
        private List<ClassicNewsMine> classicNewsMines = new List<ClassicNewsMine>();

        public string StockID { get; set; }
        public string StockName { get; set; }
        public List<ClassicNewsMine> ClassicNewsMines { get { return classicNewsMines; } }
    }

    public class ClassicNewsMine
    {
        public string StockID { get; set; }
        public string StockName { get; set; }
        public string Title { get; set; }
        /// <summary>yyyyMMdd</summary>
        public int PDate { get; set; }
        /// <summary>HHmm</summary>
        public int PTime { get; set; }
        /// <summary>yyyy-MM-dd</summary>
        public string PDateTime { get; set; }
        public string Guid { get; set; }
        public ClassicNewsMineType Type { get; set; }
    }

    public enum ClassicNewsMineType
    {
        /// <summary>公告</summary>
        Gonggao,
        /// <summary>新闻</summary>
        Xinwen,
        /// <summary>点评</summary>
        dianping
    }
}
