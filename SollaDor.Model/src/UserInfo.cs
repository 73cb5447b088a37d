/*
 * Account record used by BUinfo. BUinfo writes Username, Email, State, Province and City, and on
 * insert also Password, which it hashes with Input.MD5 before storing. Login stats and integral
 * are not written by BUinfo; Friend.GetList reports integral as FDegree.
 */
using System;

namespace SollaDor.Model
{
    public class UserInfo
    {
        public int City { get; set; }
        public int Click { get; set; }
        public string Email { get; set; }
        public int integral { get; set; }
        public int inteyb { get; set; }
        public int InviterID { get; set; }
        public string LastLoginIp { get; set; }
        public DateTime LastLoginTime { get; set; }
        public int LoginTimes { get; set; }
        public string Password { get; set; }
        public int Portrait { get; set; }
        public string PortraitDir { get; set; }
        public int Province { get; set; }
        public string ProvinceName { get; set; }
        public string RegIP { get; set; }
        public DateTime RegTime { get; set; }
        public EnumUserState State { get; set; }
        public int UserID { get; set; }
        public string Username { get; set; }
    }
}
