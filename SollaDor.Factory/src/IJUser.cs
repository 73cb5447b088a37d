/*
 * Home-page queries behind IJUser: mood, blog and activity lookups, notice and request counts,
 * blog footprints, pokes, and online and user counts. NoticeInfo(int) and FriendRequest(int, int)
 * repeat IHomeIndex's signatures, but each interface is implemented by its own class.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Model;
namespace SollaDor.Factory
{
    public interface IJUser
    {
        IDataReader GetMoodInfo(int UserID);
        DataTable GetMoodIDInfo(int ID);
        DataTable GetBlogIDInfo(int ID);
        DataTable GetDynInfoId(int ID, int flg);
        int NoticeInfo(int UserID);
        int FriendRequest(int UserID, int Type);
        int GetNoteNumber(int UserID);
        IDataReader BlogFootList(int UserID, int Num);
        UserInfo GetUserInfo(int UserID);
        IDataReader blogFootID(int BlogID, int Num, int UserID);
        IDataReader BlogMoreID(int UserID, int blogID, int Num);
        int AddPoke(int UserID, int FriendID, int gType, int isPub, string poketo, string pokefrom);
        int ChanagePokeState(int id, int UserID);
        int DelPoke(int ID, int UserID);
        DataTable GetOnlineNumber(int UserID);
        int GetUserCount();
    }
}
