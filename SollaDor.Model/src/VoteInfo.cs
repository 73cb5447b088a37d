/*
 * Holder for one vote: title, intro, mode, add and end times, an int IsFriend flag, owner id, and
 * the JCnt and VCnt counters.
 */
using System;

namespace SollaDor.Model
{
    public class VoteInfo
    {
        public DateTime AddTime { get; set; }
        public DateTime EndTime { get; set; }
        public int ID { get; set; }
        public string Intro { get; set; }
        public int IsFriend { get; set; }
        public int JCnt { get; set; }
        public int Mode { get; set; }
        public string Title { get; set; }
        public int UserID { get; set; }
        public int VCnt { get; set; }
    }
}
