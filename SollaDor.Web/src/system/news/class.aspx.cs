/*
 * Manages news categories in the admin area. On the first request, Type=del passes id to
 * DeleteNews and redirects back to the list. Otherwise every category is written into ClassList as
 * an edit link and a delete link. When c is present, that category's name and ID are preloaded
 * into the edit form. Button1_Click saves the edited name under the ID kept in the hidden field
 * and returns to the list when the update reports a change.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using SollaDor.UI.Page;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Home;

namespace SollaDor.Web.system.news
{
    public partial class _class : ManagePage
    {
        protected string sort = "news";

        private News ns = new News();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first GET builds the list and form; on postback the controls keep the
            // values restored from ViewState.
            if (!IsPostBack)
            {
                string type = Request.QueryString["Type"];
                if (type == "del")
                {
                    //删除操作
                    if (ns.DeleteNews(Convert.ToInt32(Request.QueryString["id"])) > 0)
                    {
                        // If the delete affects no rows, there is no redirect and the page renders
                        // with an empty list.
                        Response.Redirect("class.aspx");
                    }
                }
                else
                {
                    //显示列表
                    DataTable dtNewsClas = ns.GetNewsClassD(0);
                    string li = string.Empty;
                    if (dtNewsClas != null && dtNewsClas.Rows.Count > 0)
                    {
                        for (int i = 0; i < dtNewsClas.Rows.Count; i++)
                        {
                            // Each row yields one item. For example, ID 7 named "Sports" gives a
                            // link to class.aspx?c=7 and a delete link calling del('7').
                            li += "<li><a href=\"class.aspx?c=" + dtNewsClas.Rows[i]["ID"].ToString() + "\">" + dtNewsClas.Rows[i]["className"].ToString() + "</a> <a href=\"javascript:del('" + dtNewsClas.Rows[i]["ID"].ToString() + "')\">[删除]</a></li>";
                        }
                    }
                    dtNewsClas.Dispose();
                    ClassList.InnerHtml = li;
                    string tjID = Request.QueryString["c"];
                    if (!string.IsNullOrEmpty(tjID))
                    {
                        // The hidden field carries the category ID across the postback to
                        // Button1_Click.
                        TxtclassID.Value = tjID;
                        DataTable dts = ns.GetNewsClassID(Convert.ToInt32(tjID));
                        if (dts != null && dts.Rows.Count > 0)
                        {
                            ClassName.Text = dts.Rows[0]["className"].ToString();
                        }
                        dts.Dispose();
                    }
                }
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                string name = ClassName.Text;
                // The ID comes from the hidden field, which was filled from c on the first load.
                int tjID = Convert.ToInt32(TxtclassID.Value);
                if (ns.UpdateNewsClassID(name, tjID) > 0)
                {
                    // A result of zero or less skips the redirect and re-renders the page as
                    // posted.
                    Response.Redirect("class.aspx");
                }
            }
        }
    }
}
