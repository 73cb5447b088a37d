/*
 * Shows the signed-in user's notifications as a paged list of 30 rows per page. On every request,
 * Page_Load binds the list first. Only on the first, non-postback load does it then call
 * UpdateNoticeMode for UserID. The three string helpers take raw row values as objects and turn
 * each notification into a class attribute, a message with links, and a CSS class.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.UI.Control;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
namespace SollaDor.Web.home.mail
{
    public partial class notice : UI.Page.UserPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding happens before UpdateNoticeMode below, so the rows already bound show
            // whatever state they held before that call in this request.
            LoadList();

            // Postbacks rebind the list but skip the update, so it runs once per page visit.
            if (!Page.IsPostBack)
            {
                SollaDor.Home.Mail nm = new SollaDor.Home.Mail();
                nm.UpdateNoticeMode(UserID);
            }
        }

        /// <summary>
        /// Fills Rpt_Notice with one page of notices addressed to UserID and shows the pager only
        /// when the notices do not fit on one page.
        /// </summary>
        protected void LoadList()
        {
            DivPage.Visible = false;
            Int32 n; Int32 numpages;
            int pageNo = 0;
            // A missing Page parameter gives a null string, which Convert.ToInt32 turns into 0; a
            // non-numeric value throws a FormatException.
            pageNo = Convert.ToInt32(Request.QueryString["Page"]);
            SqlConditionInfo where = new SqlConditionInfo("@Receiver", UserID, TypeCode.Int32);
            // The page size of 30 here must match the threshold of 30 used below. GetPage fills n
            // and numpages through out parameters, which the pager code reads.
            DataTable info = UtilPage.GetPage("Notice_aspx", pageNo, 30, out n, out numpages, where);
            if (info != null)
            {
                Rpt_Notice.DataSource = info;
                Rpt_Notice.DataBind();
                // Clearing and disposing right after DataBind is possible because the repeater has
                // already copied its output from the table.
                info.Clear();
                info.Dispose();
                
            }
            // With exactly 30 notices, everything fits on one page and DivPage stays hidden. With
            // 31 or more, the pager HTML is built for notice.aspx.
            if (n > 30)
            {
                DivPage.Visible = true;
                DivPage.InnerHtml = PageNavigator.Pagination(pageNo, numpages, "notice.aspx");
            }
        }

        /// <summary>
        /// Returns a ready-made attribute string with a leading space; unread rows (isRead false)
        /// also get the bold class.
        /// </summary>
        protected string getisNew(object isRead)
        {
            string sk=" class=\"pstr\"";
            if (!Convert.ToBoolean(isRead))
            {
                sk = " class=\"pstr bold\"";
            }

            return sk;
        
        }

        /// <summary>
        /// Builds the message text for one notice from its type code and related id. Type codes
        /// with no case here yield an empty string.
        /// </summary>
        protected string getContent(object nType,object cId)
        {
            string txtinfo = "";
            string ids = Convert.ToString(cId);
            // The integer nType is cast straight to EnumNotifyType, so any integer is accepted and
            // unmatched values fall through the switch.
            switch ((EnumNotifyType)Convert.ToInt32(nType))
            {
                case EnumNotifyType.AgreeAddFriend:
                    txtinfo = "同意与您成为好友。";
                    break;

                case EnumNotifyType.BlogComment:
                    Blog b = new Blog();
                    // Blog comment and group cases each load the related record for its title, so
                    // every such row costs an extra lookup.
                    BlogInfo bi = b.GetBlog(Convert.ToInt32(ids), false);
                    txtinfo = "评论了你的日志 <a href=\"" + rooDir + "/home/blog/article.aspx?r=" + ids.ToString() + "\">" + bi.Title + "</a>。"; break;
                case EnumNotifyType.Confirm: 
                    txtinfo = "确认了你的好友描述。"; 
                    break;
                case EnumNotifyType.PhotoCircle:
                    txtinfo = "在<a href=\"" + rooDir + "/home/album/PhotoView.aspx?r[0]=" + ids + "\"> 照片</a> 中圈了自已。"; break;
                case EnumNotifyType.PhotoMark:
                    txtinfo = "在<a href=\"" + rooDir + "/home/album/PhotoView.aspx?r[0]=" + ids + "\"> 照片</a> 中把你圈了出来。"; break;
                case EnumNotifyType.FamilyMessageBoard:
                    txtinfo = "在你的 <a href=\"" + rooDir + "/home/gbook\"> 留言板</a> 留了言。"; break;
                case EnumNotifyType.PhotoNewFileComment:
                    txtinfo = "在你的 <a href=\"" + rooDir + "/home/album/PhotoView.aspx?r[0]=" + ids + "\"> 相册</a> 发表了评论。"; break;
                case EnumNotifyType.ModGroup:
                    UserGroupInfo ug = new UserGroupInfo();
                    UserGroup u = new UserGroup();
                    ug = u.Info(Convert.ToInt32(cId));
                    txtinfo = "在群 <a href=\"" + rooDir + "/home/group/group.aspx?groupid=" + ids + "\"> " + HttpUtility.HtmlEncode(ug.GroupName) + "</a> 中把你设置成了管理员。"; break;
                case EnumNotifyType.MiniBlogComment:
                    txtinfo = "在你的 <a href=\"" + rooDir + "/home/mood/?mid=" + ids + "#re_" + ids + "\">心情日记</a> 发表了评论。";
                    break;
                case EnumNotifyType.NotifyOfGift:
                    txtinfo = "给你送了一个 <a href=\"" + rooDir + "/home/gift/box.aspx?r=in\">礼物</a>。"; break;
                case EnumNotifyType.VoteAccess:
                    txtinfo = "参与了你的 <a href=\"" + rooDir + "/home/vote/vote.aspx?r=" + ids + "\">投票</a>。"; break;
                case EnumNotifyType.VoteReply:
                    txtinfo = "回复了你的 <a href=\"" + rooDir + "/home/vote/vote.aspx?r=" + ids + "\">投票</a>。"; break;
                case EnumNotifyType.SharingComment:
                    // This link is built from the viewer's UserID, unlike the other cases, which
                    // use the related id.
                    txtinfo = "回复了你的 <a href=\"" + rooDir + "/home/share/?r=" + UserID + "\">分享</a>。"; break;
                case EnumNotifyType.AskComment:
                    txtinfo = "回复了你的 <a href=\"" + rooDir + "/ask/q" + ids + ".aspx\">问答</a>。"; break;
                case EnumNotifyType.AskBestAnswer:
                    txtinfo = "把你的回复设置为了最佳答案，<a href=\"" + rooDir + "/ask/q" + ids + ".aspx\">查看</a>。"; break;
               
                case EnumNotifyType.GroupTreadComment:
                    SollaDor.Home.Group g = new SollaDor.Home.Group();
                    GroupDiscussInfo gn = new GroupDiscussInfo();
                    gn = g.Info(Convert.ToInt32(cId));
                    txtinfo = "回复了你发表的群组主题 <a href=\"" + rooDir + "/home/group/topic.aspx?DisID=" + ids + "\">" + HttpUtility.HtmlEncode(gn.Topic) + "</a>。"; break;
            }

            return txtinfo;
        }

        /// <summary>
        /// Picks the icon class per notice type; unlisted types give an empty string. Friend,
        /// photo, group, vote and ask types each share one class across several types.
        /// </summary>
        protected string getCss(object nType)
        {
            string css = string.Empty;
            switch ((EnumNotifyType)Convert.ToInt32(nType))
            {

                case EnumNotifyType.AgreeAddFriend: css = "noti noti-friend"; break; /* "同意与您成为好友。" */
                case EnumNotifyType.BlogComment: css = "noti noti-blog"; break;
                case EnumNotifyType.Confirm: css = "noti noti-friend"; break;
                case EnumNotifyType.PhotoCircle: css = "noti noti-phototag"; break;
                case EnumNotifyType.PhotoMark: css = "noti noti-phototag"; break;
                case EnumNotifyType.FamilyMessageBoard: css = "noti noti-wall"; break;
                case EnumNotifyType.PhotoNewFileComment: css = "noti noti-phototag"; break;
                case EnumNotifyType.ModGroup: css = "noti noti-group"; break;
                case EnumNotifyType.MiniBlogComment: css = "noti noti-miniblog";
                    break;
                case EnumNotifyType.GroupTreadComment:  css = "noti noti-group"; break;
                case EnumNotifyType.NotifyOfGift: css = "noti noti-gift"; break;
                case EnumNotifyType.VoteAccess: css = "noti noti-vote"; break;
                case EnumNotifyType.VoteReply:  css = "noti noti-vote"; break;
                case EnumNotifyType.SharingComment:  css = "noti noti-share"; break;
                case EnumNotifyType.AskComment:  css = "noti noti-ask"; break;
                case EnumNotifyType.AskBestAnswer: css = "noti noti-ask"; break;
            }

            return css;
        }

    }
}
