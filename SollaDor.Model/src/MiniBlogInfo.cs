/*
 * Holder for one short post: content, author id, lock flag, and post time and IP.
 */
using System;

namespace SollaDor.Model
{
    public class MiniBlogInfo
    {
        public string Content { get; set; }
        public int ID { get; set; }
        public bool IsLock { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public int UserID { get; set; }
    }
}
