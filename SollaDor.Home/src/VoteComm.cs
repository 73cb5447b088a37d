/*
 * Vote comments: adding, a reply count, deleting, a single lookup and a list by parent, each
 * forwarded to an IVoteComm from DataAccess.CreateVoteComm.
 */
using System.Collections.Generic;

using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    /// 投票评论类
    /// </summary>
    public class VoteComm
    {
        private IVoteComm dal;

        public VoteComm()
        {
            dal = DataAccess.CreateVoteComm();
        }

        /// <summary>
        /// 投票评论
        /// </summary>
        /// <param name="Info"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public int Add(VoteCommInfo Info, int uid)
        {
            return dal.Add(Info, uid);
        }
        public int ReplyCnt(int PID)
        {
            return dal.ReplyCnt(PID);
        }
        /// <summary>
        /// Returns nothing, so callers get no signal from this class about whether the delete took
        /// effect.
        /// </summary>
        public void Del(int ID, int UserID)
        {
            dal.Del(ID, UserID);
        }

        /// <summary>
        /// Looks up by user and vote, not by comment ID.
        /// </summary>
        public VoteCommInfo Info(int UserID, int VoteID)
        {
            return dal.Info(UserID, VoteID);
        }
        public List<VoteCommInfo> List(int PID)
        {
            return dal.List(PID);
        }
    }
}
