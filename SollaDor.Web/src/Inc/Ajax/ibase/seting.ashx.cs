/*
 * Saves one account setting chosen by the Type query parameter and answers with a digit. For
 * Mobile, a nonempty Value that getMSNGtalk already finds answers 2 and stops before the update.
 * Otherwise the value is stored for this user, and 1 is written on success. For emailr, itemid and
 * announce go to UpdateEmailSet together with the client IP, again answering 1 on success.
 */
using System;
using System.Web;
using System.Web.SessionState;
using SollaDor.UI.Handle;

using SollaDor.Home;
using SollaDor.Common;
using System.Data.SqlClient;
using SollaDor.UI.Page;

namespace SollaDor.Web.inc.Ajax.ibase
{
    public class seting : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        MyInfo ac = new MyInfo();
        User us = new User();
        protected void Page_Load(object sender, EventArgs e)
        {
            string Type = Request.QueryString["Type"];
            if (!string.IsNullOrEmpty(Type))
            {
                switch (Type)
                {
                    case "Mobile":
                        string Value = Request.QueryString["Value"];
                        if (Value != string.Empty)
                        {
                            if (ac.getMSNGtalk(Value, 2) > 0)
                            {
                                Response.Write("2");
                                Response.End();
                            }
                        }
                        int mm = ac.UpdateMSNGtalk(Value, UserID, 2);
                        if (mm > 0)
                        {
                            Response.Write("1");
                            Response.End();
                        }
                        // When the update changes nothing, the case breaks without writing, so the
                        // response carries no digit.
                        break;

                    case "emailr":
                        int SR = ac.UpdateEmailSet(Request.QueryString["itemid"], Request.QueryString["announce"], UserID, Public.GetClientIP(), 0);
                        if (SR > 0)
                        {
                            Response.Write("1");
                            Response.End();
                        }
                        break;
                }
            }
        }
    }
}
