/*
 * Holds one notification record. Notification fills every public property by reflection from the
 * same-named child of a reply Row, so renaming a property changes which element is read. When
 * sending, only Sender, Receiver, Notice and PostIP are passed.
 */
using System;

namespace SollaDor.AppClient
{
    public class NoticeInfo
    {
        #region Model
        private int _ID;
        private int _Sender;
        private int _Receiver;
        private string _Notice;
        private int _AppID;
        private DateTime _PostTime;
        /// <summary>
        /// Set by the short Send overload from the current request's client address.
        /// </summary>
        private string _PostIP;

        public int ID
        {
            set { _ID = value; }
            get { return _ID; }
        }

        public int Sender
        {
            set { _Sender = value; }
            get { return _Sender; }
        }

        public int Receiver
        {
            set { _Receiver = value; }
            get { return _Receiver; }
        }

        public string Notice
        {
            set { _Notice = value; }
            get { return _Notice; }
        }

        public int AppID
        {
            set { _AppID = value; }
            get { return _AppID; }
        }

        public DateTime PostTime
        {
            set { _PostTime = value; }
            get { return _PostTime; }
        }

        public string PostIP
        {
            set { _PostIP = value; }
            get { return _PostIP; }
        }
        #endregion Model

    }
}
