/*
 * Shows one guestbook message to an admin and lets them post a reply. On the first load only,
 * getInfo reads the message named by id through SysNotepad.Info. It shows the encoded content and
 * the post time, and stores the sender's ID and the message ID in hidden fields. Button1_Click
 * builds a new SysNotepadInfo addressed to that sender and redirects to gbook.aspx when Reply
 * returns 1.
 */
using System;
using System.Web;
using System.Web.Security;
using SollaDor.UI.Page;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;
namespace SollaDor.Web.system.sys
{
    public partial class gbookedit : ManagePage
    {
        protected string sort = "sys";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The response is marked no-cache, so the browser asks for fresh content each time.
            Response.CacheControl = "no-cache";
            if (!Page.IsPostBack)  getInfo();
        }
        protected void getInfo()
        {
            string id = Request.QueryString["id"];
            if (string.IsNullOrEmpty(id))
                PageError("参数传递错误!", "sysnotepad.aspx");

            SysNotepad sn = new SysNotepad();
            SysNotepadInfo info = new SysNotepadInfo();
            info = sn.Info(Convert.ToInt32(id));
            // The content is HTML-encoded, so stored text is shown literally rather than
            // interpreted as markup.
            Content.InnerHtml=SollaDor.Common.Input.HtmlEncode(info.Content);
            PostTime.InnerHtml = info.PostTime.ToString();
            SendID.Value = info.SendID.ToString();
            HidID.Value = id;
        }
        protected void Button1_Click(object sender, System.EventArgs e)
        {
               if (Page.IsValid)
                {
                    // 保存回复信息
                    SysNotepad sn = new SysNotepad();
                    SysNotepadInfo info = new SysNotepadInfo();
                    // The reply is stored with ParentID 0 and SendID -1, and the original
                    // message's sender becomes its recipient.
                    info.ParentID = 0;
                    info.SendID = -1;
                    info.PostTime = DateTime.Now;
                    info.PostIP = Public.GetClientIP();
                    info.Content = ReplyContent.Text;
                    // SendID was filled by getInfo on the first load, which is how the reply is
                    // addressed to the original sender.
                    info.RecID = Convert.ToInt32(SendID.Value);
                    // Any result other than 1 counts as a failure and returns the admin to
                    // sysnotepad.aspx with an error.
                    if (sn.Reply(info) == 1)
                        Response.Redirect("gbook.aspx");
                    else
                        PageError("回复失败!", "sysnotepad.aspx");
                }
        }

    }
}
