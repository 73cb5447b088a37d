/*
 * Reads and writes questions and answers in NT_ask and their categories in NT_askClass through
 * DbHelper. Questions and answers share one table, and an answer points at its question through
 * ParentID. Reads build SQL text with the integer arguments inlined and return DataTables or
 * AskInfo objects filled from a reader, while text content goes in through SqlParameters. Add and
 * UpdateAskBest each open their own connection and transaction and pass that transaction to
 * Notify, UserDyn and CheckPrivacyInfo. They commit at the end, or roll back and rethrow on any
 * exception.
 */
namespace SollaDor.SQLServer
{
    using SollaDor.Common;
    using SollaDor.Config;
    using SollaDor.Factory;
    using SollaDor.Model;
    using SollaDor.Profile;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    public class Ask : DbBase, IAsk
    {
        /// <summary>
        /// Picks one of three queries. With ParentID above 0 and Num 0 it returns at most the first
        /// six child categories by ID. With ParentID above 0 and any other Num it returns every
        /// child plus AskCount, the number of NT_ask rows whose ClassID is that category. With
        /// ParentID 0 or below it returns every category whose ParentID equals the argument, and
        /// Num is ignored. For example, ParentID=3 and Num=1 lists each child of 3 with its
        /// question count.
        /// </summary>
        public DataTable GetAskClass(int ParentID, int Num)
        {
            string commandText = string.Empty;
            if (ParentID > 0)
            {
                if (Num == 0)
                {
                    commandText = "select top 6 ID,className,ParentID from NT_askClass where ParentID=" + ParentID + " order by id asc";
                }
                else
                {
                    commandText = "select ID,className,ParentID,(select count(id) from NT_ask where NT_ask.ClassID=NT_askClass.ID) as AskCount from NT_askClass where ParentID=" + ParentID + " order by id asc";
                }
            }
            else
            {
                commandText = "select ID,className,ParentID from NT_askClass where ParentID=" + ParentID + " order by id asc";
            }
            return DbHelper.ExecuteTable(CommandType.Text, commandText, new SqlParameter[0]);
        }

        /// <summary>
        /// Returns up to Num open questions (ParentID 0, not locked, not closed) in random order,
        /// because newid() yields a fresh value per row on each call. Num is placed directly after
        /// TOP, so it must be a non-negative count.
        /// </summary>
        public DataTable GetXAskList(int Flag, int Num, int ClassID)
        {
            string commandText = string.Empty;
            string str2 = string.Empty;
            // A ClassID of 0 or less leaves str2 empty, so questions from all classes qualify.
            if (ClassID > 0)
            {
                str2 = " and ClassID=" + ClassID;
            }
            // Flag 0 applies no points filter. Any other Flag keeps only questions whose JIFEN is
            // at least 50 times the integer config value "intel"; for example, intel 2 requires
            // JIFEN >= 100.
            if (Flag == 0)
            {
                commandText = "select top " + Num + " ID,title,classID,isClose,UserID,(select ClassName from NT_askClass where NT_askClass.ID=NT_ask.ClassID) as ClassName from [NT_ask] where ParentID=0 and isLock=0 and isClose=0 " + str2 + " Order by newid()";
            }
            else
            {
                // The config value is read and converted on every call, so a non-numeric value
                // throws before any query runs.
                commandText = "select top " + Num + " ID,title,classID,isClose,UserID,(select ClassName from NT_askClass where NT_askClass.ID=NT_ask.ClassID) as ClassName from [NT_ask] where ParentID=0 and isLock=0 and isClose=0 " + str2 + " and JIFEN>=(50*" + Convert.ToInt32(Public.GetXMLValue("intel")) + ") Order by  newid()";
            }
            return DbHelper.ExecuteTable(CommandType.Text, commandText, new SqlParameter[0]);
        }

        /// <summary>
        /// Inserts a question or an answer and adjusts the poster's integral, returning the new row
        /// ID. flg 1 is the reply path: it credits the replier and notifies the question owner. Any
        /// other flg is the question path: it debits the asker. When rJiFen equals 0x2710, no
        /// command runs at all, an empty transaction commits and 0 is returned.
        /// </summary>
        public int Add(AskInfo ask, int rJiFen, int flg)
        {
            SqlConnection connection = new SqlConnection(DBConfig.CnString);
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                int num2;
                SqlParameter[] param = this.GetParam(ask);
                // ExecuteScalar returns the first column of the first result set. The identity
                // from Select @@IDENTITY therefore stays the value read, even after an update
                // statement is appended, because that update yields no result set.
                string commandText = "insert into NT_ask(ClassID,Click,Content,CreatTime,isClose,IsJinji,IsLock,jiFen,ParentID,Pic,Tag,Title,UserID)values(@ClassID,@Click,@Content,@CreatTime,@isClose,@IsJinji,@IsLock,@jiFen,@ParentID,@Pic,@Tag,@Title,@UserID);Select @@IDENTITY;";
                int num4 = 0;
                if (rJiFen != 0x2710)
                {
                    JUser user = new JUser();
                    if (flg == 1)
                    {
                        object obj2 = commandText;
                        // Adds rJiFen to the integral of @UserID, which GetParam binds to
                        // ask.UserID, the replier.
                        commandText = string.Concat(new object[] { obj2, "update NT_User set integral=integral+", rJiFen, " where UserID=@UserID" });
                        // Looks up the owner of the question being answered. This read is issued
                        // without the transaction argument and before the insert batch runs.
                        string s = "select UserID from NT_ask where ID="+ask.ParentID;
                        int num3 = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, s, new SqlParameter[0]));
                        num4 = Convert.ToInt32(DbHelper.ExecuteScalar(transaction, CommandType.Text, commandText, param));
                        // An owner who answers their own question gets no notification and no
                        // activity entry.
                        if (num3 != ask.UserID)
                        {
                            num2 = this.Notify(transaction, EnumNotifyType.回复问题, ask.UserID, num3, "回复了问题", new int[] { ask.ParentID });
                            if (user.CheckPrivacyInfo(transaction, ask.UserID, "ActLeaveWord"))
                            {
                                // The activity entry is keyed on the question ID (ask.ParentID)
                                // and carries the new answer's ID as text.
                                this.UserDyn(transaction, 0, 0, "ReplayAsk", ask.UserID, num3, ask.ParentID, "回复了问题", num4.ToString());
                            }
                        }
                    }
                    else
                    {
                        // The asker's points fall in the same batch that inserts the question.
                        object obj3 = commandText;
                        commandText = string.Concat(new object[] { obj3, "update NT_User set integral=integral-", rJiFen, " where UserID=@UserID" });
                        num4 = Convert.ToInt32(DbHelper.ExecuteScalar(transaction, CommandType.Text, commandText, param));
                        if (user.CheckPrivacyInfo(transaction, ask.UserID, "ActLeaveWord"))
                        {
                            // For a new question, the new ID num4 is both the entry's key and its
                            // text.
                            this.UserDyn(transaction, 0, 0, "Creatask", ask.UserID, 0, num4, "增加了一个问答", num4.ToString());
                        }
                    }
                }
                // Commit is also reached on the 0x2710 path, where nothing was written.
                transaction.Commit();
                return num4;
            }
            catch
            {
                // Rollback undoes the insert and the points update. The bare throw rethrows the
                // same exception to the caller.
                transaction.Rollback();
                throw;
            }
            finally
            {
                // Closes the connection on every path, whether the transaction committed or rolled
                // back.
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Counts the answers that UserID posted under question ID, giving 0 when there are none.
        /// </summary>
        public int GetChildCount(int UserID, int ID)
        {
            string commandText = "select count(ID) from NT_ask Where UserID=" + UserID + " and ParentID=" + ID;
            return Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, commandText, new SqlParameter[0]));
        }

        /// <summary>
        /// Deletes the row only when it belongs to UserID and returns the affected row count, so a
        /// mismatch returns 0. Answer rows whose ParentID points at the deleted ID are not touched
        /// by this statement.
        /// </summary>
        public int Del(int UserID, int ID)
        {
            string commandText = "delete from NT_ask where ID=" + ID + " and UserID=" + UserID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, commandText, new SqlParameter[0]);
        }

        /// <summary>
        /// Reads one row together with qCount, the number of rows whose ParentID is this ID. When
        /// no row matches, the method returns an AskInfo that it never filled, not null.
        /// </summary>
        public AskInfo GetAskInfo(int ID)
        {
            AskInfo info = new AskInfo();
            string commandText = "select a.*,(select count(b.id) from NT_ask b where b.ParentID=a.ID) as qCount from NT_ask a where a.ID=" + ID;
            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, commandText, new SqlParameter[0]);
            if (reader.Read())
            {
                // The direct (int) and (string) casts require these columns to be non-null. Only
                // CreatTime, Pic, Tag and isBest are checked for DBNull.
                info.ClassID = (int) reader["ClassID"];
                info.Click = (int) reader["Click"];
                info.Content = (string) reader["Content"];
                if (reader["CreatTime"] != DBNull.Value)
                {
                    // CreatTime goes through its string form and is parsed back under the current
                    // culture.
                    info.CreatTime = DateTime.Parse(reader["CreatTime"].ToString());
                }
                info.ID = (int) reader["ID"];
                // Convert.ToInt32 accepts the TinyInt flag columns, which arrive as byte, where a
                // direct (int) cast would not.
                info.isClose = Convert.ToInt32(reader["isClose"]);
                info.IsJinji = Convert.ToInt32(reader["IsJinji"]);
                info.IsLock = Convert.ToInt32(reader["IsLock"]);
                info.jiFen = (int) reader["jiFen"];
                info.ParentID = (int) reader["ParentID"];
                if (reader["Pic"] != DBNull.Value)
                {
                    info.Pic = (string) reader["Pic"];
                }
                if (reader["Tag"] != DBNull.Value)
                {
                    info.Tag = (string) reader["Tag"];
                }
                info.Title = reader["title"].ToString();
                info.UserID = (int) reader["UserID"];
                // count() yields an int in SQL Server, so the direct cast holds.
                info.qCount = (int) reader["qCount"];
                if (reader["isBest"] != DBNull.Value)
                {
                    info.isBest = Convert.ToInt32(reader["isBest"]);
                }
            }
            reader.Close();
            return info;
        }

        /// <summary>
        /// Marks answer ID as best and closes its question, but only when UserID owns that
        /// question. First it reads the answer's ParentID (num). Then it reads that question's
        /// owner (num2) and reward points (num3), both filtered on isclose=0, and the answer's
        /// author (num4). For a question that is already closed, the two filtered lookups match no
        /// row.
        /// </summary>
        public void UpdateAskBest(int ID, int UserID)
        {
            SqlConnection connection = new SqlConnection(DBConfig.CnString);
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                string commandText = "select ParentID from NT_ask where ID=" + ID;
                int num = Convert.ToInt32(DbHelper.ExecuteScalar(transaction, CommandType.Text, commandText, new SqlParameter[0]));
                commandText = "select UserID from NT_ask where isclose=0 and ID=" + num;
                int num2 = Convert.ToInt32(DbHelper.ExecuteScalar(transaction, CommandType.Text, commandText, new SqlParameter[0]));
                commandText = "select JiFen from NT_ask where isclose=0 and ID=" + num;
                int num3 = Convert.ToInt32(DbHelper.ExecuteScalar(transaction, CommandType.Text, commandText, new SqlParameter[0]));
                commandText = "select UserID from NT_ask where ID=" + ID;
                int num4 = Convert.ToInt32(DbHelper.ExecuteScalar(transaction, CommandType.Text, commandText, new SqlParameter[0]));
                // When the caller is not the question owner, nothing is written and the empty
                // transaction simply commits.
                if (num2 == UserID)
                {
                    // Both updates are batched into one command that runs last, after the activity
                    // entry, the notification and the points award.
                    commandText = "update NT_ask set isBest=1 where ID=" + ID;
                    commandText = commandText + "update NT_ask set isclose=1 where ID=" + num;
                    JUser user = new JUser();
                    if (user.CheckPrivacyInfo(transaction, UserID, "ActLeaveWord"))
                    {
                        this.UserDyn(transaction, 0, 0, "askBest", UserID, num4, ID, "设为最佳答案", string.Concat(new object[] { num }));
                    }
                    // Reward points and the notification go to the answer's author only when the
                    // author is not the owner. updateinte is not passed the transaction.
                    if (UserID != num4)
                    {
                        this.Notify(transaction, EnumNotifyType.最佳答案, UserID, num4, "设为最佳答案", new int[] { num });
                        User user2 = new User();
                        user2.updateinte(num4, num3, 0, 0, "问题被设为最佳答案");
                    }
                    DbHelper.ExecuteNonQuery(transaction, CommandType.Text, commandText, new SqlParameter[0]);
                }
                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// The increment happens inside a single UPDATE statement, so the current click count is
        /// never read into this code. A missing ID changes nothing.
        /// </summary>
        public void UpdateAskClick(int ID)
        {
            string commandText = "update NT_ask set click=click+1 where ID=" + ID;
            DbHelper.ExecuteNonQuery(CommandType.Text, commandText, new SqlParameter[0]);
        }

        /// <summary>
        /// Returns the answers under question ID, best first, then in posting order. Rows with a
        /// NULL isBest sort after 1 under desc, because SQL Server orders NULL lowest. qCount is
        /// left unset on these items.
        /// </summary>
        public List<AskInfo> GetChildAskList(int ID)
        {
            List<AskInfo> list = new List<AskInfo>();
            string commandText = "Select * from NT_ask Where [ParentID]=" + ID+" order by isBest desc,id asc";
            IDataReader reader = DbHelper.ExecuteReader(CommandType.Text, commandText, new SqlParameter[0]);
            while (reader.Read())
            {
                AskInfo item = new AskInfo();
                item.ClassID = (int) reader["ClassID"];
                item.Click = (int) reader["Click"];
                item.Content = (string) reader["Content"];
                if (reader["CreatTime"] != DBNull.Value)
                {
                    item.CreatTime = DateTime.Parse(reader["CreatTime"].ToString());
                }
                item.ID = (int) reader["ID"];
                item.isClose = Convert.ToInt32(reader["isClose"]);
                item.IsJinji = Convert.ToInt32(reader["IsJinji"]);
                item.IsLock = Convert.ToInt32(reader["IsLock"]);
                item.jiFen = (int) reader["jiFen"];
                item.ParentID = (int) reader["ParentID"];
                if (reader["Pic"] != DBNull.Value)
                {
                    item.Pic = (string) reader["Pic"];
                }
                if (reader["Tag"] != DBNull.Value)
                {
                    item.Tag = (string) reader["Tag"];
                }
                item.Title = reader["title"].ToString();
                item.UserID = (int) reader["UserID"];
                if (reader["isBest"] != DBNull.Value)
                {
                    item.isBest = Convert.ToInt32(reader["isBest"]);
                }
                list.Add(item);
            }
            reader.Close();
            return list;
        }

        /// <summary>
        /// A null className is stored as an empty string. The method returns the affected row
        /// count, not the new category ID.
        /// </summary>
        public int askClassAdd(int ParentID, string className)
        {
            SqlParameter parameter = new SqlParameter("@className", className ?? string.Empty);
            string commandText = "insert into NT_askClass(ParentID,className)values(" + ParentID + ",@className)";
            return DbHelper.ExecuteNonQuery(CommandType.Text, commandText, new SqlParameter[] { parameter });
        }

        /// <summary>
        /// Removes only the category row. Child categories and questions that reference it by ID
        /// are not touched by this statement.
        /// </summary>
        public int DeleteAskClass(int ID)
        {
            string commandText = "delete from NT_askClass where ID=" + ID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, commandText, new SqlParameter[0]);
        }

        /// <summary>
        /// Changes Content only on the row that UserID owns, returning 0 when qID belongs to
        /// someone else or does not exist.
        /// </summary>
        public int EditInfo(int UserID, int qID, string Content)
        {
            SqlParameter parameter = new SqlParameter("@Content", Content);
            string commandText = "update NT_ask Set Content=@Content where UserID=" + UserID+" and ID="+qID;
            return DbHelper.ExecuteNonQuery(CommandType.Text, commandText, new SqlParameter[] { parameter });
        }

        /// <summary>
        /// Builds one typed parameter per AskInfo column, named to match the insert in Add. The
        /// Size values cap the text sent: Content at NVarChar 0x7d0, Title and Tag at 100, and Pic
        /// at 50 characters. The flags go as TinyInt.
        /// </summary>
        private SqlParameter[] GetParam(AskInfo ui)
        {
            return new SqlParameter[] { new SqlParameter("@ID", SqlDbType.Int, 4) { Value = ui.ID }, new SqlParameter("@ClassID", SqlDbType.Int, 4) { Value = ui.ClassID }, new SqlParameter("@Click", SqlDbType.Int, 4) { Value = ui.Click }, new SqlParameter("@Content", SqlDbType.NVarChar, 0x7d0) { Value = ui.Content }, new SqlParameter("@CreatTime", SqlDbType.DateTime, 8) { Value = ui.CreatTime }, new SqlParameter("@isClose", SqlDbType.TinyInt, 1) { Value = ui.isClose }, new SqlParameter("@IsJinji", SqlDbType.TinyInt, 1) { Value = ui.IsJinji }, new SqlParameter("@IsLock", SqlDbType.TinyInt, 1) { Value = ui.IsLock }, new SqlParameter("@jiFen", SqlDbType.Int, 4) { Value = ui.jiFen }, new SqlParameter("@ParentID", SqlDbType.Int, 4) { Value = ui.ParentID }, new SqlParameter("@Pic", SqlDbType.NVarChar, 50) { Value = ui.Pic }, new SqlParameter("@Tag", SqlDbType.NVarChar, 100) { Value = ui.Tag }, new SqlParameter("@Title", SqlDbType.NVarChar, 100) { Value = ui.Title }, new SqlParameter("@UserID", SqlDbType.Int, 4) { Value = ui.UserID } };
        }
    }
}
