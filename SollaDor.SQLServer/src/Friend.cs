/*
 * Data access for friendships on SQL Server. A friendship is two NT_Friend rows, one per
 * direction, each carrying its owner's class id. Request queues an NT_Request row. Response turns
 * an accepted request into both rows, a feed entry and a notice in one transaction, and
 * Diffidation deletes both rows. GetRelation reads the same tables to report the state between two
 * users, and Request relies on it to skip duplicates. E-mail invitations are stored in
 * NT_FriendInvite and mailed one address at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Factory;
using SollaDor.Model;
using SollaDor.Profile;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Friends (NT_Friend, one row per direction), friend classes (NT_FriendClass), requests (NT_Request type 1) and e-mail invitations (NT_FriendInvite).
    /// </summary>
    public class Friend : DbBase, IFriend
    {
        /// <summary>
        /// The NT_Request type value for friend requests; Request, Response and GetRelation all
        /// filter on it.
        /// </summary>
        private const int FriendRequest = 1;

        /// <summary>
        /// True when userid's own list holds friendid; checks that one direction only.
        /// </summary>
        public bool IsFriends(int userid, int friendid)
        {
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_Friend where UserID=@UserID and FriendID=@FriendID",
                P("@UserID", SqlDbType.Int, userid), P("@FriendID", SqlDbType.Int, friendid))) > 0;
        }

        /// <summary>ID, CName, FCount (friends in the class).</summary>
        public IDataReader GetFriendClass(int UserID)
        {
            // FCount counts friends per class with a correlated subquery, and classes are listed
            // by ID. The reader is returned open for the caller to read and close.
            return DbHelper.ExecuteReader(CommandType.Text, "select a.ID,a.CName,(select count(*) from NT_Friend b where b.UserID=a.UserID and b.ClassID=a.ID) as FCount from NT_FriendClass a where a.UserID=@UserID order by a.ID",
                P("@UserID", SqlDbType.Int, UserID));
        }

        public int SetFriendClassID(int UserID, int ClassID, int ID)
        {
            // Sets the class only on UserID's own row for friend ID. Returns rows affected: 0 when
            // they are not friends.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_Friend set ClassID=@ClassID where UserID=@UserID and FriendID=@FriendID",
                P("@ClassID", SqlDbType.Int, ClassID), P("@UserID", SqlDbType.Int, UserID), P("@FriendID", SqlDbType.Int, ID));
        }

        /// <summary>Sends a friend request unless they are friends or one is already pending; returns the request id or 0.</summary>
        public int Request(int proposer, int friend)
        {
            // Returns 0 without writing for a self-request or any existing relation, meaning
            // friends or a pending request in either direction. This keeps duplicate requests out
            // of the queue.
            if (proposer == friend || GetRelation(proposer, friend) != 0) return 0;
            // Uses its own connection and transaction for the single insert; the finally block
            // closes the connection on every path.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction tran = conn.BeginTransaction();
            try
            {
                // The proposer is passed as the correspondid, so CorrespondInfo stores the
                // sender's id.
                int id = SendRequest(tran, (EnumRequestType)FriendRequest, proposer, friend, proposer);
                tran.Commit();
                return id;
            }
            catch (SqlException)
            {
                // Undoes the insert and rethrows, so the caller still sees the SqlException.
                tran.Rollback();
                throw;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>Answers request requestid sent to userid. Accept: both become friends (detail = userid's class id) and the sender is notified.</summary>
        public int Response(int userid, int requestid, EnumReply reply, string detail)
        {
            // All steps share one transaction: marking the request, writing both friend rows, the
            // feed entry and the notice commit or roll back together.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            SqlTransaction tran = conn.BeginTransaction();
            try
            {
                SqlParameter[] parm = { P("@ID", SqlDbType.Int, requestid), P("@UserID", SqlDbType.Int, userid), P("@Reply", SqlDbType.Int, (int)reply) };
                // Finds the sender only for a friend request addressed to userid whose ReplyResult
                // is still 0. A wrong receiver, another request type or an earlier answer all
                // yield 0 through Int.
                int sender = Int(DbHelper.ExecuteScalar(tran, CommandType.Text, "select Sender from NT_Request where ID=@ID and Receiver=@UserID and RequestType=" + FriendRequest + " and ReplyResult=0", parm));
                if (sender == 0)
                {
                    // Nothing to answer: roll back and return 0 with no writes.
                    tran.Rollback();
                    return 0;
                }
                // Records the reply. The lookup above later matches this request again only if the
                // stored value is 0.
                DbHelper.ExecuteNonQuery(tran, CommandType.Text, "update NT_Request set ReplyResult=@Reply where ID=@ID", parm);
                if (reply == EnumReply.Accept)
                {
                    int classId;
                    // An empty, null or non-numeric detail leaves classId at 0, which counts as
                    // unclassified (see GetUnClassFriend).
                    int.TryParse(detail, out classId);
                    SqlParameter[] p2 = { P("@UserID", SqlDbType.Int, userid), P("@FriendID", SqlDbType.Int, sender), P("@ClassID", SqlDbType.Int, classId) };
                    // Deletes any existing rows in either direction first, so the pair ends with
                    // exactly one row each way. userid's row gets classId and the sender's row
                    // gets class 0.
                    DbHelper.ExecuteNonQuery(tran, CommandType.Text, "delete from NT_Friend where (UserID=@UserID and FriendID=@FriendID) or (UserID=@FriendID and FriendID=@UserID);"
                        + "insert into NT_Friend (UserID,FriendID,ClassID) values (@UserID,@FriendID,@ClassID);insert into NT_Friend (UserID,FriendID,ClassID) values (@FriendID,@UserID,0)", p2);
                    // The feed entry is written only when userid's ActAddFriend setting allows it;
                    // the setting is read inside the same transaction.
                    if (new JUser().CheckPrivacyInfo(tran, userid, "ActAddFriend"))
                        UserDyn(tran, 0, 0, "friend", userid, sender, sender, "成为好友", "");
                    // The notice goes to the sender, with userid stored as the corresponding id.
                    Notify(tran, EnumNotifyType.AgreeAddFriend, userid, sender, "接受了你的好友请求", userid);
                }
                tran.Commit();
                // Returns 1 for any answered request, whether accepted or not.
                return 1;
            }
            catch (SqlException)
            {
                tran.Rollback();
                throw;
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>Ends the friendship in both directions.</summary>
        public int Diffidation(int userid, int friendid)
        {
            // Removes the rows in both directions. Returns rows affected: 2 for a full pair, 0
            // when they are not friends.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from NT_Friend where (UserID=@UserID and FriendID=@FriendID) or (UserID=@FriendID and FriendID=@UserID)",
                P("@UserID", SqlDbType.Int, userid), P("@FriendID", SqlDbType.Int, friendid));
        }

        /// <summary>A plain greeting (NT_Greet); returns its id.</summary>
        public int Greet(int userid, int friendid)
        {
            SqlParameter[] parm = { P("@UserID", SqlDbType.Int, userid), P("@FriendID", SqlDbType.Int, friendid), P("@PostIP", SqlDbType.Char, Public.GetClientIP()) };
            // The greeting starts unread with gType 0 and empty poke fields; its identity is
            // returned through Int.
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "insert into NT_Greet (UserID,FriendID,PostTime,PostIP,IsRead,gType,IsPub,poketo,pokefrom) values (@UserID,@FriendID,getdate(),@PostIP,0,0,0,'','');select @@IDENTITY", parm));
        }

        /// <summary>A guestbook message (NT_Gbook); returns its id.</summary>
        public int SendLeaveword(int userid, int friendid, string word)
        {
            SqlParameter[] parm = { P("@SendID", SqlDbType.Int, userid), P("@RecID", SqlDbType.Int, friendid), P("@Content", SqlDbType.NVarChar, word), P("@PostIP", SqlDbType.VarChar, Public.GetClientIP()) };
            // Stored as a top-level public message (ParentID 0, isPub 1) at server time.
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "insert into NT_Gbook (SendID,RecID,ParentID,Content,PostTime,PostIP,IsLock,isPub) values (@SendID,@RecID,0,@Content,getdate(),@PostIP,0,1);select @@IDENTITY", parm));
        }

        /// <summary>The receiver or the sender may delete a guestbook message.</summary>
        public int DeleteLeaveword(int userid, int wordid)
        {
            // Returns 0 when the id does not exist or userid is neither the receiver nor the
            // sender.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "delete from NT_Gbook where ID=@ID and (RecID=@UserID or SendID=@UserID)",
                P("@ID", SqlDbType.Int, wordid), P("@UserID", SqlDbType.Int, userid));
        }

        /// <summary>Same network = same province.</summary>
        public bool IsInSameNetwork(int userid, int friendid)
        {
            // True when both users exist and share a Province value; a missing user gives no
            // joined row and so false.
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_User a inner join NT_User b on a.Province=b.Province where a.UserID=@UserID and b.UserID=@FriendID",
                P("@UserID", SqlDbType.Int, userid), P("@FriendID", SqlDbType.Int, friendid))) > 0;
        }

        /// <summary>
        /// Builds an id-to-name map from columns 0 and 1; a repeated id overwrites the earlier
        /// name. The reader is closed before returning.
        /// </summary>
        private static Dictionary<int, string> ToDictionary(IDataReader dr)
        {
            Dictionary<int, string> d = new Dictionary<int, string>();
            while (dr.Read()) d[Convert.ToInt32(dr[0])] = dr[1].ToString();
            dr.Close();
            return d;
        }

        public Dictionary<int, string> GetFriends(int userid, string friendname)
        {
            // Matches names by substring with LIKE. An empty or null friendname gives '%%' and
            // lists every friend, and % or _ typed in friendname act as wildcards.
            return ToDictionary(DbHelper.ExecuteReader(CommandType.Text, "select a.FriendID,b.UserName from NT_Friend a inner join NT_User b on a.FriendID=b.UserID where a.UserID=@UserID and b.UserName like @Name order by b.UserName",
                P("@UserID", SqlDbType.Int, userid), P("@Name", SqlDbType.NVarChar, "%" + friendname + "%")));
        }

        /// <summary>Friends who are not yet members of GroupID.</summary>
        public Dictionary<int, string> GetFriendsForGroup(int userid, int GroupID, string friendname)
        {
            // Leaves out friends who have a GroupID membership row with any Grade except 3, so a
            // grade-3 member is still offered.
            return ToDictionary(DbHelper.ExecuteReader(CommandType.Text, "select a.FriendID,b.UserName from NT_Friend a inner join NT_User b on a.FriendID=b.UserID where a.UserID=@UserID and b.UserName like @Name and a.FriendID not in (select UserID from NT_GroupMember where GroupID=@GroupID and Grade<>3) order by b.UserName",
                P("@UserID", SqlDbType.Int, userid), P("@Name", SqlDbType.NVarChar, "%" + friendname + "%"), P("@GroupID", SqlDbType.Int, GroupID)));
        }

        /// <summary>0 none, 1 the same user, 2 friends, 3 myid's request pending, 4 otherid's request pending.</summary>
        public int GetRelation(int myid, int otherid)
        {
            // The checks run in order and the first match wins: same user, friends, my pending
            // request, then theirs.
            if (myid == otherid) return 1;
            if (IsFriends(myid, otherid)) return 2;
            // Pending means type 1, ReplyResult 0 and isDel 0. The same text runs twice, with
            // sender and receiver swapped the second time.
            string sql = "select count(*) from NT_Request where RequestType=" + FriendRequest + " and ReplyResult=0 and isDel=0 and Sender=@Sender and Receiver=@Receiver";
            if (Int(DbHelper.ExecuteScalar(CommandType.Text, sql, P("@Sender", SqlDbType.Int, myid), P("@Receiver", SqlDbType.Int, otherid))) > 0) return 3;
            if (Int(DbHelper.ExecuteScalar(CommandType.Text, sql, P("@Sender", SqlDbType.Int, otherid), P("@Receiver", SqlDbType.Int, myid))) > 0) return 4;
            return 0;
        }

        /// <summary>Per e-mail: 0 sent, 1 already a member, 2 already invited, 3 not an e-mail address, 4 mail failed.</summary>
        public Dictionary<string, int> InviteFriends(int userId, string userName, string[] emails, string postscript, bool isRepeat)
        {
            // Keys are the trimmed addresses. Blank entries and repeats after trimming are
            // skipped, so each address is handled once.
            Dictionary<string, int> result = new Dictionary<string, int>();
            foreach (string e in emails)
            {
                string email = e.Trim();
                if (email.Length == 0 || result.ContainsKey(email)) continue;
                if (!System.Text.RegularExpressions.Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) { result[email] = 3; continue; }
                // Addresses already registered, per User.IsExist, get 1 and no invite row.
                if (new User().IsExist(email)) { result[email] = 1; continue; }
                SqlParameter pe = P("@Email", SqlDbType.NVarChar, email);
                // Unless isRepeat is set, an earlier invite from this user to this address gives
                // 2. With isRepeat, a further row with a new code is added.
                if (!isRepeat && Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_FriendInvite where UserID=@UserID and Invitee=@Email", P("@UserID", SqlDbType.Int, userId), pe)) > 0) { result[email] = 2; continue; }
                // A random 11-character code is stored with the invite and placed in the mailed
                // link.
                string code = Rand.Str(11);
                SqlParameter[] parm = { P("@UserID", SqlDbType.Int, userId), P("@Invitee", SqlDbType.NVarChar, email), P("@Code", SqlDbType.VarChar, code),
                    P("@Method", SqlDbType.Int, (int)EnumFriendInviteMode.Email), P("@Postscript", SqlDbType.NVarChar, postscript) };
                // The row is written before mailing, so a mail failure (4) still leaves the invite
                // and its code stored.
                DbHelper.ExecuteNonQuery(CommandType.Text, "insert into NT_FriendInvite (UserID,Invitee,Code,Method,Reply,Postscript,PostTime,InviteeID) values (@UserID,@Invitee,@Code,@Method,0,@Postscript,getdate(),0)", parm);
                try
                {
                    EMail mail = EMail.CreateInstance();
                    mail.To = email;
                    mail.From = UiConfig.SiteName + "<" + EmailConfig.from + ">";
                    mail.Subject = userName + "邀请你加入" + UiConfig.SiteName;
                    string url = UiConfig.RootUrl + "/InviteReg.aspx?r=" + code;
                    // The postscript is HTML-encoded, and null becomes empty. The link points to
                    // InviteReg.aspx with the code as r.
                    mail.Body = System.Net.WebUtility.HtmlEncode(postscript ?? "") + "<br /><a href=\"" + url + "\">" + url + "</a>";
                    mail.Send();
                    result[email] = 0;
                }
                catch (Exception)
                {
                    // Any exception while building or sending the mail gives 4, and the loop moves
                    // on to the next address.
                    result[email] = 4;
                }
            }
            return result;
        }

        public void InviteStat(int userId, out int confirmed, out int pending)
        {
            SqlParameter p = P("@UserID", SqlDbType.Int, userId);
            // Reply 1 counts as confirmed and Reply 0 as pending; invites with other Reply values
            // are in neither count.
            confirmed = Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_FriendInvite where UserID=@UserID and Reply=1", p));
            pending = Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_FriendInvite where UserID=@UserID and Reply=0", p));
        }

        /// <summary>Whether guestId may see masterId's friend list (PrivFriends).</summary>
        public bool CheckListAuthority(int guestId, int masterId)
        {
            // Opens a connection that is shared by both queries and closed in the finally block.
            SqlConnection conn = new SqlConnection(DBConfig.CnString);
            conn.Open();
            try
            {
                // With no NT_UserSetting row, Int returns 0, which is passed on as EnumPrivacy
                // value 0.
                int privacy = Int(DbHelper.ExecuteScalar(conn, CommandType.Text, "select PrivFriends from NT_UserSetting where UserID=@UserID", P("@UserID", SqlDbType.Int, masterId)));
                return CheckPrivacy(conn, (EnumPrivacy)privacy, guestId, masterId);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>UserID, UserName of the member with this e-mail.</summary>
        public DataTable FindFriend(string eamil)
        {
            // Exact e-mail match; returns an empty table when nothing matches.
            return DbHelper.ExecuteTable(CommandType.Text, "select UserID,UserName from NT_User where Email=@Email", P("@Email", SqlDbType.NVarChar, eamil));
        }

        /// <summary>
        /// One page of userId's friends, filtered by network (province, 0 = all), name part and class (c: "#0" all, "#1" unclassified, else ClassID);
        /// stat = friends per province.
        /// </summary>
        public IList<FriendInfo> GetList(int pageIndex, int pageSize, out int recordCount, out int pageCount, int userId, int netWork, string searchName, string c, out Dictionary<NetworkInfo, int> stat)
        {
            // Builds the join and where text step by step, adding each parameter with its own
            // clause so the names used always have values.
            List<SqlParameter> parm = new List<SqlParameter>();
            parm.Add(P("@UserID", SqlDbType.Int, userId));
            // Left joins keep friends without a portrait photo or a province row. Their FilePath
            // and ProvinceName are DBNull, which ToString turns into empty text below.
            string where = " NT_Friend f inner join NT_User u on f.FriendID=u.UserID left join NT_Photo p on u.Portrait=p.PhotoID left join NT_Dict_Area d on u.Province=d.ID where f.UserID=@UserID";
            // netWork 0 or below adds no province filter.
            if (netWork > 0) { where += " and u.Province=@Network"; parm.Add(P("@Network", SqlDbType.Int, netWork)); }
            if (!string.IsNullOrEmpty(searchName)) { where += " and u.UserName like @Name"; parm.Add(P("@Name", SqlDbType.NVarChar, "%" + searchName + "%")); }
            int classId;
            // "#1" selects ClassID 0 or NULL. Any numeric c filters on that exact ClassID, so "0"
            // excludes NULL rows. "#0", null or other text adds no class filter.
            if (c == "#1") where += " and (f.ClassID=0 or f.ClassID is null)";
            else if (int.TryParse(c, out classId)) { where += " and f.ClassID=@ClassID"; parm.Add(P("@ClassID", SqlDbType.Int, classId)); }
            // Each subquery picks the NT_Mood row with the highest ID, one for its content and one
            // for its time.
            string fields = "u.UserID,u.UserName,p.FilePath,d.Name as ProvinceName,u.integral,"
                + "(select top 1 Content from NT_Mood m where m.UserID=u.UserID order by m.ID desc) as LastMiniBlog,"
                + "(select top 1 PostTime from NT_Mood m where m.UserID=u.UserID order by m.ID desc) as LastMiniBlogTime";
            // Pages with u.UserID as the key and sorts by name; recordCount and pageCount come
            // back from ExecutePage.
            DataTable dt = DbHelper.ExecutePage(fields, where, "u.UserID", "order by u.UserName", pageIndex, pageSize, out recordCount, out pageCount, parm.ToArray());
            List<FriendInfo> list = new List<FriendInfo>();
            foreach (DataRow r in dt.Rows)
            {
                FriendInfo fi = new FriendInfo();
                fi.UserID = Int(r["UserID"]);
                fi.UserName = r["UserName"].ToString();
                fi.Portrait = r["FilePath"].ToString();
                fi.ProvinceName = r["ProvinceName"].ToString();
                fi.FDegree = Int(r["integral"]);
                fi.LastMiniBlog = r["LastMiniBlog"].ToString();
                // With no mood row the time stays at DateTime.MinValue.
                if (r["LastMiniBlogTime"] != DBNull.Value) fi.LastMiniBlogTime = Convert.ToDateTime(r["LastMiniBlogTime"]);
                list.Add(fi);
            }
            // The stat covers all of userId's friends and ignores the page, name, network and
            // class filters. The inner join drops friends whose province has no NT_Dict_Area row.
            stat = new Dictionary<NetworkInfo, int>();
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, "select d.ID,d.Name,count(*) as Cnt from NT_Friend f inner join NT_User u on f.FriendID=u.UserID inner join NT_Dict_Area d on u.Province=d.ID where f.UserID=@UserID group by d.ID,d.Name",
                P("@UserID", SqlDbType.Int, userId));
            while (dr.Read())
            {
                NetworkInfo ni = new NetworkInfo();
                ni.ID = Convert.ToInt32(dr["ID"]);
                ni.Name = dr["Name"].ToString();
                // Each row adds a new NetworkInfo key. Keys compare by reference because
                // NetworkInfo defines no equality, so a lookup with another instance of the same
                // ID finds nothing.
                stat.Add(ni, Convert.ToInt32(dr["Cnt"]));
            }
            dr.Close();
            return list;
        }

        public int UpdateFriendClass(int UserID, string CName, int ID)
        {
            // Renames only a class owned by UserID; returns rows affected.
            return DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_FriendClass set CName=@CName where ID=@ID and UserID=@UserID",
                P("@CName", SqlDbType.NVarChar, CName), P("@ID", SqlDbType.Int, ID), P("@UserID", SqlDbType.Int, UserID));
        }

        public int GetUnClassFriend(int UserID)
        {
            // Counts friends with ClassID 0 or NULL, the same set GetList returns for c = "#1".
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select count(*) from NT_Friend where UserID=@UserID and (ClassID=0 or ClassID is null)", P("@UserID", SqlDbType.Int, UserID)));
        }

        /// <summary>Deletes the class; its friends become unclassified.</summary>
        public void DelFriendClass(int ID, int UserID)
        {
            // One batch: friends move to class 0 first, then the class row is deleted, both scoped
            // to UserID.
            DbHelper.ExecuteNonQuery(CommandType.Text, "update NT_Friend set ClassID=0 where UserID=@UserID and ClassID=@ID;delete from NT_FriendClass where ID=@ID and UserID=@UserID",
                P("@ID", SqlDbType.Int, ID), P("@UserID", SqlDbType.Int, UserID));
        }

        public void AddFriendClass(string CName, int UserID)
        {
            // Adds a class for UserID without checking for duplicate names.
            DbHelper.ExecuteNonQuery(CommandType.Text, "insert into NT_FriendClass (UserID,CName) values (@UserID,@CName)", P("@UserID", SqlDbType.Int, UserID), P("@CName", SqlDbType.NVarChar, CName));
        }

        /// <summary>0 when no member has this e-mail.</summary>
        public int GetUserIDFromEmail(string Email)
        {
            // ExecuteScalar keeps only the first row, so when several accounts share an e-mail
            // just one id is returned.
            return Int(DbHelper.ExecuteScalar(CommandType.Text, "select UserID from NT_User where Email=@Email", P("@Email", SqlDbType.NVarChar, Email)));
        }
    }
}
