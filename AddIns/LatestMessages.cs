/*
 * Plain data holders for forum content: a topic list with a total count and its topics, each topic
 * carrying IDs, a title and its posting date and time in several encodings, and a post summary
 * list holding title, author, time, click count and reply count.
 */
using System.Collections.Generic;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 论坛话题列表(topiclistInf_*.xml)
    /// </summary>
    public class LatestMessages
    {
        /// <summary>
        /// Created with the object, so Topics is never null; callers add to this list through the
        /// getter, since there is no setter.
        /// </summary>
        private List<LatestMessage> topics = new List<LatestMessage>();

        public int Total { get; set; }
        public List<LatestMessage> Topics { get { return topics; } }
    }

    /// <summary>
    /// 论坛话题
    /// </summary>
    public class LatestMessage
    {
        public string ID { get; set; }
        public string ForumID { get; set; }
        public string ForumName { get; set; }
        public string TitleName { get; set; }
        /// <summary>HHmm</summary>
        public int PTime { get; set; }
        /// <summary>yyyyMMdd</summary>
        public int PDate { get; set; }
        /// <summary>yyyy-MM-dd HH:mm</summary>
        public string PDateTime { get; set; }
    }

    /// <summary>
    /// 论坛帖子概要
    /// </summary>
    public class DefineNewsMine
    {
        public string TitleName { get; set; }
        public string UserName { get; set; }
        public string UserID { get; set; }
        public string Ptime { get; set; }
        public int ClickNum { get; set; }
        public int Renum { get; set; }
    }

    /// <summary>
    /// 论坛帖子列表
    /// </summary>
    public class DefineNewsMineList : List<DefineNewsMine>
    {
    }
}
