/*
 * Ajax endpoint for hiding another user's activity. a=clear writes a confirmation box whose OK
 * button calls CleardynSave with the uid. a=save appends the uid to a comma-separated cleardyn
 * list in the viewer's own XML config file.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Xsl;
using System.Xml.XPath;
using SollaDor.UI.Page;
using SollaDor.Common;
namespace SollaDor.Web.inc.Ajax.index
{
    public class dynSet : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string action = Request.QueryString["a"];
            string uid = Request.QueryString["uid"];
            if (action == "clear")
            {
                string uidJs = Input.JsAttr(uid);
                //屏蔽某人动态
                Response.Write("<div class=\"f_box1\">" +
                 "<div class=\"boxtitle chengse\">" +
                 "<div class=\"nl bold\">确定要屏蔽此用户的动态？</div>" +
                 "<div class=\"nr\"><a href=\"javascript:;\" onclick=\"closediv($('div_closedyn'));\">关闭</a>&nbsp; </div>" +
                 "</div>" +
                 "<div class=\"pstr padding10\">你下次登录将屏蔽此用户的所有动态。</div>" +
                 "<div class=\"pstr padding10\"><input value=\"确定\" type=\"button\" class=\"f-button\" onclick=\"CleardynSave('" + uidJs + "',this);\" id=\"saveDynClear\" /> <input value=\"取消\" onclick=\"closediv($('div_closedyn'));\" type=\"button\" class=\"f-reset\" id=\"saveDynClearreset\" /></div></div>");
                Response.End();
                return;
            }
            else if (action == "save")
            {
                // Each user has a separate config file, named by their UserID.
                string path = @"~/user/config/xml/" + UserID.ToString() + ".xml";
                // The first getXML call, given an empty value and 1, supplies the current list.
                // The second, given the extended list and 2, is made only when the uid is new.
                string olduids = Public.getXML(path, "cleardyn", string.Empty, 1);
                // Both the stored list and the probe are wrapped in commas, so only whole ids
                // match. With "3,8,", uid 8 finds ",8," and nothing is written, while uid 5 writes
                // "3,8,5,".
                if (("," + olduids).IndexOf("," + uid + ",") == -1)
                {
                    string newuids = olduids + uid + ",";
                    string newuids2 = Public.getXML(path, "cleardyn", newuids, 2);
                }
                // This confirmation is written whether or not the uid was already in the list.
                Response.Write("此用户的动态已经屏蔽！下次登录将生效。");

                Response.End();
            }
        }
    }
}
