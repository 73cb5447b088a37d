/*
 * Answers AJAX calls for the vote feature, chosen by the query value "t". The calls cast a vote,
 * mark a vote as not of interest, read or save the viewer's comment, list, add or delete replies,
 * and delete a vote. start parses "id" once, stops on 0, and passes the shared query values to one
 * handler per type. Most handlers write a short text or HTML fragment and end the response;
 * DelVote and DelReply write nothing themselves. Both deletions pass the current UserID to the
 * Home layer together with the id.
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
using SollaDor.Common;
using SollaDor.Home;
using SollaDor.Model;
namespace SollaDor.Web.inc.Ajax.vote
{
	public class vote : UserPage
	{
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
		{
			Response.CacheControl = "no-cache";
			start();
		}

        protected void start()
        {
            string type = Request.QueryString["t"];
            string ids = Request.QueryString["id"];
            string option = Request.QueryString["option"];
            string comm = Request.QueryString["comm"];
            string pid = Request.QueryString["pid"];
            string uid = Request.QueryString["uid"];
            // Convert.ToInt32 turns a missing id into 0, and a non-numeric id throws.
            int id = Convert.ToInt32(ids);

            // This check applies to every type, including replylist and goreply, which mainly work
            // from pid.
            if (id == 0) Response.End(); 

            // An unknown type writes nothing, and the response is not ended here.
            switch (type)
            {
                case "disvote":
                    DisVote(id);
                    break;
                case "tovote":
                    ToVote(id, comm,option);
                    break;
                case "getcomm":
                    GetComm(id);
                    break;
                case "savecomm":
                    SaveComm(id, comm);
                    break;
                case "replylist":
                    ReplyList(Convert.ToInt32(pid));
                    break;
                case "goreply":
                    // The reply is stored under the current UserID. The uid query value goes to
                    // VoteComm.Add only as its second argument.
                    VGoreply(Convert.ToInt32(pid), id, comm, Convert.ToInt32(uid));
                    break;
                case "delreply":
                    DelReply(Convert.ToInt32(ids));
                    break;
                case "delvote":
                    DelVote(Convert.ToInt32(ids));
                    break;
            }
        }

        protected void DelVote(int ID)
        {
            Vote v = new Vote();
            v.Del(ID,UserID);
        }

        protected void DelReply(int ID)
        {
            VoteComm v = new VoteComm();
            v.Del(ID,UserID);
        }

        /// <summary>
        /// After adding the reply, this calls ReplyList(PID), so the caller gets the refreshed
        /// reply list for that parent in the same response.
        /// </summary>
        protected void VGoreply(int PID,int VoteID,string comm,int uid)
        {
            VoteComm c = new VoteComm();
            VoteCommInfo info = new VoteCommInfo();
            info.ID = 0;
            info.PID = PID;
            info.UserID = UserID;
            info.VoteID = VoteID;
            info.Content = comm;
            info.AddTime = DateTime.Now;

            c.Add(info, uid); 

            ReplyList(PID);
        }

        protected void ReplyList(int PID)
        {

            System.Text.StringBuilder r = new System.Text.StringBuilder(); 
            
            //没有回复信息
            if(PID==0)
            {
                r.Append("");
            }
            else
            {
                VoteComm vc = new VoteComm();
                User user = new User(); 
                List<VoteCommInfo> vci = vc.List(PID);
                for(int v=0;v< vci.Count;v++)
                 {
                    UserInfo u=new UserInfo();
                    // The user is looked up once for each reply, so a long list means many user
                    // lookups.
                    u = user.GetUserInfo(vci[v].UserID);
                    // Only the viewer's own replies get a wrapper with id "sapnreply_" plus the
                    // reply ID, along with a delete link that calls delvreply after confirmation.
                    // Other replies get a plain row. Reply content is HTML-encoded in both cases.
                    if (u.UserID == UserID)
                    {
                        r.Append("<div id=\"sapnreply_" + vci[v].ID + "\" class=\"nl\"><span class=\"nl\"><a href=\"" + rooDir + "/user/?r=" + u.UserID + "\">" + u.Username + "</a>：" + Input.HtmlEncode(vci[v].Content) + " <span class=\"time\">" + Public.getTimeEXSpan(vci[v].AddTime) + "</span></span> <span class=\"delete\"><a href=\"javascript:void(0)\" onclick=\"javascript:Confirm(this,'确定删除此回复吗？','删除',function(){delvreply((" + vci[v].ID + "))})\" title=\"删除此信息\">删除</a></span><div class=\"c\"></div></div>");
                    }
                    else
                    { 
                        r.Append("<div class=\"nl\"><a href=\"" + rooDir + "/user/?r=" + u.UserID + "\">" + u.Username + "</a>：" + Input.HtmlEncode(vci[v].Content) + " <span class=\"time\">" + Public.getTimeEXSpan(vci[v].AddTime) + "</span></div><div class=\"c\"></div>");
                     }                     
                 }                
            }   
            Response.Write(r.ToString());
            Response.End();
        }

        protected void GetComm(int ID)
        {
            ToVote tv = new ToVote();
            ToVoteInfo tvinfo = new ToVoteInfo();

            // Writes the comment the viewer stored for this vote, HTML-encoded.
            tvinfo = tv.Info(ID, UserID);
            Response.Write(Input.HtmlEncode(tvinfo.Content));
            Response.End();
        }

        protected void SaveComm(int ID,string Comm)
        {
            ToVote tv = new ToVote();
            ToVoteInfo tvinfo = new ToVoteInfo();

            // The comment is stored as a ToVote record with an empty OptionID. It is then echoed
            // back HTML-encoded.
            tvinfo.ID = 0;
            tvinfo.OptionID = "";
            tvinfo.UserID=UserID;
            tvinfo.VoteID = ID;
            tvinfo.Content = Comm;

            tv.Add(tvinfo);

            Response.Write(Input.HtmlEncode(Comm));
            Response.End();
        }

        protected void DisVote(int ID)
        { 
            DisVote dv = new DisVote();
            Vote v = new Vote();
            DisVoteInfo dvinfo=new DisVoteInfo();
            VoteInfo vinfo = new VoteInfo();
            
            dvinfo.ID=0;
            dvinfo.UserID=UserID;
            dvinfo.VoteID = ID;

            // The not-interested record is added first. The vote's title is then read to build the
            // reply, which links to vote.aspx?r=ID.
            dv.Add(dvinfo);

            vinfo=v.Info(ID);

            Response.Write("<p><a href=\"vote.aspx?r=" + ID + "\">" + Input.HtmlEncode(vinfo.Title)+"</a></p><p>不感兴趣。</p>");

            Response.End(); 
        }

        protected void ToVote(int ID,string Comm,string Option)
        {
            Vote v = new Vote();
            VoteInfo visions = new VoteInfo();

            bool flag = true;
            // flag is false only when both the comment and the option are blank after trimming. It
            // decides which reply text is written at the end.
            if (Comm.Trim() == "" && Option.Trim() == "") flag = false;
            
            visions = v.Info(ID);
            
            DateTime now = DateTime.Now;
            DateTime etime = visions.EndTime;

            // TimeSpan.Days counts whole days. So a vote counts as expired only once now is at
            // least 24 hours past EndTime; for example, 23 hours past still gets through.
            if (now.Subtract(etime).Days > 0)
            {
                Response.Write("0|此投票已过期。");
                Response.End(); 
            }

            //判断用户是否投过票。
            ToVote tv = new ToVote();
            // Response.End stops execution, so a user who already has a record for this vote never
            // reaches the Add below.
            if (tv.IsVote(UserID, ID))
            {
                Response.Write("0|已经投过了，不能再投票了。");
                Response.End(); 
            }

            ToVoteInfo tvinfo = new ToVoteInfo();
            tvinfo.ID = 0;
            tvinfo.OptionID = Option;
            tvinfo.UserID = UserID;
            tvinfo.VoteID = ID;
            tvinfo.Content =  Comm;

            tv.Add(tvinfo);

            string xresult=string.Empty;
            if(flag)
            {
                xresult = "1|投票成功 。";
            }
            else
            {
                xresult = "0|>投票失败。参数传递错误！";
            }

            // The reply has the form "status|message", where 1 means success and 0 means refusal.
            Response.Write(xresult);
            Response.End(); 
        }
	}
}
