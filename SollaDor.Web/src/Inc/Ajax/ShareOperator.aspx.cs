/*
 * Records a share for the signed-in user from an AJAX request. Page_Load reads the query string
 * and fills a ShareInfo with the user's ID, title, description and case ID. It maps the numeric
 * ShareType to an EnumShareType and passes the model to Share.Add. Link shares get an adjusted URL
 * and a zero case ID, while every other type keeps the parsed shareID. The caller receives a
 * plain-text reply of "SaveSharesuccess" or "SaveSharefail".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.UI.Page;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Home;
using SollaDor.Model;
namespace SollaDor.Web.Inc.Ajax
{
    /// <summary>
    /// 加入我的分享--操作记录
    /// </summary>
    public class ShareOperator : UserPage
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // When action is missing or empty, nothing is saved or written, so the page renders
            // normally.
            string action = Request.QueryString["action"];

            if (!(action == string.Empty || action == null))
            {
                string iFriendID = Request.QueryString["sFriendIDGroup"];
                string ShareType = Request.QueryString["ShareType"];
                string ShareUrl = Request.QueryString["ShareUrl"] ?? string.Empty;
                string stitle = Request.QueryString["stitle"];
                string scontent = Request.QueryString["scontent"];
                string shareID = Request.QueryString["shareID"];


                ShareInfo model = new ShareInfo();
                SollaDor.Home.Share bll = new SollaDor.Home.Share();
                model.UserID = this.UserID;
                model.Title = stitle;
                model.Description = scontent;
                model.Url = string.Empty;
                // Convert.ToInt32 turns a missing shareID into 0 but throws FormatException for
                // non-numeric text, before any save is attempted.
                model.CaseID = Convert.ToInt32(shareID);

                switch (ShareType)
                {
                    case "1"://网址
                        {
                            model.ShareType = EnumShareType.网址;
                            //检查头标书
                            if (ShareUrl.IndexOf("http://") == -1 && ShareUrl.IndexOf("https://") == -1)
                            {
                                ShareUrl = "http://" + ShareUrl;
                            }
                            model.Url = ShareUrl;
                            // A link share points to a URL rather than an item, so the case ID
                            // parsed above is cleared.
                            model.CaseID = 0;
                            break;
                        }
                    case "2"://照片
                        model.ShareType = EnumShareType.照片;
                        break;
                    case "3"://视频
                        model.ShareType = EnumShareType.视频;
                        break;
                    case "4"://音乐
                        model.ShareType = EnumShareType.音乐;
                        break;
                    case "5"://新鲜事
                        model.ShareType = EnumShareType.状态;
                        break;
                    case "6"://群组话题
                        model.ShareType = EnumShareType.群组话题;
                        break;
                    case "7"://主题
                        model.ShareType = EnumShareType.群组;
                        break;
                    case "8"://日志
                        model.ShareType = EnumShareType.日志;
                        break;
                    case "9"://表情包
                        model.ShareType = EnumShareType.表情包;
                        break;
                    // Any other value leaves ShareType at whatever ShareInfo holds by default, and
                    // the share is still saved.
                    default:
                        break;
                }
                // New shares start unlocked, public and with no comments, stamped with the server
                // time and the client IP.
                model.IsLock = 0;
                model.PostTime = DateTime.Now;
                model.PostIP = SollaDor.Common.Public.GetClientIP();
                model.Comments = 0;
                model.Privacy = EnumPrivacy.公开;

                // Add returning a positive value counts as success, and zero or less reports
                // failure.
                if (bll.Add(model) > 0)
                {
                    Response.Write("SaveSharesuccess");
                    // Response.End stops the request so no page markup follows the status text.
                    Response.End();
                }
                else
                {
                    Response.Write("SaveSharefail");
                    Response.End();
                }
            }
        }
    }
}
