/*
 * Holder for one shared item: title, URL, description, EnumShareType kind, case id, owner, comment
 * count, lock state, EnumPrivacy level, and post time and IP.
 */
using System;

namespace SollaDor.Model
{
    public class ShareInfo
    {
        public int CaseID { get; set; }
        public int Comments { get; set; }
        public string Description { get; set; }
        public int FriendIDGroup { get; set; }
        public int ID { get; set; }
        public EnumIsLock IsLock { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public EnumPrivacy Privacy { get; set; }
        public EnumShareType ShareType { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public int UserID { get; set; }
    }
}
