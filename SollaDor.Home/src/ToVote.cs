using SollaDor.Model;
using SollaDor.Common;
using SollaDor.Factory;

namespace SollaDor.Home
{
    /// <summary>
    /// ToVote 的摘要说明
    /// </summary>
    public class ToVote
    {
        private IToVote dal;
        public ToVote()
        {
            dal = DataAccess.CreateToVote();
        }

        /// <summary>
        /// 添加投票
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int Add(ToVoteInfo Info)
        {
            return dal.Add(Info);
        }

        /// <summary>
        /// 判断是否已经投标
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="VoteID"></param>
        /// <returns></returns>
        public bool IsVote(int UserID, int VoteID)
        {
            return dal.IsVote(UserID, VoteID);
        }
        /// <summary>
        /// The argument order is VoteID then UserID, the reverse of IsVote.
        /// </summary>
        public ToVoteInfo Info(int VoteID, int UserID)
        {
            return dal.Info(VoteID, UserID);
        }
    }
}
