/*
 * Handles posted AJAX actions on a user's message board: deleting a message, or leaving one for a
 * chosen user. Page_Load takes the target user from form field "r", falling back to the logged-in
 * user, and then dispatches on "Type". An exception inside the dispatch is caught and discarded,
 * so no error text is written.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.UI.Page;
using SollaDor.Home;
using SollaDor.Common;

namespace SollaDor.Web.Inc.Ajax
{
	public class LeaveWord : UserPage
	{
        protected HtmlForm form1;
        private SollaDor.Home.Space sp = new Space();
        private SollaDor.Home.Movie movie = new Movie();
        private SollaDor.Home.Album ab = new Album();
        private SollaDor.Home.HomeIndex uHome = new HomeIndex();
        private SollaDor.Home.User us = new User();
        private SollaDor.Home.Friend frd = new Friend();
        /// <summary>
        /// myid is the user whose board receives a new message. It comes from form field "r", or
        /// from the current UserID when "r" is absent or blank.
        /// </summary>
        public int myid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!IsPostBack)
            {
                // This int.Parse runs outside the try block, so a non-numeric "r" throws out of
                // Page_Load.
                if (Request.Form["r"] != null && Request.Form["r"].Trim() != string.Empty)
                    myid = int.Parse(Request.Form["r"]);
                else
                    myid = UserID;
                try
                {
                    string type = Request.Form["Type"];
                    switch (type)
                    {
                        case "DelMsg"://会员删除个人留言操作


                            if (sp.DelInfo(int.Parse(Request.Form["ID"]), 2) == 1)
                            {

                            }
                            break;
                        case "Msg":
                            // A message is stored only when IsFriend is exactly "2". Any other
                            // value, including a missing field, gets the reply "1" and ends the
                            // response.
                            if (Request.Form["IsFriend"] == "2")
                            {
                                string content = Request.Form["Content"];
                                // A non-empty result from Public.CheckKey is treated as text to
                                // mask, and every occurrence of it in the content becomes "***".
                                string keywords = Public.CheckKey(content, true);
                                if (keywords != "")
                                {
                                    content = content.Replace(keywords, "***");
                                }
                                // The message is saved from UserID to myid, together with the
                                // client IP address.
                                if (sp.LeaveWords(UserID, myid, content, Public.GetClientIP()) == 1)
                                {
                                }
                            }
                            else
                            {
                                Response.Write("1");
                                Response.End();
                            }
                            break;
                    }
                }
                catch { }
            }
        }
	}
}
