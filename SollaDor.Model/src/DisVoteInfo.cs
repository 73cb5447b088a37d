/*
 * Links one user to one vote by ID, and has its own row ID.
 */
namespace SollaDor.Model
{
    public class DisVoteInfo
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public int VoteID { get; set; }
    }
}
