/*
 * Lists the industry entries in the back office, 20 per page, with an optional name search. A
 * query of Type=Lock sets the lock state of entry id to value, and Type=del deletes entry id. Both
 * redirect back to vo.aspx on a result of 1 and otherwise show an error. Only other requests load
 * the list on first view, and Button1 reloads it using the Key text.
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
using SollaDor.Home;
using SollaDor.UI.Control;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.system.sys
{
    public partial class VocationPage : ManagePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater Rpt_UserList;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivPage;
        protected System.Web.UI.WebControls.TextBox Key;
        protected System.Web.UI.WebControls.Button Button1;
        protected string sort = "sys";
        Space sp = new Space();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Exceptions in Page_Load, including id or value text that is not a number, are caught
            // and discarded, which leaves the list unloaded.
            try
            {
                string _Type = Request.QueryString["Type"];
                int tag = 0;
                if (_Type == "Lock")
                {//加锁
                    // LockDelVocation is called with 1 as its last argument for Lock and with 0,
                    // and value 0, for delete.
                    tag=sp.LockDelVocation(int.Parse(Request.QueryString["id"]),int.Parse(Request.QueryString["value"]), 1);
                    if (tag == 1)
                    {
                        Response.Redirect("vo.aspx");
                    }
                    else
                    {
                        PageError("操作行业失败!", "vo.aspx");
                    }
                }
                else if (_Type == "del")
                {
                    // For delete, the error message shown for 2 says that members are using the
                    // entry and it cannot be removed.
                    tag = sp.LockDelVocation(int.Parse(Request.QueryString["id"]), 0 ,0);
                    if (tag == 1)
                    {
                        Response.Redirect("vo.aspx");
                    }else if (tag == 2)
                    {
                        PageError("该行业已经在前台被会员被使用，不能删除!", "vo.aspx");
                    }
                    else
                    {
                        PageError("删除行业失败!", "vo.aspx");
                    }
                }
                else
                {
                    if (!IsPostBack)
                    {
                        LoadList();
                    }
                }
                

            }
            catch { }
        }

        /// <summary>
        /// 加载行业列表
        /// </summary>
        protected void LoadList()
        {
            int TotalCount, TotalPages;//总记录数、面数
            int PageIndex = 0;//要显示的页数
            // A missing Page value gives 0, while non-numeric text throws.
            PageIndex = Convert.ToInt32(Request.QueryString["Page"]);

            DataTable dt  = null;

            // A non-empty Key switches to the search query with an @Name condition, passing a Blur
            // value of 3 to UtilPage with it.
            if (Key.Text != "")
            {
                SqlConditionInfo[] _sb = new SqlConditionInfo[1];
                SqlConditionInfo _user = new SqlConditionInfo("@Name", Key.Text, System.TypeCode.String);
                _user.Blur = 3;
                _sb[0] = _user;
                dt = UtilPage.GetPage("Search_VocationList_aspx", PageIndex, 20, out TotalCount, out TotalPages, _sb);
            }
            else
            {
                dt = UtilPage.GetPage("VocationList_aspx", PageIndex, 20, out TotalCount, out TotalPages, null);
            }

            if (dt != null)
            {
                Rpt_UserList.DataSource = dt;
                Rpt_UserList.DataBind();
            }
            // Paging links are written only past 20 rows, and they point to vo.aspx without the
            // search text.
            if (TotalCount > 20)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(PageIndex, TotalPages, "vo.aspx");
            }
        }
        
        /// <summary>
        /// 查询事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Page_Load loads the list only on first view, so the button reloads it on postback
            // with the current Key text.
            if(Page.IsValid) LoadList();
        }
    }
}
