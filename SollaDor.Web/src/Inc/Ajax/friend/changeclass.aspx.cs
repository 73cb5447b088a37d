/*
 * Ajax endpoint for renaming a friend class inline. With a=show it writes a small edit form for
 * the class id. With a=save it stores the new name and writes back the link that takes the form's
 * place.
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


namespace SollaDor.Web.inc.Ajax.friend
{
    public class changeclass : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string act = Request.QueryString["a"];
            string val = Request.QueryString["id"];
            string cName = Request.QueryString["cname"];
            // The id is encoded twice, once for HTML attributes and once for the JavaScript string
            // passed to saveValue and aedit, because each context needs its own escaping.
            string valAttr = HttpUtility.HtmlAttributeEncode(val);
            string valJs = SollaDor.Common.Input.JsAttr(val);
            if (act == "show")
            {
                Response.Write("<form id=\"form_" + valAttr + "\" name=\"form_" + valAttr + "\" method=\"post\" action=\"\">" +
                     "<input name=\"input_Name_" + valAttr + "\" class=\"f-text\" id=\"input_Name_" + valAttr + "\" type=\"text\" value=\"" + HttpUtility.HtmlAttributeEncode(cName) + "\" />&nbsp;<input type=\"button\" value=\"ok\" onclick=\"saveValue('" + valJs + "');\" class=\"f-button\" /></form>");
                Response.End();
            }
            else if (act == "save")
            {
                string str = string.Empty;
                Friend fd = new Friend();
                // The rename is saved under the signed-in UserID. A non-numeric id makes
                // Convert.ToInt32 throw before any output is written.
                fd.UpdateFriendClass(UserID, cName, Convert.ToInt32(val));
                string cNameJs = SollaDor.Common.Input.JsAttr(cName);
                // The edit span starts hidden; clicking it calls aedit with the id and the new
                // name so the form can be opened again.
                string strNew = str + "<a href=\"" + rooDir + "/home/friend/?c=" + valAttr + "\">" + HttpUtility.HtmlEncode(cName) + " &nbsp; <span style=\"display:none;\" id=\"edit_" + valAttr + "\" onclick=\"aedit('" + valJs + "','" + cNameJs + "');return false;\" class=\"c999\">编辑</span></a>";
                str = strNew;
                Response.Write(str);
                Response.End();
            }
        }
    }
}
