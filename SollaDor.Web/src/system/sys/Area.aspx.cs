/*
 * Handles an admin page for areas. A query-string Type of "Lock" or "del" is passed to
 * us.LockDelArea, which redirects back to Area.aspx when the result is 1 and otherwise shows an
 * error pointing to AreaList.aspx. Any other request fills the repeater with a paged list of 20
 * areas per page, filtered by the Key text when it is not empty. The search button reloads that
 * list using whatever is currently in Key.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.UI;
using System.Web.UI.Adapters;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.Web.system.sys
{
	public partial class Area :SollaDor.UI.Page.ManagePage
	{
        protected string sort = "sys";
        User us = new User();
		Space sp = new Space();
		protected void Page_Load(object sender, EventArgs e)
		{
            // The empty catch swallows every exception, including int.Parse failing on a missing
            // or non-numeric id or value.
            try
            {
                string Type = Request.QueryString["Type"];
                int temp = 0;
                if (Type == "Lock")
                {
                    temp = us.LockDelArea(int.Parse(Request.QueryString["id"]), int.Parse(Request.QueryString["value"]), 1);
                    if (temp == 1)
                    {
                        Response.Redirect("Area.aspx");
                    }
                    else
                    {
                        PageError("操作地区失败!", "AreaList.aspx");
                    }
                }
                else if (Type == "del") //删除地区
                {
                    // A result of 3 gets its own message saying the area is in use, separate from
                    // the generic failure.
                    temp = us.LockDelArea(int.Parse(Request.QueryString["id"]), 0,0);
                    if (temp == 1)
                    {
                        Response.Redirect("Area.aspx");
                    }
                    else if (temp == 3)
                    {
                        PageError("该地区已经在前台被会员被使用，不能删除!", "AreaList.aspx");
                    }
                    else
                    {
                        PageError("删除地区失败!", "AreaList.aspx");
                    }
                }
                else
                {
                    // After a postback, only Button1_Click reloads the list.
                    if (!Page.IsPostBack)
                    {
                        Key.Text = Request.QueryString["key"];
                        LoadList();
                    }
                }
            }
            catch
            { }
		}
		#region Load_列表数据_Bags
		protected void LoadList()
		{
			int recordCount, pageCount;
			int pageIndex = 0;
			// Convert.ToInt32 of a missing Page parameter gives 0.
			pageIndex =Convert.ToInt32(Request.QueryString["Page"]);
			DataTable Dt= null;
            if (Key.Text != "")
            {
                SqlConditionInfo nameCondition = new SqlConditionInfo("@Name", Key.Text, TypeCode.String);
                nameCondition.Blur = 3;
                Dt = UtilPage.GetPage("Search_AreaList_aspx", pageIndex,20, out recordCount, out pageCount,
                  new SqlConditionInfo[] { nameCondition });
            }
            else
            {
                Dt = UtilPage.GetPage("AreaList_aspx", pageIndex, 20, out recordCount, out pageCount, null);
            }
			if(Dt!=null)
			{
				Rpt_UserList.DataSource=Dt;
				Rpt_UserList.DataBind();
			}
            if (recordCount > 20)
            {
                DivPage.InnerHtml = SollaDor.UI.Control.PageNavigator.Pagination(pageIndex, pageCount, "Area.aspx?key=" + HttpUtility.UrlEncode(Key.Text));
            }

		}
		#endregion

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                LoadList();
            }
        }
	}
}
