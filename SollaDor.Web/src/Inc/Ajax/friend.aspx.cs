/*
 * Performs a friend action for the signed-in user, chosen by the posted Option field, and answers
 * with a short plain-text code. A user ID of 0 gets "err" and the request ends at once. Each known
 * option calls one method of the friend logic object with the current user and a posted ID, then
 * writes "1". Any exception, such as a missing or non-numeric FriendID or RID, writes "0" instead.
 * An unknown or absent option writes nothing.
 */
using System;
using System.Web.UI.HtmlControls;

namespace SollaDor.Web.inc.ajax
{

public class friend : SollaDor.UI.Page.BasePage
{

	protected HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (GetUserID() == 0)
        {
            Response.Write("err");
            Response.End();
        }
        if (Request.Form["Option"] != null)
        {
            SollaDor.Home.Friend FriendBll = new SollaDor.Home.Friend();
            string Type = Request.Form["Option"];
            try
            {
                switch (Type)
                {
                    case "Greet":
                        FriendBll.Greet(GetUserID(), int.Parse(Request.Form["FriendID"]));
                        Response.Write("1");
                        break;
                    case "Delete":
                        FriendBll.Diffidation(GetUserID(), int.Parse(Request.Form["FriendID"]));
                        Response.Write("1");
                        break;
                    case "ApplyFrd":
                        FriendBll.Request(GetUserID(), int.Parse(Request.Form["FriendID"]));
                        Response.Write("1");
                        break;
                    case "Accept":
                        // Accept and Refuse take the posted RID rather than FriendID. Only Accept
                        // passes the posted ClassID; Refuse passes an empty string.
                        FriendBll.Response(GetUserID(), int.Parse(Request.Form["RID"]), SollaDor.Model.EnumReply.Accept, Request.Form["ClassID"]);
                        Response.Write("1");
                        break;
                    case "Refuse":
                        FriendBll.Response(GetUserID(), int.Parse(Request.Form["RID"]), SollaDor.Model.EnumReply.Refuse, string.Empty);
                        Response.Write("1");
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                Response.Write("0");
            }
        }
        Response.End();
    }
}

}
