/*
 * Manages movie categories on a single page. On a first load, Type=del deletes the category with
 * the given id and reloads the page when the delete reports a positive result. Otherwise every
 * category is listed with an edit link to class.aspx?c=id and a delete link that calls a
 * client-side del function. A c parameter loads that category's id and name into the edit form.
 * Button1_Click saves the edited name for the id held in TxtclassID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.UI;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.Config;

namespace SollaDor.Web.system.movie
{
    public partial class _class : SollaDor.UI.Page.ManagePage
    {
        
        protected string sort = "movie";
        Movie ns = new Movie();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string tempType = Request.QueryString["Type"];
                if (tempType == "del")
                {
                    // When the delete returns 0 or less there is no redirect, and the listing is
                    // skipped because it sits in the else branch.
                    if (ns.DelMovieSort(Convert.ToInt32(Request.QueryString["id"])) > 0)
                    {
                        Response.Redirect("class.aspx");
                    }
                }
                else
                {
                    //分类目录
                    DataTable dt = ns.getDictMovieSortList();
                    string strResult = string.Empty;
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            strResult = strResult + "<li><a href=\"class.aspx?c=" + dt.Rows[i]["ID"].ToString() + "\">" + dt.Rows[i]["SortName"].ToString() +
                                "</a> <a href=\"javascript:del('" + dt.Rows[i]["ID"].ToString() + "')\">[删除]</a></li>";
                        }
                    }
                    dt.Clear();
                    dt.Dispose();
                    ClassList.InnerHtml = strResult;
                    //编辑分类

                    string str = Request.QueryString["c"];
                    if (!string.IsNullOrEmpty(str))
                    {
                        Dict_MovieSortInfo SortInfo = new Dict_MovieSortInfo();
                        SortInfo = ns.MovieSortInfo(Convert.ToInt32(str));
                        // The id is kept in the hidden field so the postback in Button1_Click
                        // knows which category to update.
                        TxtclassID.Value = SortInfo.ID.ToString();
                        ClassName.Text = SortInfo.SortName;
                    }
                }
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                string str = ClassName.Text;
                int ID = Convert.ToInt32(TxtclassID.Value);
               // On a result of 0 or less there is no redirect and the form is shown again.
               if  (ns.EditMovieSort(str, ID) > 0)
               {
                   Response.Redirect("class.aspx");
               }
            }
        }
    }
}
