/*
 * Holds one blog comment: the blog's ID, the text and post time, and the poster's ID together with
 * name, network and portrait strings.
 */
using System;

namespace SollaDor.Model
{
    public class BlogCommentInfo
    {
        public int BlogID { get; set; }
        public string Content { get; set; }
        public int ID { get; set; }
        public DateTime PostTime { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string UserNetwork { get; set; }
        public string UserPortrait { get; set; }
    }
}
