/*
 * Starts the app for a web request and builds links on the server's host. Start turns the
 * encrypted u query value into a user id and stores it in session, where User.GetLoggedUserID
 * reads it.
 */
using System;

namespace SollaDor.AppClient
{
    public class Application
    {
        public static void Start()
        {
            int id;
            string secret = System.Web.HttpContext.Current.Request.QueryString["u"];
            // Without a u value the session is left as it was, so an id stored by an earlier
            // request stays in force.
            if (!string.IsNullOrEmpty(secret))
            {
                AppRequest req = new AppRequest("SecretUser", "DecryptUserID", secret);
                // A non-numeric reply leaves id at 0, so the session then holds "0".
                int.TryParse(req.Result, out id);
                System.Web.HttpContext.Current.Session["AppUserID"] = id.ToString();
            }
        }

        public static string GetHomepage()
        {
            // Keeps only the host of ServerUrl: the scheme, port and path are dropped and http is
            // always used.
            Uri uri = new Uri(Config.ServerUrl);
            return "http://" + uri.Host + "/home";
        }

        public static string GetAppUrl(string appname)
        {
            Uri uri = new Uri(Config.ServerUrl);
            return "http://" + uri.Host + "/home/" + appname;
        }

        public static string GetSpaceUrl(int userid)
        {
            Uri uri = new Uri(Config.ServerUrl);
            // The user id follows '?' as a bare value with no key name.
            return "http://" + uri.Host + "/home/space?" + userid;
        }
    }
}
