/*
 * Declares adding ToVoteInfo records, a vote check, and lookup of one record by vote and user ID.
 */
using SollaDor.Model;

namespace SollaDor.Factory
{
    public interface IToVote
    { 

        int Add(SollaDor.Model.ToVoteInfo Info);

        bool IsVote(int UserID, int VoteID);

        ToVoteInfo Info(int VoteID, int UserID);
    }
}
