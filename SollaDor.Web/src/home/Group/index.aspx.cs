/*
 * Lists the current user's group entries 20 per page through the DyanGroup_aspx paged query. It
 * supplies three helpers that the Rpt_DyanGroup row template calls: a pinned marker, a relative
 * time, and a linked, HTML-encoded user name. Page_Load binds the page before loading the list.
 */
namespace SollaDor.Web.home.Group
{
    using SollaDor.Common;
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class index : UserPage
    {
        protected Repeater Rpt_DyanGroup;
        protected HtmlGenericControl ptitle;

        protected string getIsTop(object topnum)
        {
            string str = "";
            // The comparison uses the text form, so any value that prints as "1" marks the row as
            // pinned; any other value gives an empty string.
            if (topnum.ToString() == "1")
            {
                str = "<span class=\"reshow\">[置顶]</span>";
            }
            return str;
        }

        protected void LoadList()
        {
            int num;
            int num2;
            int int32 = 0;
            // A missing Page converts to 0.
            int32 = Convert.ToInt32(base.Request.QueryString["Page"]);
            SqlConditionInfo[] filterMediums = new SqlConditionInfo[] { new SqlConditionInfo("@UserID", base.UserID, TypeCode.Int32) };
            DataTable page = UtilPage.GetPage("DyanGroup_aspx", int32, 20, out num, out num2, filterMediums);
            if (page != null)
            {
                this.Rpt_DyanGroup.DataSource = page;
                this.Rpt_DyanGroup.DataBind();
                page.Clear();
                page.Dispose();
            }
        }

        protected string getTime(object time, object id)
        {
            string str = string.Empty;
            // A DBNull time gives an empty string; any other time gives the span from
            // Public.getTimeEXSpan wrapped in parentheses.
            if (time != DBNull.Value)
            {
                str = "(" + Public.getTimeEXSpan(Convert.ToDateTime(time)) + ")";
            }
            return str;
        }

        protected string getUserName(object UserID)
        {
            string str = "&nbsp;";
            if (UserID != DBNull.Value)
            {
                // Each row costs one user lookup; the name is HTML-encoded, while the id goes into
                // the link as read.
                User user = new User();
                UserInfo userinfo = new UserInfo();
                userinfo = user.GetUserInfo(Convert.ToInt32(UserID));
                str = "<a href=\"" + this.rooDir + "/user/" + Public.URLWrite("", "r", UserID.ToString()) + "\">" + System.Web.HttpUtility.HtmlEncode(userinfo.Username) + "</a>";
            }
            return str;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // base.DataBind runs first, and LoadList then binds Rpt_DyanGroup again with its own
            // data.
            base.DataBind();
            this.LoadList();
        }
    }
}
