/*
 * Vote options: adding, a count increment, a single lookup and per-vote lists, each forwarded to
 * an IVoteOption from DataAccess.CreateVoteOption.
 */
using System.Collections.Generic;

using SollaDor.Factory;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.Home
{
    /// <summary>
    /// VoteOption 的摘要说明
    /// </summary>
    public class VoteOption
    {
        private IVoteOption dal;
        public VoteOption()
        {
            dal = DataAccess.CreateVoteOption();
        }

        /// <summary>
        /// 发起投票
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public int Add(VoteOptionInfo Info)
        {
            return dal.Add(Info);
        }
        /// <summary>
        /// Increments through the data layer by option ID and returns its int.
        /// </summary>
        public int AddCnt(int ID)
        {
            return dal.AddCnt(ID);
        }
        public VoteOptionInfo Info(int ID)
        {
            return dal.Info(ID);
        }
        public List<VoteOptionInfo> OptionList(int VoteID)
        {
            return dal.OptionList(VoteID);
        }

        /// <summary>
        /// The overload with UserID also returns a bool through tf, which the data layer sets along
        /// with the option list.
        /// </summary>
        public List<VoteOptionInfo> OptionList(int VoteID, int UserID, out bool tf)
        {
            return dal.OptionList(VoteID, UserID, out tf);
        }
    }
}
