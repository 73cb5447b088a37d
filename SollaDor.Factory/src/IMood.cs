/*
 * Mood contract on MiniBlogInfo covering saving, deleting with an isAdmin flag, lookups, comments,
 * paged search, recommendation updates and locking.
 */
using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    /// <summary>
    /// Argument order differs between similar checks: CheckAuthority here takes the host first,
    /// while IGBook.CheckAuthority and INotepad.Authority take the guest first.
    /// </summary>
    public interface IMood
    {
        //保存心情
        int SaveMini(int userId, string content, string MType);
        //删除心情
        int DeleteMini(int userId, int miniId, bool isAdmin);
        //心情信息
        MiniBlogInfo GetMiniInfo(int MiniID);
        //检查权限
        bool CheckAuthority(int hostId, int guestId);
        //最新心情
        MiniBlogInfo GetLastInfo(int vistor, int owner);
        //心情评论列表
        IDataReader GetMiniComment(int Mid);
        //心情评论数
        int GetMiniCount(int mid);
        //保存心情评论
        void SaveMiniComment(int mid, string Content, int UserID, int CommentID);
        //删除心情评论
        void DelMiniComent(int bid);
        //搜索心情
        DataTable Search(int searchCondition, string keyword, int orderType, int pageIndex, int pageSize, out int recordCount, out int pageCount);
        //更新推荐值
        void updateMiniRec(int ID, int NUM);
        //加锁或解锁
        int ChangeLock(int userId, int miniBlogId, bool lockSate);
    }
}
