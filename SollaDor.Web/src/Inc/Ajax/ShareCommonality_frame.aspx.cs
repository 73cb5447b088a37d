/*
 * Backs a shared frame page for sharing content. Anonymous visitors get only a login prompt. For
 * signed-in users, the share's query values are copied into public fields that the page markup can
 * read. The title, url and content values are URL-encoded first, while Id, type and linkUserID are
 * kept exactly as sent.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.UI.Page;

using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
namespace SollaDor.Web.inc.Ajax
{
    /// <summary>
    /// 分享共用框架
    /// </summary>
    public class ShareCommonality_frame : BasePage
    {
        /// <summary>
        /// 内容ID
        /// </summary>
        public string sid = string.Empty;
        /// <summary>
        /// 内容类型
        /// </summary>
        public string stype = string.Empty;
        /// <summary>
        /// 标题
        /// </summary>
        public string stitle = string.Empty;
        /// <summary>
        /// 地址
        /// </summary>
        public string surl = string.Empty;
        /// <summary>
        /// 关联用户
        /// </summary>
        public string slinkUserID = string.Empty;
        /// <summary>
        /// 内容
        /// </summary>
        public string scontent = string.Empty;
        /// <summary>
        /// 定义程序根目录
        /// </summary>
        public string root = string.Empty;
        /// <summary>
        /// Page_Load事件加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A user ID of 0 is treated as not logged in.
            if (GetUserID() == 0)
            {
                Response.Write("<br /><span class=\"reshow\"> &nbsp; 请登录后进行操作。</span><br /><br />");
                // Ends the response here, so the public fields keep their empty defaults and the
                // page markup is not rendered.
                Response.End();
            }
            else
            {
                sid = Request.QueryString["Id"];
                stype = Request.QueryString["type"];
                // URL-encoded, unlike the Id and type values above, which are stored raw.
                stitle = SollaDor.Common.Input.URLEncode(Request.QueryString["title"]);
                surl = SollaDor.Common.Input.URLEncode(Request.QueryString["url"]);
                slinkUserID = Request.QueryString["linkUserID"];
                scontent = SollaDor.Common.Input.URLEncode(Request.QueryString["content"]);
                // Takes the application root from the base page so the markup can build paths.
                root = rooDir;
            }
        }
    }
}
