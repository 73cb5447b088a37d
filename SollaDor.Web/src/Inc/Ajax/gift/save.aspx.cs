/*
 * Handles an Ajax request that sends a gift from the signed-in user to a friend and replies with a
 * short text or HTML fragment. Page_Load first refuses accounts whose email is not activated. It
 * then validates the friend, gift and send-type ids from the query string, compares the user's
 * points with the gift's point price, and stores the gift. Points are charged only after the save
 * succeeds. Each refusal writes a message and calls Response.End, which stops the request, so
 * every later step relies on the earlier checks having halted bad input. The client receives the
 * literal text "succ" on success.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.Common;
using SollaDor.UI.Page;
using SollaDor.UI.Control;
using SollaDor.Config;
using SollaDor.Model;
using SollaDor.Manage;
using SollaDor.Home;

namespace SollaDor.Web.inc.Ajax.gift
{
    public partial class save : UserPage 
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            #region "检查是否激活"

            // A non-empty result from ReturnIsNotEmail stops the request with an activation
            // prompt; the link passes UserID to EmailActive.aspx as the r parameter.
            if (ReturnIsNotEmail() != string.Empty)
            {
                Response.Write("<span class=\"font14\">您需要激活电子邮件后才能进行此操作。</span><a href=\"" + rooDir + "/EmailActive.aspx?r=" + UserID + "\">点这里激活邮箱</a>");
                Response.End();
            }
            #endregion


            //赠送礼物
                string friendID = Request.QueryString["rID"];
                string giftid = Request.QueryString["gid"];
                string senderID = UserID.ToString();
                string giftType = Request.QueryString["gtype"];
                string content = Request.QueryString["content"] ?? "";
                DateTime sendTime = DateTime.Now;

                //效验

                if (!Input.IsInteger(friendID))
                {
                    Response.Write("请选择好友，不允许自己输入！");
                    Response.End();
                }
                if (friendID == UserID.ToString())
                {
                    Response.Write("自己赠送给自己？不能自己赠送给自己！");
                    Response.End();
                }
                if (!Input.IsInteger(giftid))
                {
                    Response.Write("礼物选择不正确！");
                    Response.End();
                }
                if (!Input.IsInteger(giftType))
                {
                    Response.Write("选择赠送给方式！");
                    Response.End();
                }
                if (!Input.IsInteger(giftType))
                {
                    Response.Write("选择赠送给方式！");
                    Response.End();
                }
                //效验积分

                Home.Gift gt = new Home.Gift();

                //消费积分
                //查询用户积分
            UserInfo uif=new 	UserInfo();
          
            User us = new User();
            uif = us.GetUserInfo(UserID);
               // The balance is read once, before the gift row is read, and is compared only with
               // the gift's Point column below.
               int count=uif.integral;
                // giftCost and giftName keep these defaults when GiftInfo returns no row or the
                // gift's Point is 0 or less, so such a gift is saved without any points being
                // charged.
                int giftCost = 0;
                string giftName = "";
                IDataReader dr = gt.GiftInfo(Convert.ToInt32(giftid));
                // Only the first row of the reader is used.
                if (dr.Read())
                {
                    int integral = Convert.ToInt32(dr["Point"].ToString());
                    if (integral > 0)
                    {
                        // Only a strictly lower balance is refused. Example: with 30 points and a
                        // gift priced 50, the request ends here; with exactly 50 points it goes on
                        // and giftCost becomes 50.
                        if (count < integral)
                        {
                            Response.Write("<b>您的积分不足以购买此礼物！<a href=\"" + rooDir + "/help?r=GetPoint\" target=\"_blank\" style=\"cursor:help;\">查看积分政策</a></>");
                            Response.End();
                        }
                        else {
                            //开始赠送
                            giftCost = integral;
                            giftName = dr["gName"].ToString();

                        }

                    }
                
                }
                // The reader is closed before SaveGift and the points update run.
                dr.Close();
              
          

                // SaveGift must return a positive value to count as success; any other value
                // writes nothing, so the client gets an empty response rather than a message.
                if (gt.SaveGift(Convert.ToInt32(friendID), Convert.ToInt32(giftid), UserID, Convert.ToInt16(giftType), content, sendTime) > 0)
                {
                    if (giftCost > 0)
                    {
                        // The charge runs only after the gift row is stored, so a failed save
                        // costs no points. The log text names the gift.
                        us.updateinte(UserID,   giftCost, 0, 1, "赠送别人礼物(" + giftName + ")。");
                    }
                    Response.Write("succ");
                    Response.End();

                }

        }
    }
}
