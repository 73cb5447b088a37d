/*
 * Fetches top lists of users, moods, blogs, shares and albums from stored procedures through
 * DbHelper. Each method builds Int parameters and fills them by array index in declaration order.
 * It then calls a named procedure, whose parameter names must match. GetUser, GetMood, GetBlog and
 * GetShare return an open IDataReader for the caller to close. GetAlbum returns a DataTable from
 * ExecuteTable instead.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using SollaDor.Model;
using SollaDor.Factory;
using SollaDor.Profile;
namespace SollaDor.SQLServer
{
    public class ram : DbBase, Iram
    {
        #region 红人榜
        /// <summary>
        /// All five values go to SollaDor_TopUser unchanged. How TN, Num, ProID, UserID and Sex
        /// affect the rows is settled inside that procedure.
        /// </summary>
        public IDataReader GetUser(int TN, int Num,int ProID,int UserID,int Sex)
        {
            SqlParameter[] prams = {
                                       new SqlParameter("@TN",SqlDbType.Int,4),
                                       new SqlParameter("@Num",SqlDbType.Int,4),
                                       new SqlParameter("@ProID",SqlDbType.Int,4),
                                       new SqlParameter("@UserID",SqlDbType.Int,4),
                                       new SqlParameter("@Sex",SqlDbType.Int,4)
                                   };
            prams[0].Value = TN;
            prams[1].Value = Num;
            prams[2].Value = ProID;
            prams[3].Value = UserID;
            prams[4].Value = Sex;
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_TopUser", prams);
        }
        /// <summary>
        /// Mood, blog and share lists have the same shape: only Num and By are sent, and the named
        /// procedure decides which rows come back.
        /// </summary>
        public IDataReader GetMood(int Num, int By)
        {
            SqlParameter[] prams = {
                                       new SqlParameter("@Num",SqlDbType.Int,4),
                                       new SqlParameter("@By",SqlDbType.Int,4)
                                   };
            prams[0].Value = Num;
            prams[1].Value = By;
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_ramTopMood", prams);
        }
        public IDataReader GetBlog(int Num, int By)
        {
            SqlParameter[] prams = {
                                       new SqlParameter("@Num",SqlDbType.Int,4),
                                       new SqlParameter("@By",SqlDbType.Int,4)
                                   };
            prams[0].Value = Num;
            prams[1].Value = By;
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_ramTopBlog", prams);
        }
        public IDataReader GetShare(int Num, int By)
        {
            SqlParameter[] prams = {
                                       new SqlParameter("@Num",SqlDbType.Int,4),
                                       new SqlParameter("@By",SqlDbType.Int,4)
                                   };
            prams[0].Value = Num;
            prams[1].Value = By;
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_ramTopShare", prams);
        }
        /// <summary>
        /// Unlike the other four methods, this one also sends UserID. It returns a filled
        /// DataTable, so there is no reader left for the caller to close.
        /// </summary>
        public DataTable GetAlbum(int Num, int By,int UserID)
        {
            SqlParameter[] prams = {
                                       new SqlParameter("@Num",SqlDbType.Int,4),
                                       new SqlParameter("@By",SqlDbType.Int,4),
                                       new SqlParameter("@UserID",SqlDbType.Int,4)
                                   };
            prams[0].Value = Num;
            prams[1].Value = By;
            prams[2].Value = UserID;
            return DbHelper.ExecuteTable(CommandType.StoredProcedure, "SollaDor_ramTopAlbum", prams);
        }
        #endregion
    }
}
