/*
 * Membership row linking a user id to a group id, with an EnumGroupGrade grade and a join time.
 */
using System;

namespace SollaDor.Model
{
    public class GroupMemberInfo
    {
        public EnumGroupGrade Grade { get; set; }
        public int GroupID { get; set; }
        public int ID { get; set; }
        public DateTime JoinTime { get; set; }
        public int UserID { get; set; }
    }
}
