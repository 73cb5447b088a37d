/*
 * Answers AJAX requests for editing a group discussion reply. The Action query value picks the
 * branch, and the result is written straight to the response as an HTML fragment. getContent loads
 * the reply and returns a textarea editor. SaveContent stores the new text under the current user
 * and returns it rendered with a last-edited time. getReplyContent returns the stored content
 * rendered as HTML. Each branch ends the response after writing, and an unknown action writes
 * nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.Config;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Page;
namespace SollaDor.Web.Inc.Ajax
{
    public class DisCussInfoEdit : UserPage 
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Stops browsers from reusing an earlier response, so each call shows the current
            // stored content.
            Response.CacheControl = "no-cache";
            StartOp();
        }

        /// <summary>
        /// 编辑回复
        /// </summary>
        protected void StartOp()
        {
            string action = Request.QueryString["Action"];//记录操作
            string DisID = Request.QueryString["DisID"];//讨论ID
            string Content = Request.QueryString["Content"];//内容
            // A missing DisID converts to 0, but a non-numeric one throws here before any branch
            // runs.
            int iDisID = Convert.ToInt32(DisID);
            string rsString = "";
            Group GroupBll = new Group();
            GroupDiscussInfo GroupDisCussInfoModel = new GroupDiscussInfo();
            switch (action)
            {
                case "getContent":
                    GroupDisCussInfoModel = GroupBll.Info(iDisID);
                    // Stored content is HTML-encoded, so it is decoded and then encoded once more
                    // to show as plain text inside the textarea. The ID goes into the textarea id
                    // and into both button handlers, which ties this editor to one reply.
                    rsString += "<div><textarea id=\"Content" + iDisID.ToString() + "\" rows=\"6\" cols=\"55\" class=\"f-text\" maxlength=\"4000\">"
                            + HttpUtility.HtmlEncode(SollaDor.Common.Input.HtmlDecode(GroupDisCussInfoModel.Content)) + "</textarea><div class=\"act\">"
                            + "<input type=\"button\" value=\"编辑\" class=\"f-button\" onclick='javascript:SaveEditDis(" + iDisID.ToString() + ")'>&nbsp;"
                                + "<input type=\"button\" class=\"f-reset\" value=\"取消\"  onclick='HideDis(" + iDisID.ToString() + ");' /><span id=\"spanerr\"></span></div></div>";
                    Response.Write(rsString);
                    // Ends the response so that only the fragment is sent and no page markup
                    // follows it.
                    Response.End();
                    break;
                case "SaveContent":
                    // The text is encoded before it is stored, which is why the read branches
                    // decode it.
                    GroupBll.Edit(SollaDor.Common.Input.HtmlEncode(Content), this.UserID, iDisID);
                    // The reply is reloaded after the edit to get its updated LastModifyTime.
                    GroupDisCussInfoModel = GroupBll.Info(iDisID);
                    rsString = "<div>" + SollaDor.Common.Input.ToHtml(Content) + "</div>"
                        + "<div class=\"time\">最后编辑于 " + SollaDor.Common.Public.getTimeSpan(Convert.ToDateTime(GroupDisCussInfoModel.LastModifyTime)) + "</div>";
                    Response.Write(rsString);
                    Response.End();
                    break;
                case "getReplyContent":
                    GroupDisCussInfoModel = GroupBll.Info(iDisID);
                    rsString = SollaDor.Common.Input.ToHtml(SollaDor.Common.Input.HtmlDecode(GroupDisCussInfoModel.Content));
                    Response.Write(rsString);
                    Response.End();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Wraps non-null text in a tip paragraph, and returns an empty string for null.
        /// </summary>
        protected string getReplay(string ReplyTack)
        {
            string rsTemp = string.Empty;
            if (ReplyTack != null)
                rsTemp = "<p class=\"tip\">" + ReplyTack.ToString() + "</p>";
            return rsTemp;
        }
    }
}
