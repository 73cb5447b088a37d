/*
 * Lists the current user's family entries as HTML rows, each with a delete link, and handles that
 * link when the page is requested with a=del. A delete request passes the user's ID and the id
 * parameter to the Bill layer. On success it redirects back to the plain list; otherwise it writes
 * a message and ends the response. A list request reads rows from a data reader, concatenates
 * their markup, closes the reader and places the result in classList.
 */
namespace SollaDor.Web.inc.Ajax.bill
{
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    public class familylist : UserPage
    {
        private Bill bll = new Bill();
        protected HtmlGenericControl classList;
        protected HtmlForm form1;
        protected HtmlGenericControl ptitle;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (base.Request.QueryString["a"] == "del")
            {
                // The current user's ID is passed along with the row id, and a return above zero
                // counts as success. Convert.ToInt32 throws on a non-numeric id.
                if (this.bll.DelFamilyInfo(base.UserID, Convert.ToInt32(base.Request.QueryString["id"])) > 0)
                {
                    base.Response.Redirect("familylist.aspx");
                }
                else
                {
                    base.Response.Write("删除失败");
                    base.Response.End();
                }
            }
            else
            {
                string str = string.Empty;
                IDataReader reader = this.bll.GetFamilyList(base.UserID);
                while (reader.Read())
                {
                    string str2 = str;
                    // Each row's fName goes into the markup as it is, and its id becomes the del
                    // link. The confirm handler cancels navigation unless the user agrees.
                    str = str2 + "<div class=\"nl w280\" style=\"padding-left:15px;\"><div class=\"nl w200\">" + reader["fName"].ToString() + "</div><div class=\"nr\"><span class=\"delete1\"><a href=\"familylist.aspx?a=del&id=" + reader["id"].ToString() + "\"  onclick=\"{if(confirm('确定要删除吗？')){return true;}return false;}\">删除</a></span></div></div>";
                    str = str + "<div class=\"line-none\"></div>";
                }
                // The reader is closed only after the loop has consumed every row.
                reader.Close();
                this.classList.InnerHtml = str;
            }
        }
    }
}
