/*
 * Shows one mail conversation, picked by the "mid" query value, 20 messages per page, and saves
 * replies to it. LoadList fills the repeater, title, pager and two hidden fields, then marks the
 * conversation read for the current user. Page_Load calls LoadList on every request, postbacks
 * included, and ASP.NET runs it before the click handler. Button1_Click then reads the hidden
 * fields to address the reply and calls LoadList again so the new message appears.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Common;
using SollaDor.Home ;
using SollaDor.Model ;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.mail
{
    public partial class mail : UserPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Tells the browser not to cache the page, so a reload fetches the conversation fresh.
            Response.CacheControl="no-cache";
            LoadList();
        }

        /// <summary>
        /// 加载列表
        /// </summary>
        protected void LoadList()
        {
            DivPage.Visible = false;
            string mid = Request.QueryString["mid"];
            int PageCount; 
            int RecordCount;
            int Page = 0;
            // A missing "mid" converts to 0 and a non-numeric one throws; the same number is used
            // for paging, the pager link, the info lookup and the read mark.
            int TopicID = Convert.ToInt32(mid);
            Page = Convert.ToInt32(Request.QueryString["Page"]);
            SollaDor.Model.SqlConditionInfo sql = new SollaDor.Model.SqlConditionInfo("@TopicID", TopicID, TypeCode.Int32);
            // Fetches one page of 20 rows from the named paged query, filtered by @TopicID, and
            // returns the total page and record counts through the out parameters.
            DataTable dt = SollaDor.Home.UtilPage.GetPage("Mailinfo_aspx", Page, 20, out PageCount, out RecordCount, sql);
            if (dt != null)
            {
                Rpt_Mailinfo.DataSource = dt;
                Rpt_Mailinfo.DataBind();
                // The repeater has already built its items in DataBind, so the table can be
                // emptied and released here.
                dt.Clear();
                dt.Dispose();
            }
            // The pager is shown only when PageCount is above 20, and its base URL keeps the
            // conversation id.
            if (PageCount > 20)
            {
                DivPage.Visible = true;
                DivPage.InnerHtml = SollaDor.UI.Control.PageNavigator.Pagination(Page, RecordCount, "mail.aspx?mid=" + TopicID);
            }
            Mail mail = new Mail();
            Mailinfo mailinfo = new Mailinfo();
                mailinfo = mail.Info(TopicID);
                H_Title.InnerHtml = HttpUtility.HtmlEncode(mailinfo.Title);
                // The reply goes to whichever party is not the viewer. With Sender 5 and Receiver
                // 9, user 5 gets 9 and user 9 gets 5.
                Hid_Receiver.Value = (mailinfo.Sender == UserID ? mailinfo.Receiver : mailinfo.Sender).ToString();
                Hid_LetterID.Value = TopicID.ToString();
                mail.Read(TopicID, UserID);   
        }

        /// <summary>
        /// A null value converts to DateTime.MinValue before it is formatted by Public.getTimeSpan.
        /// </summary>
        protected string getTime(object time)
        {
            return Public.getTimeSpan(Convert.ToDateTime(time));
        }

        /// <summary>
        /// 回复 保存
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                bool Sure = true;
                // The checks run in order, so only the first failing message is shown.
                if (Hid_LetterID.Value.Trim() == "")
                {

                    Sure = false;
                    ShowErr("参数传递错误", div_Error);

                }
                else if (Txt_Content.Text.Trim() == "")
                {
                    Sure = false;
                    ShowErr("请填写内容", div_Error);

                }

                if (Sure)
                {
                    SollaDor.Home.Mail mail = new Mail();
                    Mailinfo mailinfo = new Mailinfo();
                    mailinfo.ID = 0;
                    mailinfo.Sender = UserID;
                    // Receiver and TopicID come from the hidden fields that LoadList wrote for
                    // this same conversation.
                    mailinfo.Receiver = Convert.ToInt32(Hid_Receiver.Value);
                    mailinfo.Title = "";
                    mailinfo.Content = Txt_Content.Text;
                    mailinfo.PostTime = DateTime.Now;
                    mailinfo.PostIP = Public.GetClientIP(); ;
                    mailinfo.TopicID = Convert.ToInt32(Hid_LetterID.Value);
                    mailinfo.IsReply = false;
                    mailinfo.LtType = 0;
                    mailinfo.RelativeID = 0;
                    mailinfo.IsRead = 0;
                    // Only a positive result from Reply counts as success; otherwise nothing is
                    // shown and the typed text stays.
                    if (mail.Reply(mailinfo) > 0)
                    {
                        Response.Cookies["ReLetterIsScu"].Value = "true";
                        ShowSuc("回复成功!", div_Suc);
                        Txt_Content.Text = "";
                        // Reloads so the new reply is listed; the reload also runs the read mark
                        // again.
                        LoadList();
                    }
                }
            }
        }
    }
}
