/*
 * Turns stored user activity log entries into HTML snippets for an activity feed. Parse picks a
 * handler by reflection, matching the entry's DynType to a non-public instance method of the same
 * name while ignoring case. Every handler first calls ComParse to fill the shared placeholders of
 * the template configured for that type. It then looks up the rows the entry points at, keyed by
 * cID, infoarr or aboutID, and replaces its own placeholders such as {title} and {Content}. Most
 * lookup failures blank only one placeholder, while an uncaught exception inside a handler makes
 * Parse return an empty string for the whole entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Reflection;
using SollaDor.Common;
using SollaDor.Factory;
using SollaDor.Profile;
using System.Data.Common;
using SollaDor.SQLServer.ApiInterface;

namespace SollaDor.SQLServer
{
    /// <summary>
    /// Holds one handler per log entry type. The handler names double as the values DynType can
    /// carry, so renaming a method changes which entries it renders.
    /// </summary>
    public class ParseUserLog : DbBase,IParseUserLog
    {
        /// <summary>
        /// Site root path, copied when the object is built and prefixed to most links the handlers
        /// emit.
        /// </summary>
        private string rootDir;
        /// <summary>
        /// Set in the constructor and refreshed from UiConfig on every ComParse call, so a config
        /// change shows up without creating a new instance.
        /// </summary>
        private string SiteName;

        public ParseUserLog()
        {
            // Captured once here. Handlers that build links through Common.Public.rootDir directly
            // (JoinGroup, OutGroup, Poke, addvote, joinvote) read the current value instead of
            // this copy.
            this.rootDir = Common.Public.rootDir;
            this.SiteName = Config.UiConfig.SiteName;
        }

        /// <summary>
        /// Entry point: resolves the handler named by info.DynType, runs it for the given viewer
        /// and returns its HTML. Any exception is swallowed and yields the empty string. This
        /// covers a missing handler, which leaves a null MethodInfo that cannot be invoked, and an
        /// exception thrown inside the handler and wrapped by reflection.
        /// </summary>
        public string Parse(Model.UserLogInfo info, int currentUserID)
        {
            // Only instance methods that are not public can match, so the public OptionList is
            // never selected. Case is ignored, so a DynType of "blog" runs Blog and "ADDVOTE" runs
            // addvote.
            MethodInfo method = this.GetType().GetMethod(info.DynType, BindingFlags.Instance | BindingFlags.IgnoreCase | BindingFlags.NonPublic);
            // Starts as the empty string so a failed invoke still leaves a value to call ToString
            // on.
            object obj2 = string.Empty;
            try
            {
                // Arguments follow the handler signature order: the entry, then the viewer's user
                // ID. A method with a different parameter list throws here and the exception is
                // caught below.
                obj2 = method.Invoke(this, new object[] { info, currentUserID });
            }
            catch (Exception)
            {
            }
            // Each handler returns a string built by Replace calls, so ToString returns that
            // string unchanged.
            return obj2.ToString();
        }

        /// <summary>
        /// Shared first step of every handler: loads the template stored under the entry's DynType
        /// and fills the placeholders common to all types. Placeholders it does not know, such as
        /// {title} or {Content}, are left for the calling handler to replace.
        /// </summary>
        protected string ComParse(Model.UserLogInfo info, int currentUserID)
        {
            // Template keyed by the same DynType that selected the handler, so each handler name
            // needs a matching template entry.
            string str = Config.DynConfig.Config[info.DynType];
            // Link to the acting user's space, built from the spaceDir setting and the rewritten
            // URL for parameter "r" and the user ID. The link text is that user's name looked up
            // in Nt_User.
            string userLink = "<a href=\"" + Config.UiConfig.spaceDir + "/" + Common.Public.URLWrite("", "r", info.User.UserID.ToString()) + "\">" + this.GetUserName(info.User.UserID) + "</a>";
            SiteName = Config.UiConfig.SiteName;
            // Relative time text for the log time, as produced by getTimeSpan.
            string postTime = Common.Public.getTimeSpan(info.LogTime);
            str = str.Replace("{UserName}", userLink);
            str = str.Replace("{SiteName}", SiteName);
            str = str.Replace("{root}", this.rootDir);
            str = str.Replace("{PostTime}", postTime);
            str = str.Replace("{UserID}", info.User.UserID.ToString());
            str = str.Replace("{ID}", info.cID.ToString());
            // A target user ID of 0 means the entry has no second party. In that case {bUserName}
            // is left untouched in the template.
            if (info.bUserID.UserID != 0)
            {
                // When the viewer is the target, they see the bold literal instead of their own
                // name, and no name lookup is made.
                string name = "<b>你</b>";
                if (currentUserID != info.bUserID.UserID)
                    name = this.GetUserName(info.bUserID.UserID);
                str = str.Replace("{bUserName}", "<a href=\"" + Config.UiConfig.spaceDir + "/" + Common.Public.URLWrite("", "r", info.bUserID.UserID.ToString()) + "\">" + name + "</a>");
            }
            return str;
        }

        /// <summary>
        /// Renders the app named by cID: the name from App_App fills {title}. The title stays empty
        /// if the query throws or finds nothing, because Convert.ToString maps a null result to the
        /// empty string.
        /// </summary>
        protected string AddApp(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string name = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@AppID", info.cID);
            string cmdText = "select AppName from App_App where AppID=@AppID";
            try
            {
                name = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[]{ parameterValue }));
            }
            catch
            {
            }
            content = content.Replace("{title}", name);
            return content;
        }

        /// <summary>
        /// Same lookup and output as AddApp. Only the configured template differs, being chosen by
        /// the other DynType.
        /// </summary>
        protected string OutApp(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string name = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@AppID", info.cID);
            string cmdText = "select AppName from App_App where AppID=@AppID";
            try
            {
                name = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            content = content.Replace("{title}", name);
            return content;
        }

        /// <summary>
        /// Takes {title} from the ParseContent of the activity record that Activity.GetInfo returns
        /// for cID. There is no local catch, so a failing lookup empties the whole entry through
        /// Parse.
        /// </summary>
        protected string App(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string folder = string.Empty;
            Activity app_Activity = new Activity();
            Model.ApiInterface.AppActiveInfo showAgr = app_Activity.GetInfo(info.cID);
            folder = showAgr.ParseContent;
            content = content.Replace("{title}", folder);
            return content;
        }

        /// <summary>
        /// Needs nothing beyond the common placeholders. The same holds for Info, InfoLink, vEmail,
        /// InfoFav, InfoAddress, Dellbum and InviteJoin.
        /// </summary>
        protected string Login(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            return content;
        }

        protected string Info(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            return content;
        }

        /// <summary>
        /// 更改个人链接
        /// </summary>
        protected string InfoLink(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            return content;
        }

        protected string vEmail(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            return content;
        }

        /// <summary>
        /// 更改最爱
        /// </summary>
        protected string InfoFav(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            return content;
        }

        /// <summary>
        /// Puts the entry's Description into {Content} and builds a link for the actor that is
        /// applied through {UserName}.
        /// </summary>
        protected string InfoName(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            // The viewer sees the literal for themselves when they are the actor; anyone else sees
            // the actor's name.
            string str = "你";
            if (currentUserID != info.User.UserID)
            {
                str = this.GetUserName(info.User.UserID);
            }
            str = "<a href=\"" + Config.UiConfig.spaceDir + "/" + Common.Public.URLWrite("", "r", info.User.UserID.ToString()) + "\">" + str + "</a>";
            // Description is inserted as stored, with no FilterHTML pass. The {UserName}
            // replacement below runs after this one, so it applies to whatever {UserName} tokens
            // remain at that point.
            content = content.Replace("{Content}", info.Description);
            content = content.Replace("{UserName}", str);
            return content;
        }

        protected string InfoAddress(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            return content;
        }

        /// <summary>
        /// infoarr carries the photo ID of the new head picture. A non-numeric value makes
        /// Convert.ToInt32 throw before the try, which empties the entry through Parse.
        /// </summary>
        protected string HeadPic(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            //取最新的头像
            SqlParameter parameterValue = new SqlParameter("@pID", Convert.ToInt32(info.infoarr));
            string cmdText = "select FilePath from NT_Photo where PhotoID=@pID";
            string picPath = string.Empty;
            try
            {
                picPath = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
                // A failing photo query drops the whole entry instead of leaving {title} unfilled.
                return string.Empty;
            }
            // {title} becomes a 48-pixel-high thumbnail from GetSmallHeadPic with size argument 1,
            // linked to the actor's page under /user/.
            content = content.Replace("{title}", "<a href=\"" + this.rootDir + "/user/" + (Common.Public.URLWrite("", "r", info.User.UserID.ToString()) + "\"><img src=\"" + Common.Public.GetSmallHeadPic(picPath, 1) + "\" style=\"height:48px;\" /></a>"));
            return content;
        }

        /// <summary>
        /// Fetches the mood row for cID through SollaDor_GetTopIDMood. With a row, non-empty text
        /// goes through CheckSma and is followed by a details link and a reply link showing the
        /// reply count. Empty text leaves {Content} in place, and no row drops the entry.
        /// </summary>
        protected string Mood(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            // Only the first row is read, using its ID, Content and ReplayNum columns.
            DataTable table = DbHelper.ExecuteTable(CommandType.StoredProcedure, "SollaDor_GetTopIDMood", new DbParameter[] { parameterValue });
            if ((table != null) && (table.Rows.Count > 0))
            {
                string str2 = table.Rows[0]["Content"].ToString();
                if (!string.IsNullOrEmpty(str2))
                {
                    // The details link targets /home/mood/?mid=ID#re_ID using the row's ID. The
                    // reply link calls showCommentJS with cID, the ID of the hidden div that
                    // follows (mini_ID_ plus cID) and "1". Everything after // inside onclick is a
                    // JavaScript comment and does not run.
                    content = content.Replace("{Content}", string.Concat(new object[] {
                        Common.Public.CheckSma(str2), "<br /><a href=\"", this.rootDir, "/home/mood/?mid=", table.Rows[0]["ID"].ToString(), "#re_", table.Rows[0]["ID"].ToString(), "\">详情</a> <a href=\"javascript:void(0);\" onclick=\"showCommentJS('",info.cID,"','mini_ID_",info.cID,"','1');//showdynMoodComment('", info.ID, "','", info.cID, "',0);\">回复(",table.Rows[0]["ReplayNum"].ToString(),")</a><div style=\"display:none;\" id=\"mini_ID_",info.cID,"\">loading...</div>"
                    }));
                }
            }
            else
            {
                // No mood row: the entry is dropped entirely.
                content = string.Empty;
            }
            table.Dispose();
            return content;
        }

        /// <summary>
        /// Renders blog post cID from SollaDor_GetTopIDBlog. The title is shortened by GetSubString
        /// with limit 0x2e (46), and the body is HTML-filtered and cut at 300. {bID} is set to "b"
        /// plus the ID, so cID 123 gives b123, matching the /blog/b123.aspx page name.
        /// </summary>
        protected string Blog(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            DataTable table = DbHelper.ExecuteTable(CommandType.StoredProcedure, "SollaDor_GetTopIDBlog", new DbParameter[] { parameterValue });
            string str2 = string.Empty;
            string str3 = string.Empty;
            string input = string.Empty;
            if ((table != null) && (table.Rows.Count > 0))
            {
                input = table.Rows[0]["Content"].ToString();
                str2 = table.Rows[0]["title"].ToString();
                // These links are appended after the template instead of going into a placeholder.
                // They are: details, the comment anchor with ReplayNum as the count, and an empty
                // hidden div named blog_dyn_ plus the log entry ID.
                str3 = string.Concat(new object[] { "<a href=\"", this.rootDir, "/blog/b", info.cID, ".aspx\">详情</a> <a href=\"", this.rootDir, "/blog/b", info.cID, ".aspx#addcomment\">评论(", table.Rows[0]["ReplayNum"].ToString(), ")</a><div style=\"display:none;\" id=\"blog_dyn_", info.ID, "\"></div>" });
                content = content.Replace("{title}", Input.GetSubString(str2, 0x2e));
                content = content.Replace("{Content}", Input.GetSubString(Input.FilterHTML(input), 300));
                content = content.Replace("{bID}", "b" + info.cID.ToString());
                content = content + str3;
            }
            else
            {
                // A missing post removes the entry.
                content = string.Empty;
            }
            table.Clear();
            table.Dispose();
            return content;
        }

        /// <summary>
        /// Here infoarr is the blog post ID and cID is the comment ID, the reverse of Blog. The
        /// post body is filtered and cut at 200. The comment text from NT_blogcomment is then added
        /// as a quote, filtered and passed through CheckSma.
        /// </summary>
        protected string BlogComment(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            SqlParameter parameterValue = new SqlParameter("@ID", info.infoarr);
            DataTable table = DbHelper.ExecuteTable(CommandType.StoredProcedure, "SollaDor_GetTopIDBlog", new DbParameter[] { parameterValue });
            string str2 = string.Empty;
            string str3 = string.Empty;
            string input = string.Empty;
            if ((table != null) && (table.Rows.Count > 0))
            {
                input = table.Rows[0]["Content"].ToString();
                input = Input.GetSubString(Input.FilterHTML(input), 200);
                str2 = table.Rows[0]["title"].ToString();
                // Both links point to the post page /blog/b plus infoarr, not to the comment
                // itself.
                str3 = string.Concat(new object[] { "<a href=\"", this.rootDir, "/blog/b", info.infoarr, ".aspx\">查看日志</a> <a href=\"", this.rootDir, "/blog/b", info.infoarr, ".aspx#addcomment\">评论(", table.Rows[0]["ReplayNum"].ToString(), ")</a>" });
                content = content.Replace("{title}", str2);
                // The comment query has no catch of its own; if it throws, the whole entry renders
                // empty through Parse.
                content = content.Replace("{Content}", input + "<div class=\"quote\"><span class=\"q\">" + Common.Public.CheckSma(Input.FilterHTML(DbHelper.ExecuteScalar(CommandType.Text, "select Content from NT_blogcomment where id=" + info.cID, null).ToString())) + "</span></div>");
                content = content.Replace("{bID}", "b" + info.infoarr.ToString());
                content = content + str3;
            }
            else
            {
                content = string.Empty;
            }
            table.Clear();
            table.Dispose();
            return content;
        }

        protected string Creatlbum(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            SqlParameter[] commandParameters = new SqlParameter[2];
            commandParameters[0] = new SqlParameter("@ID", SqlDbType.Int, 4);
            commandParameters[0].Value = info.cID;
            commandParameters[1] = new SqlParameter("@Flg", SqlDbType.Int, 4);
            commandParameters[1].Value = 0;
            DataTable table = DbHelper.ExecuteTable(CommandType.StoredProcedure, "SollaDor_GetDynInfoId", commandParameters);
            string input = string.Empty;
            string str2 = string.Empty;
            if ((table != null) && (table.Rows.Count > 0))
            {
                input = table.Rows[0]["title"].ToString();
                str2 = table.Rows[0]["Description"].ToString();
                content = content.Replace("{title}", input);
                content = content.Replace("{Content}", Input.FilterHTML(str2));
                content = content.Replace("{ID}", info.cID.ToString());
                content = content.Replace("{UserID}", info.User.UserID.ToString());
            }
            else
            {
                content = string.Empty;
            }
            table.Clear();
            table.Dispose();
            return content;
        }

        protected string Dellbum(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            return content;
        }

        /// <summary>
        /// Renders newly added photos. cID is one photo, used only to find its album, while aboutID
        /// lists every photo to show. Each photo becomes a thumbnail linked to photoview.aspx,
        /// followed by two non-breaking spaces, including a pair after the last.
        /// </summary>
        protected string UpdateAlbum(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string input = string.Empty;
            int num = 0;
            SqlParameter parameterValue;
            StringBuilder builder = new StringBuilder();
            parameterValue = new SqlParameter("@PhotoID", info.cID);
            string cmdText = "select AlbumID from Nt_Photo where PhotoID=@PhotoID";
            try
            {
                // If this query throws, the album ID stays 0 and the next query searches for album
                // 0.
                num = Convert.ToInt32(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            // The default name survives only if the next query throws. A query that finds no album
            // yields the empty string, since Convert.ToString maps null to empty.
            string str3 = "暂无名称";
            try
            {
                parameterValue = new SqlParameter("@AlbumID", num);
                cmdText = "select Title from NT_Album where AlbumID=@AlbumID";
                str3 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            // These per-photo queries are not wrapped in a catch, so one failure makes Parse
            // return an empty string. Example: aboutID {7, 9} gives two linked images, each
            // followed by &nbsp;&nbsp;.
            foreach (int num2 in info.aboutID)
            {
                cmdText = "select FilePath from Nt_Photo where PhotoID=" + num2;
                string str4 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, null));
                str4 = "<a href=\"" + this.rootDir + "/home/album/photoview.aspx?r[0]=" + num2 + "\"><img src=\"" + Common.Public.GetSmallPic(str4, 0) + "\" /></a>";
                builder.Append(str4);
                builder.Append("&nbsp;&nbsp;");
            }
            content = content.Replace("{title}", str3);
            content = content.Replace("{AlbumID}", num.ToString());
            content = content.Replace("{Content}", builder.ToString());
            return content;
        }

        protected string Quanren(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string input = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@PhotoID", info.cID);
            // The default title is kept only when the description query throws; a missing row
            // gives an empty title.
            string str2 = "暂无名称";
            try
            {
                string cmdText = "select Description from NT_Photo where PhotoID=@PhotoID";
                str2 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            try
            {
                string str3 = "select FilePath from NT_Photo where PhotoID=@PhotoID";
                input = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, str3, new DbParameter[] { parameterValue }));
                input = "<a href=\"" + this.rootDir + "/home/album/photoview.aspx?r[0]=" + info.cID + "\"><img src=\"" + Common.Public.GetSmallPic(input, 0) + "\" /></a>";
            }
            catch
            {
            }
            content = content.Replace("{title}", str2);
            content = content.Replace("{Content}", input);
            return content;
        }

        /// <summary>
        /// Puts the name of group cID in {title}. It is empty when the group is missing or the
        /// query fails.
        /// </summary>
        protected string CreatGroup(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            SqlParameter parameterValue = new SqlParameter("@GroupID", info.cID);
            string name = string.Empty;
            try
            {
                string cmdText = "select GroupName from NT_UserGroup where GroupID=@GroupID";
                name = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            content = content.Replace("{title}", name);
            return content;
        }

        /// <summary>
        /// Lists every group in aboutID as a link to group.aspx, joined with commas. Example:
        /// aboutID {3, 5} with names A and B gives a link to A, a comma, then a link to B. An empty
        /// list gives an empty {GroupInfo}, and a failed name lookup still emits the link with
        /// empty text.
        /// </summary>
        protected string JoinGroup(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            StringBuilder builder = new StringBuilder();
            foreach (int num in info.aboutID)
            {
                SqlParameter parameterValue = new SqlParameter("@GroupID", num);
                string cmdText = "select GroupName from Nt_UserGroup where GroupID=@GroupID";
                string str3 = string.Empty;
                try
                {
                    str3 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
                }
                catch
                {
                }
                str3 = "<a href=\"" + Common.Public.rootDir + "/home/group/group.aspx?GroupID=" + num + "\">" + str3 + "</a>";
                builder.Append(str3);
                builder.Append(",");
            }
            string str4 = builder.ToString();
            // Drops the comma appended after the last group.
            if (str4.EndsWith(","))
            {
                str4 = str4.Substring(0, str4.Length - 1);
            }
            content = content.Replace("{GroupInfo}", str4);
            return content;
        }

        /// <summary>
        /// Same output as JoinGroup for the groups in aboutID. Only the template chosen by DynType
        /// differs.
        /// </summary>
        protected string OutGroup(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            StringBuilder builder = new StringBuilder();
            foreach (int num in info.aboutID)
            {
                SqlParameter parameterValue = new SqlParameter("@GroupID", num);
                string cmdText = "select GroupName from Nt_UserGroup where GroupID=@GroupID";
                string str3 = string.Empty;
                try
                {
                    str3 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
                }
                catch
                {
                }
                str3 = "<a href=\"" + Common.Public.rootDir + "/home/group/group.aspx?GroupID=" + num + "\">" + str3 + "</a>";
                builder.Append(str3);
                builder.Append(",");
            }
            string str4 = builder.ToString();
            if (str4.EndsWith(","))
            {
                str4 = str4.Substring(0, str4.Length - 1);
            }
            content = content.Replace("{GroupInfo}", str4);
            return content;
        }

        /// <summary>
        /// Renders a new discussion topic, cID, using four lookups on NT_groupdiscuss: body, topic
        /// title, group ID, and group name through a subquery. Each lookup has its own catch, so a
        /// failure blanks only that piece.
        /// </summary>
        protected string PostTopic(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string name = string.Empty;
            string str2 = string.Empty;
            string str3 = string.Empty;
            string str4 = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            string cmdText = "select Content from NT_groupdiscuss where ID=@ID";
            try
            {
                str3 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            cmdText = "select Topic from NT_groupdiscuss where ID=@ID";
            try
            {
                str4 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
                // The title is linked to Topic.aspx with DisID equal to cID. If the query throws
                // before this line, {title} stays empty with no link.
                str4 = "<a href=\"" + this.rootDir + "/home/group/Topic.aspx?DisID=" + info.cID + "\">" + str4 + "</a>";
            }
            catch
            {
            }
            cmdText = "Select GroupID from NT_groupdiscuss where ID=@ID";
            try
            {
                str2 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            cmdText = "select GroupName from Nt_UserGroup where GroupID=(Select GroupID from NT_groupdiscuss where ID=@ID)";
            try
            {
                name = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            string img = string.Empty;
            string text = string.Empty;
            // splitImgAndText separates images from text after ToshowTxt. Images are kept whole in
            // front, while only the text is HTML-filtered and cut at 200.
            Input.splitImgAndText(Input.ToshowTxt(str3), out  img, out  text);
            str3 = img + Input.GetSubString(Input.FilterHTML(text), 200);
            content = content.Replace("{groupName}", ("<a href=\"" + this.rootDir + "/home/group/group.aspx?GroupID=" + str2 + "\">" + name + "</a>"));
            content = content.Replace("{Content}", "<div class=\"quote\"><span class=\"q\">" + str3 + "</span></div>");
            content = content.Replace("{title}", str4);
            return content;
        }

        /// <summary>
        /// cID is the reply, and its belongTopic column gives the parent topic. The parent's title
        /// fills {title} and its ID fills {TopicID}. The body, group name and group ID come from
        /// the reply row itself.
        /// </summary>
        protected string ReplyTopic(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string name = string.Empty;
            string str2 = string.Empty;
            string str3 = string.Empty;
            // Starts as "0" so the parent lookup still has a numeric ID if the first query throws.
            // A null result instead turns it into the empty string.
            string str4 = "0";
            string str5 = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            string cmdText = "select belongTopic from NT_groupdiscuss where ID=@ID";
            try
            {
                str4 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            // The parent ID is written into the SQL text. The @ID parameter is still passed,
            // though this command text does not refer to it.
            cmdText = "select Topic from NT_groupdiscuss where ID=" + str4;
            try
            {
                str3 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            cmdText = "select Content from NT_groupdiscuss where ID=@ID";
            try
            {
                str2 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            cmdText = "select GroupName from Nt_UserGroup where GroupID=(Select GroupID from NT_groupdiscuss where ID=@ID)";
            try
            {
                name = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            cmdText = "Select GroupID from NT_groupdiscuss where ID=@ID";
            try
            {
                str5 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            string img = string.Empty;
            string text = string.Empty;
            Input.splitImgAndText(Input.ToshowTxt(str2), out  img, out  text);
            str2 = img + Input.GetSubString(Input.FilterHTML(text), 200);
            content = content.Replace("{groupName}", ("<a href=\"" + this.rootDir + "/home/group/group.aspx?GroupID=" + str5 + "\">" + name + "</a>"));
            content = content.Replace("{TopicID}", str4);
            content = content.Replace("{title}", str3);
            content = content.Replace("{Content}", "<div class=\"quote\"><span class=\"q\">" + str2 + "</span></div>");
            return content;
        }

        /// <summary>
        /// Fills {groupName} with a link to group cID. The link is emitted even when the name
        /// lookup fails, with empty text.
        /// </summary>
        protected string GroupAdmin(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string name = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@GroupID", info.cID);
            string cmdText = "Select GroupName from Nt_UserGroup where GroupID=@GroupID";
            try
            {
                name = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            content = content.Replace("{groupName}", ("<a href=\"" + this.rootDir + "/home/group/group.aspx?GroupID=" + info.cID + "\">" + name + "</a>"));
            return content;
        }

        /// <summary>
        /// infoarr holds the poke action code as text. For code "-1", free-form sender and receiver
        /// texts are read from NT_Greet row cID; for other codes they stay empty. GetAction builds
        /// the sentence, and the same code picks the icon file.
        /// </summary>
        protected string Poke(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string name = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            string input = string.Empty;
            string str2 = string.Empty;
            string cmdText = string.Empty;
            // The comparison is on text, so only the exact string "-1" triggers the NT_Greet
            // lookup.
            if (info.infoarr == "-1")
            {
                cmdText = "select pokefrom from NT_Greet where ID=@ID ";
                try
                {
                    input = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
                }
                catch
                {
                }
                cmdText = "select poketo from NT_Greet where ID=@ID ";
                try
                {
                    str2 = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
                }
                catch
                {
                }
            }
            // A non-numeric infoarr throws here, outside any local catch, so the entry renders
            // empty.
            name = Common.Public.GetAction(Convert.ToInt32(info.infoarr), input, str2, "1");
            // The action sentence refers to the target as the literal 你. Anyone other than the
            // target sees each occurrence replaced with a link to the target's page.
            if (info.bUserID.UserID != currentUserID)
            {
                name = name.Replace("你", ("<a href=\"" + Common.Public.rootDir + "/user/" + Common.Public.URLWrite("", "r", info.bUserID.UserID.ToString()) + "\">" + GetUserName(info.bUserID.UserID) + "</a>"));
            }
            // The icon name comes from the code with hyphens turned into underscores: "-1" gives
            // pokeact__1.gif and "3" gives pokeact_3.gif. The file is taken from the current
            // skin's images/poke folder.
            content = content.Replace("{Content}", name + " <a href=\"" + this.rootDir + "/home/poke\"><img src=\"" + Common.Public.rootDir + "/template/" + Config.UiConfig.SkinStyle + "/images/poke/pokeact_" + info.infoarr.Replace("-", "_") + ".gif\" align=\"absmiddle\" /></a>");
            return content;
        }

        /// <summary>
        /// cID is the gift kind in NT_Gift, supplying the picture file and name. infoarr is the
        /// sent gift in NT_GiftUser, whose message is shown as a quote when present. {Content}
        /// holds two nl divs: the linked gift image and the message.
        /// </summary>
        protected string Gift(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string str = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@id", info.cID);
            string picPath = string.Empty;
            string name = string.Empty;
            string input = string.Empty;
            string cmdText = "select Picture from NT_Gift where ID=@id";
            try
            {
                picPath = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            cmdText = "select GName from NT_Gift where ID=@id";
            try
            {
                name = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            // Convert.ToInt32 runs while the SQL text is built, outside the try, so a non-numeric
            // infoarr empties the entry via Parse.
            cmdText = "select Content from NT_GiftUser where ID=" + Convert.ToInt32(info.infoarr);
            try
            {
                input = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, null));
            }
            catch
            {
            }
            // With an empty message the second div is left empty rather than holding an empty
            // quote.
            if (!string.IsNullOrEmpty(input))
            {
                input = "<div class=\"quote\"><span class=\"q\">" + input + "</span></div>";
            }
            str = "<a href=\"" + this.rootDir + "/home/gift\"><img src=\"" + this.rootDir + "/template/images/gift/" + picPath + "\" style=\"border:0;\" alt=\"" + name + "\" /></a>";
            content = content.Replace("{Content}", "<div class=\"nl\">" + str + "</div><div class=\"nl\" style=\"margin-left:10px\">" + input + "</div>");
            content = content.Replace("{title}", name);
            return content;
        }

        protected string InviteJoin(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            return content;
        }
        /// <summary>
        /// 发布相册信息
        /// </summary>
        protected string ShareAlbum(Model.UserLogInfo info, int currentUserID)
        {
            // infoarr is the album ID. It builds the AlbumView.aspx share URL, selects the album
            // title and takes the photo marked IsCover = 1 as a linked thumbnail.
            string content = this.ComParse(info, currentUserID);
            string shareurl = string.Empty;
            string shareimg = string.Empty;
            string title = string.Empty;
            shareurl = this.rootDir + "/home/album/AlbumView.aspx?r[1]=" + info.infoarr;
            // A non-numeric infoarr throws here before any catch and empties the entry via Parse.
            // If only the cover query throws, {Content} stays empty.
            SqlParameter parameterValue = new SqlParameter("@AlbumID", Convert.ToInt32(info.infoarr));
            string cmdText = "select Title from Nt_Album where AlbumID=@AlbumID";
            try
            {
                title = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            cmdText = "select filepath from Nt_Photo where AlbumID=@AlbumID and IsCover=(1)";
            try
            {
                string filepath = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
                shareimg = "<img src=\"" + Common.Public.GetSmallPic(filepath, 0) + "\" alt=\"" + title + "\"></img>";
                shareimg = "<a href=\"" + shareurl + "\">" + shareimg + "</a>";
            }
            catch
            {

            }
            content = content.Replace("{ShareURL}", shareurl);
            content = content.Replace("{Content}", shareimg);
            content = content.Replace("{title}", title);
            return content;
        }
        /// <summary>
        /// 发布日志信息
        /// </summary>
        protected string ShareBlog(Model.UserLogInfo info, int currentUserID)
        {
            // infoarr is the blog ID. The title is wrapped in a link to article.aspx. The body is
            // HTML-filtered, cut at 240 and followed by "..." plus read-all and comments links.
            string content = this.ComParse(info, currentUserID);
            string shareurl = string.Empty;
            string shareimg = string.Empty;
            string title = string.Empty;
            shareurl = this.rootDir + "/home/blog/article.aspx?r=" + info.infoarr;
            SqlParameter parameterValue = new SqlParameter("@ID", Convert.ToInt32(info.infoarr));
            string cmdText = "select title from NT_blog where ID=@ID";
            try
            {
                title = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
                title = "<a href=\"" + shareurl + "\">" + title + "</a>";

            }
            catch
            {
            }
            cmdText = "select Content from Nt_Blog where ID=@ID ";
            try
            {
                shareimg = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
                shareimg=Input.GetSubString(Input.FilterHTML(shareimg),240)+"...";
            }
            catch
            {
            }
            // The title is already wrapped in a link when this check runs, so it is empty only if
            // the title query threw. A missing blog still renders, with empty link text.
            if (string.IsNullOrEmpty(title))
            { return String.Empty; }
            content = content.Replace("{ShareURL}", shareurl);
            content = content.Replace("{Content}", shareimg + "<div><a href=\"" + shareurl + "\">阅读全文</a> <a href=\"" + shareurl + "#addcomment\">查看评论</a></div>");
            content = content.Replace("{title}", title);
            return content;
        }
        /// <summary>
        /// 发布图片
        /// </summary>
        protected string SharePhoto(Model.UserLogInfo info, int currentUserID)
        {
            // infoarr is the photo ID. One query returns the file path, uploader ID, uploader
            // name, album name and album ID, using subqueries. No row drops the entry, while a
            // thrown query leaves {Content} empty but keeps the entry.
            string content = this.ComParse(info, currentUserID);
            string shareurl = string.Empty;
            string shareimg = string.Empty;
            string title = string.Empty;
            shareurl = this.rootDir + "/home/album/photoview.aspx?r[0]=" + info.infoarr;
            SqlParameter parameterValue = new SqlParameter("@PhotoID", Convert.ToInt32(info.infoarr));
            string cmdText = "Select FilePath,UploadUser,(select Title from NT_album where NT_album.AlbumID=Nt_photo.AlbumID) as AlbumName,"
                +"(select UserName from NT_User where NT_User.UserID=Nt_photo.UploadUser) as UserName,AlbumID from Nt_photo where PhotoID=@PhotoID";
            try
            {
                string filePath = string.Empty;
                string album = string.Empty;
                string usrename = string.Empty;
                string userid = string.Empty;
                string albumid = string.Empty;
                DataTable infoTable = DbHelper.ExecuteTable(CommandType.Text, cmdText, new DbParameter[] { parameterValue });
                if (infoTable != null && infoTable.Rows.Count > 0)
                {
                    filePath = infoTable.Rows[0]["FilePath"].ToString();
                    album = infoTable.Rows[0]["AlbumName"].ToString();
                    usrename = infoTable.Rows[0]["UserName"].ToString();
                    userid = infoTable.Rows[0]["UploadUser"].ToString();
                    albumid = infoTable.Rows[0]["albumID"].ToString();
                    infoTable.Clear();
                    infoTable.Dispose();
                }
                else
                {
                    infoTable.Clear();
                    infoTable.Dispose();
                    return string.Empty;
                }
                // The alt text uses title, which is still empty here. The uploader and album links
                // are relative paths, so they resolve against the page that shows the feed.
                shareimg = "<a href=\"" + shareurl + "\"><img src=\"" + Common.Public.GetSmallPic(filePath, 0) + "\" alt=\"" + title + "\" align=\"left\"></img></a>" + 
                    " <span class=\"padding10\">来自<a href=\"../user/" + Common.Public.URLWrite("", "r", userid) + "\">" + usrename + "</a>的相册【<a href=\"Album/AlbumView.aspx?r[0]="+userid+"&r[1]=" + albumid + "\">" + album + "</a>】</span>";
            }
            catch
            {

            }
            content = content.Replace("{ShareURL}", shareurl);
            content = content.Replace("{Content}", shareimg);
            // {title} is always cleared for photos; the photo and its source live inside
            // {Content}.
            content = content.Replace("{title}", string.Empty);
            return content;
        }
        /// <summary>
        /// 发布视频信息
        /// </summary>
        protected string ShareViode(Model.UserLogInfo info, int currentUserID)
        {
            // Reads the URL and title of share cID and embeds the URL directly as a 100 by 80
            // player with autostart off.
            string content = this.ComParse(info, currentUserID);
            string shareurl = string.Empty;
            string shareimg = string.Empty;
            string title = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            string cmdText = "select Url from NT_Share where ID=@ID";
            try
            {
                shareurl = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
                
            }
            catch
            {
            }
            cmdText = "select title from NT_Share where ID=@ID";
            try
            {
                title = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            shareimg = "<embed src=\"" + shareurl + "\" width=\"100\" height=\"80\" autostart=\"false\"></embed>";
            content = content.Replace("{Content}", shareimg);
            content = content.Replace("{ShareURL}", shareurl);
            content = content.Replace("{title}", title);
            return content;
        }
        /// <summary>
        /// 发布网站信息
        /// </summary>
        protected string ShareWeb(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string shareurl = string.Empty;
            string shareimg = string.Empty;
            string title = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            string cmdText = "select URL,Description,title from NT_Share where ID=@ID";
            IDataReader dr=DbHelper.ExecuteReader(CommandType.Text, cmdText, new DbParameter[] { parameterValue });
            if (dr.Read())
            {
                // GetString throws on a NULL column. That exception is not caught here and empties
                // the entry via Parse.
                shareurl=dr.GetString(0);
                shareimg=dr.GetString(1);
                shareimg=Input.GetSubString(shareimg,200);
                title=dr.GetString(2);
            }
            dr.Close();
            content = content.Replace("{ShareURL}", rootDir + "/home/url.aspx?url=" + Input.URLEncode(shareurl));
            content = content.Replace("{ShareWebURL}", shareurl.Replace("http://",string.Empty));
            content = content.Replace("{Content}", shareimg);
            content = content.Replace("{title}", title);
            return content;
        }
        /// <summary>
        /// 发布新闻信息
        /// </summary>
        protected string ShareNews(Model.UserLogInfo info, int currentUserID)
        {
            // The whole body sits in a try, so any failure returns an empty entry. The share row
            // is joined by CaseID to NT_News for the picture path and news title. The description
            // is HTML-filtered, passed through ForTXT and cut at 200, then followed by read-all
            // and comment links.
            try
            {
                string content = this.ComParse(info, currentUserID);
                string shareurl = string.Empty;
                string shareimg = string.Empty;
                string title = string.Empty;
                SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
                string cmdText = "select URL,Description,title,(select pic from NT_News where NT_News.ID=NT_Share.CaseID) as pic,(select Title from NT_News where NT_News.ID=NT_Share.CaseID) as Title from NT_Share where ID=@ID";
                IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, new DbParameter[] { parameterValue });
                if(dr.Read())
                {
                    shareimg =Input.ForTXT(Input.FilterHTML(dr["Description"].ToString()));
                    // shareurl is reused here to hold the news picture path, not a URL. Below,
                    // when non-empty, it becomes a 70-pixel-wide linked image placed before the
                    // text.
                    shareurl = dr["Pic"].ToString();
                    shareimg = Input.GetSubString(shareimg, 200) + "<div><a href=\"" + rootDir + "/news/n" + info.infoarr + ".aspx\">阅读全文</a> <a href=\"" + rootDir + "/news/n" + info.infoarr + ".aspx#Form1\">评论</a></div>";
                    title = dr["Title"].ToString();
                }
                dr.Close();
                dr.Dispose();
                // {ShareURL} uses infoarr as the news ID in the n plus ID .aspx page name.
                content = content.Replace("{ShareURL}", rootDir+"/news/n"+info.infoarr+".aspx");
                if (!string.IsNullOrEmpty(shareurl))
                {
                    shareurl = "<div class=\"nr image\" style=\"margin-left:10px;\"><a href=\"" + rootDir+"/news/n"+info.cID+".aspx" + "\"><img src=\"" + rootDir + "/" + shareurl + "\" style=\"width:70px;\" /></a></div>";
                }
                content = content.Replace("{Content}", shareurl+"<div class=\"nl\">" + shareimg + "</div>");
                content = content.Replace("{title}", title);
                return content;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 发布朋友信息
        /// </summary>
        protected string ShareFriend(Model.UserLogInfo info, int currentUserID)
        {
            // Shares a user profile. infoarr is that user's ID for the /user/?r= link, and share
            // row cID supplies the description, cut at 240, and the title.
            string content = this.ComParse(info, currentUserID);
            string shareurl = string.Empty;
            string shareimg = string.Empty;
            string title = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            string cmdText = "select Description,title from NT_Share where ID=@ID";
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, new DbParameter[] { parameterValue });
            if (dr.Read())
            {
                shareimg = dr.GetString(0);
                shareimg = Input.GetSubString(shareimg, 240);
                title = dr.GetString(1);
            }
            dr.Close();
            shareurl = rootDir + "/user/?r=" + info.infoarr;
            content = content.Replace("{ShareURL}", shareurl);
            content = content.Replace("{Content}", shareimg);
            content = content.Replace("{title}", title);
            return content;
        }
        /// <summary>
        /// Embeds the shared URL as a 100 by 50 pixel player with autostart off, and uses the
        /// stored title for {title}.
        /// </summary>
        protected string ShareMusic(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string shareurl = string.Empty;
            string shareimg = string.Empty;
            string title = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            string cmdText = "select URL,Description,title from NT_Share where ID=@ID";
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, new DbParameter[] { parameterValue });
            if (dr.Read())
            {
                shareurl = dr.GetString(0);
                title = dr.GetString(2);
            }
            dr.Dispose();
            shareimg = "<embed src=\"" + shareurl + "\" width=\"100px\" height=\"50px\" autostart=\"false\"></embed>";
            content = content.Replace("{ShareURL}", shareurl);
            content = content.Replace("{Content}", shareimg);
            content = content.Replace("{title}", title);
            return content;
        }

        /// <summary>
        /// Generic share: {ShareURL} is the raw stored URL, the description is cut at 50, and the
        /// title is used as stored.
        /// </summary>
        protected string ShareOther(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string shareurl = string.Empty;
            string shareimg = string.Empty;
            string title = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            string cmdText = "select URL,Description,title from NT_Share where ID=@ID";
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, new DbParameter[] { parameterValue });
            if (dr.Read())
            {
                shareurl = dr.GetString(0);
                shareimg = dr.GetString(1);
                shareimg=Input.GetSubString(shareimg,50);
                title = dr.GetString(2);
            }
            dr.Dispose();
            content = content.Replace("{ShareURL}",shareurl);
            content = content.Replace("{Content}", shareimg);
            content = content.Replace("{title}", title);
            return content;
        }
        /// <summary>
        /// 评论分享
        /// </summary>
        protected string CommentShare(Model.UserLogInfo info, int currentUserID)
        {
            // cID is the share and infoarr the comment on it; the comment text comes from a
            // subquery on NT_Sharecomment in the same select. {title} links to links.aspx with the
            // share's CaseID, type and owner. A link to the owner's share list follows the quoted
            // comment, and any exception returns an empty string.
            try
            {
                string content = this.ComParse(info, currentUserID);
                SqlParameter[] commandParameters = new SqlParameter[1];
                commandParameters[0] = new SqlParameter("@ID", SqlDbType.Int, 4);
                commandParameters[0].Value = info.cID;
                // infoarr is converted to int while this text is built. A non-numeric value throws
                // into the catch below, and the entry is dropped.
                string cmdText = "select UserID,Title,Description,ShareType,CaseID,(select Content from NT_Sharecomment where ID=" + Convert.ToInt32(info.infoarr) + ") as content from NT_Share where ID=@ID";
                DataTable table = DbHelper.ExecuteTable(CommandType.Text, cmdText, commandParameters);
                string input = string.Empty;
                string str = string.Empty;
                if ((table != null) && (table.Rows.Count > 0))
                {
                    string title = table.Rows[0]["Title"].ToString();
                    str = table.Rows[0]["content"].ToString();
                    input = "<a href=\"" + this.rootDir + "/home/share/?r=" + table.Rows[0]["UserID"].ToString() + "\">更多分享</a>";
                    content = content.Replace("{title}", ("<a href=\"" + this.rootDir + "/home/share/links.aspx?ID=" + table.Rows[0]["CaseID"].ToString() + "&type=" + table.Rows[0]["ShareType"].ToString() + "&userid=" + table.Rows[0]["UserID"].ToString() + "\">" + title + "</a>"));
                    content = content.Replace("{Content}", "<div class=\"quote\"><span class=\"q\">" + Input.FilterHTML(str) + "</span></div>" + input);
                    content = content.Replace("{ID}", info.cID.ToString());
                }
                else
                {
                    content = string.Empty;
                }
                table.Clear();
                table.Dispose();
                return content;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 大家都在关注电影
        /// </summary>
        protected string AddMovie(Model.UserLogInfo info, int currentUserID)
        {
            // Shows the Gut column of movie cID, cut at 50, in {Content}.
            string content = this.ComParse(info, currentUserID);
            string Comment = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@MovieID", info.cID);
            string cmdText = "select Gut from NT_Movie where MovieID=@MovieID";
            try
            {
                Comment = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            Comment = Input.GetSubString(Comment, 50);
            content = content.Replace("{Content}", Comment);
            return content;
        }

        /// <summary>
        /// 评论电影
        /// </summary>
        protected string CommentMovie(Model.UserLogInfo info, int currentUserID)
        {
            // cID is a movie comment. Its row gives the movie ID and the comment text, cut at 50,
            // and a second query gets the movie title. With no comment row the movie ID stays 0,
            // so {MovieID} becomes "0".
            string content = this.ComParse(info, currentUserID);
            int vID = 0;
            string Title = string.Empty;
            string Content = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            string cmdText = "select MovieID,Comment from NT_movieComment where ID=@ID";
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, new DbParameter[] { parameterValue });
            if (dr.Read())
            {
                vID=dr.GetInt32(0);
                Content=dr.GetString(1);
                Content = Input.GetSubString(Content, 50);
            }

            dr.Dispose();
            parameterValue = new SqlParameter("@MovieID", vID);
            cmdText = "Select Title from Nt_Movie where MovieID=@MovieID";
            try
            {
                Title = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            content = content.Replace("{title}", Title);
            content = content.Replace("{Content}", Content);
            content = content.Replace("{MovieID}", vID.ToString());
            return content;
        }
        /// <summary>
        /// 创建活动
        /// </summary>
        protected string Bill(Model.UserLogInfo info, int currentUserID)
        {
            // Shows activity cID only when it belongs to the acting user: the name is looked up by
            // both ID and owner. An empty or missing name drops the entry. A failing query is not
            // caught here, so it also ends up empty via Parse.
            string content = this.ComParse(info, currentUserID);
            string cmdText = "select bName from NT_Bill where ID=" + info.cID + " and UserID=" + info.User.UserID;
            string title=Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, null));
            if (!string.IsNullOrEmpty(title))
            {
                content = content.Replace("{title}", title);
            }
            else
            {
                content = string.Empty;
            }
            return content;
        }
        /// <summary>
        /// 参加活动
        /// </summary>
        protected string CommentBill(Model.UserLogInfo info, int currentUserID)
        {
            // cID is an activity comment row giving the activity ID (bID) and the comment Title,
            // which fills {Content}. The activity name then fills {title} and the ID fills
            // {BillID}.
            string content = this.ComParse(info, currentUserID);
            int vID = 0;
            string ActName = string.Empty;
            string Content = string.Empty;
            SqlParameter parameterValue = new SqlParameter("@ID", info.cID);
            string cmdText = "select bID,Title from NT_billcomment where ID=@ID";
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, new DbParameter[] { parameterValue });
            if (dr.Read())
            {
                Content = dr.GetString(1);
                vID = dr.GetInt32(0);
            }

            dr.Dispose();
            parameterValue = new SqlParameter("@ID", vID);
            cmdText = "select bName from Nt_Bill where ID=@ID";
            try
            {
                ActName = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            content = content.Replace("{title}", ActName);
            content = content.Replace("{Content}", Content);
            content = content.Replace("{BillID}", vID.ToString());
            return content;
        }
        /// <summary>
        /// 加为好友
        /// </summary>
        protected string Friend(Model.UserLogInfo info, int currentUserID)
        {
            // aboutID lists the new friends. Each becomes a link to their space with the name as
            // both text and tooltip, and the viewer sees the literal for themselves. Links are
            // joined with the ideographic comma, so {4, 8} yields the two links separated by 、.
            string content = this.ComParse(info, currentUserID);
            string Content = string.Empty;
            StringBuilder builder = new StringBuilder();
            foreach (int num in info.aboutID)
            {
                string str2 = "你";
                if (num != currentUserID)
                {
                    str2 = GetUserName(num);
                }
                string str3 = "<a href=\"" + Config.UiConfig.spaceDir + "/" + Common.Public.URLWrite("", "r", num.ToString()) + "\" title=\"" + str2 + "\">"+str2+"</a>";
                builder.Append(str3);
                builder.Append("、");
            }
            Content = builder.ToString();
            // Removes the separator left after the last name.
            if (Content.EndsWith("、"))
            {
                Content = Content.Substring(0, Content.Length - 1);
            }
            content = content.Replace("{Content}", Content);
            return content;
        }
        /// <summary>
        ///评论热文 
        /// </summary>
        protected string CommentNews(Model.UserLogInfo info, int currentUserID)
        {
            // infoarr is the comment ID and cID the news ID, both passed to
            // SollaDor_GetNewsCommentID. The comment text is HTML-filtered and passed through
            // CheckSma. View and comment links with ReplayNum are appended after the template, and
            // missing rows or any exception yield the empty string.
            try
            {
                string content = this.ComParse(info, currentUserID);
                SqlParameter[] commandParameters = new SqlParameter[2];
                commandParameters[0] = new SqlParameter("@ID", SqlDbType.Int, 4);
                commandParameters[0].Value = Convert.ToInt32(info.infoarr);
                commandParameters[1] = new SqlParameter("@NewsID", SqlDbType.Int, 4);
                commandParameters[1].Value = info.cID;
                DataTable table = DbHelper.ExecuteTable(CommandType.StoredProcedure, "SollaDor_GetNewsCommentID", commandParameters);
                string input = string.Empty;
                string str2 = string.Empty;
                if ((table != null) && (table.Rows.Count > 0))
                {
                    string title = table.Rows[0]["Title"].ToString();
                    string str4 = string.Empty;
                    str2 = table.Rows[0]["Content"].ToString();
                    input = "<a href=\"" + this.rootDir + "/news/n" + info.cID + ".aspx\">查看热文</a> <a href=\"" + this.rootDir + "/news/n" + info.cID + ".aspx#Form1\">评论(" + table.Rows[0]["ReplayNum"].ToString() + ")</a>";
                    content = content.Replace("{title}", title);
                    if (!string.IsNullOrEmpty(str4) && (str4.Length > 5))
                    {
                        str4 = "<div class=\"nr image\" style=\"margin-left:10px;\"><a href=\"" + this.rootDir + "/news/n" + info.cID + ".aspx\"><img src=\"" + this.rootDir + "/" + table.Rows[0]["Pic"].ToString() + "\" style=\"width:70px;\" /></a></div>";
                    }
                    content = content.Replace("{Content}", str4 + "<div class=\"nl\">" + Common.Public.CheckSma(Input.FilterHTML(str2)) + "</div>");
                    content = content.Replace("{ID}", info.cID.ToString());
                    content = content + input;
                }
                else
                {
                    content = string.Empty;
                }
                table.Clear();
                table.Dispose();
                return content;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Shows vote cID: its title and at most its first two options. Each option gets a radio
        /// icon when Mode is "1" and a checkbox icon otherwise. A vote with no row, or any failure,
        /// renders nothing.
        /// </summary>
        protected string addvote(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);

            string title = string.Empty;
            string Content = string.Empty;
            string cmdText = "select Title,Mode from NT_Vote where ID=" + info.cID;

            try
            {
                string mode ="0";
                IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, null);
                try
                {
                    if (dr.Read())
                    {
                        title = dr["Title"].ToString();
                        mode = dr["Mode"].ToString();
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                finally
                {
                    // The reader is closed in finally, so the early return for a missing vote
                    // still releases it.
                    dr.Close();
                }

                StringBuilder builder = new StringBuilder();
                List<Model.VoteOptionInfo> option = OptionList(info.cID);

                // Lists at most two options: with five options the loop covers indexes 0 and 1,
                // and with one option only index 0.
                for (int i = 0; i < option.Count && i < 2; i++)
                {
                    string imgV = "";
                    if (mode == "1")
                    {
                        imgV = "<img src=\"" + Common.Public.rootDir + "/template/" + Config.UiConfig.SkinStyle + "/images/site/dyn/radio.gif\" align=\"absmiddle\" /> ";
                        // Whatever Input.HtmlDecode returns is then encoded by
                        // HttpUtility.HtmlEncode, so a literal < left in the decoded name is
                        // emitted as &lt;.
                        builder.Append(imgV + System.Web.HttpUtility.HtmlEncode(Input.HtmlDecode(option[i].OptionName)) + "<br />");
                    }
                    else
                    {
                        imgV = "<img src=\"" + Common.Public.rootDir + "/template/" + Config.UiConfig.SkinStyle + "/images/site/dyn/checkbox.gif\" align=\"absmiddle\" /> ";
                        builder.Append(imgV + System.Web.HttpUtility.HtmlEncode(Input.HtmlDecode(option[i].OptionName)) + "<br />");
                    }
                }
                Content += builder.ToString();
            }
            catch
            {
                return string.Empty;
            }
            content = content.Replace("{title}", title);
            content = content.Replace("{Content}", Content);
            return content;
        }

        /// <summary>
        /// Same output as addvote for vote cID. Only the template chosen by DynType differs.
        /// </summary>
        protected string joinvote(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string title = string.Empty;
            string Content = string.Empty;
            string cmdText = "select Title,Mode from NT_Vote where ID=" + info.cID;

            try
            {
                string mode = "0";
                IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, null);
                try
                {
                    if (dr.Read())
                    {
                        title = dr["Title"].ToString();
                        mode = dr["Mode"].ToString();
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                finally
                {
                    dr.Close();
                }

                StringBuilder builder = new StringBuilder();
                List<Model.VoteOptionInfo> option = OptionList(info.cID);

                for (int i = 0; i < option.Count && i < 2; i++)
                {
                    string imgV = "";
                    if (mode == "1")
                    {
                        imgV = "<img src=\"" + Common.Public.rootDir + "/template/" + Config.UiConfig.SkinStyle + "/images/site/dyn/radio.gif\" align=\"absmiddle\" /> ";
                        builder.Append(imgV + System.Web.HttpUtility.HtmlEncode(Input.HtmlDecode(option[i].OptionName)) + "<br />");
                    }
                    else
                    {
                        imgV = "<img src=\"" + Common.Public.rootDir + "/template/" + Config.UiConfig.SkinStyle + "/images/site/dyn/checkbox.gif\" align=\"absmiddle\" /> ";
                        builder.Append(imgV + System.Web.HttpUtility.HtmlEncode(Input.HtmlDecode(option[i].OptionName)) + "<br />");
                    }
                }
                Content += builder.ToString();
            }
            catch
            {
                return string.Empty;
            }
            content = content.Replace("{title}", title);
            content = content.Replace("{Content}", Content);
            return content;
        }

        /// <summary>
        /// Shows question cID: the title in {title}, the ID in {ID}, and its content HTML-filtered
        /// and cut at 140.
        /// </summary>
        protected string Creatask(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string cmdText = "select Title,Content from NT_ask where ID=" + info.cID;
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, null);
            string title = string.Empty;
            string cid = info.cID.ToString();
            string Content = string.Empty;
            if (dr.Read())
            {
                title = dr["title"].ToString();
                Content = dr["Content"].ToString();
            }
            dr.Close();
            content = content.Replace("{title}", title);
            content = content.Replace("{ID}", cid);
            content = content.Replace("{Content}", Input.GetSubString(Input.FilterHTML(Content), 140));
            return content;
        }

        /// <summary>
        /// cID is the question whose title fills {title} and whose ID fills {sID}. The quoted text
        /// is the Content of the NT_ask row whose ID is infoarr.
        /// </summary>
        protected string ReplayAsk(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string cmdText = "select a.Title,a.Content from NT_ask a where a.ID=" + info.cID;
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, null);
            string title = string.Empty;
            string cid = info.cID.ToString();
            string Content = string.Empty;
            if (dr.Read())
            {
                title = dr["title"].ToString();
                // The nested query runs only when the question row exists. Its failure is not
                // caught here, so the entry becomes empty via Parse.
                Content = "<div class=\"quote\"><span class=\"q\">" + Input.GetSubString(Input.FilterHTML(DbHelper.ExecuteScalar(CommandType.Text, "select Content from NT_ask where ID=" + Convert.ToInt32(info.infoarr), null).ToString()), 140) + "</span></div>";
            }
            dr.Close();
            content = content.Replace("{title}", title);
            content = content.Replace("{sID}", cid);
            content = content.Replace("{Content}", Content);
            return content;
        }

        /// <summary>
        /// Mirrors ReplayAsk with cID and infoarr swapped: infoarr is the question, giving the
        /// title and {sID}, and cID is the row whose content is quoted.
        /// </summary>
        protected string askBest(Model.UserLogInfo info, int currentUserID)
        {
            string content = this.ComParse(info, currentUserID);
            string cmdText = "select a.Title,a.Content from NT_ask a where a.ID=" + Convert.ToInt32(info.infoarr);
            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, cmdText, null);
            string title = string.Empty;
            string Content = string.Empty;
            if (dr.Read())
            {
                title = dr["title"].ToString();
                Content = "<div class=\"quote\"><span class=\"q\">" + Input.GetSubString(Input.FilterHTML(DbHelper.ExecuteScalar(CommandType.Text, "select Content from NT_ask where ID=" + info.cID, null).ToString()), 140) + "</span></div>";
            }
            dr.Close();
            content = content.Replace("{title}", title);
            content = content.Replace("{sID}", info.infoarr);
            content = content.Replace("{Content}", Content);
            return content;
        }

        /// <summary>
        /// Returns all options of a vote in reader order, or an empty list when there are none. ID,
        /// VoteID and Cnt are parsed from their text form, so a NULL in any of them throws.
        /// </summary>
        public List<Model.VoteOptionInfo> OptionList(int VoteID)
        {
            List<Model.VoteOptionInfo> List = new List<Model.VoteOptionInfo>();
            string sql = "Select [ID],[VoteID],[OptionName],[Cnt] From [NT_VoteOption] Where [VoteID]=" + VoteID;

            IDataReader dr = DbHelper.ExecuteReader(CommandType.Text, sql, null);
            while (dr.Read())
            {
                Model.VoteOptionInfo vo = new Model.VoteOptionInfo();
                vo.ID = Convert.ToInt32(dr["ID"].ToString());
                vo.VoteID = Convert.ToInt32(dr["VoteID"].ToString());
                // The DBNull check keeps OptionName at its model default instead of the empty
                // string that ToString of DBNull would give.
                if (!(dr["OptionName"] == DBNull.Value)) vo.OptionName = dr["OptionName"].ToString();
                vo.Cnt = Convert.ToInt32(dr["Cnt"].ToString());
                List.Add(vo);
            }
            dr.Close();
            return List;
        }
        
        /// <summary>
        /// 获取用户名称
        /// </summary>
        private string GetUserName(int userid)
        {
            // Looks up a user's name in Nt_User, returning the empty string when the user is
            // missing or the query throws. ComParse, InfoName, Poke and Friend use it for link
            // text.
            SqlParameter parameterValue = new SqlParameter("@UserID", userid);
            string cmdText = "select UserName from Nt_User where UserID=@UserID";
            string username = string.Empty;
            try
            {
                username = Convert.ToString(DbHelper.ExecuteScalar(CommandType.Text, cmdText, new DbParameter[] { parameterValue }));
            }
            catch
            {
            }
            return username;
        }
    }
}
