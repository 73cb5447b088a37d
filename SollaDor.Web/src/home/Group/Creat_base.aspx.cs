/*
 * Lets a signed-in user create a group or, when a GroupID query value is present, edit one, then
 * sends them on to the group picture page. Page_Load first checks the head photo, then Check()
 * decides whether an edit may go on, and only on the first request getInfo() fills the form.
 * Submit1_ServerClick reads the same controls back, filters the bulletin, builds a UserGroupInfo
 * and either adds or edits it. The hidden Hid_GroupID carries the edited group's id from getInfo
 * to the submit handler, and its being non-empty is what marks a post as an edit.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.Config;
using SollaDor.UI.Page;
using SollaDor.Manage;

namespace SollaDor.Web.home.Group
{
    public class Creat_base : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlForm form1;
        protected HtmlInputText myKey;
        protected HtmlGenericControl div_Error;
        protected HtmlGenericControl div1;
        protected HtmlInputText Txt_GroupName;
        protected HtmlTextArea Txt_Bulletin;
        protected HtmlSelect Sel_NetWork;
        protected RadioButtonList Rad_Publicity;
        protected HtmlInputSubmit Submit1;
        protected HiddenField Hid_GroupID;

        protected void Page_Load(object sender, EventArgs e)
        {
            GetIsNotEmail();
            this.DataBind();
            Response.CacheControl = "no-cache";
            // An empty head path means no head photo is stored; the user is sent to the photo
            // upload page only when UiConfig.isUpHeadPic is "1" and Public.GetHeadLimite(2)
            // returns false, with the message URL-encoded into the Err parameter.
            string HeadPath = GetHeadPath(UserID);
            if (string.IsNullOrEmpty(HeadPath))
            {
                string EMessage = "您需要上传了头像后，才能 <b>创建群组</b>！";
                if (UiConfig.isUpHeadPic == "1" && !Public.GetHeadLimite(2))
                {
                    Response.Redirect(rooDir + "/home/space/userheadphoto.aspx?h=1&Err=" + Input.URLEncode(EMessage));
                
                }
                
            }
            // Check runs on every request, postbacks included, so the rights test for an edit is
            // repeated before any submit handler runs.
            Check();
            // The form is filled only on the first request; refilling on postback would overwrite
            // what the user typed before Submit1_ServerClick reads it.
            if (!Page.IsPostBack)
            {
                getInfo();

            }
        }

        /// <summary>
        /// Allows an edit to go on only if the user is the group's own user (IsMyGroup) or a group
        /// admin (IsGroupAdmin); anyone else gets PageError. Without a GroupID in the query string
        /// nothing is checked, because that is the create case.
        /// </summary>
        protected void Check()
        {
            string gid = Request.QueryString["GroupID"];
            if (gid != null && gid != "")
            {
                UserGroup ug = new UserGroup();
                GroupMember gme = new GroupMember();
                bool isadmin = false;
                bool isgroupuser = false;
                if (ug.IsMyGroup(Convert.ToInt32(gid), UserID))
                    isgroupuser = true;
                if (gme.IsGroupAdmin(UserID, Convert.ToInt32(gid)))
                    isadmin = true;
                if (isadmin || isgroupuser)
                {
                    if (isadmin)
                    {
                        Txt_GroupName.Disabled = true;
                        Txt_Bulletin.Disabled = true;
                        Sel_NetWork.Disabled = true;
                        Rad_Publicity.Enabled = true;
                        Submit1.Disabled = true;
                    }
                }
                else
                {
                    PageError("你不是管理员，不能设置群组信息!", "Creat_base.aspx");
                }
            }
        }
        /// <summary>
        /// Builds the network drop-down from the current user's province and, in edit mode, loads
        /// the stored group into the controls. The province is looked up through Dict.Info to get
        /// its display name, while the list value stays the numeric province id.
        /// </summary>
        protected void getInfo()
        {
            SollaDor.Home.User user = new User();
            SollaDor.Model.UserInfo userinfo = new UserInfo();

            SollaDor.Home.Dict dict = new SollaDor.Home.Dict();
            SollaDor.Model.DictAreaInfo dinfo = new DictAreaInfo(0, 0, "");

            userinfo = user.GetUserInfo(UserID);
            dinfo = dict.Info(userinfo.Province);

            System.Web.UI.WebControls.ListItem li = new ListItem();
            li.Text = dinfo.Name;
            li.Value = userinfo.Province.ToString();

            // The list gets exactly one entry, the user's province, so on create that is the only
            // network that can be posted.
            Sel_NetWork.Items.Add(li);

            //修改时，赋值信息
            string gid = Request.QueryString["GroupID"];
            if (gid != null && gid != "")
            {
                ptitle.InnerText = "修改群组";
                Submit1.Value = "保存配置";
                UserGroup ug = new UserGroup();
                GroupMember gme = new GroupMember();
                UserGroupInfo groupinfo = new UserGroupInfo();
                groupinfo = ug.Info(Convert.ToInt32(gid));
                Txt_GroupName.Value = groupinfo.GroupName;
                Txt_Bulletin.Value = groupinfo.Bulletin;
                // Setting Value selects the stored network id; it only matches the one item added
                // above when the group's network is the user's own province.
                Sel_NetWork.Value = groupinfo.NetWork.ToString();
                // The privacy enum is written as its integer value; the RadioButtonList Text
                // setter selects the item whose value equals that string.
                Rad_Publicity.Text = Convert.ToInt32(groupinfo.Publicity).ToString();
                Hid_GroupID.Value = gid;
            }
        }

        /// <summary>
        /// Validates the name, filters the bulletin, then saves the group. A non-empty Hid_GroupID
        /// makes the save an edit of that id; otherwise GroupID 0 is sent to UserGroup.Add.
        /// </summary>
        protected void Submit1_ServerClick(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                bool vste = true;
                bool isedit = false;
                if (Txt_GroupName.Value.Trim() == "")
                {
                    vste = false;
                    ShowErr("群组名称不能为空", div_Error);
                }
                else
                {
                    //检测关键词
                    string key = SollaDor.Common.Public.CheckKey(Txt_Bulletin.Value.Trim(), true);
                    // CheckKey returns the matched keyword or an empty string; every occurrence of
                    // that one word in the bulletin becomes "***", so a bulletin "hello foo" with
                    // key "foo" is stored as "hello ***".
                    if (key != "")
                    {
                        Txt_Bulletin.Value = Txt_Bulletin.Value.Replace(key, "***");
                    }
                    if (vste)
                    {
                        UserGroup ug = new UserGroup();
                        UserGroupInfo groupinfo = new UserGroupInfo();
                        if (Hid_GroupID.Value != null && Hid_GroupID.Value != "")
                            isedit = true;
                        if (isedit)
                            groupinfo.GroupID = Convert.ToInt32(Hid_GroupID.Value);
                        else
                            groupinfo.GroupID = 0;
                        // Hid_GroupID comes back from the posted form, so ownership is checked
                        // again against the id being saved rather than relying on Check().
                        if (isedit && !ug.IsMyGroup(groupinfo.GroupID, UserID))
                        {
                            PageError("你不是管理员，不能设置群组信息!", "Creat_base.aspx");
                            return;
                        }
                        groupinfo.GroupName = Txt_GroupName.Value;
                        groupinfo.UserID = UserID;
                        // Members is set to 1 and Portrait to empty on both add and edit; the
                        // picture is handled on Creat_pic.aspx.
                        groupinfo.Members = 1;
                        groupinfo.Bulletin = Txt_Bulletin.Value;
                        groupinfo.NetWork = Convert.ToInt32(Sel_NetWork.Value);
                        // Reads the selected radio value back as an integer and casts it to
                        // EnumGroupPrivacy, the reverse of the assignment in getInfo.
                        groupinfo.Publicity = (EnumGroupPrivacy)Convert.ToInt32(Rad_Publicity.Text);
                        groupinfo.Portrait = "";
                        groupinfo.State = 0;
                        groupinfo.PostTime = DateTime.Now;
                        groupinfo.PostIP = SollaDor.Common.Public.GetClientIP();
                        if (!isedit)
                        {
                            // Add returns the new group id; only a positive id sets the
                            // AddGroupIsScu cookie, and the redirect with a=0 follows either way
                            // using that returned value.
                            int g1 = ug.Add(groupinfo);
                            if (g1 > 0)
                                Response.Cookies["AddGroupIsScu"].Value = "true";
                            Response.Redirect("Creat_pic.aspx?a=0&GroupID=" + g1);
                        }
                        else
                        {
                            // EditInfo must return exactly 1 for the EditGroupIsScu cookie to be
                            // set; the redirect uses a=1 and the original hidden id.
                            if (ug.EditInfo(groupinfo) == 1)
                                Response.Cookies["EditGroupIsScu"].Value = "true";
                            Response.Redirect("Creat_pic.aspx?a=1&GroupID=" + Hid_GroupID.Value);
                        }
                    }
                }
            }
        }
    }
}
