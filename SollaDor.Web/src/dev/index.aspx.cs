/*
 * Serves the developer page. A post that carries "request" registers a member as a developer. Only
 * while Developer.IsEnabled holds does the page go on to handle "create" and list the member's
 * apps, 20 per page. After an app is created, page 1 of the member's list is read back and the key
 * of its first row's AppID is reset.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.ApiInterface;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Model.ApiInterface;
using SollaDor.UI.Control;
using SollaDor.UI.Page;

namespace SollaDor.Web.dev
{
    /// <summary>
    /// The developer page: a member asks to be a developer; once enabled, creates apps (each given a key)
    /// and lists own apps with their keys and the delete that ajax/ajax.aspx serves.
    /// </summary>
    public class index : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected Repeater rpt;
        protected HtmlGenericControl DivPage;
        /// <summary>
        /// These fields are protected so the markup can choose what to show; isDev is set to true
        /// after a request without being re-read.
        /// </summary>
        protected bool isDev, enabled;

        protected void Page_Load(object sender, EventArgs e)
        {
            int n;
            isDev = Developer.IsDeveloper(UserID);
            if (!isDev && Request.Form["request"] != null)
            {
                Developer.RequestDeveloper(UserID, out n);
                isDev = true;
            }
            enabled = Developer.IsEnabled(UserID);
            // A member who is not enabled gets no list, and rpt stays unbound.
            if (!enabled) return;
            if (Request.Form["create"] != null)
            {
                AppInfo info = new AppInfo();
                info.AppName = Request.Form["AppName"];
                info.Description = Request.Form["Description"];
                info.Url = Request.Form["Url"];
                info.Type = Convert.ToInt32(Request.Form["Type"]);
                info.CreationTime = DateTime.Now;
                info.UserID = UserID;
                Developer.CreateApp(info);
                // This depends on page 1 of devAppList_aspx holding the new app in its first row;
                // n takes both out values, and they are not used.
                Developer.ResetAppKey(Convert.ToInt32(MyApps(1, out n, out n).Rows[0]["AppID"]));
            }
            int recordCount, pageCount;
            // A missing Page converts to 0, which is passed to GetPage as it is.
            int page = Convert.ToInt32(Request.QueryString["Page"]);
            rpt.DataSource = MyApps(page, out recordCount, out pageCount);
            rpt.DataBind();
            // The navigator appears only when there are more than 20 apps; for example, 21 apps
            // show it.
            if (recordCount > 20)
                DivPage.InnerHtml = PageNavigator.Pagination(page, pageCount, "index.aspx");
        }

        DataTable MyApps(int page, out int recordCount, out int pageCount)
        {
            return UtilPage.GetPage("devAppList_aspx", page, 20, out recordCount, out pageCount, new SqlConditionInfo("@UserID", UserID, TypeCode.Int32));
        }

        /// <summary>
        /// The markup calls this for each row to show that app's key.
        /// </summary>
        protected string Key(object appid)
        {
            return Developer.GetAppKey(Convert.ToInt32(appid));
        }
    }
}
