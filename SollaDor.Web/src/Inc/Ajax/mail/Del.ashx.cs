/*
 * Deletes one mail for the current user and writes back the number returned by Mail.Del.
 */
using System;
using System.Web;
using System.Web.SessionState;
using SollaDor.UI.Handle;

using SollaDor.UI.Page;
using SollaDor.Common;
using SollaDor.Home;
namespace SollaDor.Web.Inc.Ajax.mail
{
    public class DelAjax : UserPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            StartDel();
        }

        protected void StartDel()
        {
            string Type = Request.QueryString["Type"];
            string ID = Request.QueryString["ID"];
            // A missing ID converts to 0.
            int D = Convert.ToInt32(ID);
            int x = 0;
            // OutLett maps to box 0 and InLett to box 1. Any other Type skips the delete and
            // writes 0.
            switch (Type)
            {
                case "OutLett":
                    Mail m = new Mail();
                    x = m.Del(0, D, UserID);
                    break;
                case "InLett":
                    Mail mm = new Mail();
                    x = mm.Del(1, D, UserID);
                    break;
            }
            Response.Write(x.ToString());
            Response.End();
        }
    }
}
