/*
 * Holds one activity record as plain get/set properties. Activity fills every public property by
 * reflection from the child element of the same name in a reply Row, so a Row that lacks one of
 * these elements makes parsing fail.
 */
using System;

namespace SollaDor.AppClient
{
    public class ActiveInfo
    {
        /// <summary>
        /// Starts CreationTime at the local clock, so a new record has a time even if it is never
        /// set. Parsed rows overwrite it from their CreationTime element.
        /// </summary>
        public ActiveInfo()
        {
            _CreationTime = DateTime.Now;
        }

        #region Model
        private int _ActiveID;
        private int _UserID;
        private string _Content;
        private DateTime _CreationTime;
        private int _AppID;
        private string _Params;
        private string _ParseContent;

        public int ActiveID
        {
            set { _ActiveID = value; }
            get { return _ActiveID; }
        }

        public int UserID
        {
            set { _UserID = value; }
            get { return _UserID; }
        }

        public string Content
        {
            set { _Content = value; }
            get { return _Content; }
        }

        public DateTime CreationTime
        {
            set { _CreationTime = value; }
            get { return _CreationTime; }
        }

        public int AppID
        {
            set { _AppID = value; }
            get { return _AppID; }
        }

        public string Params
        {
            set { _Params = value; }
            get { return _Params; }
        }

        public string ParseContent
        {
            set { _ParseContent = value; }
            get { return _ParseContent; }
        }
        #endregion Model


    }
}
