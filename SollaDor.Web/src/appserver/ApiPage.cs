/*
 * Base of the key-checked API pages: a request posts appkey, action and param; the key must
 * verify, which also yields AppID, and then action is called by reflection as a non-public
 * instance method of the derived page, with no arguments, which writes its answer to the response.
 * Failures write a number from enumErrorCode and end the response.
 */
namespace SollaDor.Web.appserver
{
    using Model.ApiInterface;
    using System;

    /// <summary>
    /// Base of the API pages that AppClient's AppRequest posts to: checks appkey, then calls the method named by action.
    /// </summary>
    public class ApiPage : System.Web.UI.Page
    {
        protected string appkey = string.Empty;
        protected string action = string.Empty;
        protected string param = string.Empty;

        protected int AppID = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            appkey = Request.Form["appkey"];
            action = Request.Form["action"];
            param = Request.Form["param"] ?? string.Empty;

            if (!SollaDor.ApiInterface.App.VerifyKey(appkey, out AppID))
            {
                Response.Write((int)enumErrorCode.AppKeyNotCorrect);
                Response.End();
            }
            // The method name must match action exactly, case included; an empty action or an
            // unknown name gives UndefinedMethod.
            var method = string.IsNullOrEmpty(action) ? null : this.GetType().GetMethod(action, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (method == null)
            {
                Response.Write((int)enumErrorCode.UndefinedMethod);
                Response.End();
            }
            method.Invoke(this, null);
        }

        protected void WriteBool(bool b)
        {
            Response.Write(b ? 1 : 0);
        }
    }
}
