using System.Data;
using System.Data.SqlClient;

namespace SollaDor.Factory
{
    /// <summary>
    /// Guest-book contract.
    /// </summary>
    public interface IGBook
    {
        /// <summary>
        /// 添加或编辑留言。（id大于0时，为编辑留言）。
        /// </summary>
        /// <param name="id"></param>
        /// <param name="senderId"></param>
        /// <param name="receiverId"></param>
        /// <param name="content"></param>
        /// <param name="pid"></param>
        /// <param name="ispub"></param>
        /// <returns></returns>
        int Edit(int id, int senderId, int receiverId, string content, int pid, int ispub);
        /// <summary>
        /// 删除一条留言。
        /// </summary>
        /// <param name="userId">收留者(或者留言者)</param>
        /// <param name="id">留言ID</param>
        /// <returns></returns>
        int Delete(int userId, int id);
        /// <summary>
        /// 取得留言回复列表。（pid与id无关，只是这里将留言者与收留者同为一个编号）
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ParentID"></param>
        /// <returns></returns>
        IDataReader GetRepayBook(int UserID, int ParentID);
        /// <summary>
        /// 检查留言权限。
        /// </summary>
        /// <param name="guestId">来访者ID</param>
        /// <param name="masterId">房主ID</param>
        /// <returns></returns>
        bool CheckAuthority(int guestId, int masterId);
        //收到的留言(不含回复),topNum条一页,Page从1开始
        System.Collections.Generic.List<SollaDor.Model.GBookInfo> getAllByUserID(int UserID, int topNum, int Page);
        //被留言次数
        int getCountByID(int userID);
    }
}
