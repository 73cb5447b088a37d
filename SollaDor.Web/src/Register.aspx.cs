/*
 * Serves the registration form and handles its submission. Page_Load first checks the OpenReg
 * setting, where 0 and 2 each go to PageError with their own message. A request that carries
 * Register=Submit goes to DoRegister, which validates the fields, calls User.Register and maps its
 * EnumRegister result onto the succeed and error fields. Unless registration succeeded, the area
 * dictionary is then turned into province options and a JavaScript city array. DataBind pushes
 * these protected fields into the markup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Page;
using SollaDor.Common;
using System.Collections.Generic;

namespace SollaDor.Web
{
    public class Register : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        /// <summary>
        /// province holds option tags for top-level areas, and cityarray holds comma-separated
        /// JavaScript Array literals for child areas; both start empty on each request.
        /// </summary>
        protected string province = string.Empty;
        protected string cityarray = string.Empty;
        /// <summary>
        /// 0 means no success yet, 1 means registered and 2 means a mobile verification code is
        /// still required; DoRegister sets it.
        /// </summary>
        protected int succeed = 0;
        protected string error = string.Empty;
        protected string email = string.Empty;
        protected string sex = string.Empty;
        protected string isRegMobile = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            string openReg = Public.GetXMLValue("OpenReg");
            string SMS = Public.GetXMLValue("isRegMobile");

            if (openReg != "1")
            {
                if (openReg == "0")
                {
                    PageError("管理员禁止注册！", Public.GetXMLValue("Url") + rooDir, true);
                }
                else if (openReg == "2")
                {
                    PageError("系统未开启注册功能，必须要朋友邀请才能注册！", Public.GetXMLValue("Url") + rooDir, true);
                }
            }

            // isRegMobile is a text fragment shown in the markup only when isRegMobile is "1" in
            // the XML settings.
            if (SMS == "1") { isRegMobile = "或手机"; }

            if (!IsPostBack)
            {
                // This check is nested inside !IsPostBack, so a submission is handled only when
                // ASP.NET does not see the request as a postback, for example a plain form post
                // carrying Register=Submit.
                if (Request.Form["Register"] == "Submit")
                {
                    DoRegister();
                }

                // The area lists are built only when DoRegister did not set succeed to 1 or 2,
                // which also covers ordinary page views where it stays 0.
                if (succeed != 1 && succeed != 2)
                {
                    //下拉菜单的数据
                    Dict o = new Dict();
                    IList<DictAreaInfo> result = o.GetArea();
                    //主区域
                    foreach (DictAreaInfo i in result)
                    {
                        // ParentID 0 marks a province. Any other row becomes a city entry; for
                        // example, ParentID 3, ID 17 and name X add new Array('3','17','X'), with
                        // a comma before it unless it is the first.
                        if (i.ParentID.Equals(0))
                            province += "<option value=\"" + i.ID + "\">" + i.Name + "</option>";
                        else
                        {
                            if (!cityarray.Equals(string.Empty)) cityarray += ",";
                            cityarray += "new Array('" + i.ParentID + "','" + i.ID + "','" + i.Name + "')";
                        }
                    }
                }
                DataBind();
            }
        }
        protected void DoRegister()
        {
            UserInfo userinfo = new UserInfo();
            userinfo.Email = email = Request["TxtEmail"];
            userinfo.Username = Request["TxtName"];
            userinfo.Password = Request["TxtPassword"];
            bool rerror = false;

            //红色检测提示
            if (string.IsNullOrEmpty(Request["TxtEmail"]) || string.IsNullOrEmpty(Request["TxtName"]) ||
                string.IsNullOrEmpty(Request["TxtPassword"]) || string.IsNullOrEmpty(Request["SlctProvince"]))
            {
                rerror = true;
            }

            // Gender is required as well, so a missing Slctgender also raises the
            // all-fields-required error.
            if ( string.IsNullOrEmpty(Request["Slctgender"]))
            {
                rerror = true;
            }

            if (rerror == true)
            {
                error = "所有项目必须填写！";
                PageError(error, "javascript:history.back()");
            }
            // Convert.ToInt32 of a null string returns 0, so a missing SlctCity becomes city 0,
            // while a non-numeric value throws FormatException.
            userinfo.Province = Convert.ToInt32(Request["SlctProvince"]);
            userinfo.City = Convert.ToInt32(Request["SlctCity"]);
            UserBasicInfo Basicinfo = new UserBasicInfo();
            Basicinfo.Sex = Convert.ToInt32(Request["Slctgender"]);

            User o = new User();
            // Exceed shows the already-registered email message, NotRegVerify shows the
            // check-your-mailbox message, and any other non-success result shows the generic
            // system error.
            EnumRegister result = o.Register(userinfo, Basicinfo);          
            if (result == EnumRegister.Success)
            {
                succeed = 1;
            }
            else if (result == EnumRegister.RegVerifyMobileCode)
            {
                succeed = 2;
            }
            else if (result == EnumRegister.Exceed)
            {
                error = "该Email(" + Request["TxtEmail"] + ")地址已注册过帐户！";
            }
            else if (result == EnumRegister.NotRegVerify)
            {
                error = "你已经注册成功！请你稍后检查邮箱(" + Request["TxtEmail"] + ")。如果没有收到帐号确认邮件，请与客服联系！";
            }
            else
            {
                error = "系统错误,请稍后再试！";
            }

            // Only failure paths set error, so success and mobile-code results pass through
            // without PageError.
            if (!string.IsNullOrEmpty(error))
            {
                PageError(error, "javascript:history.back()");
            }
        }
    }
}
