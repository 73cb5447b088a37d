/*
 * Lists gifts for management and applies lock and delete actions taken from the query string.
 * Type=Lock and Type=del both call LockGift with the id, differing only in the value and last flag
 * they pass, and each redirects back to index.aspx on a result of 1. Without an action, the first
 * load fills the repeater with 20 gifts per page, filtered by class when c is present, and writes
 * class links with their counts into giftClass. An exception raised inside Page_Load, such as one
 * from a non-numeric id, is caught by the empty catch and the page carries on.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.UI;
using System.Web.UI.Adapters;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.Web.system.gift
{
    public partial class index :SollaDor.UI.Page.ManagePage
    {
        protected string sort = "sys";
        Gift gt = new Gift();
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                string Type = Request.QueryString["Type"];
                int temp = 0;
                if (Type == "Lock")
                {
                    // The query string value is passed through as the lock value, and the last
                    // argument is 0 here against 1 for deletion.
                    temp = gt.LockGift(int.Parse(Request.QueryString["id"]), int.Parse(Request.QueryString["value"]), 0);
                    if (temp == 1)
                    {
                        Response.Redirect("index.aspx");
                    }
                    else
                    {
                        PageError("操作失败!", "index.aspx");
                    }
                }
                else if (Type == "del") //删除礼物
                {
                    // Deletion reuses LockGift, passing 0 as the value and 1 as the last flag.
                    temp = gt.LockGift(int.Parse(Request.QueryString["id"]), 0, 1);
                    if (temp == 1)
                    {
                        Response.Redirect("index.aspx");
                    }
                    else
                    {
                        PageError("删除失败!", "index.aspx");
                    }
                }
                else
                {
                    if (!IsPostBack)
                    {
                        LoadList();
                        giftClass.InnerHtml = GetGiftClass();
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Builds one link per class row, showing that row's Count, and then appends an
        /// uncategorised link using Count1 plus an all-gifts link. Count1 is overwritten on each
        /// row, so the last row's value is shown; with no rows it stays "0".
        /// </summary>
        protected string GetGiftClass()
        {
            string str = string.Empty;
            Gift gt = new Gift();
            IDataReader dr = gt.GetGiftClass();
            string num = "0";
            while (dr.Read())
            {
                str = str + "<a href=\"index.aspx?c=" + dr["ID"].ToString() + "\">" + dr["CName"].ToString() + "(" + dr["Count"] + ")</a> &nbsp; ";
                num = dr["Count1"].ToString();
            }
            dr.Close();
            return str + " <a href=\"index.aspx?c=0\">未分类(" + num + ")</a> &nbsp; <a href=\"index.aspx?\">所有礼物</a>";
        }

        #region Load_列表数据_Bags
        protected void LoadList()
        {
            int recordCount, pageCount;
            int pageIndex = 0;
            // Convert.ToInt32 of a missing Page parameter gives 0, so a request without Page asks
            // for page index 0.
            pageIndex = Convert.ToInt32(Request.QueryString["Page"]);
            DataTable Dt = null;
            if (!string.IsNullOrEmpty(Request.QueryString["c"]))
            {
                Dt = UtilPage.GetPage("Gift_mc_aspx", pageIndex, 20, out recordCount, out pageCount,
                                      new SqlConditionInfo[] { new SqlConditionInfo("@C", Convert.ToInt32(Request.QueryString["c"]), TypeCode.Int32) });
            }
            else
            {
                Dt = UtilPage.GetPage("Gift_m_aspx", pageIndex, 20, out recordCount, out pageCount, null);
            }
            if (Dt != null)
            {
                Rpt_UserList.DataSource = Dt;
                Rpt_UserList.DataBind();
            }
            // Navigation is built only when there is more than one page of 20. The link keeps the
            // c filter, which is empty when absent.
            if (recordCount > 20)
            {
                DivPage.InnerHtml = SollaDor.UI.Control.PageNavigator.Pagination(pageIndex, pageCount, "index.aspx?c=" + Request.QueryString["c"]);
            }
        }
        #endregion
    }
}
