/*
 * Admin page for managing question classes in two levels. On the first load it lists every
 * top-level class, each followed by its subclasses, as links with a delete action. Only top-level
 * classes are added to the ParentID drop-down, so new classes can be placed only under an existing
 * top-level class or under whatever items the markup already holds. Type=del with an id deletes
 * that class and reloads the page on success. The add button saves a class under the chosen parent
 * and then reloads the list.
 */
using System;
using System.Data;
using SollaDor.Home;
using SollaDor.UI.Page;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Label=System.Web.UI.WebControls.Label;
namespace SollaDor.Web.system.ask
{
    public class index : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlForm form1;
        protected HtmlGenericControl ClassList;
        protected DropDownList ParentID;
        protected TextBox ClassName;
        protected Button Button1;
        protected RequiredFieldValidator RequireName;
        protected HiddenField TxtclassID;
        protected string sort = "ask";

        private Ask ask = new Ask();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string act = Request.QueryString["Type"];
                if (act == "del")
                {
                    // Convert.ToInt32 turns a missing id into 0 and throws on a non-numeric one.
                    // If the delete returns zero or less, nothing is redirected and the list is
                    // not built, so the page shows no classes.
                    int result = ask.DeleteAskClass(Convert.ToInt32(Request.QueryString["id"]));
                    if (result > 0)
                    {
                        Response.Redirect("index.aspx");
                    }
                }
                else
                {
                    DataTable dt = ask.GetAskClass(0, 0);
                    string _str = string.Empty;
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // The delete link calls a client-side del function with the class ID;
                            // that script lives in the markup.
                            _str = _str + "<li><a href=\"index.aspx?c=" + dt.Rows[i]["ID"].ToString() + "\">" + dt.Rows[i]["className"].ToString() + "</a> <a href=\"javascript:del('" + dt.Rows[i]["ID"].ToString() + "')\">[删除]</a></li>";
                            // One extra query runs for each top-level class to fetch its
                            // subclasses, shown indented with a "----" prefix.
                            DataTable dt1 = ask.GetAskClass(Convert.ToInt32(dt.Rows[i]["ID"].ToString()), 1);
                            if (dt1 != null && dt1.Rows.Count > 0)
                            {
                                for (int i1 = 0; i1 < dt1.Rows.Count; i1++)
                                {
                                    _str = _str + "<li>&nbsp;---- <a href=\"index.aspx?c=" + dt1.Rows[i1]["ID"].ToString() + "\">" + dt1.Rows[i1]["className"].ToString() + "</a> <a href=\"javascript:del('" + dt1.Rows[i1]["ID"].ToString() + "')\">[删除]</a></li>";
                                }
                            }
                            dt1.Clear();
                            dt1.Dispose();
                            ListItem item = new ListItem();
                            item.Text = dt.Rows[i]["className"].ToString();
                            item.Value = dt.Rows[i]["ID"].ToString();

                            // Items are only added on the first load; on postback the drop-down
                            // keeps its items through view state.
                            ParentID.Items.Add(item);
                        }
                    }
                    dt.Dispose();
                    ClassList.InnerHtml = _str;


                }
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // IsValid reflects the validators on the page, such as RequireName, so an empty name
            // is never saved.
            if (this.Page.IsValid)
            {
                // SelectedValue is the ID of the chosen top-level class, or the value of any item
                // the markup already holds.
                int parendID = Convert.ToInt32(ParentID.SelectedValue);
                string className = ClassName.Text;
                int result=ask.askClassAdd(parendID, className);
                if (result > 0)
                {
                    Response.Redirect("index.aspx");
                }
                else
                {
                    
                    PageError("增加失败。","");
                }

            }
        }
    }
}
