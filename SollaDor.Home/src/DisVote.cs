/*
 * Passes a DisVoteInfo straight to the IDisVote data object that the factory supplies and returns
 * its integer result.
 */
using SollaDor.Model;

namespace SollaDor.Home
{
    public class DisVote
    {
        private SollaDor.Factory.IDisVote dal;
        public DisVote()
        {
            dal = SollaDor.Factory.DataAccess.CreateDisVote();
        }

        public int Add(DisVoteInfo Info)
        {
            return dal.Add(Info);
        }
    }
}
