/*
 * Handles the password-recovery form post: when the hidden action field says Submit, it checks the
 * typed verification code against the one in session, then asks User.Retrieve to process the
 * email. Failures set flag to 2 with a message for the page to show. A result other than -2 or -3
 * sets flag to 1, is written raw as the response body, and ends the response before DataBind runs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.UI.Page;

namespace SollaDor.Web
{
    public partial class GetPassword : BasePage
    {
        protected int flag = 0;
        protected string errmsg = string.Empty;
        protected string email = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.Form["HidAction"] == "Submit")
            {
                email = Request.Form["TxtEmail"];//获取表单数据
                string verifystr = Request.Form["TxtVerify"];

                //检验验证码，验证
                if (verifystr == null)
                {
                    flag = 2;
                    errmsg = "验证码不正确，请重新输入";
                }
                else if (Session["CheckCode"] == null)
                {
                    flag = 2;
                    errmsg = "验证码不正确，请重新输入";
                }
                else if (Session["CheckCode"].ToString().ToLower() != verifystr.ToLower())
                {
                    flag = 2;
                    errmsg = "验证码不正确，请重新输入";
                    // A wrong code is discarded so the next attempt needs a fresh one, while a
                    // missing field or a missing session code leaves it in place.
                    Session.Remove("CheckCode");
                }
                else
                {
                    if (!string.IsNullOrEmpty(email))
                    {
                        // Removed before the lookup, so a correct code works for only one
                        // submission.
                        Session.Remove("CheckCode");
                        User u = new User();
                        int val = u.Retrieve(email);

                        if (val == -2)
                        {
                            flag = 2;
                            errmsg = "这个 Email 地址没有注册";
                        }
                        else if (val == -3)
                        {
                            flag = 2;
                            errmsg = "邮件发送失败,请稍后再试";
                        }
                        else
                        {

                            flag = 1;
                            Response.Write(val);
                            Response.End();
                        }

                    }
                    else
                    {
                        flag = 2;
                        errmsg = "请填写电子邮件";
                    }
                }


            }

            this.DataBind();
        }
    }
}
