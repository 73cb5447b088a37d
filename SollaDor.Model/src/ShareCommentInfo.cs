/*
 * Holder for one comment on a share: share id, author, content, EnumIsLock state, and post time
 * and IP.
 */
using System;

namespace SollaDor.Model
{
    public class ShareCommentInfo
    {
        public string Content { get; set; }
        public int ID { get; set; }
        public EnumIsLock IsLock { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public int ShareID { get; set; }
        public int UserID { get; set; }
    }
}
