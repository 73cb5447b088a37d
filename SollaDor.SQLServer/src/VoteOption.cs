/*
 * Stores and reads vote options in NT_VoteOption through the inherited DbHelper, mapping each row
 * to a VoteOptionInfo. Add builds its typed parameters through getParameters, AddCnt bumps one
 * option's tally, and the read methods share the same column-to-field mapping. The three-argument
 * OptionList also consults NT_ToVote, where a user's choices for a vote are kept as a
 * comma-separated OptionID string. From that it decides whether to return only that user's chosen
 * options or every option of the vote, and it reports which case applied through its out flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;
using SollaDor.Config;
namespace SollaDor.SQLServer
{
	/// <summary>
	/// 投票选项设置
	/// </summary>
	public class VoteOption:DbBase , IVoteOption
    {
        #region 增加、更改
		/// <summary>
		/// 增加
		/// </summary>
		public int Add(VoteOptionInfo Info)
        {
            SqlParameter[] parameters = getParameters(Info);
			string strSQL = "Insert Into [NT_VoteOption]([VoteID],[OptionName],[Cnt]) Values(@VoteID,@OptionName,@Cnt)";


			// Returns the ExecuteNonQuery result converted to int, not a value read back from the
			// inserted row.
			return Convert.ToInt32(DbHelper.ExecuteNonQuery(CommandType.Text,strSQL,parameters));
        }

        
        /// <summary>
        /// 票数加1
        /// </summary>
        /// <returns></returns>
        public int AddCnt(int ID)
        {
            // The increment happens inside a single UPDATE on the server, so two simultaneous
            // votes each add 1. Neither one overwrites a value the other had read first.
            string strSQL = "Update [NT_VoteOption] Set [Cnt]=[Cnt]+1 Where [ID]=" + ID;


            return Convert.ToInt32(DbHelper.ExecuteNonQuery(CommandType.Text, strSQL));
        }
        

		#endregion

        #region 取值
        /// <summary>
        /// 按ID查找
        /// </summary>
        /// <returns></returns>
        public VoteOptionInfo Info(int ID)
        {
            // When no row has this ID, the freshly constructed object is returned with its default
            // field values.
            VoteOptionInfo Info = new VoteOptionInfo();
	    string strSQL = "Select [ID],[VoteID],[OptionName],[Cnt] From [NT_VoteOption] Where [ID]=" + ID;
            

            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, strSQL);
            
            if (reader.Read())
            {
                Info.ID = Convert.ToInt32(reader["ID"].ToString());
		Info.VoteID = Convert.ToInt32(reader["VoteID"].ToString());
	    	if (reader["OptionName"]!= System.DBNull.Value) Info.OptionName = reader["OptionName"].ToString();
		Info.Cnt = Convert.ToInt32(reader["Cnt"].ToString());
            }
            reader.Close();
            return Info;
        }
        /// <summary>
        /// 按VoteID查找
        /// </summary>
        /// <returns></returns>
        public List<VoteOptionInfo> OptionList(int VoteID)
        {
            List<VoteOptionInfo> list = new List<VoteOptionInfo>();
            // Returns every option of the vote in whatever order the server gives them. A vote
            // with no options yields an empty list.
            string strSQL = "Select [ID],[VoteID],[OptionName],[Cnt] From [NT_VoteOption] Where [VoteID]=" + VoteID;
            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, strSQL);

            while (reader.Read())
            {
                VoteOptionInfo Info = new VoteOptionInfo();
                Info.ID = Convert.ToInt32(reader["ID"].ToString());
                Info.VoteID = Convert.ToInt32(reader["VoteID"].ToString());
                if (reader["OptionName"] != System.DBNull.Value) Info.OptionName = reader["OptionName"].ToString();
                Info.Cnt = Convert.ToInt32(reader["Cnt"].ToString());
                list.Add(Info);
            }
            reader.Close();
            return list;

        }

        /// <summary>
        /// 取有选择投票的项目（用以结果统计）
        /// </summary>
        /// <returns></returns>
        public List<VoteOptionInfo> OptionList(int VoteID,int UserID,out bool tf)
        {
            List<VoteOptionInfo> list = new List<VoteOptionInfo>();
            tf = false;
            string strSQL = "";
            // Counts this user's ballot rows for the vote that carry a non-null OptionID. Any such
            // row means the user has already chosen options.
            int totalNO = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, "Select Count([ID]) From [NT_ToVote] Where [VoteID]=" + VoteID + " And [UserID]=" + UserID + " And [OptionID] is Not  Null"));
            if (totalNO > 0)
            {
                tf = true;
                // Both sides are wrapped in commas so that only whole IDs match. With OptionID
                // "3,12", option 3 tests ",3," against ",3,12," and matches, while option 2 tests
                // ",2," and does not, even though "12" contains a 2. An option named in several of
                // the user's ballot rows appears once per row.
                strSQL = "Select a.[ID],a.[VoteID],[OptionName],[Cnt] From [NT_VoteOption] as a inner join [NT_ToVote] as b on charindex(','+cast(a.id as varchar(20))+',', ','+b.OptionID+',')>0 and b.[VoteID]="
                      + VoteID + " And b.[UserID]=" + UserID;
            }
            else {
                // No recorded choice, so the full option list is returned and tf stays false.
                strSQL = "Select [ID],[VoteID],[OptionName],[Cnt] From [NT_VoteOption] Where [VoteID]=" + VoteID;              
            }

            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, strSQL);

            while (reader.Read())
            {
                VoteOptionInfo Info = new VoteOptionInfo();
                Info.ID = Convert.ToInt32(reader["ID"].ToString());
                Info.VoteID = Convert.ToInt32(reader["VoteID"].ToString());
                if (reader["OptionName"] != System.DBNull.Value) Info.OptionName = reader["OptionName"].ToString();
                Info.Cnt = Convert.ToInt32(reader["Cnt"].ToString());
                list.Add(Info);
            }
            reader.Close();
            return list;

        }
		#endregion
		
        
        #region 内部函数
       
        /// <summary>
        /// 生成参数
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] getParameters(VoteOptionInfo Info)
        {
            // Int parameters are declared with size 4 and OptionName as NVarChar(100). Values are
            // copied from Info in the same order as the parameters are declared.
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),new SqlParameter("@VoteID", SqlDbType.Int,4),new SqlParameter("@OptionName", SqlDbType.NVarChar,100),new SqlParameter("@Cnt", SqlDbType.Int,4)};
            parameters[0].Value = Info.ID;
            parameters[1].Value = Info.VoteID;
            parameters[2].Value = Info.OptionName;
            parameters[3].Value = Info.Cnt;

            return parameters;
        }
        #endregion
    }
}
