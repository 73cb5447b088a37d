/*
 * Data access for a personal ledger in SQL Server: bill entries plus the categories and family
 * members used to tag them. BillPage builds a filter string from its arguments and hands it to
 * DbHelper.ExecutePage for paging. addBill inserts or updates an entry in its own transaction and
 * can record a user activity entry in that same transaction. Most other methods pass a UserID and
 * an ID or name to a stored procedure. They return its scalar, its affected-row count or an open
 * reader.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using SollaDor.Model;
using SollaDor.Factory;
using SollaDor.Profile;
using SollaDor.Common;
using SollaDor.Config;

namespace SollaDor.SQLServer
{
	/// <summary>
	/// Stateless implementation of IBill; each method builds its own parameters and command.
	/// </summary>
	public class Bill : DbBase, IBill
	{
        #region 获取账本分页数据
        /// <summary>
        /// 获取账本分页数据
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="t">类型(-1全部/0支出/1收入)</param>
        /// <param name="r">范围(f好友/my自己/all全站/用户名)</param>
        /// <param name="f">按用户分</param>
        /// <param name="classID">按分类</param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <returns></returns>
        public DataTable BillPage(int UserID, int t, string r, string f, int classID, int PageIndex, int PageSize, out int RecordCount, out int PageCount)
        {
            // Every column is selected. Paging and counting are left to ExecutePage, which fills
            // RecordCount and PageCount.
            string FldName = "*";
            // The filter travels inside the table-name argument: each condition below is appended
            // after this base WHERE, which already excludes locked entries.
            string TableName = " NT_Bill Where isLock=0";
            // A t of -1 means both types, so the btype condition is left out. For example, t 0
            // gives "and btype=0".
            if (t != -1)
            {
                TableName += " and btype=" + t;
            }
            if (r == "f")
            { //好友
                // Friends view: entries by users in this user's NT_Friend list, excluding the
                // user's own, and excluding entries whose isPub is 2.
                TableName += " and UserID!=" + UserID + " and UserID in (select FriendID from NT_Friend where NT_Friend.UserID=" + UserID + ") and isPub!=2";
            }
            else if (r == "my")
            { //自己
                TableName += " and UserID=" + UserID;
            }
            else if (r == "all")
            { //全站
                // Site-wide view: public entries (isPub 1) by everyone except the user and the
                // user's friends, so it does not overlap the friends view.
                TableName += " and UserID!=" + UserID + " and isPub=1 and UserID not in (select FriendID from NT_Friend where NT_Friend.UserID=" + UserID + ")";
            }
            else if (Input.IsInteger(r))
            {//按用户ID筛选
                // A numeric r is read as another user's ID, and only that user's public entries
                // are shown. Any other r value adds no user condition at all.
                TableName += " and UserID=" + Convert.ToInt32(r) + " and isPub=1";
            }
            // Only a positive classID filters, so 0 or a negative value means all categories.
            if (classID >0)
            {//按分类筛选
                TableName += " and ClassID=" + classID;
            } 
            // Family-member filter. A non-numeric f, such as an empty string, is ignored. For
            // example, UserID 5, t 0, r "my", classID 3 and f "" give "NT_Bill Where isLock=0 and
            // btype=0 and UserID=5 and ClassID=3".
            if (Input.IsInteger(f))
            {//按成员筛选
                TableName += " and fID=" + Convert.ToInt32(f);
            }
            // Newest entries come first, ordered by ID descending.
            string OrderCondiction = "ID";
            string SortOrder = "Order By ID Desc";
            return DbHelper.ExecutePage(FldName, TableName, OrderCondiction, SortOrder, PageIndex, PageSize, out RecordCount, out PageCount, null);
        }
        #endregion

        #region 获取分类名称
        /// <summary>
        /// 获取分类名称
        /// </summary>
        /// <param name="ClassID"></param>
        /// <returns></returns>
        public string GetClassName(int ClassID,int UserID)
        {
            // Looks up the name of one category owned by this user through a stored procedure.
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            pm[0].Value = UserID;
            pm[1] = new SqlParameter("@ClassID", SqlDbType.Int, 4);
            pm[1].Value = ClassID;
            // Convert.ToString turns a null or DBNull result into an empty string, so an unknown
            // category gives "" and not null.
            return Convert.ToString(DbHelper.ExecuteScalar(CommandType.StoredProcedure, "SollaDor_GetBillClassName", pm));
        }
        #endregion

        #region 获取家庭成员名称
        /// <summary>
        /// 获取家庭成员名称
        /// </summary>
        /// <param name="fID"></param>
        /// <returns></returns>
        public string GetFamily(int fID, int UserID)
        {
            // Same lookup pattern as GetClassName, but for a family member, and it also returns ""
            // when nothing matches.
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            pm[0].Value = UserID;
            pm[1] = new SqlParameter("@fID", SqlDbType.Int, 4);
            pm[1].Value = fID;
            return Convert.ToString(DbHelper.ExecuteScalar(CommandType.StoredProcedure, "SollaDor_GetFamily", pm));
        }
        #endregion

        #region 添加账本
        /// <summary>
        /// 添加账本
        /// </summary>
        /// <returns></returns>
        public int addBill(int bID, int UserID, string bName, int bType, double bmoney, DateTime billTime, int ClassID, int fID, string Content, int isPub)
        {
            // Opens its own connection, not one from DbHelper, so the insert and the optional
            // activity entry can share one transaction.
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            SqlTransaction trans = cn.BeginTransaction();
            try
            {
                SqlParameter[] pm = new SqlParameter[12];
                pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
                pm[0].Value = UserID;
                pm[1] = new SqlParameter("@bName", SqlDbType.NVarChar, 30);
                pm[1].Value = bName;
                pm[2] = new SqlParameter("@bType", SqlDbType.TinyInt);
                pm[2].Value = bType;
                pm[3] = new SqlParameter("@bmoney", SqlDbType.Money);
                pm[3].Value = bmoney;
                pm[4] = new SqlParameter("@ClassID", SqlDbType.Int, 4);
                pm[4].Value = ClassID;
                pm[5] = new SqlParameter("@fID", SqlDbType.Int, 4);
                pm[5].Value = fID;
                pm[6] = new SqlParameter("@Content", SqlDbType.NVarChar, 150);
                pm[6].Value = Content;
                pm[7] = new SqlParameter("@isPub", SqlDbType.TinyInt);
                pm[7].Value = isPub;
                //操作时间
                pm[8] = new SqlParameter("@CreatTime", SqlDbType.DateTime, 8);
                pm[8].Value = DateTime.Now;
                pm[9] = new SqlParameter("@islock", SqlDbType.TinyInt);
                pm[9].Value = 0;
                pm[10] = new SqlParameter("@billTime", SqlDbType.DateTime, 8);
                pm[10].Value = billTime;
                pm[11] = new SqlParameter("@bID", SqlDbType.Int, 4);
                pm[11].Value = bID;
                // rev is the stored procedure's scalar. It is used as the bill's ID for the
                // activity entry below and becomes the return value when bID is not positive.
                int rev = Convert.ToInt32(DbHelper.ExecuteScalar(trans, CommandType.StoredProcedure, "SollaDor_addBill", pm));
                //是否添加动态
                if (isPub == 1)
                {
                    JUser user = new JUser();
                    // The activity entry is written only for public entries (isPub 1), and only
                    // when the user's ActSecede privacy setting allows it. The check runs inside
                    // the same transaction.
                    if (user.CheckPrivacyInfo(trans, UserID, "ActSecede"))//判断允许允许好友动态给我显示
                    {
                        // The activity row gets the same transaction, so if it fails the bill
                        // insert is rolled back with it.
                        UserDyn(trans, 0, 0, "bill", UserID, 0, rev, "发表了新账本", rev.ToString());		//增加动态
                    }
                }
                // A positive bID marks an edit of an existing entry. In that case the method
                // returns 1 and not the procedure's scalar.
                if (bID > 0)
                {
                    rev = 1;
                }
                // The commit happens only after both the bill and the optional activity write have
                // succeeded.
                trans.Commit();
                return rev;
            }
            catch (SqlException E)
            {
                // Only SqlException triggers the explicit rollback before the exception is
                // rethrown to the caller.
                trans.Rollback();
                throw E;
            }
            finally
            {
                // The connection is closed on every path, whether the method returns or throws.
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }
        #endregion

        #region 获得成员列表
        /// <summary>
        /// 获得成员列表
        /// </summary>
        /// <returns></returns>
        public IDataReader GetFamilyList(int UserID)
        {
            // Returns an open reader over the user's family members. The caller must read it and
            // dispose it.
            System.Data.SqlClient.SqlParameter[] pm = { new SqlParameter("@UserID", UserID) };
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_GetFamilyList", pm);
        }
        #endregion

        #region 获得分类列表
        /// <summary>
        /// 获得分类列表
        /// </summary>
        /// <returns></returns>
        public IDataReader GetClassList(int UserID)
        {
            // Returns an open reader over the user's categories, which the caller must likewise
            // dispose.
            System.Data.SqlClient.SqlParameter[] pm = { new SqlParameter("@UserID", UserID) };
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_GetClassList", pm);
        }
        #endregion

        #region 获取账本信息
        /// <summary>
        /// 获取账本信息
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public IDataReader GetBillInfo(int UserID, int ID)
        {
            // Returns an open reader for one entry, scoped by both UserID and ID, and leaves
            // disposal to the caller.
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            pm[0].Value = UserID;
            pm[1] = new SqlParameter("@ID", SqlDbType.Int, 4);
            pm[1].Value = ID;
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_GetBillInfo", pm);
        }
        #endregion

        #region 删除账本
        /// <summary>
        /// 删除账本
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int DelBillInfo(int UserID, int ID)
        {
            // Both UserID and ID go to the procedure, so it can limit the delete to the owner's
            // entry. The result is the row count from ExecuteNonQuery, which is -1 if the
            // procedure turns row counts off.
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            pm[0].Value = UserID;
            pm[1] = new SqlParameter("@ID", SqlDbType.Int, 4);
            pm[1].Value = ID;
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_DelBillInfo", pm);
        }
        #endregion

        #region 删除分类
        /// <summary>
        /// 删除分类
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int DelClassInfo(int UserID, int ID)
        {
            // Deletes one of the user's categories through its stored procedure, following the
            // same owner-scoped pattern as DelBillInfo.
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            pm[0].Value = UserID;
            pm[1] = new SqlParameter("@ID", SqlDbType.Int, 4);
            pm[1].Value = ID;
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_DelClassInfo", pm);
        }
        #endregion

        #region 删除成员
        /// <summary>
        /// 删除成员
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int DelFamilyInfo(int UserID, int ID)
        {
            // Deletes one of the user's family members, following the same owner-scoped pattern.
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            pm[0].Value = UserID;
            pm[1] = new SqlParameter("@ID", SqlDbType.Int, 4);
            pm[1].Value = ID;
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_DelFamilyInfo", pm);
        }
        #endregion

        #region 添加分类
        /// <summary>
        /// 添加分类
        /// </summary>
        /// <returns></returns>
        public int addbillClass(int UserID, string cName)
        {
            // Adds a category for the user. The name is sent as NVarChar(30).
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            pm[0].Value = UserID;
            pm[1] = new SqlParameter("@cName", SqlDbType.NVarChar, 30);
            pm[1].Value = cName;
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_addbillClass", pm);
        }
        #endregion

        #region 添加家庭成员
        /// <summary>
        /// 添加家庭成员
        /// </summary>
        /// <returns></returns>
        public int addbillfamily(int UserID, string cName)
        {
            // Adds a family member for the user. It follows the same shape as addbillClass but
            // calls a different procedure.
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            pm[0].Value = UserID;
            pm[1] = new SqlParameter("@cName", SqlDbType.NVarChar, 30);
            pm[1].Value = cName;
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_addbillFamily", pm);
        }
        #endregion

        #region 修改分类
        /// <summary>
        /// 修改分类
        /// </summary>
        /// <returns></returns>
        public int EditbillClass(int UserID, string cName, int id)
        {
            // Renames the category with this id for the user.
            SqlParameter[] pm = new SqlParameter[3];
            pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            pm[0].Value = UserID;
            pm[1] = new SqlParameter("@cName", SqlDbType.NVarChar, 30);
            pm[1].Value = cName;
            pm[2] = new SqlParameter("@id", SqlDbType.Int, 4);
            pm[2].Value = id;
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_EditbillClass", pm);
        }
        #endregion

        #region 修改家庭成员
        /// <summary>
        /// 修改家庭成员
        /// </summary>
        /// <returns></returns>
        public int EditbillFamily(int UserID, string cName, int id)
        {
            // Renames the family member with this id for the user.
            SqlParameter[] pm = new SqlParameter[3];
            pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            pm[0].Value = UserID;
            pm[1] = new SqlParameter("@cName", SqlDbType.NVarChar, 30);
            pm[1].Value = cName;
            pm[2] = new SqlParameter("@id", SqlDbType.Int, 4);
            pm[2].Value = id;
            return DbHelper.ExecuteNonQuery(CommandType.StoredProcedure, "SollaDor_EditbillFamily", pm);
        }
        #endregion

        #region 统计
        /// <summary>
        /// 统计
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="Num"></param>
        /// <returns></returns>
        public double GetBillStat(int UserID, int Num)
        {
            // Num is passed on to the SollaDor_BillStat procedure unchanged, and the procedure's
            // scalar is returned.
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@UserID", SqlDbType.Int, 4);
            pm[0].Value = UserID;
            pm[1] = new SqlParameter("@Num", SqlDbType.Int, 4);
            pm[1].Value = Num;
            return Convert.ToDouble(DbHelper.ExecuteScalar(CommandType.StoredProcedure, "SollaDor_BillStat", pm));
        }
        #endregion
	}
}
