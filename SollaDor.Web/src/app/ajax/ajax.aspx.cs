/*
 * Dispatches a posted AJAX call to a method of this page by name. The form field action picks the
 * method, and the pipe-separated form field param supplies its string arguments. Each handler
 * below writes its integer result straight into the response as plain text.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.Common;
using SollaDor.UI;
using SollaDor.Config;
using SollaDor.ApiInterface;
using SollaDor.Home;
using SollaDor.Model;

namespace SollaDor.Web.app.ajax
{
    public class ajax : SollaDor.UI.Page.UserPage
    {
        private String action = String.Empty;
        private String param = String.Empty;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            String action = Request.Form["action"];
            String param = Request.Form["param"];
            // Splitting on '|' gives one string per parameter, so param "12" calls a one-argument
            // handler with "12". An empty param passes null, which suits only parameterless
            // methods.
            object[] arguments = !String.IsNullOrEmpty(param) ? param.Split('|') : null;
            // The lookup ignores case and only sees non-public instance methods, so the protected
            // handlers below match "deleteapp" or "addapp" equally.
            System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(action, System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            methodInfo.Invoke(this, arguments);
        }

        protected void deleteApp(string appid)
        {
            // int.Parse throws on a non-numeric id, so the call is made only for a numeric appid.
            int ret = UtilUser.DeleteApp(UserID, int.Parse(appid));
            Response.Write(ret);
        }

        protected void AddApp(string appid)
        {
            int ret = UtilUser.AddApp(UserID, int.Parse(appid));
            Response.Write(ret);
        }
    }

}
