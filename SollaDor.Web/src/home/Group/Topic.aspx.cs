/*
 * Shows one group discussion topic with its replies and lets group members post a reply. Page_Load
 * runs CheckPublicity before StartLoad: the first stores the topic and group ids in hidden fields,
 * sets up the header and decides through the isre field whether reply buttons appear, and the
 * second pages the replies into Rpt_ReList. The repeater's markup calls the get* helpers for each
 * row, and getContent combines them into one post's HTML. On a reply postback Page_Load has
 * already run, so Button1_Click saves the reply from the hidden fields and calls StartLoad again
 * so the new post shows.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.Common;
using SollaDor.Model;
using SollaDor.UI.Page;
using SollaDor.UI.Control;
using SollaDor.Config;
namespace SollaDor.Web.home.Group
{
    public class Topic : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlAnchor A_A_Return1;
        protected HtmlImage Img_GroupIMG;
        protected HtmlGenericControl Span_GroupName;
        protected HtmlInputText myKey;
        protected HtmlForm form1;
        protected HtmlGenericControl P_Count;
        protected HtmlAnchor A_Return;
        protected HtmlAnchor A_ReturnTop;
        protected HtmlGenericControl div_Error;
        protected HtmlGenericControl div_Suc;
        protected HtmlGenericControl H_TopicName;
        protected Repeater Rpt_ReList;
        protected HtmlAnchor A_ReturnTop1;
        protected HtmlGenericControl Div_OpTopic;
        protected HtmlGenericControl DivPage;
        protected HtmlGenericControl Div_JoinGroup;
        protected HtmlInputButton but_Join;
        protected HtmlGenericControl Div_NewTopic;
        protected HiddenField DisID;
        protected HiddenField GroupID;
        protected HiddenField IsReply;
        protected HtmlTextArea Content;
        protected Button Button1;

        /// <summary>
        /// Cleared in CheckPublicity for non-members; getContent reads it while the repeater binds,
        /// so it must be set before StartLoad runs.
        /// </summary>
        bool isre = true;
        protected string ruser = string.Empty;
        /// <summary>
        /// Set to false only when the user has no head photo and the same config and GetHeadLimite
        /// test used on the group creation page applies.
        /// </summary>
        protected bool isGroupHead = true;
        protected void Page_Load(object sender, EventArgs e)
        {
            string HeadPath = GetHeadPath(UserID);
            if (string.IsNullOrEmpty(HeadPath))
            {
                if (UiConfig.isUpHeadPic == "1" && !Public.GetHeadLimite(2))
                {
                    isGroupHead = false;
                
                }
            
            }
            ruser = UserID.ToString();
            Response.CacheControl = "no-cache";
            CheckPublicity();
            StartLoad();
        }
        /// <summary>
        /// Loads the topic named by DisID and its group, checks that the user may view the group,
        /// and fills the header, reply count, return links, membership prompt and admin menu.
        /// </summary>
        protected void CheckPublicity()
        {
            bool IsPrivacy = false;
            bool IsTop = false;
            string _DisID = Request.QueryString["DisID"];
            if (string.IsNullOrEmpty(_DisID))
            {
                PageError("参数传递错误!", rooDir + "/home/group");
            }
            DisID.Value = _DisID;
            Div_JoinGroup.Visible = false;
            SollaDor.Home.Group gbll = new SollaDor.Home.Group();
            GroupDiscussInfo gdmodel = new GroupDiscussInfo();
            gdmodel = gbll.Info(Convert.ToInt32(_DisID));
            UserGroup GroupMethod = new UserGroup();
            UserGroupInfo GroupModel = GroupMethod.Info(gdmodel.GroupID);
            GroupID.Value = gdmodel.GroupID.ToString();
            // CheckPublicity with true decides access; a false result goes to PageError with the
            // group list as the target.
            IsPrivacy = GroupMethod.CheckPublicity(gdmodel.GroupID, UserID,true);
            if (!IsPrivacy)
            {
                PageError("您没有访问权限!", rooDir + "/home/group");
            }
            //模型赋值
            Span_GroupName.InnerHtml = Input.HtmlEncode(GroupModel.GroupName);
            A_Return.HRef = "group.aspx?GroupID=" + gdmodel.GroupID.ToString();
            A_ReturnTop.HRef = "Group-m.aspx?GroupID=" + gdmodel.GroupID.ToString();
            A_ReturnTop1.HRef = "Group-m.aspx?GroupID=" + gdmodel.GroupID.ToString();
            Img_GroupIMG.Src = GetGroupHead(GroupModel.Portrait);
            Img_GroupIMG.Alt = GroupModel.GroupName;
            P_Count.InnerHtml = gdmodel.Replys.ToString();
            //判斷是否群成員
            GroupMember gmebll = new GroupMember();
            // Non-members get the join box in place of the reply form, and their join button goes
            // to group.aspx with Action=Join for this group.
            if (!gmebll.IsGroupMember(UserID, gdmodel.GroupID))
            {
                Div_NewTopic.Visible = false;
                Div_JoinGroup.Visible = true;
                isre = false;
                but_Join.Attributes.Add("onclick", "self.location='group.aspx?Action=Join&GroupID=" + GroupID.Value + "'");
                
            }
            if (gdmodel.TopNum == 1)
            {
                H_TopicName.InnerHtml = "置顶：" + Input.HtmlEncode(gdmodel.Topic);
                IsTop = true;
            }
            else
            {
                H_TopicName.InnerHtml = Input.HtmlEncode(gdmodel.Topic);
            }
            ptitle.InnerText = gdmodel.Topic;
            // Group admins and the group's own user get a topic menu: a pinned topic (TopNum 1)
            // offers only unpin, an unpinned one offers pin and delete. Each link carries the user
            // id and topic id as attributes.
            if (gmebll.IsGroupAdmin(UserID, GroupModel.GroupID) || GroupModel.UserID == UserID)
            {
                string sAdminText = "";
                if (IsTop)
                {
                    sAdminText = "<li><a href=\"javascript:void(0);\" rev=\"ShowMsg\" deltype=\"UnTopTopic\" userid=\"" + UserID + "\" tempid=\"" + _DisID + "\" rel=\"untop\">取消置顶</a></li>";
                }
                else
                {
                    sAdminText = "<li><a href=\"javascript:void(0);\" rev=\"ShowMsg\" deltype=\"TopTopic\" userid=\"" + UserID + "\" tempid=\"" + _DisID + "\" rel=\"top\">置顶主题</a></li><li><a href=\"javascript:void(0);\" rev=\"ShowMsg\" deltype=\"DelTopTopic\" userid=\"" + UserID + "\" tempid=\"" + _DisID + "\" rel=\"del\">删除主题</a></li>";
                }
                Div_OpTopic.InnerHtml = sAdminText;
            }
        }
        /// <summary>
        /// 启动读取
        /// </summary>
        protected void StartLoad()
        {
            DivPage.Visible = false;
            int intPageCount;
            int intRecordCount;
            int pageNow = 0;
            // A missing Page value converts to 0.
            pageNow = Convert.ToInt32(Request.QueryString["Page"]);
            SqlConditionInfo Condition_ID = new SqlConditionInfo("@ID", DisID.Value, TypeCode.Int32);
            DataTable dt;
            // Pages through the stored query "GroupDiscussInfo_aspx" with 20 rows per page,
            // filtered by the topic id in @ID; the table is cleared and disposed right after
            // binding because the repeater has already rendered from it.
            dt = UtilPage.GetPage("GroupDiscussInfo_aspx", pageNow, 20, out intPageCount, out intRecordCount, Condition_ID);
            if (dt != null)
            {
                Rpt_ReList.DataSource = dt;
                Rpt_ReList.DataBind();
                dt.Clear();
                dt.Dispose();
            }
            if (intPageCount > 20)
            {
                DivPage.Visible = true;
                DivPage.InnerHtml = PageNavigator.Pagination(pageNow, intRecordCount, "topic.aspx?DisID=" + DisID.Value);
            }

        }


        protected string getTime(Object time)
        {
            string a = "";
            if (time != DBNull.Value)
                a = Public.getTimeSpan(Convert.ToDateTime(time));
            return a;
        }

        /// <summary>
        /// SeriesNum is zero-based and the floor number shown is one-based, so SeriesNum 0 shows as
        /// floor 1.
        /// </summary>
        protected string getSeriesNum(Object SeriesNum)
        {
            return (Convert.ToInt32(SeriesNum) + 1).ToString();
        }
        protected string getLastEditTime(Object edittime)
        {
            string a = string.Empty;
            if (edittime != DBNull.Value)
                a = "<p class=\"time\">最后编辑于" + Public.getTimeSpan(Convert.ToDateTime(edittime)) + "</p>";
            return a;
        }
        protected string getReplay(Object ReplyTack)
        {
            string a = string.Empty;
            if (ReplyTack != DBNull.Value)
            {
                a = "<div class=\"tip\">" + Input.HtmlEncode(ReplyTack.ToString()) + "</div>";
            }
            return a;
        }
        /// <summary>
        /// The edit link appears only on posts whose author id equals the current user.
        /// </summary>
        protected string getEdit(Object UID, Object ID)
        {
            string a = string.Empty;
            if (UserID == Convert.ToInt32(UID))
                a = "&nbsp;&nbsp;<a href=\"javascript:void(0);\" rev=\"EditDis\" tempid=\"" + ID.ToString() + "\" rel=\"edit\" >编辑</a></span>";
            return a;
        }
        /// <summary>
        /// A delete link needs both authorship and SeriesNum above 0, so the row with SeriesNum 0
        /// never gets one here.
        /// </summary>
        protected string getDel(Object SeriesNum, Object ID, Object UID)
        {
            string a = string.Empty;
            if (Convert.ToInt32(SeriesNum) > 0 && Convert.ToInt32(UID) == UserID)
                a = "<span class=\"delete\"><a href=\"javascript:void(0);\" rev=\"ShowMsg\" deltype=\"DelReplys\" tempid=\"" + ID.ToString() + "\"  userid=\"" + UserID + "\"  rel=\"del\">删除</a></span>";
            return a;
        }
        protected string getContent(Object ID, Object GroupID, Object UID, Object Content, Object PostTime
            , Object LastModifyTime, Object ReplyTack, Object SeriesNum, Object State, Object UserName
            , Object FilePath, Object Name)
        {
            string a = "";


            // Rows in DiscussState.Del keep their place but render only a line saying that floor's
            // reply was deleted.
            if (Convert.ToInt32(State) != (int)DiscussState.Del)
            {
                string btnreply = "";//回复按钮
                if (isre)
                {
                    // The reply button passes the post id, the author name (escaped for a
                    // JavaScript string and then for the HTML attribute around it) and the
                    // displayed floor number to ReplyDis.
                    btnreply = "<a href=\"#c-post\" onclick=\"javascript:ReplyDis(" + ID.ToString() + ",'" + Input.HtmlEncode(System.Web.HttpUtility.JavaScriptStringEncode(UserName.ToString())) + "'," + getSeriesNum(SeriesNum) + ");\">回复</a>";
                }
                a = "<div class=\"cpstr s100 nl\"><div class=\"cpstr s99 nl\" id=\"Div_" + ID.ToString() + "\">"
                + "<div class=\"nl w60 h4image\">" +
                    "<a href=\"../../user/" + Public.URLWrite("", "r", UID.ToString()) + "\"><img src=\"" + GetHeadImage(UID, 1) + "\" alt=\"" + Input.HtmlEncode(UserName.ToString()) + "\" style=\"height:48px;width:48px;\" /></a>"
                    + "</div><div class=\"nr w660\"><div class=\"nl s100 hdtitle\">" +
                    "<span class=\"nl\"><span class=\"author\"><a href=\"../../user/" + Public.URLWrite("", "r", UID.ToString()) + "\">" + Input.HtmlEncode(UserName.ToString()) + "</a>(" + Name.ToString() + ")</span>" +
                    " <span class=\"time\">" + getTime(PostTime) + "</span> <span>" + btnreply + getEdit(UID, ID) + "</span>" +
                    "</span> <span class=\"nr\">" +
                    getDel(SeriesNum, ID, UID) +
                    getSeriesNum(SeriesNum) + " 楼</span>" +
                    "<input id=\"HidID" + ID.ToString() + "\" type=\"hidden\" />" +
                    "</div><div class=\"spline\"></div><div class=\"content w660 nl\">" +
                    getReplay(ReplyTack) +
                    "<div id=\"Div_Content" + ID.ToString() + "\"><div class=\"c333\">" + Input.ToHtml(Input.HtmlDecode(Content.ToString())) + "</div>" +
                    getLastEditTime(LastModifyTime) + "</div></div></div>"
                    + "</div></div><div class=\"line1\"></div>";
            }
            else
            {
                a = "<div class=\"cpstr nl\"><div class=\"nr reshow\">" + getSeriesNum(SeriesNum) + " 楼的回复已被删除</div></div><div class=\"spline\"></div>";
            }
            return a;
        }
        /// <summary>
        /// Checks membership again on the posted GroupID, rejects empty content, filters keywords,
        /// then saves the reply and rebinds the list on success.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            GetIsNotEmail();
            GroupMember gmeb = new GroupMember();
            bool b = gmeb.IsGroupMember(UserID, Convert.ToInt32(GroupID.Value));
            if (!b) PageError("您没有访问权限!不能回复主题!", rooDir + "/home/group");
            if (Page.IsValid)
            {
                if (Content.Value.Trim() == string.Empty)
                {
                    ShowErr("内容不能为空", div_Error);
                }
                else
                {
                    //检测关键词
                    string key = SollaDor.Common.Public.CheckKey(Content.Value, true);
                    if (key != "")
                    {
                        Content.Value = Content.Value.Replace(key, "***");
                    }
                    SollaDor.Home.Group gbll = new SollaDor.Home.Group();
                    GroupDiscussInfo gmodel = new GroupDiscussInfo();
                    GroupDiscussInfo dismodel = new GroupDiscussInfo();
                    dismodel = gbll.Info(Convert.ToInt32(DisID.Value));
                    gmodel.ID = 0;
                    gmodel.GroupID = Convert.ToInt32(GroupID.Value);
                    gmodel.UserID = UserID;
                    gmodel.Topic = string.Empty;
                    gmodel.Content = Input.HtmlEncode(Content.Value);
                    gmodel.DiscussType = (int)DiscussType.Common;
                    gmodel.BelongTopic = Convert.ToInt32(DisID.Value);
                    gmodel.PostTime = DateTime.Now;
                    gmodel.PostIP = Public.GetClientIP();
                    gmodel.LastPostTime = DateTime.Now;
                    gmodel.LastPostIP = Public.GetClientIP();
                    gmodel.LastPoster = 0;
                    gmodel.Replys = 0;
                    gmodel.State = (int)DiscussState.Common;
                    gmodel.LastModifyTime = DateTime.Now;
                    gmodel.LastModifyIP = Public.GetClientIP();
                    gmodel.ReplyID = 0;
                    // IsReply is read straight from the form: "0" means a plain reply, any other
                    // value such as "3" is stored as the tack "回复 3 楼".
                    string seriesnum = Request.Form["IsReply"];
                    if (seriesnum != "0") gmodel.ReplyTack = "回复 " + seriesnum + " 楼"; else gmodel.ReplyTack = "";
                    // The new post's SeriesNum is the topic's reply count plus one, read before
                    // saving; with 4 replies it gets SeriesNum 5 and shows as floor 6.
                    gmodel.SeriesNum = dismodel.Replys + 1; ;
                    gmodel.TopNum = 0;
                    if (gbll.Replay(gmodel) > 0)
                    {
                        div_Error.Visible = false;
                        ShowSuc("回复成功！", div_Suc);
                        // StartLoad runs again because the list bound during Page_Load did not yet
                        // contain the new reply.
                        StartLoad();
                        Content.Value = string.Empty;
                    }
                    else
                    {
                        ShowErr("回复失败！", div_Error);
                        Content.Value = string.Empty;
                    }
                }
            }

        }
    }
}
