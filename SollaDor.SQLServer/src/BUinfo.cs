/*
 * Maps Model.UserInfo to NT_User rows. Params builds the six shared parameters. insertInfo adds
 * the hashed password and the client IP, then reads back the new identity; EditInfo reuses the six
 * parameters for an update. Reads are passed to User.GetUserInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Common;
using SollaDor.Factory;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Member account rows (NT_User) written and read as Model.UserInfo.
    /// </summary>
    public class BUinfo : DbBase, IBUinfo
    {
        private static SqlParameter[] Params(Model.UserInfo info)
        {
            return new SqlParameter[] {
                new SqlParameter("@UserID", SqlDbType.Int) { Value = info.UserID },
                new SqlParameter("@UserName", SqlDbType.NVarChar, 50) { Value = info.Username },
                new SqlParameter("@Email", SqlDbType.NVarChar, 100) { Value = info.Email },
                new SqlParameter("@State", SqlDbType.Int) { Value = (int)info.State },
                new SqlParameter("@Province", SqlDbType.Int) { Value = info.Province },
                new SqlParameter("@City", SqlDbType.Int) { Value = info.City }
            };
        }

        /// <summary>Adds the account row (password MD5-hashed); returns the new UserID.</summary>
        public int insertInfo(Model.UserInfo info)
        {
            SqlParameter[] parm = Params(info);
            // Adds two slots after the shared six: index 6 holds @Password and index 7 holds
            // @RegIP.
            SqlParameter[] all = new SqlParameter[parm.Length + 2];
            parm.CopyTo(all, 0);
            // Only the Input.MD5 result goes into the VarChar(32) parameter; the plain password is
            // not sent.
            all[parm.Length] = new SqlParameter("@Password", SqlDbType.VarChar, 32) { Value = Input.MD5(info.Password, false) };
            all[parm.Length + 1] = new SqlParameter("@RegIP", SqlDbType.VarChar, 15) { Value = Public.GetClientIP() };
            // Counters and flags start at 0 and RegTime at server time. select @@IDENTITY returns
            // a numeric value, which Convert.ToInt32 turns into the new UserID.
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "insert into NT_User (UserName,Email,Password,State,LoginTimes,Province,City,RegTime,RegIP,integral,inteyb,Click,isRec,Sex,InviterID) values (@UserName,@Email,@Password,@State,0,@Province,@City,getdate(),@RegIP,0,0,0,0,0,0);select @@IDENTITY;", all));
        }

        public Model.UserInfo getUserInfoByID(int userID)
        {
            return new User().GetUserInfo(userID);
        }

        /// <summary>
        /// Updates the five profile columns by UserID and leaves Password unchanged. Returns rows
        /// affected: 0 when no such user exists.
        /// </summary>
        public int EditInfo(Model.UserInfo info)
        {
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_User set UserName=@UserName,Email=@Email,State=@State,Province=@Province,City=@City where UserID=@UserID", Params(info));
        }
    }
}
