/*
 * Edits the current user's MSN and Gtalk accounts. The first load fills both text boxes from the
 * user's basic info. A form post with Type=MSN or Type=Gtalk saves Value into that field after
 * checking that the account is not already in use. The reply is a bare code: 2 or 3 when the
 * account is taken, and 1 when the update returns 1.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.ibase
{
    public partial class msn : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtYear;
        protected System.Web.UI.HtmlControls.HtmlInputHidden txtDay;
        protected System.Web.UI.HtmlControls.HtmlInputText txtMSN;
        protected System.Web.UI.HtmlControls.HtmlInputText txtGtalk;
        MyInfo ac = new MyInfo();
        Home.User us = new Home.User();
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!IsPostBack)
            {
                getInfo();
            }
            try
            {
                string _Type = Request.Form["Type"];
                int _tag = 0;
                if (_Type == "MSN")
                {
                    // A non-empty Value is first checked with getMSNGtalk, using 0 for MSN and 1
                    // for Gtalk below; an empty Value goes straight to UpdateMSNGtalk.
                    if (Request.Form["Value"] != "")
                    {
                        if (ac.getMSNGtalk(Request.Form["Value"], 0) > 0)
                        {
                            Response.Write("2");
                            Response.End();
                        }
                    }
                    _tag = ac.UpdateMSNGtalk(Request.Form["Value"], UserID, 0);
                }
                else if (_Type == "Gtalk")
                {
                    if (Request.Form["Value"] != "")
                    {
                        if (ac.getMSNGtalk(Request.Form["Value"], 1) > 0)
                        {
                            Response.Write("3");
                            Response.End();
                        }
                    }
                    _tag = ac.UpdateMSNGtalk(Request.Form["Value"], UserID, 1);

                }
                // Only a result of 1 is answered; any other result writes no code and the page
                // renders normally.
                if (_tag == 1)
                {
                    Response.Write("1");
                    Response.End();
                }
            }
            catch { }
        }


        public void getInfo()
        {
            UserBasicInfo user = us.GetUserBasic(UserID);
            txtMSN.Value = user.MSN;
            txtGtalk.Value = user.GTalk;
        }

    }
}
