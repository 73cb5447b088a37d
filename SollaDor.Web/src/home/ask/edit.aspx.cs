/*
 * Serves three AJAX responses for a question chosen by qID, switched on the action parameter.
 * "update" saves new content for the current user and writes right or error. "show" writes the
 * question's tags as search links, an optional picture and the encoded content. Any other action
 * writes an inline edit form whose buttons call SaveEdit and ShowEdit with the question number.
 * Each branch ends the response itself.
 */
namespace SollaDor.Web.home.ask
{
    using SollaDor.Common;
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Page;
    using System;
    using System.Web.UI.HtmlControls;

    public class edit : UserPage
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Ask ask = new Ask();
            AskInfo info = new AskInfo();
            string str = base.Request.QueryString["action"];
            if (str == "update")
            {
                // EditInfo receives the current user's ID with the question and content, and a
                // result above zero writes right. Response.End stops the request there, so error
                // is written only when the edit does not succeed.
                if (ask.EditInfo(base.UserID, Convert.ToInt32(base.Request.QueryString["qID"]), base.Request.QueryString["Content"]) > 0)
                {
                    base.Response.Write("right");
                    base.Response.End();
                }
                base.Response.Write("error");
                base.Response.End();
            }
            else if (str == "show")
            {
                info = ask.GetAskInfo(Convert.ToInt32(base.Request.QueryString["qID"]));
                string str2 = string.Empty;
                if (!string.IsNullOrEmpty(info.Tag))
                {
                    // Tags are separated by spaces. RemoveEmptyEntries drops the gaps left by
                    // repeated spaces, so "a  b" yields two links, not three.
                    string[] strArray = info.Tag.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strArray != null)
                    {
                        str2 = str2 + "<div>标签：";
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            string str3 = str2;
                            // Each tag is URL-encoded for the query string and HTML-encoded for
                            // the visible link text.
                            str2 = str3 + "<a href=\"" + this.rooDir + "/home/ask/index.aspx?r=all&key=" + Input.URLEncode(strArray[i]) + "\">" + base.Server.HtmlEncode(strArray[i]) + "</a> ";
                        }
                        str2 = str2 + "</div>";
                    }
                }
                string str4 = string.Empty;
                if (!string.IsNullOrEmpty(info.Pic))
                {
                    // Pic is a path relative to rooDir. It is used both as the link to the full
                    // image and as a 120-pixel-wide thumbnail.
                    str4 = "<a href=\"" + this.rooDir + "/" + info.Pic + "\" target=\"_blank\"><img src=\"" + this.rooDir + "/" + info.Pic + "\" align=\"left\" alt=\"点击放大\" style=\"padding:3px;border:1px solid #eeeeee;width:120px;margin:0 10px 5px 0;\" /></a>";
                }
                // The content is HTML-encoded, so it shows as text after the tags and picture.
                base.Response.Write(str2 + str4 + base.Server.HtmlEncode(info.Content));
                base.Response.End();
            }
            else
            {
                int num = Convert.ToInt32(base.Request.QueryString["qID"]);
                info = ask.GetAskInfo(num);
                string str5 = string.Empty;
                str5 = str5 + "<form id=\"form2\" action=\"\">";
                string str6 = str5;
                // The content is HTML-encoded so it appears as text inside the textarea.
                str5 = str6 + "<div><textarea name=\"qContent\" id=\"qContent\" class=\"f-text s90\" rows=\"5\">" + base.Server.HtmlEncode(info.Content) + "</textarea></div>";
                // The question number is embedded in both buttons' handlers so the script knows
                // which question to save or close.
                str5 = str5 + "<div><input type=\"button\" onclick=\"SaveEdit('" + num + "');\" name=\"buttonEdit\" class=\"f-button\" id=\"buttonEdit\" value=\"修改\" /> ";
                str6 = str5;
                str5 = str6 + " <input type=\"button\" onclick=\"ShowEdit('" + num + "');\" name=\"buttonEdit\" class=\"f-reset\" id=\"buttonEdit\" value=\"取消\" /></div>";
                str5 = str5 + "</form>";
                base.Response.Write(str5);
                base.Response.End();
            }
        }
    }
}
