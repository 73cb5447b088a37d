/*
 * Dispatches a posted AJAX request to a method of this page by name. The form field action names
 * the method, and the form field param carries its arguments as one pipe-separated string. The
 * method that runs writes its own result to the response.
 */
namespace SollaDor.Web.dev.ajax
{
    using System;
    using SollaDor.UI.Page;

    public class ajax : UserPage
    {
        private string action = string.Empty;
        private string param = string.Empty;

        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string func = Request.Form["action"];
            string paramValue = Request.Form["param"];

            // Splitting "3|17" gives two string arguments, which fits a method such as
            // deleteApp(string, string). An empty param passes null, and the method is then
            // invoked with no arguments.
            object[] Params;
            if (!string.IsNullOrEmpty(paramValue))
                Params = paramValue.Split('|');
            else
                Params = null;

            // The lookup covers only non-public instance methods and ignores case, so
            // action=DeleteApp reaches the protected deleteApp.
            System.Reflection.MethodInfo info = this.GetType().GetMethod(func, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.IgnoreCase);
            info.Invoke(this, Params);
        }

        #region 应用设置
        /// <summary>
        /// Writes 0 when either argument fails to parse as an integer. Otherwise it writes the
        /// value returned by Developer.DeleteApp, which is called with the page's UserID and the
        /// parsed app id.
        /// </summary>
        protected void deleteApp(string userid, string id)
        {
            int appid = 0;
            int uid = 0;
            if (!int.TryParse(id, out appid))
            {
                Response.Write(0);
                return;
            }
            if (!int.TryParse(userid, out uid))
            {
                Response.Write(0);
                return;
            }

            int i = SollaDor.ApiInterface.Developer.DeleteApp(UserID, appid);
            Response.Write(i);
        }
        #endregion

    }
}
