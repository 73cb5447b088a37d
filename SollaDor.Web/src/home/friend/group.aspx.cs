/*
 * Manages the current user's friend groups. The query parameter a picks which status panel to
 * show, and for a=del it removes a group first. Every load then lists the user's groups with their
 * member counts. The add button checks the typed name and redirects back with a=addserr or
 * a=addsucc.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.Common;
using SollaDor.UI.Page;
using SollaDor.UI.Control;
using SollaDor.Home;

namespace SollaDor.Web.home.friend
{
    public class group : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected Panel Panel1;
        protected Panel Panel4;
        protected Panel Panel3;
        protected HtmlGenericControl Friendgroup;
        protected Panel Panel2;
        protected HtmlForm form1;
        protected TextBox CName;
        protected Button Button1;

        /// <summary>
        /// Shared Friend instance used by both the load handler and the click handler to read and
        /// write groups.
        /// </summary>
        Friend frd = new Friend();

        protected void Page_Load(object sender, EventArgs e)
        {
            string pType = Request.QueryString["a"];
            string str;
            if (pType != string.Empty && pType != null)
            {
                string Id = Request.QueryString["id"];
                // Only the four listed values show a panel; any other value of a falls through,
                // and the page just lists groups. For del, a missing id becomes 0 through
                // Convert.ToInt32, and a non-numeric id throws.
                switch (pType)
                {
                    case "del":
                        frd.DelFriendClass(Convert.ToInt32(Id), UserID);
                        Panel1.Visible = true;
                        break;
                    case "add":
                        Panel2.Visible = true;
                        break;
                    case "addserr":
                        Panel3.Visible = true;
                        break;
                    case "addsucc":
                        Panel4.Visible = true;
                        break;
                }
            }
            //加载分组
            str = string.Empty;
            // The list is read after the switch, so a group removed by a=del is already gone from
            // it.
            IDataReader reader = frd.GetFriendClass(UserID);
            while (reader.Read())
            {
                // The group name is HTML-encoded, while the ID and FCount go raw into the
                // client-side delf call.
                str = str + "<div class=\"content nl\"><label class=\"labelnone w200\">&bull; " + HttpUtility.HtmlEncode(reader["CName"].ToString()) + "[" + reader["FCount"] + "]</label>【<a href=\"javascript:;\" onclick=\"delf('" + reader["ID"] + "'," + reader["FCount"] + ")\">删除</a>】</div>";
            }
            reader.Close();
            Friendgroup.InnerHtml = str;
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string name = CName.Text;
            // A name of 0 or 1 characters is rejected. Response.Redirect(string) ends the
            // response, so AddFriendClass is never reached for it.
            if (name.Length < 2)
            {
                Response.Redirect("group.aspx?a=addserr");
            }
            frd.AddFriendClass(name, UserID);
            // Redirecting back with a=addsucc makes the next GET show Panel4 and relist the
            // groups, including the new one.
            Response.Redirect("group.aspx?a=addsucc");
        }
    }
}
