/*
 * Turns a user activity record into a string for the current user through one IParseUserLog data
 * object, which the static constructor creates once and every call shares.
 */
using SollaDor.Model;

namespace SollaDor.Home
{
    public class ParseUserLog
    {
        protected static SollaDor.Factory.IParseUserLog dal;
        static ParseUserLog()
        {
            dal = SollaDor.Factory.DataAccess.CreateParseUserLog();
        }
        public static string Parse(SollaDor.Model.UserLogInfo info, int currentUserID)
        {
            return dal.Parse(info, currentUserID);
        }
    }
}
