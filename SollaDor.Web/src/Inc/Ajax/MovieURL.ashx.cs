/*
 * Adds a movie link for the signed-in user from query-string values and answers with a plain text
 * status message. A user ID of 0 counts as not signed in. Otherwise the request only does work
 * when an Action parameter is present, and the display flag passed to the insert comes from the
 * movieCheck setting.
 */
using System;
using System.Web;
using System.Web.SessionState;
using SollaDor.UI.Handle;

using SollaDor.Home;
using SollaDor.Common;
using SollaDor.UI.Page;

namespace SollaDor.Web.inc.Ajax
{
    public class MovieURL : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox MovieNameTXT;
        protected System.Web.UI.WebControls.TextBox MovieURLTXT;

        protected void Page_Load(object sender, EventArgs e)
        {
            string isCop = string.Empty;
            if (GetUserID() == 0)
            {
                isCop = "请登录后操作。";
            }
            else
            {
                string Action = Request.QueryString["Action"];
                if (Action != string.Empty && Action != null)
                {
                    // Convert.ToInt32 gives 0 for a missing MovieID and throws on a non-numeric
                    // one.
                    int MovieID = Convert.ToInt32(Request.QueryString["MovieID"]);
                    string mName = Request.QueryString["mName"];
                    string mURL = Request.QueryString["mURL"];
                    int isDispaly = 1;
                    // A movieCheck value of "0" stores the link with display flag 0, and any other
                    // value keeps the flag at 1.
                    string Mc = Public.GetXMLValue("movieCheck");
                    if (Mc == "0")
                    {
                        isDispaly = 0;
                    }
                    Movie m = new Movie();

                    int result = m.InsertMovieURL(MovieID, GetUserID(), mName, mURL,isDispaly);

                    if (result > 0)
                    {
                        if (isDispaly == 1)
                        {
                            isCop = "添加成功，但需要管理员审核！请等待";
                        }
                        else
                        {
                            isCop = "添加成功";
                        }
                    }
                    else
                    {
                        isCop = "添加地址出错";
                    }
                    // Text is written and the response ended only inside the Action branch, so a
                    // request without Action writes nothing here.
                    Response.Write(isCop);
                    Response.End();
                }               
            }            
        }
    }
}
