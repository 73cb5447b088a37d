/*
 * Serves Ajax requests for guestbook messages. The query parameter a picks the action: "save"
 * stores a message from the current user to recid, "del" asks GBook.Delete to remove message id
 * for the current user, and any other value renders the replies to message pid followed by a reply
 * form. Save and delete answer with "succ" or "error". The render path first requires both pid and
 * sendid to be integers and then writes one HTML fragment.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using SollaDor.Common;
using SollaDor.UI.Page;
using SollaDor.UI.Control;
using SollaDor.Config;
using SollaDor.Model;
using SollaDor.Manage;
using SollaDor.Home;

namespace SollaDor.Web.inc.Ajax.index
{
    public partial class gbook : UserPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //ajax 加载留言
            GBook gbook = new GBook();
            string pid = Request.QueryString["pid"];
            string SendID = Request.QueryString["sendid"];
            string action = Request.QueryString["a"];
            string recID = Request.QueryString["recid"];

            if (action == "save")
            {
                //保存留言
                string content = Request.QueryString["content"];
                // Sending to oneself is refused by comparing the recid text with the current
                // user's id as a string.
                if (UserID.ToString() == recID) {
                    Response.Write("<span class=\"reshow\">自己不能给自己发送留言！</span>");
                    Response.End();
                }
                else if (gbook.Edit(0, UserID, Convert.ToInt32(recID), content, Convert.ToInt32(pid), 1) > 0)
                {
                    Response.Write("succ");
                    Response.End();
                }
                else
                {
                    Response.Write("error");
                    Response.End();

                }

            }
            // This if starts a new chain whose else branches handle every action other than del.
            // The save branch never reaches them, because each of its paths has already called
            // Response.End.
            if (action == "del")
            {
                string id = Request.QueryString["id"];
                if (gbook.Delete(UserID,Convert.ToInt32(id)) > 0)
                {
                    Response.Write("succ");
                    Response.End();

                }
                else
                {
                    Response.Write("error");
                    Response.End();

                }

            }
                //加载内容
        
            else if (!Input.IsInteger(pid, false) || !Input.IsInteger(SendID, false))
            {
                Response.Write("错误的参数");
                Response.End();
            }
            else {
                //写留言的回复

                string repaycontent = string.Empty;
                IDataReader dr = gbook.GetRepayBook(UserID, Convert.ToInt32(pid));
                while (dr.Read())
                {
                    string ostr = string.Empty;
                    // A SendID of -1 marks a reply from an administrator, shown as a label instead
                    // of a profile link.
                    if (dr["SendID"].ToString() == "-1")
                    {
                        ostr = "<span class=\"reshow\">管理员</span>";
                    }
                    else
                    {
                        // Profile links are built relative to the Ajax folder through
                        // Public.URLWrite, with the sender id as the r value.
                        ostr = "<a href=\"../user/" + Public.URLWrite("", "r", dr["SendID"].ToString()) + "\">" + dr["UserName"].ToString() + "</a>";
                    }


                    // Each reply becomes three divs: a header with the sender and the relative
                    // post time; the content with a reply link that passes the reply's ID, SendID
                    // and RecID to replaybook; and an initially hidden, empty container named
                    // repay_book_{ID}.
                    repaycontent += "<div>" + ostr + " <span class=\"time\">(" + Public.getTimeSpan(DateTime.Parse(dr["PostTime"].ToString())) + ")</span> 回复说：</div>";
                    repaycontent += "<div class=\"contentb\">" + dr["Content"].ToString() + " <a href=\"javascript:void(0);\" onclick=\"replaybook('" + dr["ID"].ToString() + "','" + dr["SendID"].ToString() + "','" + dr["RecID"].ToString() + "')\">回复(" + dr["ReplayCount"].ToString() + ")</a></div>";
                    repaycontent += "<div class=\"repbook\" id=\"repay_book_" + dr["ID"].ToString() + "\" style=\"display:none;\"></div>";

                }
                //加载回复框
                string resText = "<div id=\"bookform_" + pid + "\"><form id=\"form1\" name=\"form1\" method=\"post\" action=\"\"><textarea name=\"repcontent_" + pid + "\" id=\"repcontent_" + pid + "\" cols=\"50\" maxlength=\"200\" class=\"f-text\" rows=\"4\"></textarea> <div><input type=\"button\" name=\"buttonbook\" id=\"buttonbook\" class=\"f-button\" onclick=\"sendreplybook('" + Input.JsAttr(recID) + "','" + SendID + "','" + pid + "')\" value=\"提交回复\" /> <span style=\"display: none;\" id=\"sendstate_" + pid + "\" class=\"showSumbitflow\">正在发送，请稍候……</span></div></form></div>";
                // The reader is closed only after the reply form string is built, just before the
                // fragment is written.
                dr.Close();
                Response.Write("<div class=\"line-none\"></div><div style=\"padding-left:18px;\">" + repaycontent + resText + "</div>");
                Response.End();
            }
        }
    }
}
