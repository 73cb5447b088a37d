/*
 * Holder for one job entry: company, description, join and leave month and year as ints, an int
 * IsStill flag, owner id and IP.
 */
namespace SollaDor.Model
{
    public class UserCareerInfo
    {
        public string Company { get; set; }
        public string Description { get; set; }
        public int IsStill { get; set; }
        public int JoinMonth { get; set; }
        public int JoinYear { get; set; }
        public int LeaveMonth { get; set; }
        public int LeaveYear { get; set; }
        public string PostIP { get; set; }
        public int UserID { get; set; }
    }
}
