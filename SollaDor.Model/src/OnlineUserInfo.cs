/*
 * Holder for one online-user record: user id and name, and the last time, IP and URL.
 */
using System;

namespace SollaDor.Model
{
    public class OnlineUserInfo
    {
        public int ID { get; set; }
        public string LastIP { get; set; }
        public DateTime LastTime { get; set; }
        public string LastURL { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
    }
}
