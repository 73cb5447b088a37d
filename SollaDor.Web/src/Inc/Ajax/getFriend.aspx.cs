/*
 * Answers an Action=Start query with the current user's friends that match Name, written as an
 * array of strings of the form "name|id". Any other Action writes nothing and lets the page
 * render.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SollaDor.Config;
using SollaDor.Home;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.Manage.Cut;
using SollaDor.UI.Page;
using System.Collections.Generic;

namespace SollaDor.Web.Inc.Ajax
{
    public partial class getFriend : UserPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.CacheControl = "no-cache";
            getFriendList();
        }

        protected void getFriendList()
        {
            string _Action = Request.QueryString["Action"];
            string _Name = Request.QueryString["Name"];
            if (_Action == "Start")
            {
                Friend bbll = new Friend();
                Dictionary<int, string> friends = bbll.GetFriends(UserID, _Name);
                string a = "[";
                foreach (KeyValuePair<int, string> fri in friends)
                {
                    a += "\""+fri.Value+"|"+fri.Key.ToString()+"\",";
                }
                // Each entry is followed by a comma, and TrimEnd removes the last one. With no
                // friends the output is [], and a single friend 7 named Ann gives ["Ann|7"].
                a = a.TrimEnd(',');
                a += "]";
                Response.Write(a);

                Response.End();
            }
        }
    }
}
