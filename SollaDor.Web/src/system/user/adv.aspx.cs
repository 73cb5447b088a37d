/*
 * Admin page that removes ads of one of two kinds, chosen by Type del or comm, for the user given
 * by uID, using the l parameter. Each removal redirects back with succ=1, which shows a success
 * note on the next request above the HTML-encoded user name. A missing uID shows an error page
 * instead.
 */
namespace SollaDor.Web.system.user
{
    using SollaDor.Home;
    using SollaDor.UI.Page;
    using System;
    using System.Web;
    using System.Web.UI.HtmlControls;

    public class adv : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected string sort = "user";
        protected HtmlForm form1;
        protected HtmlGenericControl userName;
        protected HtmlGenericControl DivErr;

        protected void Page_Load(object sender, EventArgs e)
        {
            string r = base.Request.QueryString["uID"];
            string str2 = base.Request.QueryString["uName"];
            if (base.Request.QueryString["succ"] == "1")
            {
                this.DivErr.InnerHtml = "操作成功。";
            }
            // uID is required for every action, including the plain display of the user name.
            if (string.IsNullOrEmpty(r))
            {
                base.PageError("错误的参数", "adv.aspx");
            }
            else
            {
                this.userName.InnerHtml = "<div style=\"color:Red;font-size:14px;font-weight:bold;padding:5px;\">操作的用户：" + HttpUtility.HtmlEncode(str2) + "</div>";
                string s = base.Request.QueryString["Type"];
                if (s == "del")
                {
                    User user = new User();
                    int num = user.DelUserAdv(Convert.ToInt32(r), base.Request.QueryString["l"]);
                    // QueryString keys are case-insensitive, so uid here is read back as uID.
                    // succ=1 is added whatever the delete returned, and uName is carried along so
                    // the name can be shown again.
                    base.Response.Redirect("adv.aspx?uid=" + r + "&uName=" + str2 + "&succ=1");
                }
                else if (s == "comm")
                {
                    User user2 = new User();
                    int num2 = user2.DelUserCommAdv(Convert.ToInt32(r), base.Request.QueryString["l"]);
                    base.Response.Redirect("adv.aspx?uid=" + r + "&uName=" + str2 + "&succ=1");
                }
            }
        }
    }
}
