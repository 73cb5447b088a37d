/*
 * One option of a vote: its name, vote id and Cnt counter.
 */
namespace SollaDor.Model
{
    public class VoteOptionInfo
    {
        public int Cnt { get; set; }
        public int ID { get; set; }
        public string OptionName { get; set; }
        public int VoteID { get; set; }
    }
}
