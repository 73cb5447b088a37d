/*
 * Holder for one activity feed entry, shaped like the NT_Dyn rows that DbBase.UserDyn writes. It
 * carries two UserCurtInfo references, cID, DynType, Description, infoarr, LogTime, RepeatNum and
 * aboutID.
 */
using System;

namespace SollaDor.Model
{
    public class UserLogInfo
    {
        public int[] aboutID { get; set; }
        public UserCurtInfo bUserID { get; set; }
        public int cID { get; set; }
        public string Description { get; set; }
        public string DynType { get; set; }
        public int ID { get; set; }
        public string infoarr { get; set; }
        public DateTime LogTime { get; set; }
        public int RepeatNum { get; set; }
        public UserCurtInfo User { get; set; }
    }
}
