/*
 * Data access for news articles (NT_News), their categories (NT_Newsclass) and news comments
 * (NT_NewsComment), all run through DbHelper. Read methods return a reader, a DataTable or a
 * filled NewsInfo; write methods mostly return DbHelper's affected-row count. GetNewsId and
 * InsertNewsComment open their own connection so several statements share it, and the comment
 * insert plus its optional activity record share one transaction. UpdateNews and UpdateNewsClassID
 * act as upserts: a positive ID updates that row, and anything else inserts a new one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Common;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;
using SollaDor.Config;
namespace SollaDor.SQLServer
{
    /// <summary>
    /// News µƒ◊™“Îµº ˝æ› ‚¿‡°£
    /// </summary>
    public class News :DbBase, INews
    {
        #region  µœ÷≤Â≤Œ¿‡ºÃ≥–µƒ≥È œÛ∑Ω∑®

        /// <summary>
        /// ªÒ»°–¬Œ≈∑÷¿‡
        /// </summary>
        /// <param name="ParentID">∏∏¿‡¥Û</param>
        public IDataReader GetNewsClass(int ParentID)
        {
            // Runs the stored procedure SollaDor_GetNewsClass with the given parent; the caller
            // must close the returned reader.
            SqlParameter para = new SqlParameter("@ParentID", ParentID);
            return DbHelper.ExecuteReader(System.Data.CommandType.StoredProcedure, "SollaDor_GetNewsClass", para);
        }
        /// <summary>
        /// ªÒ»°–¬Œ≈∑÷¿‡
        /// </summary>
        /// <param name="ParentID">∏∏¿‡¥Û</param>
        public DataTable GetNewsClassD(int ParentID)
        {
            // Same stored procedure as GetNewsClass, but the rows come back as a detached
            // DataTable, so there is no reader to close.
            SqlParameter para = new SqlParameter("@ParentID", ParentID);
            return DbHelper.ExecuteTable(System.Data.CommandType.StoredProcedure, "SollaDor_GetNewsClass", para);
        }

        /// <summary>
        /// ªÒ»°–¬Œ≈œÍœ∏–≈œ¢
        /// </summary>
        /// <param name="NewsId">–¬Œ≈¥˙∫≈</param>
        /// <param name="Num">¡Ïœ˚1¥Œ</param>
        public NewsInfo GetNewsId(int NewsID, int Num)
        {
            // One connection serves both the click update and the select, and is closed in
            // finally.
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            try
            {
                NewsInfo ns = new NewsInfo();

                string sql = string.Empty;
                // Num == 1 counts a view before reading; any other value reads without counting.
                // Example: GetNewsId(12, 1) raises click on row 12, so the select then returns the
                // new count.
                if (Num == 1)
                {
                    //ÃÌº”µ„ª˜¡ø
                    sql = "update NT_News set click=click+1 where ID=" + NewsID;
                    DbHelper.ExecuteNonQuery(cn, CommandType.Text, sql);
                }
                // ClassName comes from a subquery; when no category matches it is DBNull, and
                // DBNull's ToString gives an empty string.
                sql = "select id,title,Content,UserID,ClassID,CreatTime,islock,click,isSys,ip,shareNum,Pic,(select ClassName from NT_NewsClass where NT_NewsClass.ID=NT_News.ClassID) as ClassName from NT_News where ID=" + NewsID;

                DataTable dt = DbHelper.ExecuteTable(cn, CommandType.Text, sql);
                // With no matching row, ns is returned without any column copied into it.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // ID is cast directly, so the column must be an int. The numeric columns below
                    // go through ToString and Convert.ToInt32, so a null in any of them throws a
                    // FormatException.
                    ns.ID = (int)dt.Rows[0]["ID"];
                    ns.Title = dt.Rows[0]["title"].ToString();
                    ns.Content = dt.Rows[0]["Content"].ToString();
                    ns.UserID = Convert.ToInt32(dt.Rows[0]["UserID"].ToString());
                    ns.ClassID = Convert.ToInt32(dt.Rows[0]["ClassID"].ToString());
                    ns.CreatTime = Convert.ToDateTime(dt.Rows[0]["CreatTime"].ToString());
                    ns.islock = Convert.ToInt32(dt.Rows[0]["islock"].ToString());
                    ns.isSys = Convert.ToInt32(dt.Rows[0]["isSys"].ToString());
                    ns.click = Convert.ToInt32(dt.Rows[0]["click"].ToString());
                    ns.shareNum = Convert.ToInt32(dt.Rows[0]["shareNum"].ToString());
                    ns.ClassName = dt.Rows[0]["ClassName"].ToString();
                    ns.IP = dt.Rows[0]["IP"].ToString();
                    ns.Pic = dt.Rows[0]["Pic"].ToString();

                }
                // The table is cleared and disposed before the result is returned; ns keeps its
                // copied values.
                dt.Clear(); dt.Dispose();
                return ns;
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }
        /// <summary>
        /// ÃÌº” ∂–¬Œ≈∆¿¬€
        /// </summary>
        /// <param name="UserID">”√ªßID</param>
        /// <param name="NewsID">–¬ŒµID</param>
        /// <param name="Content">ƒ⁄»›</param>
        public int InsertNewsComment(int UserID, int NewsID, string Content)
        {
            SqlConnection cn = new SqlConnection(DBConfig.CnString);
            cn.Open();
            try
            {
                // The inner try rolls back on any exception and rethrows; the outer finally closes
                // the connection afterwards.
                SqlTransaction myTransaction = cn.BeginTransaction();
                try
                {
                    SqlParameter[] para ={
                                  new SqlParameter("@UserID",SqlDbType.Int,4),new SqlParameter("@NewsID",SqlDbType.Int,4)
                                            ,new SqlParameter("@Content",SqlDbType.NVarChar,200),new SqlParameter("@IP",SqlDbType.NVarChar,15)
                                            ,new SqlParameter("@CreatTime",SqlDbType.DateTime,8)
                                   };
                    para[0].Value = UserID;
                    para[1].Value = NewsID;
                    para[2].Value = Content;
                    para[3].Value=Public.GetClientIP();
                    para[4].Value = DateTime.Now;
                    // The batch inserts the comment with parentID fixed at 0, then selects
                    // @@IDENTITY so the same call returns the new row's key.
                    string sql = "insert into NT_NewsComment(newsID,content,UserID,parentID,IP,CreatTime) values (@NewsID,@Content,@UserID,0,@IP,@CreatTime);Select @@IDENTITY";
                    // The identity comes back as a decimal, so it is turned into a string and then
                    // parsed to int.
                    int comId = Convert.ToInt32(DbHelper.ExecuteScalar(myTransaction, CommandType.Text, sql, para).ToString());
                    JUser ju = new JUser();
                    // The activity entry is written only when CheckPrivacyInfo approves
                    // "ActLogComment" for this user. It shares the transaction, so if it fails the
                    // comment is undone too.
                    if (ju.CheckPrivacyInfo(myTransaction, UserID, "ActLogComment"))
                    {
                        UserDyn(myTransaction, 0, 0, "commentnews", UserID, 0, NewsID, "评论了新闻", comId.ToString());
                    }
                    myTransaction.Commit();
                    return comId;
                }
                catch
                {
                    myTransaction.Rollback();
                    throw;
                }
            }
            finally
            {
                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }
        /// <summary>
        /// ªÒ»°œµÕ≥Õ∆º˛–¬ŒÈ£¨“≥√Ê¡–±Ì
        /// </summary>
        /// <param name="Num">ªÒ»°º«¬º ˝</param>
        /// <param name="isSys">–¬Œ≈¿‡–Õ</param>
        public DataTable GetSysNews(int Num, int isSys)
        {
            // Num becomes the TOP count and rows are newest first. Example: GetSysNews(5, 1)
            // returns the five highest-id rows whose isSys is 1.
            string sql = "select top " + Num + " id,title,Content,CreatTime,Pic from NT_News where isSys=" + isSys + " order by id desc";
            return DbHelper.ExecuteTable(CommandType.Text, sql);
        }

        #endregion
        #region  µœ÷≤Â≤Œ¿‡ºÃ≥–¿¥µƒÕ¨≤Ω∑Ω∑®

        /// <summary>
        /// …æ≥˝–¬Œ≈–≈œ¢
        /// </summary>
        /// <param name="UserID">”√ªßID</param>
        /// <param name="ID">–≈œ¢ID</param>
        /// <param name="flg">1:…æ≥˝À˘”–£¨2:…æ≥˝∏ˆ±Ì×÷∂Œ</param>
        public int DelNews(int ID, int flg)
        {
            string sql = string.Empty;
            // flg == 1 deletes every row in NT_News and ignores ID; any other flg deletes only the
            // row with that ID.
            if (flg == 1)
            {
                sql = "delete from NT_News";
            }
            else
            {
                sql = "delete from NT_News where ID=" + ID;
            }
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql);
        }


        /// <summary>
        /// …æ≥˝–¬Œ≈∆¿¬€
        /// </summary>
        /// <UserID="UserID">”√ªßID</param>
        /// <ID="ID">–≈œ¢ID</param>
        public void DelNewsComment(int UserID, int ID)
        {
            // Requiring UserID limits the delete to the comment's author. The row count is
            // discarded, so callers cannot tell whether anything was removed.
            string strSql = "delete from NT_NewsComment where UserID=" + UserID + " and ID=" + ID;
            DbHelper.ExecuteNonQuery(CommandType.Text, strSql);
        }


        /// <summary>
        /// ∏¸–¬◊®¿∏–≈œ¢
        /// </summary>
        /// <param name="ns">NewsClass ∂‘œÛ</param>
        /// <param name="NewsID">–¬Œ≈ID</param>
        public int UpdateNews(NewsInfo ns, int NewsID)
        {
          
                // Parameter sizes fix the limits: Title 50, IP 15, Pic 100; Content is NText.
                // Every field is written, so ns must be fully filled even for an update.
                SqlParameter[] para ={
                                  new SqlParameter("@Title",SqlDbType.NVarChar,50),new SqlParameter("@Content",SqlDbType.NText)
                                            ,new SqlParameter("@UserID",SqlDbType.Int,4),new SqlParameter("@ClassID",SqlDbType.Int,4)
                                            ,new SqlParameter("@CreatTime",SqlDbType.DateTime,8),new SqlParameter("@Islock",SqlDbType.TinyInt,1)
                                            ,new SqlParameter("@IP",SqlDbType.NVarChar,15),new SqlParameter("@Click",SqlDbType.Int,4)
                                             ,new SqlParameter("@IsSys",SqlDbType.TinyInt,1),new SqlParameter("@shareNum",SqlDbType.Int,4)   
                                         ,new SqlParameter("@Pic",SqlDbType.NVarChar,100)   
                                   };
                para[0].Value = ns.Title;
                para[1].Value = ns.Content;
                para[2].Value = ns.UserID;
                para[3].Value = ns.ClassID;
                para[4].Value = ns.CreatTime;
                para[5].Value = ns.islock;
                para[6].Value = ns.IP;
                para[7].Value = ns.click;
                para[8].Value = ns.isSys;
                para[9].Value = ns.shareNum;
                para[10].Value = ns.Pic;
                string sql = string.Empty;
                // A positive NewsID updates that row; 0 or a negative value inserts a new article.
                // Example: UpdateNews(ns, 0) adds a row, while UpdateNews(ns, 7) overwrites row 7.
                if (NewsID > 0)
                {
                    sql = "update NT_News set title=@Title,Content=@Content,UserID=@UserID,ClassID=@ClassID,CreatTime=@CreatTime,islock=@IsLock,IP=@IP,click=@Click,isSys=@IsSys,shareNum=@shareNum,Pic=@Pic where ID=" + NewsID;
                }
                else
                {
                    sql = "insert into NT_News (Title,Content,UserID,ClassID,CreatTime,IsLock,IP,Click,IsSys,shareNum,Pic)values(@Title,@Content,@UserID,@ClassID,@CreatTime,@IsLock,@IP,@Click,@IsSys,@shareNum,@Pic)";
                }
                return DbHelper.ExecuteNonQuery(CommandType.Text, sql, para);
          
        }


        /// <summary>
        /// Õ®π˝◊”¿‡∑÷µƒID ªÒµ√∏∏¿‡
        /// </summary>
        /// <param name="ID">∑÷¿‡÷∏∂®±‡∫≈</param>
        public DataTable GetNewsClassID(int ID)
        {
            // Returns the category row with its ParentID, which a caller can feed back in to walk
            // up to the parent category.
            string sql = "select ID,className,ParentID from NT_Newsclass where ID=" + ID;
            return DbHelper.ExecuteTable(CommandType.Text, sql);
        }


        /// <summary>
        /// ∏¸–¬…Ë÷√◊®¿∏¿‡«®
        /// </summary>
        /// <param name="className">¿‡«®√˚≥∆</param>
        /// <param name="id">¿‡«®ID</param>
        public int UpdateNewsClassID(string className, int id)
        {
            SqlParameter para = new SqlParameter("@className", className);
            string sql = string.Empty;
            // A positive id renames that category; otherwise a new category is inserted with
            // ParentID 0.
            if (id > 0)
            {
                sql = "update NT_Newsclass set className=@className where ID=" + id;
            }
            else
            {
                sql = "insert into NT_Newsclass (className,ParentID)values(@className,0)";
            }
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql, para);
        }

        /// <summary>
        /// …æ≥˝ ◊“≥–¬Œ≈∑÷¿‡
        /// </summary>
        /// <param name="NewsID">“≥√Êid</param>
        public int DeleteNews(int NewsID)
        {
            // Removes the category row with this ID from NT_Newsclass; no article or comment rows
            // are touched by this statement.
            string sql = "delete from NT_Newsclass where ID=" + NewsID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, sql);
        }
        #endregion
    }
}
