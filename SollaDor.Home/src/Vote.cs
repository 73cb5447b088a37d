/*
 * Vote facade for creating and deleting votes, for counters, for one vote's details and for
 * several DataTable listings: friends' new and joined votes, hot votes, a user's own and joined
 * votes, and related votes. All of it is forwarded to an IVote from DataAccess.CreateVote.
 */
using System.Data;

using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    /// Vote 的摘要说明
    /// </summary>
    public class Vote
    {
        private IVote dal;
        public Vote()
        {
            dal = DataAccess.CreateVote();
        }

        /// <summary>
        /// 发起投票
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int Add(VoteInfo Info)
        {
            return dal.Add(Info);
        }
        public int Del(int VoteID, int UserID)
        {
            return dal.Del(VoteID, UserID);
        }
        /// <summary>
        /// AddJCnt takes a vote ID and MyAddCnt takes a user ID; both return the data layer's int
        /// unchanged.
        /// </summary>
        public int AddJCnt(int ID)
        {
            return dal.AddJCnt(ID);
        }
        public int MyAddCnt(int UserID)
        {
            return dal.MyAddCnt(UserID);
        }
        public VoteInfo Info(int ID)
        {
            return dal.Info(ID);
        }
        /// <summary>
        /// Num comes first in each listing call and is forwarded untouched.
        /// </summary>
        public DataTable FriendNewVoteList(int Num, int UserID)
        {
            return dal.FriendNewVoteList(Num, UserID);
        }
        public DataTable FriendNewJoinVoteList(int Num, int UserID)
        {

            return dal.FriendNewJoinVoteList(Num, UserID);
        }
        public DataTable HotVote(int Num)
        {
            return dal.HotVote(Num);
        }
        public DataTable MyAddVote(int Num, int UserID)
        {
            return dal.MyAddVote(Num, UserID);
        }
        /// <summary>
        /// Same as the two-argument MyAddVote plus a VoteID, forwarded to the matching
        /// three-argument data-layer overload.
        /// </summary>
        public DataTable MyAddVote(int Num, int UserID, int VoteID)
        {
            return dal.MyAddVote(Num, UserID, VoteID);
        }
        public DataTable MyJoinVote(int Num, int UserID)
        {
            return dal.MyJoinVote(Num, UserID);
        }
        public DataTable FriendVote(int UserID, int VoteID)
        {
            return dal.FriendVote(UserID, VoteID);
        }
        public DataTable OtherVote(int UserID, int VoteID)
        {
            return dal.OtherVote(UserID, VoteID);
        }
    }
}
