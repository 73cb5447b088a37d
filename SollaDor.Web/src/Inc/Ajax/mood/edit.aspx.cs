/*
 * Serves HTML fragments for the current user's mood status, chosen by the query value "a". "get"
 * returns the latest mood wrapped in a span with an edit link. "edit" saves the submitted content
 * and then returns that same fragment. Any other value returns the input form, but only when "uid"
 * matches the signed-in user. UserID and rooDir come from the base page, and every branch ends the
 * response right after writing its output.
 */
namespace SollaDor.Web.inc.Ajax.mood
{
    using SollaDor.Common;
    using SollaDor.Home;
    using SollaDor.UI.Page;
    using System;
    using System.Data;

    public class edit : UserPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string action = base.Request.QueryString["a"];
            if (action != "edit")
            {
                // Only the "get" branch reads the mood without saving first; the "edit" branch
                // below builds the same fragment after a successful save.
                if (action == "get")
                {
                    JUser ns = new JUser();
                    string content = string.Empty;
                    string edit = string.Empty;
                    // Only the first row is read; if the reader has no row, content stays empty
                    // and the placeholder text is used instead.
                    IDataReader user = ns.GetMoodInfo(UserID); ;
                    if (user.Read())
                    {
                        // The fragment is the mood text, a relative time from PostTime, and a
                        // reply link whose count is ReplayNum; an ID of 42 links to rooDir +
                        // "/home/mood/?mid=42#re_42".
                        content = user["Content"].ToString() + "<span class=\"time\">" + Public.getTimeEXSpan(DateTime.Parse(user["PostTime"].ToString())) + "</span> <a href=\"" + rooDir + "/home/mood/?mid=" + user["ID"].ToString() + "#re_" + user["ID"].ToString() + "\">回复(" + user["ReplayNum"].ToString() + ")</a> ";
                    }
                    if (content != string.Empty)
                    {
                        edit = Public.CheckSma(content);
                    }
                    else
                    {
                        edit = "你可以更新状态，让朋友们知道你在做什么... ";
                    }
                    user.Close();
                    // The edit link passes UserID to the client function changemood, and the outer
                    // span id myNewMoodTopDiv is fixed markup shared with the "edit" branch.
                    edit = "<span id=\"myNewMoodTopDiv\">" + edit + " <a href=\"javascript:void(0);\" onclick=\"changemood('" + UserID + "')\">编辑</a></span>";
                    base.Response.Write(edit);
                    base.Response.End();
                }
                else
                {
                    string uid = base.Request.QueryString["uid"];
                    // The comparison is on strings, so a missing uid (null) never matches and gets
                    // the error text.
                    if (uid != UserID.ToString())
                    {
                        base.Response.Write("错误的参数");
                        base.Response.End();
                    }
                    else
                    {
                        string strFrom = string.Empty;
                        // The face button targets the input id editMood_index, which is limited to
                        // 100 characters; the post and cancel buttons call the client functions
                        // editMoodNewPost and editreset.
                        strFrom = strFrom + "<a href=\"javascript:void(0);\"  id=\"face\" onclick=\"showface(this.id,'editMood_index',1);\"><img src=\"" + rooDir + "/template/images/face/c.gif\" title=\"选择表情\"  align=\"absmiddle\" /></a> <input value=\"\" id=\"editMood_index\" maxlength=\"100\" name=\"editMood_index\" class=\"f-text s50\" type=\"text\" />";
                        strFrom = strFrom + " <input type=\"button\" value=\"发布\" onclick=\"editMoodNewPost();\" class=\"f-button\" /> <input type=\"button\" value=\"取消\"  onclick=\"editreset();\"  class=\"f-reset\" />";
                        base.Response.Write(strFrom);
                        base.Response.End();
                    }
                }
            }
            else
            {
                // When the base-page check FromOtherSite is true, the request ends with an empty
                // body and nothing is saved.
                if (FromOtherSite())
                {
                    base.Response.End();
                }
                string v = base.Request.QueryString["content"];
                // Both the prompt text and a null or empty value are rejected before any save.
                if ((v == "这里输入您的心情日记") || string.IsNullOrEmpty(v))
                {
                    base.Response.Write("请输入心情日记内容！");
                    base.Response.End();
                }
                Mood ns = new Mood();
                // Content is stored after Input.ToHtml. If SaveMini returns zero or less, nothing
                // is written and the response body is empty.
                if (ns.SaveMini(UserID, Input.ToHtml(v), "") > 0)
                {
                    JUser user = new JUser();
                    string content = string.Empty;
                    string edit = string.Empty;
                    IDataReader moodInfo = user.GetMoodInfo(UserID);
                    if (moodInfo.Read())
                    {
                        content = moodInfo["Content"].ToString() + " <span class=\"time\">" + Public.getTimeEXSpan(DateTime.Parse(moodInfo["PostTime"].ToString())) + "</span> <a href=\"" + rooDir + "/home/mood/?mid=" + moodInfo["ID"].ToString() + "#re_" + moodInfo["ID"].ToString() + "\">回复(" + moodInfo["ReplayNum"].ToString() + ")</a> ";
                    }
                    if (content != string.Empty)
                    {
                        edit = Public.CheckSma(content);
                    }
                    else
                    {
                        edit = "你可以更新状态，让朋友们知道你在做什么... ";
                    }
                    moodInfo.Close();
                    edit = "<span id=\"myNewMoodTopDiv\">" + edit + " <a href=\"javascript:void(0);\" onclick=\"changemood('" + UserID + "')\">编辑</a></span>";
                    base.Response.Write(edit);
                    base.Response.End();
                }
            }
        }
    }
}
