/*
 * Shows the share-posting page and handles its submission, which arrives as query-string values
 * with postaction=add. A submitted link is stored through Home.Share.Add as a public, unlocked
 * link share from the current user. It goes either to the single user id in Hid_UserID (postType
 * 0) or to everyone, and the browser is then redirected to postshare.aspx with result=1 or
 * result=error. A result value on this page's own query string is shown as a success or error
 * message in GetMessage.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.Common;

using SollaDor.UI.Control;
using SollaDor.Config;
using SollaDor.UI.Page;
using SollaDor.Model;
using SollaDor.Manage;
using SollaDor.Home;

namespace SollaDor.Web.user.share


{   
    public partial class PostShareComment : UserPage
    {
       /// <summary>
       /// myID and the G fields are public so the page markup can read the current user id and the
       /// echoed action, url and text values.
       /// </summary>
       public int myID;
        public string Gaction = string.Empty;
        public string Gurl = string.Empty;
        public string Gcontent = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            base.GetIsNotEmail();
            Gaction = Request.QueryString["action"];
            string Gpostaction = Request.QueryString["postaction"];
            Gurl = Request.QueryString["url"];
            Gcontent = Request.QueryString["txtcontent"];
            myID = UserID;
            string retresult = Request.QueryString["result"];
            // Only "1" and "error" produce a message; any other non-empty value shows nothing.
            if (retresult != null && retresult != string.Empty)
            {
                if (retresult == "1")
                {
                    GetMessage.InnerHtml = "<div class=\"msg-succ\">恭喜！分享成功。</div>"; 
                }
                else if (retresult == "error")
                {
                    GetMessage.InnerHtml = "<div class=\"msg-error\">找不到用户，或者用户错误。</div>"; 
                }
            }
            if (Gpostaction == "add")
            {

                string friendIDgroup = Request.QueryString["FriendIDGroup"];
                string txtTitle = Request.QueryString["Title"];
                string txtContent = Request.QueryString["tcontent"];
                string postType = Request.QueryString["postType"];
                string txtUrl = Request.QueryString["shareurl"];

                string strID = Request.QueryString["Hid_UserID"];

                //发出的分享

                if (postType != null && postType != string.Empty)
                {

                    Model.ShareInfo shareModel = new Model.ShareInfo();
                    Home.Share shareBll = new Home.Share();
                    shareModel.UserID = UserID;
                    shareModel.Title = txtTitle;
                    shareModel.Description = txtContent;
                    txtUrl = txtUrl ?? string.Empty;
                    if (!txtUrl.StartsWith("http://", StringComparison.Ordinal) && !txtUrl.StartsWith("https://", StringComparison.Ordinal))
                    {
                        txtUrl = "http://" + txtUrl;
                    }
                    shareModel.Url = txtUrl;
                    shareModel.ShareType = Model.EnumShareType.链接;
                    shareModel.CaseID = 0;
                    shareModel.IsLock = Model.EnumIsLock.未锁定;
                    shareModel.PostTime = DateTime.Now;
                    shareModel.PostIP = SollaDor.Common.Public.GetClientIP();
                    shareModel.Comments = 0;
                    shareModel.Privacy = Model.EnumPrivacy.公开;

                    string resultvalue = string.Empty;


                    // postType "0" needs an integer Hid_UserID, stored as FriendIDGroup; otherwise
                    // resultvalue is "error" and nothing is saved. Any other postType stores
                    // FriendIDGroup 0 and always saves.
                    if (postType == "0")
                    {
                        //指定id
                        int frendID = 0;
                        if (Input.IsInteger(strID))
                        {
                            frendID = Convert.ToInt32(strID);
                            shareModel.FriendIDGroup = frendID;
                            resultvalue = "1";
                        }
                        else
                        {
                          
                            resultvalue = "error";
                        }

                    }
                    else
                    {
                        //分享给所有人
                        shareModel.FriendIDGroup = 0;
                        resultvalue = "1";
                    }
                    if (resultvalue == "1")
                    {
                        //发送分享
                        shareBll.Add(shareModel);
                    }
                    // The redirect goes to postshare.aspx with action=newurl, an empty url and the
                    // result value.
                    Response.Redirect("postshare.aspx?action=newurl&url=&result=" + resultvalue);
               }
            }
        }

 

        /// <summary>
        /// Returns an img tag for the current user's head image, sized to 48 by 48 pixels.
        /// </summary>
        public string GetUserHeadPic()
        {
            return "<img src=\""+GetHeadImage(UserID) + "\" style=\"width:48px;height:48px;\" />";
        }
}

}
