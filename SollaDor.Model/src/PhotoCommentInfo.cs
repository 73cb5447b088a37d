/*
 * Holder for one photo comment: photo id, author, content, EnumIsLock state, and post time and IP.
 */
using System;

namespace SollaDor.Model
{
    public class PhotoCommentInfo
    {
        public int CommentID { get; set; }
        public string Content { get; set; }
        public int ID { get; set; }
        public EnumIsLock IsLock { get; set; }
        public int PhotoID { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public int UserID { get; set; }
    }
}
