/*
 * Admin page that loads the app whose id is in the query and builds its category tab list.
 * Page_Load rejects a missing or non-numeric id, fetches the app info, fills the tab table, and
 * then data-binds the whole page so that markup expressions can read theappinfo and sort.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SollaDor.UI.Page;

namespace SollaDor.Web.system.app
{
    /// <summary>
    /// appmore 的摘要说明
    /// </summary>
    public class appmore : ManagePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.WebControls.Repeater apptypelist;
        protected System.Web.UI.HtmlControls.HtmlGenericControl giftClass;

        int id = 0;
        protected string sort = "app";
        protected SollaDor.Model.ApiInterface.AppInfo theappinfo = new SollaDor.Model.ApiInterface.AppInfo();
        protected void Page_Load(object sender, EventArgs e)
        {
            // TryParse leaves id at 0 for a missing or non-numeric value, so both cases end in
            // PageError, which points back to the referrer when there is one.
            int.TryParse(Request.QueryString["id"], out id);
            if (id == 0)
            {
                PageError("参数错误", Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : Request.RawUrl);
            }
            //获取应用的接口信息
            theappinfo = SollaDor.ApiInterface.App.GetAppInfo(id);

            bindAppType();

            this.DataBind();
        }
        protected void bindAppType()
        {
            // Query key c names the selected category; the row whose class is current becomes the
            // selected tab.
            string type = Request.QueryString["c"];
            DataTable dt = new DataTable();
            dt.Columns.Add("type", typeof(int));
            dt.Columns.Add("typestr", typeof(string));
            dt.Columns.Add("typeclass", typeof(string));
            //add all
            DataRow newRow = dt.NewRow();
            newRow["typeclass"] = "";
            if (string.IsNullOrEmpty(type) || type == "0")
            {
                newRow["typeclass"] = "current";
            }
            newRow["type"] = 0;
            newRow["typestr"] = "全部";
            dt.Rows.Add(newRow);
            // Adds one row per configured app type, in the order the dictionary yields them; a row
            // matches when c equals its key as text, so c=3 selects key 3.
            foreach (KeyValuePair<int, string> item in SollaDor.Config.UserApiConfig.AppType)
            {
                newRow = dt.NewRow();
                newRow["typeclass"] = "";
                if (type==item.Key.ToString())
                {
                    newRow["typeclass"] = "current";
                }
                newRow["type"] = item.Key;
                newRow["typestr"] = item.Value;
                dt.Rows.Add(newRow);
            }
            this.apptypelist.DataSource = dt;
            this.apptypelist.DataBind();
        }
    }
}
