/*
 * Holder for a note between two user ids, with parent id, content, and post time and IP.
 */
using System;

namespace SollaDor.Model
{
    public class SysNotepadInfo
    {
        public string Content { get; set; }
        public int ID { get; set; }
        public int ParentID { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public int RecID { get; set; }
        public int SendID { get; set; }
    }
}
