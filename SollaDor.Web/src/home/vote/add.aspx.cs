/*
 * Creates a vote and its options. Page_Load calls GetIsNotEmail, turns off caching and data-binds
 * the page. On click, after the page validators pass, check reads OpNum and the Option_1..Option_n
 * fields into option and returns true when it finds an error. Only when it returns false is the
 * VoteInfo added, each non-blank option saved under the new VoteID, and the browser redirected to
 * the vote page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SollaDor.Home;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.vote
{
    public partial class add : UserPage
    {
        /// <summary>
        /// Slots 1 to 20 hold the posted options and slot 0 is unused; an OpNum above 20 throws
        /// IndexOutOfRangeException in check.
        /// </summary>
        string[] option = new string[21];
        protected void Page_Load(object sender, EventArgs e)
        {
            GetIsNotEmail();
            Response.CacheControl = "no-cache";

            this.DataBind();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (this.Page.IsValid)
            {
                // check returns true on error, so the empty branch leaves the page showing the
                // error that check set.
                bool isValid = check();
                if (isValid == true)
                {
                }
                else
                {
                    Vote bll = new Vote();
                    SollaDor.Model.VoteInfo model = new SollaDor.Model.VoteInfo();
                    VoteOption bllVOption = new VoteOption();
                    model.ID = 0;
                    model.Title = Title.Text;
                    model.Intro = Intro.Text;
                    model.UserID = UserID;
                    model.AddTime = System.DateTime.Now;
                    // Mode.Text is the RadioButtonList's selected value and must parse as an int.
                    model.Mode = System.Convert.ToInt32(Mode.Text);
                    if (isEnd.Checked == true)
                        model.EndTime = System.Convert.ToDateTime(EndTime.Value);
                    else
                        model.EndTime = System.Convert.ToDateTime("3000-01-01");
                    model.JCnt = 0;
                    if (IsFriend.Checked == true)
                        model.IsFriend = 1;
                    else
                        model.IsFriend = 0;
                    // The id returned by Add links each option row to this vote.
                    int VoteID = bll.Add(model);


                    // The loop starts at 1 to match the Option_1 field names, and blank entries
                    // are skipped.
                    for (int i = 1; i < option.Length; i++)
                    {
                        if ((option[i] != null) && (option[i].Trim() != ""))
                        {
                            SollaDor.Model.VoteOptionInfo mOption = new SollaDor.Model.VoteOptionInfo();
                            mOption.ID = 0;
                            mOption.OptionName = option[i];
                            mOption.VoteID = VoteID;
                            mOption.Cnt = 0;
                            bllVOption.Add(mOption);
                        }
                    }
                    Response.Redirect("vote.aspx?r=" + VoteID);
                }
            }
        }
        //验证
        protected bool check()
        {
            // A missing OpNum converts to 0, so the loop does not run and the no-options error is
            // shown.
            string a = Request.Form["OpNum"];

            int op = 0;
            for (int i = 1; i <= System.Convert.ToInt32(a); i++)
            {
                string str = Request.Form["Option_" + i];
                if ((str != null) && (str.Trim() != ""))
                {
                    op++;
                }
                // Raw values are stored, blanks included; blanks are filtered out when options are
                // saved.
                option[i] = str;
            }
            if (op == 0)
            {
                ShowErr("请填写投票选项", div_Error);
                return true;
            }
            else
            {
                if (isEnd.Checked)
                {
                    if (EndTime.Value.Trim() == "")
                    {
                        ShowErr("结束时间不能为空", div_Error);
                        return true;
                    }
                    else
                    {
                        DateTime Tendtime = System.DateTime.Now;
                        try
                        {
                            Tendtime = System.Convert.ToDateTime(EndTime.Value);
                        }
                        catch
                        {
                            ShowErr("结束时间格式错误", div_Error);
                            return true;
                        }
                        // ts.Days is positive only when the end time is at least a full day before
                        // now. An end time earlier today gives Days 0 and is accepted, while
                        // yesterday at this hour is rejected.
                        TimeSpan ts = System.DateTime.Now - Tendtime;
                        if (ts.Days > 0)
                        {
                            ShowErr("结束时间不能小于今天", div_Error);
                            return true;
                        }
                    }
                }
                return false;
            }
        }
    }
}
