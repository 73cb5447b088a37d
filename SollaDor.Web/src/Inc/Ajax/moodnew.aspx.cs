/*
 * Ajax endpoint for posting a short mood message. Logged-in users whose email is activated can
 * call it with r=save; unless FromOtherSite objects, the content is saved through Mood.SaveMini
 * and the reply is "success". Any other r value produces no output from this code. Anonymous
 * callers get a please-log-in fragment instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Common;
using SollaDor.UI.Page;
using SollaDor.UI.Control;
using SollaDor.Config;
using SollaDor.Model;
using SollaDor.Manage;
using SollaDor.Home;

namespace SollaDor.Web.inc.Ajax
{
    public partial class moodnew : BasePage
    {
      
        protected string root = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (GetUserID() > 0)
            {
                #region "检查是否激活"

                if (ReturnIsNotEmail() != string.Empty)
                {
                    Response.Write("<div class=\"spline\"></div><span class=\"font14\">您需要激活电子邮件后才能进行此操作。</span><a href=\"" + rooDir + "/EmailActive.aspx?r=" + GetUserID() + "\">点这里激活邮箱</a><div class=\"spline\"></div>");

                    Response.End();
                }
                #endregion
                // Copies rooDir into the protected root field, where the page markup can read it.
                root = rooDir;

                string act = Request.QueryString["r"];
                if (act == "save")
                {
                    // A request that FromOtherSite flags ends with an empty response before
                    // anything is saved.
                    if (FromOtherSite())
                    {
                        Response.End();
                    }
                    //保存心情
                    string content = Request.QueryString["content"];
                    Mood md = new Mood();
                    md.SaveMini(GetUserID(),content,"");
                    Response.Write("success");
                    Response.End();                

                }

            }
            else {

                Response.Write("<div class=\"spline\"></div><span class=\"font14\">请登录后进行操作！</a><div class=\"spline\"></div>");
                Response.End();
            }
        }
    }
}
