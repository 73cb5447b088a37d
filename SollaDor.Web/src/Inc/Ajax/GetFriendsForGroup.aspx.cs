/*
 * Answers an AJAX request with the current user's friends in one group, filtered by the Key query
 * value, as plain text. Page_Load turns off caching and calls getFriendList, which writes
 * "id,name" pairs joined by "|" and then ends the response.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.UI.Page;
using SollaDor.Home;

namespace SollaDor.Web.Inc.Ajax
{
    public class GetFriendsForGroup : UserPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.CacheControl = "no-cache";
            getFriendList();
        }

        protected void getFriendList()
        {
            // When GroupID is missing or empty, nothing is written and the response is not ended
            // here.
            string gpid = Request.QueryString["GroupID"];
            string key = Request.QueryString["Key"];
            if (gpid != null && gpid != "")
            {
                UserGroup ug = new UserGroup();
                SollaDor.Model.UserGroupInfo ugInfo = new SollaDor.Model.UserGroupInfo();
                ugInfo = ug.Info(Convert.ToInt32(gpid));
                string returnStr = "";

                // 如果是自己的分组，则读取该分组下的好友，并返回字串
                if (ug.IsMyGroup(Convert.ToInt32(gpid), UserID))
                {
                    Friend f = new Friend();
                    Dictionary<int, string> dic = f.GetFriendsForGroup(UserID, Convert.ToInt32(gpid), key);

                    // 如果存在好友，则返回uid,用户名字串
                    foreach (KeyValuePair<int, string> k in dic)
                    {
                        // Each friend adds "id,name|". For example, entries {5:"a", 9:"b"} build
                        // "5,a|9,b|", and TrimEnd turns that into "5,a|9,b".
                        returnStr += k.Key + "," + k.Value + "|";
                    }
                    // 去除尾部的 "|"
                    returnStr = returnStr.TrimEnd('|');
                }

                // 输出结果
                Response.Write(returnStr);
                // A group the user does not own also reaches this point, with an empty string.
                // Callers therefore get the same reply as for an owned group that has no friends.
                Response.End();
            }
        }
    }
}
