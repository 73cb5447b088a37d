/*
 * Builds the app landing page for the signed-in user. On each load it fills one repeater with app
 * categories from UserApiConfig.AppType and another with one page of the user's own apps. The
 * category list is an in-memory DataTable. The app list comes from UtilPage.GetPage, using the
 * named query "MyAppList_aspx" and a @UserID condition. A pager is written into DivPage only when
 * the result count exceeds one.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using SollaDor.Home;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.UI.Page;
using SollaDor.UI.Control;
using SollaDor.Config;
namespace SollaDor.Web.app
{
    public partial class index : UserPage
    {
        /// <summary>
        /// Neither call checks IsPostBack, so both repeaters are rebound on every request,
        /// postbacks included.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            bindAppType();
            bindMyApp();
        }

        protected void bindAppType()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("type",typeof(int));
            dt.Columns.Add("typestr",typeof(string));
            dt.Columns.Add("typeclass",typeof(string));
            DataRow dr;
            foreach (KeyValuePair<int, string> kv in UserApiConfig.AppType)
            {
                dr = dt.NewRow();
                // Every row gets an empty typeclass, so the template always sees the column with
                // no value.
                dr["typeclass"] = "";
                dr["type"] = kv.Key;
                dr["typestr"] = kv.Value;
                dt.Rows.Add(dr);
            }

            apptypelist.DataSource = dt;
            apptypelist.DataBind();
        }

        protected void bindMyApp()
        {
            string sqlid = "MyAppList_aspx";
            int pageCount, counts;
            int page = 1;
            // Without a Page value in the query string, page 1 is shown.
            if (Request.QueryString["Page"] != null) page = Convert.ToInt32(Request.QueryString["Page"]);
            SqlConditionInfo[] scfsarr = { new SqlConditionInfo("@UserID", UserID, TypeCode.Int32) };
            // Asks for the given page at 20 rows per page; GetPage fills pageCount and counts
            // through the out parameters.
            DataTable ds = UtilPage.GetPage(sqlid, page, 20, out pageCount, out counts,scfsarr); 
            myapplist.DataSource=ds;
            myapplist.DataBind();

            string url="index.aspx";
            //获得分页标签
            if (counts > 1)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(page, counts, url);
            }
        }
    }
}
