/*
 * Guestbook message fields. They match the NT_Gbook columns that Friend.SendLeaveword inserts with
 * ParentID 0 and isPub 1; SendName holds a name string, not an id.
 */
using System;

namespace SollaDor.Model
{
    public class GBookInfo
    {
        public int ID { get; set; }
        public int SendID { get; set; }
        public int RecID { get; set; }
        public int ParentID { get; set; }
        public string Content { get; set; }
        public DateTime PostTime { get; set; }
        public int isPub { get; set; }
        public string SendName { get; set; }
    }
}
