/*
 * Holds a user's profile as plain properties. User.GetUserInfo asks the server for each public
 * property by its exact name and converts the reply to that property's type. The property names
 * here are therefore the field names sent, and int and DateTime properties need replies that
 * convert. For int properties, the text true or false becomes 1 or 0.
 */
using System;

namespace SollaDor.AppClient
{
    public class UserInfo
    {
        #region Model
        private int _UserID;
        private string _Email;
        private string _Msn;
        private string _QQ;
        private string _WebSite;
        private string _Addr;
        private string _Tel;
        private string _Skype;
        private string _GTalk;
        private string _UserName;
        private int _State;
        private DateTime _LastLoginTime;
        private string _LastLoginIP;
        private int _LoginTimes;
        private int _Sex;

        public int UserID
        {
            set { _UserID = value; }
            get { return _UserID; }
        }

        public string Msn
        {
            set { _Msn = value; }
            get { return _Msn; }
        }

        public string QQ
        {
            set { _QQ = value; }
            get { return _QQ; }
        }

        public string WebSite
        {
            set { _WebSite = value; }
            get { return _WebSite; }
        }

        public string Addr
        {
            set { _Addr = value; }
            get { return _Addr; }
        }

        public string Tel
        {
            set { _Tel = value; }
            get { return _Tel; }
        }

        public string Skype
        {
            set { _Skype = value; }
            get { return _Skype; }
        }

        /// <summary>
        /// GetUserInfo sends the property name Gtalk, not the field name, to the server.
        /// </summary>
        public string Gtalk
        {
            set { _GTalk = value; }
            get { return _GTalk; }
        }

        public string Email
        {
            set { _Email = value; }
            get { return _Email; }
        }

        public string UserName
        {
            set { _UserName = value; }
            get { return _UserName; }
        }

        public int State
        {
            set { _State = value; }
            get { return _State; }
        }

        /// <summary>
        /// Filled by Convert.ChangeType, so the reply must be date text readable under the current
        /// culture.
        /// </summary>
        public DateTime LastLoginTime
        {
            set { _LastLoginTime = value; }
            get { return _LastLoginTime; }
        }

        public string LastLoginIP
        {
            set { _LastLoginIP = value; }
            get { return _LastLoginIP; }
        }

        public int LoginTimes
        {
            set { _LoginTimes = value; }
            get { return _LoginTimes; }
        }

        /// <summary>
        /// Stored as an int, so the reply must be numeric text or true/false, which become 1/0.
        /// </summary>
        public int Sex
        {
            set { _Sex = value; }
            get { return _Sex; }
        }
        #endregion Model
    }
}
