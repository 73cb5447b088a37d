/*
 * Lists the current user's friend invitations in one of two views chosen by the "a" query value,
 * pending or confirmed. Page_Load validates the view and loads both counts through
 * Friend.InviteStat. BindData then picks the filter, caption and link to the other view and fills
 * a 20-per-page repeater.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Control;

namespace SollaDor.Web.user.friend
{
    public partial class inviterec : SollaDor.UI.Page.UserPage
    {
        /// <summary>
        /// Both counts are filled by InviteStat in Page_Load; BindData reads confirm for its
        /// caption.
        /// </summary>
        private int confirm;
        private int pending;
        private string action;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            action = Request.QueryString["a"];
            if (action == null)
            {
                PageError("参数错误",rooDir + "/home/default.aspx");
            }
            // Lowercasing lets "Pending" or "CONFIRMED" match; any other value gets an error.
            action = action.ToLower();
            if (action != "pending" && action != "confirmed")
            {
                PageError("参数错误",rooDir + "/home/default.aspx");
            }
            Friend f = new Friend();
            f.InviteStat(UserID, out confirm, out pending);
            LtrPendingCount.Text = pending.ToString();
            LtrConfirmCount.Text = confirm.ToString();
            // This pending caption is replaced by BindData in the confirmed view.
            LtrCaption.Text = "还有 " + pending + " 个邀请没被接受";
            BindData();
            this.DataBind();

        }

        protected void BindData()
        {
            int RecordCount, PageCount;
            int Page = 1;
            // Page defaults to 1 when the query value is absent.
            if (Request.QueryString["Page"] != null)
                Page = Convert.ToInt32(Request.QueryString["Page"]);
            DataTable dt = new DataTable();
            string url = "inviterec.aspx?a=" + action;
            // The second slot starts null and is always filled below: Reply 1 for confirmed, Reply
            // 0 for pending.
            SqlConditionInfo[] conditions = new SqlConditionInfo[] { 
				    new SqlConditionInfo("@UserID", UserID, TypeCode.Int32),
				    null
				    };
            if (action == "confirmed")
            {
                HlkLink.Text = "待确认邀请记录";
                HlkLink.NavigateUrl = "inviterec.aspx?a=pending";
                LtrCaption.Text = "已成功邀请 " + confirm + " 人";
                conditions[1] = new SqlConditionInfo("@Reply", 1, TypeCode.Int32);
            }
            else
            {
                HlkLink.Text = "成功邀请记录";
                HlkLink.NavigateUrl = "inviterec.aspx?a=confirmed";
                // showr is set true only in the pending view.
                this.showr = true;
                conditions[1] = new SqlConditionInfo("@Reply", 0, TypeCode.Int32);
            }
            dt = UtilPage.GetPage("friend_invite", Page, 20, out RecordCount, out PageCount,
                conditions);
            RptData.DataSource = dt;
            RptData.DataBind();

            // The pager appears only above 20 records; otherwise its container is hidden.
            if (RecordCount > 20)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(Page, PageCount, url);
            }
            else
                DivPage.Visible = false;
        }
        protected bool showr = false;

    }
}
