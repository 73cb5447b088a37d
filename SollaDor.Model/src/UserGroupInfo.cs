/*
 * Holder for one user group: name, bulletin, portrait, member count, network id, EnumGroupPrivacy
 * publicity, state, owner UserID, and post time and IP.
 */
using System;

namespace SollaDor.Model
{
    public class UserGroupInfo
    {
        public string Bulletin { get; set; }
        public int GroupID { get; set; }
        public string GroupName { get; set; }
        public int Members { get; set; }
        public int NetWork { get; set; }
        public string Portrait { get; set; }
        public string PostIP { get; set; }
        public DateTime PostTime { get; set; }
        public EnumGroupPrivacy Publicity { get; set; }
        public int State { get; set; }
        public int UserID { get; set; }
    }
}
