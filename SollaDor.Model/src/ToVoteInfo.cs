/*
 * One user's ballot in a vote; OptionID is a string, not an int.
 */
namespace SollaDor.Model
{
    public class ToVoteInfo
    {
        public string Content { get; set; }
        public int ID { get; set; }
        public string OptionID { get; set; }
        public int UserID { get; set; }
        public int VoteID { get; set; }
    }
}
