/*
 * Admin page for gift categories, all going through one Gift instance. On first load, a Type=del
 * request deletes the category in id and redirects back. Otherwise it lists every category as
 * links and, when c is given, loads that category into the form for editing. The button handler
 * saves the name with the ID held in the hidden field.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.UI.Page;

namespace SollaDor.Web.system.gift
{
    public partial class _class : ManagePage
    {
        protected string sort = "gift";
        Gift ns = new Gift();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //礼品分类管理
                string Type = Request.QueryString["Type"];


                //删除
                if (Type == "del")
                {
                    // If nothing is deleted there is no redirect, and the list is not built on
                    // this request.
                    if (ns.DelGiftClass(Convert.ToInt32(Request.QueryString["id"])) > 0)
                    {
                        Response.Redirect("class.aspx");
                    }

                }
                else
                {




                    //返回列表
                    IDataReader result = ns.GetGiftClass();
                    string sb = string.Empty;
                    while (result.Read())
                    {
                        sb += "<li><a href=\"class.aspx?c=" + result["ID"].ToString() + "\">" + result["cName"].ToString() + "</a> <a href=\"javascript:del('" + result["ID"].ToString() + "')\">[删除]</a></li>";
                    }
                    result.Close();
                    ClassList.InnerHtml = sb;

                    //更新或添加
                    string classid = Request.QueryString["c"];
                    if (!string.IsNullOrEmpty(classid))//更新
                    {
                        // The hidden field carries the category ID across the postback to
                        // Button1_Click.
                        TxtclassID.Value = classid;
                        DataTable dt = ns.getGiftClassID(Convert.ToInt32(classid));
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            ClassName.Text = dt.Rows[0]["cName"].ToString();
                        }
                        dt.Dispose();
                    }
                }
            }
        }


        /// <summary>
        /// 更新或添加分类
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (this.Page.IsValid)
            {
                string cName = ClassName.Text;
                // The name is saved against the ID stored at load; a positive result redirects to
                // reload the list, otherwise the postback renders with no list, since Page_Load
                // builds it only on first load.
                int ID = Convert.ToInt32(TxtclassID.Value);
                int result = ns.UpdateGiftClassID(cName, ID);
                if (result > 0)
                {
                    Response.Redirect("class.aspx");
                }
            }
        }
    }
}
