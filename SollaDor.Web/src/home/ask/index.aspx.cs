/*
 * Renders the question board: a delete action for the user's own question, the category tree, a
 * paged question list chosen by "r", and two side lists from GetXinZhi. GetContent selects one
 * named paged query at 40 per page and sets the tab classes. It then turns each data row into a
 * prebuilt HTML line in a one-column table bound to ContentList. The field r holds the view for
 * the whole request and is reused in the delete links and the pager URL. GetAskClass builds the
 * category markup recursively, reading the child classes of each row.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.UI.Control;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.ask
{
    public partial class index : BasePage
    {
        private Ask ask = new Ask();
        /// <summary>
        /// This is public so the markup can read the current view.
        /// </summary>
        public string r = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            r = Request.QueryString["r"];
            string action = Request.QueryString["action"];
            if (action == "del")
            {
                // Del receives the current user's id along with the question id. The message shows
                // only when Del returns more than zero. The delete links below write "ID", and
                // query-string lookups ignore case, so "id" reads it.
                if (ask.Del(GetUserID(), Convert.ToInt32(Request.QueryString["id"])) > 0)
                {
                    DivMsg.Visible = true;
                    DivMsg.InnerHtml = "删除成功。";
                }
            }
            int classid = 0;
            //类别
            if (Input.IsInteger(Request.QueryString["classid"]))
            {
                // classid stays 0 unless the value is an integer; in that case the child list is
                // hidden, and 0 is passed to GetXinZhi.
                classid = Convert.ToInt32(Request.QueryString["classid"]);
                string classList = GetAskClass(classid, 1);
                ChildClassList.InnerHtml = classList;
            }
            else
            {
                ChildClassList.Visible = false;
            }

            if (GetUserID() == 0)
            {
                // Anonymous visitors get tab links whose click runs unlogin() and cancels
                // navigation.
                li_my.InnerHtml = "<a href=\"../ask/?r=my\" onclick=\"javascript:{unlogin();return false}\">我的问题</a>";
                li_none.InnerHtml = "<a href=\"../ask/\" onclick=\"javascript:{unlogin();return false}\">朋友的问题</a>";
            }
            // GetAskClass(0, 0) builds the top-level category headings, each followed by its
            // descendants.
            askClass.InnerHtml = GetAskClass(0, 0);
            GetContent();

            // Flags 0 and 1 select the two side lists, five items each, within the current
            // classid.
            GetXinZhi(uncloseHTML, 0, 5, classid);
            GetXinZhi(hiJiFenHTML, 1, 5, classid);
        }

        protected void GetXinZhi(HtmlGenericControl T, int flg, int num, int classid)
        {
            DataTable dt = ask.GetXAskList(flg, num, classid);
            string thml = string.Empty;
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    // Titles are shortened with Input.GetSubString at 46 and HTML-encoded; the
                    // full title goes into the attribute-encoded tooltip.
                    thml += "<li>• <a href=\"" + rooDir + "/ask/q" + dt.Rows[j]["ID"].ToString() + ".aspx\" title=\"" + HttpUtility.HtmlAttributeEncode(dt.Rows[j]["Title"].ToString()) + "\">" + HttpUtility.HtmlEncode(Input.GetSubString(dt.Rows[j]["Title"].ToString(), 46)) + "</a> <span class=\"c333 font12\">[<a href=\"../ask/?r=all&classID=" + dt.Rows[j]["ClassID"].ToString() + "\">" + HttpUtility.HtmlEncode(dt.Rows[j]["ClassName"].ToString()) + "</a>]</span></li>";
                }
            }
            dt.Clear();
            dt.Dispose();
            T.InnerHtml = thml;
        }


        protected void GetContent()
        {
            int counts = 0;
            int pageCount = 0;
            // page defaults to 1 here and is replaced only when Page is an integer.
            int page = 1;
            if (Input.IsInteger(Request.QueryString["Page"]))
            {
                page = Convert.ToInt32(Request.QueryString["Page"]);
            }

            string classID = Request.QueryString["classid"];
            string key = Request.QueryString["key"];

            DataTable dtData = null;
            if (!string.IsNullOrEmpty(r))
            {
                switch (r)
                {
                    case "all":
                        li_all.Attributes.Add("class", "current");
                        li_my.Attributes.Add("class", "");
                        li_none.Attributes.Add("class", "");
                        li_unclose.Attributes.Add("class", "");
                        li_isclose.Attributes.Add("class", "");
                        li_ji.Attributes.Add("class", "");
                        // With a key, the search query ignores classid.
                        if (!string.IsNullOrEmpty(key))
                        {
                            // InnerText encodes the key for the title.
                            ptitle.InnerText = key + "__问题";
                            //搜索
                            SqlConditionInfo condition = new SqlConditionInfo("@key", key, TypeCode.String);
                            condition.Blur = 3;
                            dtData = UtilPage.GetPage("ask_all_key_aspx", page, 40, out counts, out pageCount, condition);
                        }
                        else
                        {
                            xinzhiDiv.Visible = true;
                            ptitle.InnerText = "所有问题";
                            askTitle.InnerHtml = "所有问题";
                            if (Input.IsInteger(classID))
                            {
                                dtData = UtilPage.GetPage("ask_all_class_aspx", page, 40, out counts, out pageCount, new SqlConditionInfo("@ClassID", Convert.ToInt32(classID), TypeCode.Int32));
                            }
                            else
                            {
                                dtData = UtilPage.GetPage("ask_all_aspx", page, 40, out counts, out pageCount, null);
                            }
                        }
                        break;
                    case "my":
                        //我的
                        if (GetUserID() == 0)
                        {
                            // Response.Redirect with one argument ends the response, so an
                            // anonymous user never reaches the "my" query.
                            Response.Redirect("../ask?r=all");
                        }
                        ptitle.InnerText = "我的问题";
                        askTitle.InnerHtml = "我的问题";
                        li_all.Attributes.Add("class", "");
                        li_my.Attributes.Add("class", "current");
                        li_none.Attributes.Add("class", "");
                        li_unclose.Attributes.Add("class", "");
                        li_isclose.Attributes.Add("class", "");
                        li_ji.Attributes.Add("class", "");
                        dtData = UtilPage.GetPage("ask_my_aspx", page, 40, out counts, out pageCount, new SqlConditionInfo("@UserID", GetUserID(), TypeCode.Int32));
                        break;
                    case "unclose":
                        //未解决的问题
                        ptitle.InnerText = "待解决的问题";
                        askTitle.InnerHtml = "待解决的问题";
                        li_all.Attributes.Add("class", "");
                        li_my.Attributes.Add("class", "");
                        li_none.Attributes.Add("class", "");
                        li_unclose.Attributes.Add("class", "current");
                        li_isclose.Attributes.Add("class", "");
                        li_ji.Attributes.Add("class", "");
                        dtData = UtilPage.GetPage("ask_unclose_aspx", page, 40, out counts, out pageCount, null);
                        break;
                    case "isclose":
                        //已解决的问题
                        ptitle.InnerText = "已解决的问题";
                        askTitle.InnerHtml = "已解决的问题";
                        li_all.Attributes.Add("class", "");
                        li_my.Attributes.Add("class", "");
                        li_none.Attributes.Add("class", "");
                        li_unclose.Attributes.Add("class", "");
                        li_isclose.Attributes.Add("class", "current");
                        li_ji.Attributes.Add("class", "");
                        dtData = UtilPage.GetPage("ask_isclose_aspx", page, 40, out counts, out pageCount, null);
                        break;
                    case "ji":
                        //急需解决的问题
                        ptitle.InnerText = "紧急问题";
                        askTitle.InnerHtml = "紧急问题";
                        li_all.Attributes.Add("class", "");
                        li_my.Attributes.Add("class", "");
                        li_none.Attributes.Add("class", "");
                        li_unclose.Attributes.Add("class", "");
                        li_isclose.Attributes.Add("class", "");
                        li_ji.Attributes.Add("class", "current");
                        xinzhiDiv.Visible = true;
                        dtData = UtilPage.GetPage("ask_ji_aspx", page, 40, out counts, out pageCount, null);
                        break;
                    // An unknown r leaves dtData null and only marks the friends tab current, so
                    // the list comes out empty with a count of 0.
                    default:
                        //好友的问题
                        li_all.Attributes.Add("class", "");
                        li_my.Attributes.Add("class", "");
                        li_none.Attributes.Add("class", "current");
                        li_unclose.Attributes.Add("class", "");
                        li_isclose.Attributes.Add("class", "");
                        li_ji.Attributes.Add("class", "");
                        break;
                }
            }
            else
            {
                //好友的问题
                if (GetUserID() == 0)
                {
                    Response.Redirect("../ask?r=all");
                }
                askTitle.InnerHtml = "朋友的问题";
                dtData = UtilPage.GetPage("ask_friend_aspx", page, 40, out counts, out pageCount, new SqlConditionInfo("@UserID", GetUserID(), TypeCode.Int32));
            }
            // A null result becomes an empty table, so the loop and the Clear below need no null
            // check.
            if (dtData == null) dtData = new DataTable();
            DataTable dtD = new DataTable();
            dtD.Columns.Add("d", typeof(string));
            // Each row becomes one ready HTML string in column "d", which the repeater prints.
            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                StringBuilder sb = new StringBuilder();
                DataRow dr1 = dtD.NewRow();

                string state = string.Empty;
                if (dtData.Rows[i]["isClose"].ToString() == "1")
                {
                    state += "<span class=\"green font12\">(已解决)</span>";
                }
                if (dtData.Rows[i]["isJinji"].ToString() == "1")
                {
                    state += "<span class=\"reshow font12\">[急]</span>";
                }
                string isMy = string.Empty;
                // The owner check compares text with GetUserID, so edit and delete appear only on
                // the user's own unclosed questions.
                if (dtData.Rows[i]["UserID"].ToString() == GetUserID().ToString())
                {
                    if (dtData.Rows[i]["isClose"].ToString() != "1")
                    {
                        // The delete link carries the current r so the page returns to the same
                        // view; delask() can cancel the click.
                        isMy = "<span class=\"c999 font12\"><a href=\"edit.aspx?qID=" + dtData.Rows[i]["ID"].ToString() + "\" onclick=\"loadDiv('askEdit', this.href);return false;\">编辑</a>|<a href=\"index.aspx?r=" + r + "&ID=" + dtData.Rows[i]["ID"].ToString() + "&action=del\" onclick=\"return delask();\">删除</a></span>";
                    }
                }
                sb.Append("<li>• <a href=\"" + rooDir + "/ask/q" + dtData.Rows[i]["ID"].ToString() + ".aspx\" title=\"" + HttpUtility.HtmlAttributeEncode(dtData.Rows[i]["Title"].ToString()) + "\">" + state + HttpUtility.HtmlEncode(Input.GetSubString(dtData.Rows[i]["Title"].ToString(), 46)) + "</a> <span class=\"c333 font12\">[<a href=\"../ask/?r=all&classID=" + dtData.Rows[i]["ClassID"].ToString() + "\">" + HttpUtility.HtmlEncode(dtData.Rows[i]["ClassName"].ToString()) + "</a>]</span> " + isMy + "</li>");
                dr1["d"] = sb.ToString();
                dtD.Rows.Add(dr1);

            }
            dtData.Clear();
            dtData.Dispose();
            ContentList.Visible = true;
            ContentList.DataSource = dtD;
            ContentList.DataBind();
            // counts is the total across all pages.
            LtrNum.Text = counts.ToString();//共找到几条
            if (counts > 40)
            {
                // Example: r "all", classID 5 and key "x" give "/home/ask/?r=all&classID=5&key=x"
                // plus the page; r and classID go in as read.
                DivPage.InnerHtml = PageNavigator.Pagination(page, pageCount, "/home/ask/?r=" + r + "&classID=" + Request.QueryString["classID"] + (string.IsNullOrEmpty(key) ? "" : "&key=" + HttpUtility.UrlEncode(key)));
            }
            else
            {
                DivPage.Visible = false;
            }
        }

        /// <summary>
        /// pid 0 gives heading divs. A nonzero pid gives li items with counts when Num is 1, or
        /// inline links when Num is 0. A count is shown only when Num is 1.
        /// </summary>
        public string GetAskClass(int pid, int Num)
        {
            string thml = string.Empty;
            DataTable dt = ask.GetAskClass(pid, Num);
            for (int i = 0, c = dt.Rows.Count; i < c; i++)
            {
                string ss = string.Empty;
                if (Num == 1)
                {
                    ss = "(" + dt.Rows[i]["AskCount"].ToString() + ")";
                }
                if (pid == 0)
                {
                    thml += "<div class=\"font14 bold underline\" style=\"line-height:25px;\"><a href=\"index.aspx?r=all&classID=" + dt.Rows[i]["ID"] + "\">" + dt.Rows[i]["ClassName"] + "</a>" + ss + "</div>\n";
                }
                else
                {
                    if (Num == 1)
                    {
                        thml += "<li style=\"height:30px;\"><a href=\"index.aspx?r=all&classID=" + dt.Rows[i]["ID"] + "\">" + dt.Rows[i]["ClassName"] + "</a>" + ss + "</li>\n";
                    }
                    else
                    {
                        // With Num 0 under a parent, every third link (i = 2, 5, 8, ...) ends in a
                        // line break instead of a space.
                        if ((i + 1) % 3 == 0)
                        {
                            thml += "<a href=\"index.aspx?r=all&classID=" + dt.Rows[i]["ID"] + "\">" + dt.Rows[i]["ClassName"] + "</a>" + ss + "<br />\n";
                        }
                        else
                        {
                            thml += "<a href=\"index.aspx?r=all&classID=" + dt.Rows[i]["ID"] + "\">" + dt.Rows[i]["ClassName"] + "</a>" + ss + "&nbsp;\n";
                        }
                    }
                }
                // Each row appends its children built with Num 0, so descendants at every depth
                // appear as inline links; the recursion stops where GetAskClass returns no rows.
                thml += GetAskClass(Convert.ToInt32(dt.Rows[i]["ID"].ToString()), 0);
                // The children are built a second time to test whether any exist; if they do, a
                // "..." link to the parent category follows them.
                if (!string.IsNullOrEmpty(GetAskClass(Convert.ToInt32(dt.Rows[i]["ID"].ToString()), 0)))
                {
                    thml += "<a href=\"index.aspx?r=all&classID=" + dt.Rows[i]["ID"] + "\">...</a>";
                }
            }
            return thml;
        }
    }
}
