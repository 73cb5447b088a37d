/*
 * Holder for a user's note text, with a lock flag and the last post time and IP.
 */
using System;

namespace SollaDor.Model
{
    public class NotePadInfo
    {
        public string Content { get; set; }
        public int ID { get; set; }
        public bool IsLock { get; set; }
        public string LastPostIP { get; set; }
        public DateTime LastPostTime { get; set; }
        public int UserID { get; set; }
    }
}
