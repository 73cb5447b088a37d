/*
 * Serves the comment widget for a shared item, with each branch writing an HTML fragment and
 * ending the response. Query values pick the branch. A non-empty sh lists the comments for Id. The
 * action Post saves a comment from ContentDesc and then lists the comments, and Del deletes a
 * comment of the current user. With neither value it writes an empty textarea with submit and
 * close buttons. showCommentList builds the table, calling the GetUserName and GetUserArea helpers
 * for each row.
 */
using System;
using SollaDor.Home;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.UI.Page;
using System.Data;

namespace SollaDor.Web.user.share
{
    public class showCommentForm : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
            string cmd = Request.QueryString["action"];
            string currentID = Request.QueryString["Id"];
            string InnId = Request.QueryString["InnId"];
            string sh = Request.QueryString["sh"];
            // sh takes priority, so a request with both sh and action only lists comments.
            if ((sh != null) && (sh != string.Empty))
            {
                showCommentList(Convert.ToInt32(currentID));
            }
            else
            {
                if ((cmd != null) && (cmd != string.Empty))
                {
                    Share o = new Share();
                    // The comment text arrives in the query string, not the form body.
                    if (cmd == "Post")
                    {
                        string ContentDesc = Request.QueryString["ContentDesc"];
                        string CheckKeyReslut = Public.CheckKey(ContentDesc, true);
                        if (CheckKeyReslut != "")
                        {
                            ContentDesc = ContentDesc.Replace(ContentDesc, "***");
                        }
                        // int.Parse throws when Id is missing or not numeric; the trailing 0 is
                        // passed through unchanged.
                        o.PostComment(int.Parse(currentID), UserID, ContentDesc, 0);
                        showCommentList(Convert.ToInt32(currentID));
                    }
                    else if (cmd == "Del")
                    {
                        Share s = new Share();
                        // The current UserID goes to DelComment along with the id, and the message
                        // is written whatever DelComment does.
                        s.DelComment(int.Parse(currentID), UserID);
                        base.Response.Write("删除成功");
                        base.Response.End();
                    }
                }
                else
                {
                    string stSub = string.Empty;
                    // Id is HTML-encoded for the name and id attributes. Inside onclick it sits in
                    // a JavaScript string within an HTML attribute, so it is JavaScript-encoded
                    // first and then HTML-encoded.
                    string htmlID = Server.HtmlEncode(currentID);
                    string jsID = Server.HtmlEncode(System.Web.HttpUtility.JavaScriptStringEncode(currentID));
                    stSub = stSub + "<textarea name=\"showContent" + htmlID + "\" id=\"showContent" + htmlID + "\" style=\"width:97%;\" rows=\"5\" class=\"f-text\"></textarea>\r";
                    stSub = stSub + "<p class=\"pstr\"><input  class=\"f-button\" type=\"button\" onclick=\"javascript:postComment('" + jsID + "');\" name=\"Button_" + htmlID + "\" id=\"Button_" + htmlID + "\" value=\"提交\" /> <input  class=\"f-button\" type=\"button\" onclick=\"javascript:closeComment('" + jsID + "');\" name=\"close_" + htmlID + "\" id=\"close_" + htmlID + "\" value=\"关闭\" /></p>\r";
                    base.Response.Write(stSub);
                    base.Response.End();
                }
            }
        }
        /// <summary>
        /// Reads ShareCommentList for the item and adds one table row per comment: an avatar link,
        /// a header with name, area and relative time, and the encoded content.
        /// </summary>
        protected void showCommentList(int ID)
        {
            string strmain = string.Empty;
            Share o = new Share();
            IDataReader rd = o.ShareCommentList(ID);
            while (rd.Read())
            {
                strmain = strmain +
                    "<tr><td style=\"width:56px;\" valign=\"top\"><a href=\"/user/?r=" + rd["UserID"].ToString() +
                    "\"><img src=\"" + GetHeadImage(Convert.ToInt32(rd["UserID"].ToString())) +
                    "\" style=\"width:48px;height:48px;\" /></a></td>\r";

                strmain = strmain + "<td valign=\"top\">\r";
                string ClearHtml = string.Empty;
                // The delete link appears only on comments whose UserID matches the viewer, and it
                // passes both the comment id and the item id to DelShareCommtent.
                if (UserID == int.Parse(rd["UserID"].ToString()))
                {
                    ClearHtml = "<div style=\"text-align:right;\"><span class=\"delete\"><a href=\"javascript:void(0);\" onclick=\"DelShareCommtent('" + rd["ID"].ToString() + "','" + ID + "');\" class=\"brdpst-del\">删除</a></span></div>";
                }
                string Timediff = string.Empty;
                // The relative time is shown only when PostTime parses as a date; otherwise the
                // span stays empty.
                if (Input.IsDate(rd["PostTime"].ToString()))
                {
                    DateTime dtPost = DateTime.Parse(rd["PostTime"].ToString());
                    Timediff = Public.getTimeSpan(dtPost);
                }
                // Each header calls GetUserName and GetUserArea, and each fetches the user again
                // through GetUserInfo, so one comment costs two user lookups here plus the avatar
                // lookup.
                strmain += "<div class=\"hdtitle\"><table width=\"100%\"><tr><td width=\"85%\"><a href=\"/user/?r=" + rd["UserID"].ToString() + "\">" + 
                    Server.HtmlEncode(GetUserName(rd["UserID"].ToString())) + "</a> <span style=\"color:#272727;\">(" + GetUserArea(rd["UserID"].ToString()) + ")</span> <span style=\"color:#999999;\">" + Timediff + "</span></td><td width=\"15%\">" + ClearHtml+"</td></tr></table></div>\r";
                strmain = strmain + "<div style=\"padding:5px 0px 12px 3px;\">" + Server.HtmlEncode(rd["Content"].ToString())+"</div>\r";
                strmain += "</td>\r";
                strmain += "</tr>\r";
            }
            // The reader is closed after the last row and before the response is written and
            // ended.
            rd.Close();
            // Every "??" in the built HTML is replaced with the full-width "？？" before output.
            base.Response.Write("<table border=\"0\" cellspacing=\"2\" cellpadding=\"2\" style=\"width:99%;\">" + strmain.Replace("??", "？？") + "</table>");
            base.Response.End();
        }
        protected string GetUserName(string userid)
        {
            User o = new User();
            UserInfo userdetail = new UserInfo();
            userdetail = o.GetUserInfo(Convert.ToInt32(userid));
            string result = userdetail.Username;
            return result;
        }
        /// <summary>
        /// Returns the name of the user's Province id from the area dictionary; the city is not
        /// used.
        /// </summary>
        protected string GetUserArea(string userid)
        {
            User o = new User();
            UserInfo userdetail = new UserInfo();
            userdetail = o.GetUserInfo(Convert.ToInt32(userid));
            int pes = userdetail.Province;
            Dict ar = new Dict();
            return ar.GetAreaName(pes);

        }
        /// <summary>
        /// Returns a 48-pixel img tag whose src is PortraitDir with a leading "/" and whose alt is
        /// the username, followed by a closing anchor tag.
        /// </summary>
        protected string GetUserHeadPic(string userid)
        {
            User o = new User();
            UserInfo userdetail = new UserInfo();
            userdetail = o.GetUserInfo(Convert.ToInt32(userid));
            
              return "<img src=\"/" + userdetail.PortraitDir + "\" alt=\"" + userdetail.Username + "\" style=\"width:48px;height:48px;\" /></a>";
        }
    }
}
