/*
 * Group admin page. Each load first carries out a query-string action, either deleting a group or
 * setting its recommended flag. It then lists groups 20 to a page, using a separate named query
 * that filters on the Key text box when that box holds text. GetRec builds, for each row, a link
 * that calls the client-side IsRec function with the group id and the state to set.
 */
namespace SollaDor.Web.system.group
{
    using SollaDor.Common;
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Control;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class index : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl DivErr;
        protected HtmlForm form1;
        protected Repeater Rpt_GroupList;
        protected HtmlGenericControl DivPage;
        protected TextBox Key;
        protected Button Button1;
        protected string sort = "group";

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (!base.Page.IsValid)
            {
                LoadList();
            }
        }

        protected string GetRec(object isrec, object groupid)
        {
            // When the flag is 1 the link passes 0 and reads as cancel; any other value passes 1.
            if (isrec.ToString() == "1")
            {
                return ("<a href=\"javascript:void(0);\" onclick=\"IsRec('" + groupid.ToString() + "',0)\"><span style=\"color:Red\">取消推荐</span></a>");
            }
            return ("<a href=\"javascript:void(0);\" onclick=\"IsRec('" + groupid.ToString() + "',1)\">推荐</a>");
        }

        protected void LoadList()
        {
            int num;
            int num2;
            int page = 0;
            // Convert.ToInt32 returns 0 for a missing Page parameter, so the first request asks
            // GetPage for page 0.
            page = Convert.ToInt32(base.Request.QueryString["Page"]);
            DataTable page2 = null;
            // The text box is empty on the first request, so the unfiltered query runs until a
            // search is posted.
            if (Key.Text.Trim() != "")
            {
                SqlConditionInfo[] conditionInfo = new SqlConditionInfo[] { new SqlConditionInfo("@Key", Key.Text, TypeCode.String) };
                conditionInfo[0].Blur = 3;
                page2 = UtilPage.GetPage("managegrouplist_Key_aspx", page, 20, out num, out num2, conditionInfo);
            }
            else
            {
                page2 = UtilPage.GetPage("managegrouplist_aspx", page, 20, out num, out num2, null);
            }
            if (page2 != null)
            {
                Rpt_GroupList.DataSource = page2;
                Rpt_GroupList.DataBind();
            }
            // num is set by whichever GetPage call ran, so this check works on both paths.
            if (num > 20)
            {
                // Pager links point at plain index.aspx, so following one lists groups without the
                // search term.
                DivPage.InnerHtml = PageNavigator.Pagination(page, num2, "index.aspx");
            }
        }

        protected void Operate()
        {
            UserGroup group = new UserGroup();
            string str = base.Request.QueryString["action"];
            string str2 = base.Request.QueryString["id"];
            if (str == "del")
            {
                if (string.IsNullOrEmpty(str2))
                {
                    base.PageError("参数传递错误!", "index.aspx");
                }
                // Only a return value of 1 counts as success; any other value is reported as a
                // failure.
                if (group.Del(Convert.ToInt32(str2)) == 1)
                {
                    base.PageRight("删除群组成功!", "index.aspx");
                }
                else
                {
                    base.PageError("删除群组失败!", "index.aspx");
                }
            }
            else if (str == "isRec")
            {
                // st is the state to store; a missing st or id converts to 0.
                group.isRec(Convert.ToInt32(str2), Convert.ToInt32(base.Request.QueryString["st"]));
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Operate runs before LoadList, so a recommendation change made in this request
            // already shows in the list.
            Operate();
            LoadList();
        }
    }
}
