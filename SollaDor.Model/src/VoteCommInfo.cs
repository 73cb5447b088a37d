/*
 * Holder for one comment on a vote: vote id, PID, author id, content and add time.
 */
using System;

namespace SollaDor.Model
{
    public class VoteCommInfo
    {
        public DateTime AddTime { get; set; }
        public string Content { get; set; }
        public int ID { get; set; }
        public int PID { get; set; }
        public int UserID { get; set; }
        public int VoteID { get; set; }
    }
}
