/*
 * Plain holder for one group invitation record: group id, UserID and JoinUserID, postscript, and
 * the response value with its time and IP.
 */
using System;

namespace SollaDor.Model
{
    public class GroupInviteInfo
    {
        public int GroupID { get; set; }
        public int ID { get; set; }
        public bool InviteFlag { get; set; }
        public int JoinUserID { get; set; }
        public string PostIP { get; set; }
        public string Postscript { get; set; }
        public DateTime PostTime { get; set; }
        public string RespIP { get; set; }
        public int Response { get; set; }
        public DateTime RespTime { get; set; }
        public int UserID { get; set; }
    }
}
