/*
 * Lists space templates in pages of 48 and lets the current user apply one with r=get&id. Applying
 * checks the template's IPoint and GPoint costs against the user's integral and inteyb balances.
 * Any nonzero cost is passed to updateinte, the template's TPath is written to stylename and
 * backimg is cleared in the user's XML config file, and a success page is shown. GetTPATH reads
 * the same stylename key to mark the template in use, so both must use the same file path and key.
 */
namespace SollaDor.Web.home.space
{
    using SollaDor.Common;
    using SollaDor.Config;
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Control;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class template : UserPage
    {
        protected HtmlGenericControl DivPage;
        protected HtmlGenericControl Div_Error;
        protected HtmlGenericControl Div_Succ;
        protected Repeater RptData;
        protected HtmlGenericControl ptitle;

        protected void Page_Load(object sender, EventArgs e)
        {
            base.Response.CacheControl = "no-cache";
            string parameter = base.Request.QueryString["r"];
            if (parameter == "get")
            {
                Space space = new Space();
                int id = Convert.ToInt32(base.Request.QueryString["id"].ToString());
                IDataReader reader = space.GetSpaceTemplate(id);
                // An id with no matching template skips the whole apply step and just lists
                // templates.
                if (reader.Read())
                {
                    User user = new User();
                    // IPoint is compared with the user's integral balance and GPoint with inteyb.
                    // For example, IPoint 100 against integral 80 shows the not-enough error.
                    int num2 = Convert.ToInt32(reader["IPoint"].ToString());
                    int num3 = Convert.ToInt32(reader["GPoint"].ToString());
                    IDataReader reader2 = user.GetUserPoint(base.UserID);
                    if (reader2.Read())
                    {
                        if (num2 > Convert.ToInt32(reader2["integral"].ToString()))
                        {
                            reader2.Close();
                            base.PageError("您的积分点数不够，不能更换此模板！", this.rooDir + "/home/space/template.aspx", true);
                        }
                        if (num3 > Convert.ToInt32(reader2["inteyb"].ToString()))
                        {
                            reader2.Close();
                            base.PageError("您的" + UiConfig.gName + "不够，不能更换此模板！", this.rooDir + "/home/space/template.aspx", true);
                        }
                    }
                    reader2.Close();
                    // Only nonzero costs are passed on. The third argument to updateinte is 0 for
                    // the IPoint cost and 1 for the GPoint cost.
                    if ((num3 != 0) || (num2 != 0))
                    {
                        if (num2 != 0)
                        {
                            user.updateinte(base.UserID, num2, 0, 1, "选择空间模板");
                        }
                        if (num3 != 0)
                        {
                            user.updateinte(base.UserID, num3, 1, 1, "选择空间模板");
                        }
                    }
                    // A last argument of 0 writes the value; GetTPATH reads the same key with 1.
                    Public.getXML("~/user/config/xml/" + base.UserID + ".xml", "stylename", reader["TPath"].ToString(), 0);
                    // backimg is reset to an empty value along with the new style.
                    Public.getXML("~/user/config/xml/" + base.UserID + ".xml", "backimg", "", 0);
                    base.PageRight("设置个人空间模板成功！<a href=\"" + this.rooDir + "/user/" + Public.URLWrite("", "r", base.UserID.ToString()) + "\">预览我的空间</a>", this.rooDir + "/home/space/template.aspx");
                }
                reader.Close();
            }
            this.tlist();
        }

        /// <summary>
        /// Returns a use link for every template whose TPath differs from the stored stylename, and
        /// an in-use label for the one that matches. Because the match is by TPath, templates
        /// sharing a path all show as in use.
        /// </summary>
        public string GetTPATH(object id, object tpath, object ipoint, object gpoint)
        {
            string str = string.Empty;
            string str2 = Public.getXML("~/user/config/xml/" + base.UserID + ".xml", "stylename", "", 1);
            if (tpath.ToString() != str2)
            {
                str = str + "<a href=\"template.aspx?r=get&id=" + id.ToString() + "\">使用</a>";
            }
            else
            {
                str = str + "<label class=\"reshow\">使用中</label>";
            }
            return str;
        }

        /// <summary>
        /// Builds the preview image URL under uploads/template/user from the pic file name.
        /// </summary>
        protected string GetReview(object pic)
        {
            return (this.rooDir + "/uploads/template/user/" + pic.ToString());
        }

        protected void tlist()
        {
            Space space = new Space();
            int listCount = 0;
            int pageCount = 0;
            int num3 = 0;
            int pageSize = 0x30;
            // Page comes from the query string, and a missing value converts to 0.
            num3 = Convert.ToInt32(base.Request.QueryString["Page"]);
            DataTable templateList = null;
            // listCount and pageCount are filled by the call. A null table leaves the repeater
            // unbound.
            templateList = space.GetSpaceTemplateList(num3, pageSize, out listCount, out pageCount, null);
            if (templateList != null)
            {
                this.RptData.DataSource = templateList;
                this.RptData.DataBind();
            }
            if (pageSize > 0x30)
            {
                this.DivPage.InnerHtml = PageNavigator.Pagination(num3, pageCount, "template.aspx");
            }
        }
    }
}
