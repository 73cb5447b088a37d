/*
 * Holds one blog post with its counters (Comments, Reads), post and last-change times, privacy as
 * EnumPrivacy, and the author's name and portrait beside UserID.
 */
using System;

namespace SollaDor.Model
{
    public class BlogInfo
    {
        public int Comments { get; set; }
        public string Content { get; set; }
        public int ID { get; set; }
        public DateTime LastModTime { get; set; }
        public string PicPath { get; set; }
        public DateTime PostTime { get; set; }
        public EnumPrivacy Privacy { get; set; }
        public int Reads { get; set; }
        public string Title { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string UserPortrait { get; set; }
    }
}
