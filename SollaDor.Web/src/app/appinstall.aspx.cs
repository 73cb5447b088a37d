/*
 * Shows the details of one app chosen by the query value "id". int.TryParse leaves id at 0 when
 * the value is missing or not a number. That case goes to PageError, with the referring URL as the
 * return link when there is one. The app is then loaded into theappinfo, and DataBind lets the
 * page's binding expressions read it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.ApiInterface;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Model;
using SollaDor.Model.ApiInterface;
using SollaDor.UI.Page;

namespace SollaDor.Web.app
{
    public class appinstall : UserPage
    {
        protected int id = 0;
        protected AppInfo theappinfo = new AppInfo();
        protected HtmlGenericControl ptitle;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                int.TryParse(Request.QueryString["id"], out id);
                if (id == 0)
                {
                    PageError("参数错误", Request.UrlReferrer != null ? Request.UrlReferrer.ToString() : "");
                }
                theappinfo = App.GetAppInfo(id);
                // DataBind must come after theappinfo is assigned, or the markup would bind the
                // empty AppInfo created with the field.
                DataBind();
            }
        }
    }
}
