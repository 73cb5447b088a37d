/*
 * Builds an HTML fragment about the current user's point account and writes it as the whole
 * response. With no type query value, it reads the first row of the user's point data and shows
 * both balances plus a link that loads the history. With any type value, it pages through the
 * point history between sTime and eTime instead, 20 rows a page, and appends pager links built by
 * ShowPage. Those links call a client-side showPointHistory function with the page, start and end.
 * Unless type is "s", the fragment is wrapped in a titled box with a close link.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using SollaDor.Config;

namespace SollaDor.Web.Inc.Ajax
{

public class showPoint : SollaDor.UI.Page.UserPage
{

    protected HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        SollaDor.Home.User u = new SollaDor.Home.User();
        // The reader is opened on every request. The history branch closes it unread; the summary
        // branch closes it after a single Read.
        IDataReader dr = u.GetUserPoint(this.UserID);
        string content = string.Empty;
        string sTime = Request.QueryString["sTime"];
        string eTime = Request.QueryString["eTime"];
        if (!string.IsNullOrEmpty(Request.QueryString["type"]))
        {
            dr.Close();
            string pstr = Request.QueryString["page"];
            int page = 0;
            // A missing or empty page means page 1, and so does text that fails to parse. Any
            // other integer, including 0 or a negative one, is passed on as given.
            if (pstr == "" || pstr == null || pstr == string.Empty)
            {
                page = 1;
            }
            else
            {
                try
                {
                    page = Int32.Parse(pstr);
                }
                catch
                {
                    page = 1;
                }
            }
            int pageCount;
            int Cnt;
            // Cnt receives the total number of rows and pageCount the number of pages; both are
            // used only by the pager.
            DataTable dt = u.SearchPointHistoryPage(this.UserID, sTime, eTime, page, 20, out Cnt, out pageCount);
            if (dt != null && dt.Rows.Count > 0)
            {
                content += "<ul>";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string UTF = string.Empty;
                    // UTF "0" labels the row as an increase (增加). Any other value labels it a
                    // decrease (减少).
                    if (dt.Rows[i]["UTF"].ToString() == "0")
                    {
                        UTF = "<span class=\"green\">增加</span>";
                    }
                    else
                    {
                        UTF = "<span class=\"reshow\">减少</span>";
                    }
                    string content2 = string.Empty;
                    if (dt.Rows[i]["content"] != null && dt.Rows[i]["content"].ToString() != string.Empty)
                    {
                        content2 = "【" + dt.Rows[i]["Content"].ToString()  + "】";
                    }
                    content += "<li> &nbsp; &bull; " + UTF + " " + content2 + "积分:" + dt.Rows[i]["Point"].ToString() + " | "+ UiConfig.gName +":" + dt.Rows[i]["GPoint"].ToString() + " <span class=\"time\">(" + dt.Rows[i]["CreatTime"].ToString() + ")</span></li>";
                }
                dt.Clear();
                dt.Dispose();
            }
            else
            {
                // With no rows, the "no records" text sits inside the list markup and the pager is
                // still appended.
                content += "没有记录";
            }
            content += "</ul>";
            content += "<div class=\"pagination\">" + ShowPage(page, Cnt, pageCount, sTime, eTime) + "</div>";
        }
        else
        {
            content = "<div class=\"content\">";
            // Only the first row is read. If there is none, the content box is left with just its
            // wrapper.
            if (dr.Read())
            {
                content = content + "<div class=\"cpstr\"> &nbsp; &bull; 积分：<span>" + dr["integral"] + "</span>  <br /> &nbsp; &bull; " + UiConfig.gName + "：<span>" + dr["inteyb"] + "</span></div>";
                content = content + "<div class=\"cpstr\"> &nbsp; <a href=\"javascript:void(0);\" onclick=\"javascript:showPointHistory('1','" + SollaDor.Common.Input.JsAttr(sTime) + "','" + SollaDor.Common.Input.JsAttr(eTime) + "');\">查看记录</a> &nbsp;&nbsp;  <a href=\"" + rooDir + "/help/?a=point\" style=\"cursor:help;\" target=\"_blank\"><span style=\"color:Red;\">如何获得积分和" + UiConfig.gName + "</span></a></div>";
            }
            dr.Close();

            content += "</div>";
            content += "<div class=\"content\" id=\"div_pointhisty\" style=\"display:none\">loading...</div>";
        }
        string str = string.Empty;
        // A type of "s" returns only the content box without the title bar, and this applies to
        // history pages as well.
        if (Request.QueryString["type"] != "s")
        {
            str = str + "<div class=\"boxtitle chengse\"><div class=\"nl bold\">我的" + UiConfig.SiteName + "账户:</div>";
            str += "<div class=\"nr\"><a href=\"javascript:closediv($('point_idwindow'));\">关闭窗口</a></div></div>";
            Response.Write("<div class=\"f_box1\">" + str + "<div class=\"content padding10\">" + content +"</div></div>");
        }
        else
        {
            Response.Write(str + "<div class=\"content padding10\">" + content + "</div>");
        }
        Response.End();
    }

    private static string JsUrlArg(string value)
    {
        return HttpUtility.HtmlAttributeEncode(Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(value)));
    }

    protected string ShowPage(int page, int Cnt, int pageCount, string sTime, string eTime)
    {
        sTime = JsUrlArg(sTime);
        eTime = JsUrlArg(eTime);
        string ShowPage_ReturnStr = " &nbsp; 共" + Cnt + "条记录,共" + pageCount + "页,当前第" + page + "页  ";
        ShowPage_ReturnStr = ShowPage_ReturnStr + "<a href=\"javascript:showPointHistory('1','" + sTime + "','" + eTime + "');\" title=\"首页\" >首页</a> ";
        // Previous is plain text when page is 1 or less; otherwise it links to page - 1. For page
        // 3 of 5, the first, previous, next and last links go to 1, 2, 4 and 5.
        if (page - 1 < 1)
        {
            ShowPage_ReturnStr = ShowPage_ReturnStr + " 上一页 ";
        }
        else
        {
            ShowPage_ReturnStr = ShowPage_ReturnStr + " <a href=\"javascript:showPointHistory('" + (page - 1) + "','" + sTime + "','" + eTime + "');\" title=\"上一页\" >上一页</a> ";
        }
        // Next is plain text only when page equals pageCount exactly. On page 5 of 5 it is
        // unlinked, while first, previous and last still link.
        if (page == pageCount)
        {
            ShowPage_ReturnStr = ShowPage_ReturnStr + " 下一页 ";
        }
        else
        {
            ShowPage_ReturnStr = ShowPage_ReturnStr + " <a href=\"javascript:showPointHistory('" + (page + 1) + "','" + sTime + "','" + eTime + "');\" title=\"下一页\" >下一页</a> ";
        }
        ShowPage_ReturnStr = ShowPage_ReturnStr + " <a href=\"javascript:showPointHistory('" + pageCount + "','" + sTime + "','" + eTime + "');\" title=\"尾页\">尾页</a> ";
        return ShowPage_ReturnStr;
    }
}

}
