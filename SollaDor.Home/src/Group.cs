using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    /// 组类
    /// </summary>
    public class Group
    {
        private IGroup dal;
        public Group()
        {
            dal = DataAccess.CreateGroup();
        }

        /// <summary>
        /// 发表话题
        /// </summary>
        /// <param name="Info">话题信息类</param>
        /// <returns></returns>
        public int Add(GroupDiscussInfo Info)
        {
            return dal.Add(Info);
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="Content"></param>
        /// <param name="UserID"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int Edit(string Content, int UserID, int ID)
        {
            return dal.Edit(Content, UserID, ID);
        }
        /// <summary>
        /// This overload has no user id, so there is no ownership restriction here. The overload
        /// below passes the owner.
        /// </summary>
        public int Del(int ID)
        {
            return dal.Del(ID);
        }
        public int Del(int ID, int UserID)
        {
            return dal.Del(ID, UserID);
        }

        /// <summary>
        /// 回复
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int Replay(GroupDiscussInfo Info)
        {
            return dal.Replay(Info);
        }

        /// <summary>
        /// 锁定
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int Lock(int ID)
        {
            return dal.Lock(ID);
        }

        /// <summary>
        /// 解除锁定
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int UnLock(int ID)
        {
            return dal.UnLock(ID);
        }

        /// <summary>
        /// 置顶
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int Top(int ID)
        {
            return dal.Top(ID);
        }

        /// <summary>
        /// 解除置顶
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int UnTop(int ID)
        {
            return dal.UnTop(ID);
        }

        /// <summary>
        /// 取得话题
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public GroupDiscussInfo Info(int ID)
        {
            return dal.Info(ID);
        }
    }
}
