/*
 * Data access for gifts: paging the gift catalogue and the gifts users hold, loading single
 * records through stored procedures, sending a gift, and admin edits of gifts and gift classes in
 * NT_Gift, NT_GiftUser and NT_GiftClass. Most calls go straight through DbHelper. SaveGift instead
 * opens its own SqlConnection and transaction, so the saved gift, the activity entry from UserDyn
 * and the notice from Notify commit or roll back together. Where SQL text is built by
 * concatenation, only integers are spliced in, while names and content travel as SqlParameter
 * values. The paging methods pass a column list, a FROM-plus-WHERE fragment, a key column and an
 * ORDER BY clause to DbHelper.ExecutePage, which fills RecordCount and PageCount.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using SollaDor.Profile;
using SollaDor.Factory;
using SollaDor.Config;
using SollaDor.Common;
using SollaDor.Model;

namespace SollaDor.SQLServer
{
    public class Gift : DbBase, IGift
    {

        /// <summary>
        /// 礼物列表
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="PageCount"></param>
        /// <returns></returns>
        public DataTable GiftListPage(int UserID,string classID, string n, int PageIndex, int PageSize, out int RecordCount, out int PageCount)
        {
            string fld = "*";
            string where = string.Empty;

            // classID filters only when it is non-empty and an integer; otherwise every unlocked
            // gift is listed, e.g. classID "3" gives " NT_Gift Where isLock=0 and ClassID=3".
            if (!string.IsNullOrEmpty(classID) && Input.IsInteger(classID))
            {
                where = " and ClassID=" + Convert.ToInt32(classID);
            }
            // The table argument carries both the table name and the WHERE clause, because
            // ExecutePage takes a FROM fragment rather than a bare table name.
            string table = " NT_Gift Where isLock=0" + where;
            string id = "ID";
            string order = "Order By ID desc";
            // n picks the sort; any other value, null included, keeps newest first by ID, and ID
            // desc breaks ties among equal UseNumber or point so paging order stays fixed.
            switch (n)
            {
                case "use": order = "Order by UseNumber Desc,ID desc"; break;
                case "ph": order = "Order by point Desc,ID desc"; break;
                case "pl": order = "Order by point asc,ID desc"; break;
            }

            return DbHelper.ExecutePage(fld, table, id, order,PageIndex, PageSize, out RecordCount, out PageCount, null);
        }

        /// <summary>
        /// Opens a reader on a single gift by ID; the caller must close the returned reader.
        /// </summary>
        public IDataReader GiftInfo(int ID)
        {
            SqlParameter parm = new SqlParameter("@ID", ID);
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_GiftInfo", parm);
        }
        public IDataReader GiftUserInfo(int ID)
        {
            SqlParameter parm = new SqlParameter("@ID", ID);
            return DbHelper.ExecuteReader(CommandType.StoredProcedure, "SollaDor_GiftUserInfo", parm);
        }
        /// <summary>
        /// 送礼物
        /// </summary>
        /// <returns></returns>
        public int SaveGift(int UserID, int gID, int SendUserID, int pType, string Content, DateTime CreatTime)
        {
            // A dedicated connection is needed so that the procedure call, UserDyn and Notify all
            // run on the same transaction.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction trans = conn.BeginTransaction();
            try
            {
                SqlParameter[] parm ={
                    new SqlParameter("@UserID",SqlDbType.Int),
                    new SqlParameter("@gID",SqlDbType.Int),
                    new SqlParameter("@SendUserID",SqlDbType.Int),
                    new SqlParameter("@pType",SqlDbType.TinyInt),
                    new SqlParameter("@Content",SqlDbType.NVarChar,200),
                    new SqlParameter("@CreatTime",SqlDbType.DateTime,8)
                };
                parm[0].Value = UserID;
                parm[1].Value = gID;
                parm[2].Value = SendUserID;
                parm[3].Value = pType;
                parm[4].Value = Content;
                parm[5].Value = CreatTime;
                // SubID is the procedure's scalar result, used as the activity subject and as the
                // base of the return value.
                int SubID = Convert.ToInt32(DbHelper.ExecuteScalar(trans, CommandType.StoredProcedure, "SollaDor_SaveGift", parm));

                // Only pType 0 writes an activity entry and a notice; any other value just saves
                // the gift row.
                if (pType == 0)
                {
                    //有动态表
                    JUser user = new JUser();
                    // The activity entry is written only when the sender's ActSecede column in
                    // NT_usersetting is 1; the check runs on the open transaction.
                    if (user.CheckPrivacyInfo(trans, SendUserID, "ActSecede"))
                    {
                        this.UserDyn(trans, 0, 0, "gift", SendUserID, UserID, gID, "送了一个礼物", SubID.ToString());
                    }
                    //发提示
                    SubID +=Notify(trans, EnumNotifyType.Gift, SendUserID, UserID, "给你送了一个礼物{GiftName}", new int[] { gID });
                }
                // Commit comes only after every step has succeeded, so a failure in UserDyn or
                // Notify also undoes the saved gift.
                trans.Commit();
                return SubID;
            }
            catch (SqlException ex)
            {
                // Only a SqlException triggers the rollback before rethrowing; the finally block
                // closes the connection in every case.
                trans.Rollback();
                throw ex;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                    conn.Close();
            }


        }
        /// <summary>
        /// 显示礼物
        /// </summary>
        /// <param name="t"></param>
        /// <param name="UserID"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="RecordCount"></param>
        /// <param name="PageCount"></param>
        /// <returns></returns>
        public DataTable ShowGiftList(string t, int UserID, int PageIndex, int PageSize, out int RecordCount, out int PageCount)
        {
            // Two correlated subqueries take each row's picture and gift name from NT_Gift by
            // matching gID.
            string sql = "ID,UserID,SendUserID,gID,pType,Content,CreatTime,(select Picture from NT_Gift where NT_GiftUser.gID=NT_Gift.ID) as pic,(select gName from NT_Gift where NT_GiftUser.gID=NT_Gift.ID) as gName";
            string Condition = string.Empty;
            // t selects the view: "in" lists gifts received by UserID, including pType 1; an
            // integer lists gifts received by that user and hides pType 1 unless it is UserID
            // itself; anything else lists gifts sent by UserID. For example, with UserID 5, t "7"
            // adds "pType!=1", while t "5" does not.
            if (t == "in")
            {
                Condition = Condition + " NT_GiftUser Where UserID=" + UserID + " and isDel=0";
            }
            else if (Input.IsInteger(t))
            {
                if (t != UserID.ToString())
                {
                    Condition = Condition + " NT_GiftUser Where UserID=" + Convert.ToInt32(t) + " and pType!=1  and isDel=0 ";
                }
                else
                    Condition = Condition + " NT_GiftUser Where UserID=" + Convert.ToInt32(t) + " and isDel=0";
            }
            else
            {
                // This sent view has no isDel filter, so a gift the receiver removed through
                // DelGift still appears to the sender.
                Condition = Condition + " NT_GiftUser Where SendUserID=" + UserID + "";
            }

            string id = "ID";
            string order = "Order By ID Desc";
            return DbHelper.ExecutePage(sql, Condition, id, order, PageIndex, PageSize, out RecordCount, out PageCount, null);
        }
        /// <summary>
        /// 删除礼物
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public int DelGift(int UserID,int ID)
        {
            // Soft delete: the row is only flagged. Matching both ID and UserID means it changes
            // only when the caller is the receiver.
            string sql = "update NT_GiftUser Set IsDel=1 where ID=" + ID + " and UserID=" + UserID + "";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }
        /// <summary>
        /// 返回礼物类
        /// </summary>
        /// <returns></returns>
        public IDataReader GetGiftClass()
        {
            //无类别的数量
            string sql = @"select ID,CName,(select count(id) from NT_Gift where NT_Gift.ClassID=NT_GiftClass.ID) as Count,(select count(id) from NT_Gift where NT_Gift.ClassID=0) as Count1 from NT_GiftClass order by id asc";
            // Count is the number of gifts in each class, while Count1 repeats the same number on
            // every row: the count of gifts with ClassID 0.
            return DbHelper.ExecuteReader(CommandType.Text, sql, null);
        }
        /// <summary>
        /// 返回礼物，此为gv绑定
        /// </summary>
        /// <returns></returns>
        public DataTable GetGiftClassT()
        {
            // Same query as GetGiftClass, returned as a DataTable for grid binding rather than as
            // an open reader.
            string sql = @"select ID,CName,(select count(id) from NT_Gift where NT_Gift.ClassID=NT_GiftClass.ID) as Count,(select count(id) from NT_Gift where NT_Gift.ClassID=0) as Count1 from NT_GiftClass order by id asc";
            return DbHelper.ExecuteTable(CommandType.Text, sql, null);
        }
        /// <summary>
        /// 锁定
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="flg"></param>
        /// <returns></returns>
        public int LockGift(int ID, int flg,int isdel)
        {
            // flg is written to islock, and GiftListPage only shows rows where isLock is 0.
            string sql = "update nt_gift set islock=" + flg + " where id=" + ID + "";
            // isdel 1 replaces the update with a hard delete, and flg is then ignored.
            if (isdel == 1)
                sql = "delete from NT_GIFT where ID="+ID;

            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }
        /// <summary>
        /// 添加礼物
        /// </summary>
        /// <param name="GName"></param>
        /// <param name="Picture"></param>
        /// <param name="point"></param>
        /// <param name="Content"></param>
        /// <returns></returns>
        public int addGift(string GName, string Picture, int point,string Content,int ClassID,int GID)
        {
            SqlParameter[] parm = {
                new SqlParameter("@GName",SqlDbType.NVarChar,20),
                new SqlParameter("@Picture",SqlDbType.NVarChar,30),
                new SqlParameter("@UseNumber",SqlDbType.Int),
                new SqlParameter("@isLock",SqlDbType.TinyInt),
                new SqlParameter("@point",SqlDbType.Int),
                new SqlParameter("@Content",SqlDbType.NVarChar,200),
                new SqlParameter("@ClassID",SqlDbType.Int)
            };
            parm[0].Value = GName;
            parm[1].Value = Picture;
            // A new gift starts with UseNumber 0.
            parm[2].Value = 0;
            parm[3].Value = 0;
            parm[4].Value = point;
            parm[5].Value = Content;
            parm[6].Value = ClassID;
            string sql = string.Empty;
            // A positive GID updates that gift in place, leaving UseNumber and isLock unchanged.
            // Zero or a negative GID inserts a new gift.
            if (GID>0)
            {
                sql = "update NT_Gift set GName=@GName,Picture=@Picture,point=@point,Content=@Content,ClassID=@ClassID where ID="+GID;
            }
            else
            {
                // The insert path rejects a duplicate Picture by returning 2 instead of a row
                // count; the update path skips this check.
                string qSql = "select count(id) from nt_gift where Picture=@Picture";
                if (Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, qSql, parm).ToString()) > 0)
                    return 2;
                sql = "insert into NT_GIFT(GName,Picture,useNumber,islock,point,content,classid)values(@GName,@Picture,@UseNumber,0,@point,@Content,@ClassID)";
            }
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, parm);
        }
        /// <summary>
        /// 删除礼物分类
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DelGiftClass(int id)
        {
            // Only the class row is removed; NT_Gift rows with this ClassID are not touched here.
            string sql = "delete from NT_Giftclass where ID=" + id + "";
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, null);
        }
        /// <summary>
        /// 返回分类信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DataTable getGiftClassID(int ID)
        {
            // Returns an empty table when no class has this ID.
            string sql = "select id,cName from NT_Giftclass where ID=" + ID;
            return DbHelper.ExecuteTable(CommandType.Text, sql, null);
        }
        /// <summary>
        /// 修改礼物分类
        /// </summary>
        /// <param name="className"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public int UpdateGiftClassID(string className, int id)
        {
            SqlParameter parm = new SqlParameter("@className", className);
            string sql = string.Empty;
            // A positive id renames that class; zero or a negative id inserts a new class with
            // this name.
            if (id > 0)
            {
                sql = "update NT_GIFTCLASS set cName=@className where ID="+id;
            }
            else
            {
                sql = "insert into NT_GIFTCLASS (cName)values(@className)";
            }
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql,parm);
        }
    }
}
