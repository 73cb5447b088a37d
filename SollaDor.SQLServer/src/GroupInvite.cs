/*
 * Writes group invitations to NT_GroupInvite. Add inserts a new row and returns its identity;
 * Reponse records an answer on the rows still pending for one group and joining member and returns
 * how many rows changed. GroupInvitel inherits both methods and adds nothing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Group invitations (NT_GroupInvite): UserID invites JoinUserID into GroupID; Response 0 pending, 1 accepted, 2 ignored.
    /// </summary>
    public class GroupInvite : DbBase, IGroupInvite
    {
        /// <summary>
        /// Response is written as the literal 0, so a new invitation starts pending whatever
        /// Info.Response holds; InviteFlag is stored as 1 or 0.
        /// </summary>
        public int Add(GroupInviteInfo Info)
        {
            SqlParameter[] parm = {
                new SqlParameter("@GroupID", SqlDbType.Int) { Value = Info.GroupID },
                new SqlParameter("@UserID", SqlDbType.Int) { Value = Info.UserID },
                new SqlParameter("@JoinUserID", SqlDbType.Int) { Value = Info.JoinUserID },
                new SqlParameter("@InviteFlag", SqlDbType.Int) { Value = Info.InviteFlag ? 1 : 0 },
                new SqlParameter("@Postscript", SqlDbType.NVarChar, 200) { Value = Info.Postscript },
                new SqlParameter("@PostTime", SqlDbType.DateTime) { Value = Info.PostTime },
                new SqlParameter("@PostIP", SqlDbType.VarChar, 15) { Value = Info.PostIP }
            };
            // The batch ends with select @@IDENTITY, so ExecuteScalar returns the new row's
            // identity as a decimal, and Convert.ToInt32 turns it into the int result.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "insert into NT_GroupInvite (GroupID,UserID,JoinUserID,Response,InviteFlag,Postscript,PostTime,PostIP) values (@GroupID,@UserID,@JoinUserID,0,@InviteFlag,@Postscript,@PostTime,@PostIP);select @@IDENTITY", parm));
        }

        /// <summary>Answers the pending invitations of JoinUserID into GroupID.</summary>
        public int Reponse(GroupInviteInfo Info)
        {
            // Only Response, RespTime, RespIP and the two keys are read from Info; its other
            // fields are ignored.
            SqlParameter[] parm = {
                new SqlParameter("@Response", SqlDbType.Int) { Value = Info.Response },
                new SqlParameter("@RespTime", SqlDbType.DateTime) { Value = Info.RespTime },
                new SqlParameter("@RespIP", SqlDbType.VarChar, 15) { Value = Info.RespIP },
                new SqlParameter("@GroupID", SqlDbType.Int) { Value = Info.GroupID },
                new SqlParameter("@JoinUserID", SqlDbType.Int) { Value = Info.JoinUserID }
            };
            // The Response=0 filter keeps the first answer. A second call on the same invitation
            // returns 0, while several pending rows for the same group and member are all answered
            // together and counted.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_GroupInvite set Response=@Response,RespTime=@RespTime,RespIP=@RespIP where GroupID=@GroupID and JoinUserID=@JoinUserID and Response=0", parm);
        }
    }

    /// <summary>Same contract and table as GroupInvite, created by DataAccess.CreateGroupInvitel.</summary>
    public class GroupInvitel : GroupInvite, IGroupInvitel
    {
    }
}
