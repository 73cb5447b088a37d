/*
 * Creates a photo album for the signed-in user and hands off to the photo upload page. Page_Load
 * branches three ways. A postback redirects to photoAdd.aspx with the filtered a and r values. A
 * non-postback request with form fields saves a new album. Any other request fills the r drop-down
 * with the user's existing albums. SaveAlbum reports failures through Session["ErrMSG"] and a
 * redirect back to this page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SollaDor.Model;
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.UI.Page;

namespace SollaDor.Web.user.Album
{
    public class AlbumAdd : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlForm Form1;
        protected DropDownList r;
        protected void Page_Load(object sender, EventArgs e)
        {
            // GetIsNotEmail runs before any branch.
            base.GetIsNotEmail();

            //上传完成
            if (Page.IsPostBack)
            {
                string action = Input.Filter(Request.QueryString["a"]);
                string str1 = Input.Filter(Request.QueryString["r"]);
                Response.Redirect("photoAdd.aspx?a=" + action + "&r=" + str1);
                Response.End();
            }

            //保存相册
            if (Request.Form.Count > 0)
            {
                SaveAlbum();
            }
            else
            {
                setAlbumList();
            }
        }

        //保存相册
        protected void SaveAlbum()
        {

            //参数
            string title = Input.Filter(Request.Form["title"]);
            string desc = Input.Filter(Request.Form["desc"]);
            string attr = Input.Filter(Request.Form["attr"]);
            string groupid = Input.Filter(Request.Form["groupid"]);

            // An empty filtered title stores the error in the session and redirects;
            // Response.Redirect ends the response by default, so the save does not run.
            if (title == "")
            {
                Session["ErrMSG"] = "<ul><li>相册的名称不能为空</ul>";
                Response.Redirect("AlbumAdd.aspx");
            }

            //敏感关键字检查
            string CheckKeyReslut = Public.CheckKey(desc, true);
            if (CheckKeyReslut != "")
            {
                desc = desc.Replace(CheckKeyReslut, "***");
            }

            int GroupID = 0;
            // A missing or non-numeric groupid is caught and silently leaves the group at 0.
            try
            {
                GroupID = int.Parse(groupid);
            }
            catch
            {
            }


            //添加相册
            SollaDor.Home.Album MyAlbum = new SollaDor.Home.Album();
            AlbumInfo MyAlbuminfo = new AlbumInfo();
            MyAlbuminfo.Title = title;
            MyAlbuminfo.UserID = UserID;
            MyAlbuminfo.Description = desc;
            MyAlbuminfo.ImagesCount = 0;
            MyAlbuminfo.CreateTime = DateTime.Now;
            MyAlbuminfo.GroupID = GroupID;
            // Values "0" to "3" pick the four EnumPrivacy members in order; any other value,
            // including a missing one, falls back to EnumPrivacy.完全公开.
            switch (attr)
            {
                case "0":
                    MyAlbuminfo.Privacy = EnumPrivacy.完全公开;
                    break;
                case "1":
                    MyAlbuminfo.Privacy = EnumPrivacy.好友分享;
                    break;
                case "2":
                    MyAlbuminfo.Privacy = EnumPrivacy.好友可见;
                    break;
                case "3":
                    MyAlbuminfo.Privacy = EnumPrivacy.自己可见;
                    break;
                default:
                    MyAlbuminfo.Privacy = EnumPrivacy.完全公开;
                    break;
            }
            // When Add returns a positive value, the stale error is cleared and the user goes to
            // PhotoAdd.aspx with the id from LastAlbumID for this user.
            if (MyAlbum.Add(MyAlbuminfo) > 0)
            {
                Session.Remove("ErrMSG");
                Response.Redirect("PhotoAdd.aspx?r=" + MyAlbum.LastAlbumID(UserID));
            }
            else
            {
                Session["ErrMSG"] = "<li>添加相册失败</li>";
            }

            // The failure text is wrapped in a ul element before the redirect back to this page,
            // where the markup can show it.
            if (Convert.ToString(Session["ErrMSG"]) != "")
            {
                Session["ErrMSG"] = "<ul>" + Convert.ToString(Session["ErrMSG"]) + "</ul>";
            }
            Response.Redirect("AlbumAdd.aspx");
        }

        /// <summary>
        /// Clears and refills the r drop-down with the user's albums, using the title as the text
        /// and AlbumID as the value.
        /// </summary>
        protected void setAlbumList()
        {

            //生成下拉菜单
            SollaDor.Home.Album MyAlbum = new SollaDor.Home.Album();

            System.Collections.Generic.List<AlbumInfo> list = MyAlbum.AlbumList(UserID);
            r.Items.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                ListItem li = new ListItem();

                li.Text = list[i].Title;
                li.Value = Convert.ToString(list[i].AlbumID);
                r.Items.Add(li);
            }

        }
    }
}
