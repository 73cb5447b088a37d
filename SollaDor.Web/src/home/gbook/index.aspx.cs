/*
 * Shows a paged guestbook and handles posting to it. Page_Load works out whose board to show from
 * query value r. It hides the posting form for anonymous viewers and on the viewer's own board,
 * checks privacy, and calls GbookList with a mode. Mode 0 is a user's board, mode 1 is the r=-1
 * board, and mode 2 is the exchange between two users when a=record. GbookList renders each
 * message into one HTML string and binds the strings to a repeater. Button1_Click saves a message
 * and redirects back with e=0 or e=1, which the next load turns into a status banner.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.UI;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Home;
using SollaDor.Model;

namespace SollaDor.Web.home.gbook
{
    public class index : SollaDor.UI.Page.BasePage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl bName;
        protected HtmlGenericControl sERR;
        protected HtmlGenericControl sSucc;
        protected HtmlGenericControl formDiv;
        protected HtmlForm form1;
        protected TextBox TXTContent;
        protected Button Button1;
        protected CheckBox isPub;
        protected Literal LtrNum;
        protected Repeater GbookLists;
        protected HtmlGenericControl DivPage;

        /// <summary>
        /// uID is the board owner. It starts as the signed-in user and is replaced by r when r is
        /// an integer. Mode 0 and the pager link both read it.
        /// </summary>
        public int uID = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            string r = Request.QueryString["r"];
            uID = GetUserID();
            Button1.Attributes.Add("onclick", "javascript:return checkdata();");

            ptitle.InnerText = "我的留言本";
            bName.InnerHtml = "我的留言本";
            // For a numeric r, the titles switch to that user's name. The name is HTML-encoded for
            // bName's InnerHtml but not for ptitle, because InnerText encodes on render.
            if (Input.IsInteger(r))
            {
                uID = Convert.ToInt32(r);
                UserInfo info = new UserInfo();
                User user = new User();
                info = user.GetUserInfo(uID);
                ptitle.InnerText = info.Username + "的留言本";
                bName.InnerHtml = HttpUtility.HtmlEncode(info.Username) + "的留言本";

            }
            // The form is hidden for anonymous visitors (user id 0), and when r is missing or
            // equals the viewer's own id. For example, viewer 7 opening r=7 sees no form.
            if (GetUserID() == 0)
                form1.Visible = false;
            if (string.IsNullOrEmpty(r) || r == GetUserID().ToString()) form1.Visible = false;

            string a = Request.QueryString["a"];
            // a=record lists the exchange between receiver r and sender s in mode 2 and never
            // shows the form. The privacy check is skipped only for r=-1.
            if (a == "record")
            {
                if (r != "-1")
                {
                    // PrivacyAvailable is given the guestbook privacy type, the viewer and the
                    // owner r. PageError is called when it returns false.
                    if (!this.PrivacyAvailable(EnumPrivacyType.留言簿, GetUserID(), Convert.ToInt32(r)))
                    {
                        PageError("用户的隐私设置，你无法查看", "javascript:history.back();");
                    }
                }
                GbookList(2);
                form1.Visible = false;
            }
            else
            {
                if (r != "-1")
                {
                    if (!this.PrivacyAvailable(EnumPrivacyType.留言簿, GetUserID(), Convert.ToInt32(r)))
                    {
                        PageError("用户的隐私设置，你无法查看", "javascript:history.back();");
                    }
                    GbookList(0);
                }
                else
                {
                    isPub.Visible = false;
                    Button1.Text = "给管理员留言";
                    ptitle.InnerText = "给管理员留言";
                    bName.InnerHtml = "给管理员留言";
                    GbookList(1);
                }
            }

            // e is set by Button1_Click's redirect. 1 shows the failure banner and 0 shows the
            // success banner. Any other value leaves both panels as the markup sets them.
            string e1 = Request.QueryString["e"];
            if (e1 == "1")
            {
                sERR.Visible = true;
                sSucc.Visible = false;
                sERR.InnerHtml = "留言失败！";
            }
            else if (e1 == "0")
            {
                sERR.Visible = false;
                sSucc.Visible = true;
                sSucc.InnerHtml = "留言成功。";
            }
        }
        /// <summary>
        /// Num picks the paged query. Mode 0 lists messages received by uID, mode 1 filters the
        /// manage query by the signed-in user, and mode 2 filters by receiver r and sender s. Each
        /// query asks UtilPage.GetPage for 20 rows of the requested page. It returns the message
        /// total in i and the page count in TotalP.
        /// </summary>
        protected void GbookList(int Num)
        {
            int i = 0, TotalP = 0;
            int page = 1;
            // page defaults to 1, and only a numeric page query value replaces it.
            if (Input.IsInteger(Request.QueryString["page"]))
            {
                page = Convert.ToInt32(Request.QueryString["page"]);
            }
            DataTable ds = null;

            if (Num == 0)
            {
                ds = UtilPage.GetPage("leaveword_aspx", page, 20, out i, out TotalP, new SqlConditionInfo("@Receiver", this.uID, TypeCode.Int32));
            }
            else if (Num == 1)
            {
                ds = UtilPage.GetPage("leaveword_manage_aspx", page, 20, out i, out TotalP, new SqlConditionInfo("@Receiver", this.GetUserID(), TypeCode.Int32));
            }
            else if (Num == 2)
            {
                SqlConditionInfo[] sqlParams = {new SqlConditionInfo("@Receiver",Convert.ToInt32(Request.QueryString["r"]), TypeCode.Int32),
											new SqlConditionInfo("@SendID",Convert.ToInt32(Request.QueryString["s"]), TypeCode.Int32)
											   };
                ds = UtilPage.GetPage("leaveword_record_aspx", page, 20, out i, out TotalP, sqlParams);

            }
            // Each message is rendered server-side into the single Gbook column, so the repeater
            // template only needs to print that column.
            DataTable dt = new DataTable();
            dt.Columns.Add("Gbook", typeof(String));
            for (int k = 0; k < ds.Rows.Count; k++)
            {
                StringBuilder Text = new StringBuilder();
                DataRow nRow = dt.NewRow();
                string InfoStr = string.Empty;
                // The li id embeds the message ID. The delete link below passes the same ID, plus
                // RecID, to delbook.
                Text.Append("<li id=\"book_li_" + ds.Rows[k]["ID"] + "\">\n");
                Text.Append("<div class=\"body-2m-left image nl\"><a href=\"../../user/" + Public.URLWrite("", "r", ds.Rows[k]["SendID"].ToString()) + "\"><img style=\"width:48px;height:48px;\" src=\"" + GetHeadImage(Convert.ToInt32(ds.Rows[k]["SendID"].ToString()), 1) + "\" /> </a></div>\n");


                string re = string.Empty, user0 = string.Empty, sname = string.Empty, sname1 = string.Empty;
                // Outside mode 1, the sender's UserName and Name are HTML-encoded, and Name is
                // shown in a span. In mode 1, the sender label is a fixed string and sname1 stays
                // empty.
                if (Num != 1)
                {
                    sname1 = "<span class=\"tshow\">(" + HttpUtility.HtmlEncode(ds.Rows[k]["Name"].ToString()) + ")";
                    user0 = HttpUtility.HtmlEncode(ds.Rows[k]["UserName"].ToString());
                }
                else
                    user0 = "管理员";

                string repa = string.Empty, pre = string.Empty;

                // Messages the viewer sent get a delete link behind a Confirm dialog and a fixed
                // self label. Messages from others get reply, private-message and, outside mode 1,
                // conversation links.
                if (ds.Rows[k]["SendID"].ToString() == GetUserID().ToString())
                {
                    re = "&nbsp; <a href=\"javascript:void(0);\" onclick=\"javascript:Confirm(this,'<ul><li>确定要删除留言吗？删除留言将删除回复！</li></ul>','删除留言',function(){delbook('" + ds.Rows[k]["ID"].ToString() + "','" + ds.Rows[k]["RecID"] + "')})\">删除</a>";
                    user0 = "<span class=\"reshow bold\">你自己</span>";
                }
                else
                {
                    repa = " &nbsp;<a href=\"../gbook?r=" + ds.Rows[k]["SendID"] + "\">回复(" + ds.Rows[k]["ReplayCount"] + ")</a>&nbsp; ";

                    pre = "<a href=\"javascript:void(0);\" onclick=\"mailto('" + ds.Rows[k]["SendID"] + "','')\">发消息</a>";
                    if (Num != 1)
                        sname = "<a href=\"index.aspx?s=" + ds.Rows[k]["RecID"] + "&r=" + ds.Rows[k]["SendID"] + "&a=record\">对话录</a>";
                }

                // This repeats the assignment from the else branch, so in modes 0 and 2 the
                // conversation link also appears on the viewer's own messages.
                if (Num != 1)
                    sname = "<a href=\"index.aspx?s=" + ds.Rows[k]["RecID"] + "&r=" + ds.Rows[k]["SendID"] + "&a=record\">对话录</a>";



                // The closing span after the time pairs with the span opened in sname1. Message
                // content goes through Public.CheckSma rather than HtmlEncode.
                Text.Append("<div class=\"body-2m-right nl\"><p class=\"hdtitle\"><a href=\"../../user/" + Public.URLWrite("", "r", ds.Rows[k]["SendID"].ToString()) + "\">" + user0 + "</a> " + sname1 + " &nbsp; " + Public.getTimeEXPINSpan(DateTime.Parse(ds.Rows[k]["PostTime"].ToString())) + "</span> " + sname + "</p> <p class=\"contentb\" style=\"padding-left:6px;\">" + Public.CheckSma(ds.Rows[k]["Content"].ToString()) + "</p><p class=\"op\">" + repa + re + "</p></div>\n");

                Text.Append("<div class=\"spline\"></div>\n");//结束
                Text.Append("</li>\n");
                nRow["Gbook"] = Text.ToString();
                dt.Rows.Add(nRow);
            }

            // The pager base URL is built from uID alone and carries no a or s parameter.
            string k1 = "../gbook?r=" + this.uID;
            GbookLists.Visible = true;
            GbookLists.DataSource = dt;
            GbookLists.DataBind();
            LtrNum.Text = "共" + i + "个留言";
            // The pager appears only when the total exceeds one 20-row page. For example, 21
            // messages show it, while 20 hide it.
            if (i > 20)
                DivPage.InnerHtml = SollaDor.UI.Control.PageNavigator.Pagination(page, TotalP, k1);
            else
                DivPage.Visible = false;

        }
        /// <summary>
        /// The receiver is -1 for the r=-1 board, r when r is numeric, and otherwise the viewer. A
        /// checked isPub passes 1 as the last argument to Edit. A positive return from Edit counts
        /// as success, and either way the browser is redirected to the receiver's board with the
        /// matching e flag.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            GetIsNotEmail();
            string r = Request.QueryString["r"];
            int uid = 0;
            if (r == "-1")
            {
                uid = -1;
            }
            else
            {
                if (Input.IsInteger(r))
                {
                    uid = Convert.ToInt32(r);
                }
                else
                    uid = GetUserID();
            }

            string Content = TXTContent.Text;
            int p = 0;
            if (isPub.Checked)
                p = 1;
            GBook item = new GBook();

            int t = item.Edit(0, GetUserID(), uid, Content, 0, p);
            if (t > 0)
            {
                Response.Redirect("../gbook?r=" + uid + "&e=0");
            }
            else
            {
                Response.Redirect("../gbook?r=" + uid + "&e=1");
            }

        }
    }
}
