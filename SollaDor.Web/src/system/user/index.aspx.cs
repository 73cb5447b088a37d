/*
 * Admin user list page. The query field Type selects an action: del deletes one user and returns
 * to page pg, delAll deletes all users, and Recommended calls DelUser with the query's flag. Any
 * other Type lists users on first load. LoadList picks one of three paged queries, 20 rows per
 * page, based on s and the search key. Exceptions in Page_Load are swallowed.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.Common;
using SollaDor.UI.Control;
using SollaDor.UI.Page;
using SollaDor.Model;

namespace SollaDor.Web.system.user
{
	public class index : ManagePage
	{
		private User us=new User();
        /// <summary>
        /// Because this field is static, one value is shared by every request to this page in the
        /// application. A non-empty f in the query clears it.
        /// </summary>
        public static string KeyValue = "";
		protected string sort="user";
		protected void Page_Load(object sender, EventArgs e)
		{
            try
            {
                // The page number to return to after an action, overridden by pg.
                string id = "1";

                string Type = Request.QueryString["Type"];

                if (!string.IsNullOrEmpty(Request.QueryString["f"]))
                {
                    KeyValue = "";
                }
				//删除会员信息
				if(Type=="del")
				{
					if(!string.IsNullOrEmpty(Request.QueryString["pg"]))
					{
						id=Request.QueryString["pg"];
					}

					// Flag 0 is the delete path, and only a result of exactly 1 counts as success.
					// Recommended calls the same method with the flag taken from the query.
					if(us.DelUser(int.Parse(Request.QueryString["id"]),0)==1)
					{
						Response.Redirect("index.aspx?Page="+id+"");
					}
					else
					{
						PageError("删除会员信息失败!","index.aspx");
					}
				}
				//删除所有会员
				else if(Type=="delAll")
				{
					// When DelUserAll returns 0 or less, nothing is written and no redirect
					// happens.
					if(us.DelUserAll()>0)
					{
						Response.Redirect("index.aspx");
					}
				}
				else if(Type=="Recommended")
				{
					if(!string.IsNullOrEmpty(Request.QueryString["pg"]))
					{
						id=Request.QueryString["pg"];
					}
					if(us.DelUser(int.Parse(Request.QueryString["id"]),int.Parse(Request.QueryString["flag"]))==1)
					{
						Response.Redirect("index.aspx?Page="+id+"");
					}
					else
					{
						PageError("操作失败!","index.aspx");
					}
				}
				else
				{
					if(!IsPostBack)
					{
						LoadList();
					}
				}
			}
			catch
			{
			
			}
		}

		#region 查询会员信息列表
		/// <summary>
		/// A missing Page converts to 0. w comes from s and defaults to 10. When w is 10 and the
		/// key is empty, UserList_u_aspx runs without conditions. A key selects UserList_Name_aspx
		/// with the key and s. Otherwise UserList_aspx runs filtered by s.
		/// </summary>
		protected void LoadList()
		{

            int TotalNum, TotalPageNum;

            int Page = 0;

            Page = Convert.ToInt32(Request.QueryString["Page"]);
            DataTable dt = null;
            int w = 10;
            if (!string.IsNullOrEmpty(Request.QueryString["s"]))
            {
                w = Convert.ToInt32(Request.QueryString["s"]);
            }
            if (w == 10 && string.IsNullOrEmpty(this.Key.Text))
            {
                dt = UtilPage.GetPage("UserList_u_aspx", Page, 20, out TotalNum, out TotalPageNum, null);
            }
            else
            {
                if (!string.IsNullOrEmpty(this.Key.Text))
                {
                    SqlConditionInfo s = new SqlConditionInfo("@Key", this.Key.Text, TypeCode.String);
                    s.Blur = 3;
                    SqlConditionInfo[] sqlconditions = new SqlConditionInfo[2];
                    sqlconditions[0] = s;
                    sqlconditions[1] = new SqlConditionInfo("@s", w, TypeCode.Int32);
                    dt = UtilPage.GetPage("UserList_Name_aspx", Page, 20, out TotalNum, out TotalPageNum, sqlconditions);
                    // KeyValue follows the last search made through this method, and is cleared
                    // when a filtered list runs with no key.
                    KeyValue = this.Key.Text;
                }
                else
                {  
                    dt = UtilPage.GetPage("UserList_aspx", Page, 20, out TotalNum, out TotalPageNum, new SqlConditionInfo("@s", w, TypeCode.Int32));
                    KeyValue = "";
                }
               
            }
			if (dt != null)
			{
				this.Rpt_UserList.DataSource=dt;
				this.Rpt_UserList.DataBind();
			}


            // A total of 20 or fewer rows clears the pager.
            if (TotalNum > 20)
            {
                this.DivPage.InnerHtml = PageNavigator.Pagination(Page, TotalPageNum, "index.aspx");
            }
            else
            {
                this.DivPage.InnerHtml = "";
            }
		}
		#endregion

        #region

        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl DivErr;
        protected HtmlForm form1;
        protected Repeater Rpt_UserList;
        protected HtmlGenericControl DivPage;
        protected TextBox Key;
        protected Button Button1;
        /// <summary>
        /// Reloads the list with the typed key, but only when the page's validators pass.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
                LoadList();
        }
        #endregion
    }
}
