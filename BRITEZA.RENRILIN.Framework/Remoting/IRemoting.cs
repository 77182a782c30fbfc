using System.Data;

namespace BRITEZA.RENRILIN.Remoting
{
    /// <summary>
    /// 登录与远程服务。
    /// </summary>
    public interface IRemoting
    {
        /// <summary>当前登录用户。</summary>
        UserIdentity Identity { get; }

        IRENRILINFactory RENRILINFactory { get; }
    }

    public class UserIdentity
    {
        public string UserID { get; set; }
        /// <summary>
        /// Right is null until assigned, so reading Right.DataLevel before then throws.
        /// </summary>
        public UserRight Right { get; set; }
    }

    public class UserRight
    {
        /// <summary>
        /// Basic is 0, so a right whose DataLevel is never set counts as Basic.
        /// </summary>
        public UserDataLevel DataLevel { get; set; }
    }

    /// <summary>
    /// 行情数据级别；Depth（深度数据：盘口隧道、操盘线）为付费权限。
    /// </summary>
    public enum UserDataLevel
    {
        Basic = 0,
        Depth = 1
    }

    public interface IRENRILINFactory
    {
        INewsMine GetNewsMine();
    }

    /// <summary>
    /// 信息地雷服务：公告、新闻、点评。每个方法返回列 [0] 证券代码、[1] 名称、[2] 标题、[3] 时间、[4] Guid 的表。
    /// </summary>
    public interface INewsMine
    {
        DataTable GetGongGao(string stockId, int date, bool minute);
        DataTable GetNews(string stockId, int date, bool minute);
        DataTable GetDianPing(string stockId, int date, bool minute);
    }
}
