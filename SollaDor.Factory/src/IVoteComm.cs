/*
 * Declares vote comments: adding with a separate uid, reply counts and listing by PID, deletion,
 * and per-user lookup.
 */
using SollaDor.Model;
using System.Collections.Generic;

namespace SollaDor.Factory
{
    public interface IVoteComm
    {

        int Add(VoteCommInfo Info, int uid);
        int ReplyCnt(int PID);
        void Del(int ID, int UserID);

      

        List<VoteCommInfo> List( int PID);
        VoteCommInfo Info(int UserID, int VoteID);
    }
}
