/*
 * Reads and writes an online-user table in SQL Server, one stored procedure per operation, sent
 * through DbHelper with typed parameters. Rows come back mapped to OnlineUserInfo by column
 * position 0 to 5, with NULL read as 0, an empty string or DateTime.MinValue. Overloads taking
 * isuserid pick the key: false means the row id, true means the user id. Add alone opens its own
 * connection and transaction, pairing a delete and an insert. DeleteExpires and OnlineList share a
 * 20-minute activity window counted back from local time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Config;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
	public class OnlineUser : DbBase, IOnlineUser
	{
		public bool IsOnline(int userid)
		{
			SqlParameter[] sp = new SqlParameter[1];
			sp[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
			sp[0].Value = userid;
			// Convert.ToInt32 turns a null scalar into 0, so a missing result reads as offline.
			int result = Convert.ToInt32(DbHelper.ExecuteScalar(
				CommandType.StoredProcedure, "SollaDor_IsOnline", sp));
			if (result > 0)
			   return true;
			else  
			   return false;
		}

		/// <summary>
		/// If no row is found, the method returns a new OnlineUserInfo holding default values
		/// rather than null.
		/// </summary>
		public OnlineUserInfo getInfo(int id)
		{
			OnlineUserInfo info = new OnlineUserInfo();
			SqlParameter[] sp = new SqlParameter[1];
			sp[0] = new SqlParameter("@id", SqlDbType.Int, 4);
			sp[0].Value = id;
			IDataReader reader = DbHelper.ExecuteReader(
				CommandType.StoredProcedure, "SollaDor_OnlineGetInfo", sp);
			
			if (reader.Read())
			{
				// Positions assume the procedure selects UserID, UserName, LastIP, LastURL, ID,
				// LastTime in that order, and reordering its columns would silently mismatch
				// fields.
				info.UserID = reader.IsDBNull(0) ? 0 : reader.GetInt32(0);
				info.UserName = reader.IsDBNull(1) ? "" : reader.GetString(1);
				info.LastIP = reader.IsDBNull(2) ? "" : reader.GetString(2);
				info.LastURL = reader.IsDBNull(3) ? "" : reader.GetString(3);
				info.ID = reader.IsDBNull(4) ? 0 : reader.GetInt32(4);
				info.LastTime  = reader.IsDBNull(5) ? DateTime.MinValue : reader.GetDateTime(5);
			}
			reader.Dispose();
			return info;
		}
		public OnlineUserInfo getInfo(int userid,bool isuserid)
		{
			// A false flag treats the value as a row id and reuses the single-argument overload.
			if(!isuserid)
			  return getInfo(userid);
			OnlineUserInfo info = new OnlineUserInfo();
			SqlParameter[] sp = new SqlParameter[1];
			sp[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
			sp[0].Value = userid;
			IDataReader reader = DbHelper.ExecuteReader(
				CommandType.StoredProcedure, 
				"SollaDor_OnlineGetInfo1", sp);
			if (reader.Read())
			{
				info.UserID = reader.IsDBNull(0) ? 0 : reader.GetInt32(0);
				info.UserName = reader.IsDBNull(1) ? "" : reader.GetString(1);
				info.LastIP = reader.IsDBNull(2) ? "" : reader.GetString(2);
				info.LastURL = reader.IsDBNull(3) ? "" : reader.GetString(3);
				info.ID = reader.IsDBNull(4) ? 0 : reader.GetInt32(4);
				info.LastTime  = reader.IsDBNull(5) ? DateTime.MinValue : reader.GetDateTime(5);
			}
			reader.Dispose();
			return info;
		}

		public int Add(OnlineUserInfo info)
		{
			// This parameter is built separately instead of reusing sp[2], because a SqlParameter
			// can belong to only one command's collection at a time.
			SqlParameter paras = new SqlParameter("@LastIP",SqlDbType.NVarChar,18);
			paras.Value = info.LastIP;
			
			SqlParameter[] sp = getParameters(info);
			SqlConnection cn = new SqlConnection(DBConfig.CnString);
			cn.Open();
			// Both procedures share this transaction, so the delete by LastIP and the insert
			// commit or roll back together.
			SqlTransaction tr = cn.BeginTransaction();
			try
			{
				DbHelper.ExecuteNonQuery(tr,
					CommandType.StoredProcedure,
					"SollaDor_OnlineDeleteUser", paras);
				
				int i = DbHelper.ExecuteNonQuery(tr,
					CommandType.StoredProcedure, "SollaDor_OnlineAddUser",
					sp);
				
			tr.Commit();
			// The returned count comes from the insert alone.
			return i;
			}
			catch (SqlException e)
			{
			// Only SqlException is caught here, while the finally block closes the connection on
			// every path.
			tr.Rollback();
			throw e;
			} 
			finally
			{
				if(cn.State==ConnectionState.Open)
				cn.Close();
			}
		}

		public int Update(OnlineUserInfo info)
		{
			// The row id is not sent; these five parameters match those built by getParameters.
			SqlParameter[] sp = new SqlParameter[5];
			sp[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
			sp[0].Value = info.UserID;
			sp[1] = new SqlParameter("@UserName", SqlDbType.NVarChar, 50);
			sp[1].Value = info.UserName;
			sp[2] = new SqlParameter("@LastIP", SqlDbType.NVarChar, 18);
			sp[2].Value = info.LastIP;
			sp[3] = new SqlParameter("@LastUrl", SqlDbType.NVarChar, 256);
			sp[3].Value = info.LastURL;
			sp[4] = new SqlParameter("@LastTime", SqlDbType.DateTime, 8);
			sp[4].Value = info.LastTime;
			return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_OnlineUserUpdate", sp);
		}

		public int Delete(int id)
		{
			SqlParameter[] sp = new SqlParameter[1];
			sp[0] = new SqlParameter("@id", SqlDbType.Int, 4);
			sp[0].Value = id;
			
			return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, 
				"SollaDor_OnlineDeleteUser1", sp);
		}
		public int Delete(int userid,bool isuserid)
		{
			// A false flag falls back to the delete by row id.
			if(!isuserid)
			 return Delete(userid);
			SqlParameter[] sp = new SqlParameter[1];
			sp[0] = new SqlParameter("@userid", SqlDbType.Int, 4);
			sp[0].Value = userid;
			
			return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, 
				"SollaDor_OnlineDeleteUser2", sp);
		}

		public int Count()
		{
			// This call passes no parameters and converts the scalar to an int.
			return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.StoredProcedure,
				"SollaDor_IsOnline1", null));
		}

		public bool CheckOnline(int userid, string lastip)
		{
			SqlParameter[] sp = new SqlParameter[2];
			sp[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
			sp[0].Value = userid;
			sp[1] = new SqlParameter("@LastIP", SqlDbType.NVarChar, 18);
			sp[1].Value = lastip;
			int count = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.StoredProcedure,
			    "SollaDor_OnlineCheckOnline", sp));
			// True when the procedure counts at least one match for this user id and IP pair.
			return  (count>0);

		}

		public void DeleteExpires()
		{
			SqlParameter[] sp = new SqlParameter[1];
			sp[0] = new SqlParameter("@LastTime", SqlDbType.DateTime, 8);
			// The cutoff is the current local time minus 20 minutes; at 10:30 it is 10:10.
			sp[0].Value = DateTime.Now.AddMinutes(-20);
			DbHelper.ExecuteNonQuery(CommandType.StoredProcedure,"SollaDor_DeleteUnOnlineUser" , sp);
		}

		public List<OnlineUserInfo> OnlineList()
		{
			List<OnlineUserInfo> list = new List<OnlineUserInfo>();
			SqlParameter[] sp = new SqlParameter[1];
			sp[0] = new SqlParameter("@LastTime", SqlDbType.DateTime, 8);
			// This uses the same 20-minute cutoff as DeleteExpires, so the list covers the same
			// window.
			sp[0].Value = DateTime.Now.AddMinutes(-20);
			IDataReader reader = DbHelper.ExecuteReader(CommandType.StoredProcedure,
				"SollaDor_OnlineList", sp);
				
			// With no rows, the loop never runs and an empty list is returned.
			while (reader.Read())
			{
				OnlineUserInfo info = new OnlineUserInfo();
				info.UserID = reader.IsDBNull(0) ? 0 : reader.GetInt32(0);
				info.UserName = reader.IsDBNull(1) ? "" : reader.GetString(1);
				info.LastIP = reader.IsDBNull(2) ? "" : reader.GetString(2);
				info.LastURL = reader.IsDBNull(3) ? "" : reader.GetString(3);
				info.ID = reader.IsDBNull(4) ? 0 : reader.GetInt32(4);
				info.LastTime = reader.IsDBNull(5) ? DateTime.MinValue : reader.GetDateTime(5);
				list.Add(info);
			}
			reader.Dispose();   
			return list;
		}

		private SqlParameter[] getParameters(OnlineUserInfo Info)
		{
			// Lengths limit the user name to 50 characters, the IP to 18 and the URL to 256.
			SqlParameter[] para = new SqlParameter[5];
			para[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
			para[0].Value = Info.UserID;
			para[1] = new SqlParameter("@UserName", SqlDbType.NVarChar, 50);
			para[1].Value = Info.UserName;
			para[2] = new SqlParameter("@LastIP", SqlDbType.NVarChar, 18);
			para[2].Value = Info.LastIP;
			para[3] = new SqlParameter("@LastUrl", SqlDbType.NVarChar, 256);
			para[3].Value = Info.LastURL;
			para[4] = new SqlParameter("@LastTime", SqlDbType.DateTime, 8);
			para[4].Value = Info.LastTime;
			return para;
		}
	}
}
