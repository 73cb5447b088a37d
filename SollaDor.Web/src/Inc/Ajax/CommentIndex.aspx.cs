/*
 * Handles comment requests given as query values and writes bare text back instead of a rendered
 * page. With action=del it deletes a comment for the current user. With action=add it stores a
 * comment and answers Success or Error. With no action and type=mini it writes the HTML list of
 * comments for item id, followed by a reply box. The reply and delete links call the client
 * functions saveDataComment and deleteComment and pass back the same type, id and cid values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SollaDor.Config;
using SollaDor.Home;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.Manage.Cut;
using SollaDor.UI.Page;

namespace SollaDor.Web.Inc.Ajax
{
    public partial class CommentIndex : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        Comment Commd = new Comment();
        protected void Page_Load(object sender, EventArgs e)
        {
            string type = Request.QueryString["type"];
            string id = Request.QueryString["id"];
            string cid = Request.QueryString["cid"];
            string action = Request.QueryString["action"];
            string _List = string.Empty;
            // Any non-empty action takes the write path. An action other than del or add does
            // nothing here, and since Response.End is not reached, the page goes on through its
            // normal lifecycle.
            if (action != string.Empty && action != null)
            {
                if (action == "del")
                {//如果删除评论
                    // id must be an integer or Convert.ToInt32 throws; no response text is written
                    // for a delete.
                    Commd.DelComment(UserID, Convert.ToInt32(id), type);
                }
                else if (action == "add")
                {//如果是添加评论
                    int _UserID = UserID;
                    int _TypeID = Convert.ToInt32(id);
                    // content and commentid are required for add, because calling ToString on a
                    // missing query value throws a NullReferenceException.
                    string content = Input.ForTXT(Request.QueryString["content"].ToString());
                    int _CommentID = Convert.ToInt32(Request.QueryString["commentid"].ToString());
                    // AddComment counts as successful only when it returns a value above zero;
                    // zero or less answers Error.
                    if (Commd.AddComment(_UserID, type, _TypeID, content, _CommentID) > 0)
                    {
                        Response.Write("Success");
                        Response.End();
                    }
                    else
                    {
                        Response.Write("Error");
                        Response.End();
                    }
                }
            }
            else
            {
                // Only the mini type builds a list; for any other type, the empty _List is written
                // and the response ends.
                if (type == "mini")
                {
                    _List += showMiniList(Convert.ToInt32(id), type, cid);
                    // The text box ID and name include the item id, so each item on a page gets
                    // its own box, and cid passes through Input.JsAttr before it goes into the
                    // script call.
                    _List += "<input type=\"text\" name=\"submitMiniBlogSend_" + id + "\"  class=\"f-text\"maxlength=\"100\"   size=\"35\"   id=\"submitMiniBlogSend_" + id + "\"  /> <input onclick=\"saveDataComment('" + UserID + "','mini','" + id + "','submitMiniBlogSend_" + id + "','0','1','mini_" + Input.JsAttr(cid) + "')\" type=\"button\"  class=\"f-button\" name=\"rebutton\" id=\"rebutton\" value=\"回复\" />";
                }
                //输出评论内容
                Response.Write(_List);
                Response.End();
            }
        }
        /// <summary>
        /// Reads every row of GetCommentList for the item and looks up each commentator's username,
        /// HTML-encoding it. A delete link is added only on rows whose Commentator equals the
        /// current UserID. The reader is closed after the loop ends.
        /// </summary>
        public string showMiniList(int Id, string GType, string Cid)
        {
            string _CommentList = string.Empty;
            IDataReader dr = Commd.GetCommentList(Id, GType);
            while (dr.Read())
            {
                Home.User bllusr = new Home.User();
                UserInfo userInfo = new UserInfo();
                userInfo = bllusr.GetUserInfo(Convert.ToInt32(dr["Commentator"].ToString()));
                string _u_name = HttpUtility.HtmlEncode(userInfo.Username);

                //如果是评论者本人
                string _cmldele = string.Empty;
                if (dr["Commentator"].ToString() == UserID.ToString())
                {
                    _cmldele = "<span class=\"delete\"><a href=\"javascript:void(0);\" class=\"m-del\" title=\"删除\" onclick=\"deleteComment('" + dr["Commentator"].ToString() + "','mini','" + dr["ID"].ToString() + "','mini_" + Input.JsAttr(Cid) + "','" + dr["MiniBlogID"].ToString() + "','" + Input.JsAttr(Cid) + "');\">x</a>";
                }
                // Each row has the icon, a profile link to /user/?r= with the commentator ID, the
                // content, the optional delete link and the relative post time from
                // Public.getTimeSpan.
                _CommentList += " <img src=\"/images/comments.gif\" /> <a href=\"/user/?r=" + dr["Commentator"].ToString() + "\">" + _u_name + "</a> <span style=\"color:#666666;\">" + dr["Content"].ToString() + " " + _cmldele + " &nbsp; " + Public.getTimeSpan(Convert.ToDateTime(dr["PostTime"].ToString())) + "</span><br />";
            }
            dr.Close();
            return _CommentList;
        }


    }

}
