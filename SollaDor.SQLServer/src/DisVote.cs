/*
 * Records a disvote: Add builds typed parameters from a DisVoteInfo, inserts VoteID and UserID
 * into NT_DisVote, and returns the affected row count.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace SollaDor.SQLServer
{
	public class DisVote:DbBase,SollaDor.Factory.IDisVote
	{


		#region IDisVote 成员

		public int Add(Model.DisVoteInfo Info)
		{
			System.Data.SqlClient.SqlParameter[] cmdParms =getParameters(Info);
			string sql="Insert Into [NT_DisVote]([VoteID],[UserID]) Values(@VoteID,@UserID)";
			return Convert.ToInt32(Profile.DbHelper.ExecuteNonQuery(System.Data.CommandType.Text,sql,cmdParms));
		}

		/// <summary>
		/// Builds three Int parameters in the fixed order ID, VoteID, UserID. Add's statement names
		/// only the last two.
		/// </summary>
		private System.Data.SqlClient.SqlParameter[] getParameters(Model.DisVoteInfo Info)
		{
			SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@ID", SqlDbType.Int,4),
				new SqlParameter("@VoteID", SqlDbType.Int,4),
				new SqlParameter("@UserID", SqlDbType.Int,4)};

			parameters[0].Value = Info.ID;
			parameters[1].Value =Info.VoteID;
			parameters[2].Value = Info.UserID;
		
			return parameters;
		}

		#endregion
	}
}
