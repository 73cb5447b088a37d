/*
 * Handles an album request chosen by the action query value. For "del" it deletes album r for the
 * current user and writes a JavaScript statement as the response: a redirect to the user's album
 * list, or a failure alert.
 */
using System;
using SollaDor.Common;

namespace SollaDor.Web.Inc.Ajax
{
    public class AlbumOperator :SollaDor.UI.Page.UserPage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            string action = Request.QueryString["action"];
            switch (action)
            {
                case "del":
                    Delete();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 删除相册
        /// </summary>
        protected void Delete()
        {
            SollaDor.Home.Album Al = new  SollaDor.Home.Album();
            string r = Input.Filter(Request.QueryString["r"]);
            // Del receives the current UserID together with the album number. A result above zero
            // counts as success.
            int result = Al.Del(Convert.ToInt32(r), UserID);
            if (result > 0)
            {
                Response.Write("location.href='" + rooDir + "/home/album/?r[0]=" + UserID + "'");
            }
            else
            {
                Response.Write("alert('删除失败');");
            }
        }
    }
}
