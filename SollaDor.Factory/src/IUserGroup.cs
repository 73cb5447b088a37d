/*
 * Declares personal group management over UserGroupInfo: creating, deleting, editing the full info
 * or only the head image, and setting a recommendation flag. It also declares queries for a count,
 * an ownership check, a single group, a user's group list, and a per-group DataTable. Del is
 * overloaded, taking either GroupID alone or GroupID together with UserID.
 */
using SollaDor.Model;
using System.Collections.Generic;

namespace SollaDor.Factory
{
 /// <summary>
 /// Callers pick a Del overload by whether they pass a user ID; both forms return an int.
 /// </summary>
 public    interface IUserGroup
    {
     
     
     #region public int Add(UserGroupInfo Info);
     /// <summary>
     /// 创建个人小组
     /// </summary>
     /// <param name="Info"></param>
     /// <returns></returns>
     int Add(UserGroupInfo Info);
     #endregion

     #region public int Del(UserGroupInfo Info);
     /// <summary>
     /// 删除小组
     /// </summary>
     /// <param name="GroupID"></param>
     /// <returns></returns>
     int Del(int GroupID);
     #endregion
     
	  #region public int isRec(int GroupId,int st);
     /// <summary>
     /// 做广播
     /// </summary>
     /// <param name="GroupId">groupid</param>
     /// <param name="st">1为推荐，否则为0</param>
     /// <returns></returns>
     int isRec(int GroupId,int st);
     #endregion

     #region public int Del(int GroupID,int UserID);
     /// <summary>
     /// 删除小组
     /// </summary>
     /// <param name="GroupID"></param>
     /// <returns></returns>
     int Del(int GroupID,int UserID);
     #endregion

	#region public int EditInfo(UserGroupInfo Info);
     /// <summary>
     /// 编辑小组信息
     /// </summary>
     /// <param name="Info"></param>
     /// <returns></returns>
     int EditInfo(UserGroupInfo Info);
     #endregion

     #region public int EditHead(UserGroupInfo Info);
     /// <summary>
     /// 只更改小组头像
     /// </summary>
     /// <param name="Info"></param>
     /// <returns></returns>
     int EditHead(UserGroupInfo Info);
     #endregion

     #region public int Count(int UserID,string a);
     /// <summary>
     /// Takes a user ID plus a string argument a and returns an int.
     /// </summary>
     int Count(int UserID,string a);
     #endregion

     #region public bool IsMyGroup(int GroupID,int UserID);
     /// <summary>
     /// Returns a bool for the pairing of one group ID with one user ID.
     /// </summary>
     bool IsMyGroup(int GroupID, int UserID);
     #endregion

     #region public UserGroupInfo Info(int GroupID);
     /// <summary>
     /// Returns a single UserGroupInfo for the given group ID.
     /// </summary>
     UserGroupInfo Info(int GroupID);
     #endregion

     #region public List<UserGroupInfo> GetUserGroup(int UserID);
     /// <summary>
     /// Returns a typed List of UserGroupInfo for one user, unlike the untyped DataTable returned
     /// by GetUserGroupDis.
     /// </summary>
     List<UserGroupInfo> GetUserGroup(int UserID);
     #endregion

     #region public DataTable GetUserGroupDis(int GroupID,int TopNum);
     /// <summary>
     /// Returns a System.Data.DataTable for one group, with a TopNum argument alongside the group
     /// ID.
     /// </summary>
     System.Data.DataTable GetUserGroupDis(int GroupID, int TopNum);
     #endregion
    }
}
