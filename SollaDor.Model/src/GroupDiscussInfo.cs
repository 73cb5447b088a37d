/*
 * Plain holder for one group discussion entry: topic and content, group and poster ids, post and
 * last-modify times and IPs, reply counters, and TopNum, SeriesNum and State values. Every member
 * is an auto-property that does no checks, so callers must supply consistent values.
 */
using System;

namespace SollaDor.Model
{
    public class GroupDiscussInfo
    {
        public int BelongTopic { get; set; }
        public string Content { get; set; }
        public int DiscussType { get; set; }
        public int GroupID { get; set; }
        public int ID { get; set; }
        public string LastModifyIP { get; set; }
        public DateTime LastModifyTime { get; set; }
        public int LastPoster { get; set; }
        public string LastPostIP { get; set; }
        public DateTime LastPostTime { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public int ReplyID { get; set; }
        public int Replys { get; set; }
        public string ReplyTack { get; set; }
        public int SeriesNum { get; set; }
        public int State { get; set; }
        public string Topic { get; set; }
        public int TopNum { get; set; }
        public int UserID { get; set; }
    }
}
