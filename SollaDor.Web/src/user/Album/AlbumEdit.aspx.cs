/*
 * Lets a user edit an album's title, description and privacy, and shows a confirmation after a
 * save. Page_Load reads the album key r and loads the album into ABI. Before doing anything else,
 * it checks that the current user owns the album or is an admin. A first visit fills the privacy
 * list from ABI. A postback runs saveEdit, which updates that loaded record; when the edit returns
 * 1, the page redirects to itself with s=1 so that the success message shows.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.Model;
using SollaDor.Home;
using SollaDor.Manage;
using SollaDor.UI.Page;

namespace SollaDor.Web.user.Album
{
    /// <summary>
    /// user.Album.AlbumEdit 的摘要说明
    /// </summary>
    public class AlbumEdit : UserPage
    {
        #region 构造函数
        public AlbumEdit()
        {
        }
        #endregion

        #region 变量
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl MSG;
        protected HtmlForm Form1;
        /// <summary>
        /// Filled by setCurrentAlbumInfo. saveEdit and setSelectList both read it, so it must be
        /// loaded before either one runs.
        /// </summary>
        protected AlbumInfo ABI = new AlbumInfo();
        protected string R = string.Empty;
        protected DropDownList attr;

        #endregion

        #region 运行时
        protected void Page_Load(object sender, EventArgs e)
        {
            // Album key from the query string, filtered. It must be numeric, because
            // setCurrentAlbumInfo converts it with Convert.ToInt32.
            R = Input.Filter(Request.QueryString["r"]);
            string s = Request.QueryString["s"];
            if (s == "1")
            {
                MSG.Visible = true;
                MSG.InnerHtml = "<div class=\"msg-succ\">修改相册成功！</div>";
            }
            else
            {
                MSG.Visible = false;
            }
            if (string.IsNullOrEmpty(R))
            {
                PageError("缺少必要的参数", RawUrl);
            }
            setCurrentAlbumInfo();
            if (UserID != ABI.UserID && !IsAdmin())
            {
                PageError("不是你的相册，你没有权限修改", RawUrl);
            }

            if (Page.IsPostBack)
            {
                //保存修改
                if (saveEdit() == 1)
                {
                    // Redirecting after a successful save means a browser refresh reloads the page
                    // with s=1 instead of posting the form again.
                    Response.Redirect("AlbumEdit.aspx?s=1&r=" + R);
                }
            }
            else
            {
                //查询条件初始化
                setSelectList();
            }
        }
        #endregion

        #region 查找当前相册信息
        protected void setCurrentAlbumInfo()
        {
            SollaDor.Home.Album aba = new SollaDor.Home.Album();
            ABI = aba.Info(Convert.ToInt32(R));
        }
        #endregion

        #region 保存修改
        protected int saveEdit()
        {
            string str_desc = Request.Form["desc"];
            string str_title = Request.Form["title"];
            if (string.IsNullOrEmpty(str_title))
            {
                MSG.Visible = true;
                MSG.InnerHtml = "相册的名称不能为空";
                // Returning 0 keeps the user on the page with this message instead of redirecting.
                return 0;
            }
            AlbumInfo AIB = ABI;
            SollaDor.Home.Album aba = new SollaDor.Home.Album();
            AIB.Description = Input.Filter(str_desc);
            AIB.Title = Input.Filter(str_title);

            //屏蔽词
            string key = Public.CheckKey(AIB.Description, true);
            // Only the single key returned by CheckKey is masked, but Replace masks every
            // occurrence of it. With key "bad", "bad and bad" becomes "*** and ***". The title is
            // not checked.
            if (key != "")
            {
                AIB.Description = AIB.Description.Replace(key, "***");
            }
            // Form values "0" to "3" map to the four privacy levels in the order setSelectList
            // lists them. Anything else, including a missing field, falls back to ALL.
            switch (Request.Form["attr"])
            {
                case "0":
                    AIB.Privacy = EnumPrivacy.ALL;
                    break;
                case "1":
                    AIB.Privacy = EnumPrivacy.SameClass;
                    break;
                case "2":
                    AIB.Privacy = EnumPrivacy.Friend;
                    break;
                case "3":
                    AIB.Privacy = EnumPrivacy.Owner;
                    break;
                default:
                    AIB.Privacy = EnumPrivacy.ALL;;
                    break;
            }
            // Page_Load treats only a return value of 1 as success.
            return aba.Edit(AIB);
        }
        #endregion

        #region 初始化 相册的 隐私选项
        protected void setSelectList()
        {
            // Adds four items whose values "0" to "3" are the same strings saveEdit switches on.
            for (int i = 0; i < 4; i++)
            {
                switch (i)
                {
                    case 0:
                        ListItem li0 = new ListItem("全站用户可见", "0");
                        attr.Items.Add(li0);
                        break;
                    case 1:
                        ListItem li1 = new ListItem("相同网络用户及好友可见", "1");
                        attr.Items.Add(li1);
                        break;
                    case 2:
                        ListItem li2 = new ListItem("仅好友可见", "2");
                        attr.Items.Add(li2);
                        break;
                    case 3:
                        ListItem li3 = new ListItem("仅自己可见", "3");
                        attr.Items.Add(li3);
                        break;
                }
            }
            // Preselects the stored setting by casting the enum to its number. This lands on the
            // right item only while the enum values run from 0 to 3 in the same order as the items
            // added above.
            attr.SelectedIndex = Convert.ToInt32(ABI.Privacy);
        }
        #endregion
    }
}
