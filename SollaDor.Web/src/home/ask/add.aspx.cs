/*
 * Page for posting a question that pays points as a reward. With a=child it serves as an AJAX
 * endpoint, returning a select of subclasses for "pid". Otherwise Page_Load loads the user's
 * points, builds the reward drop-down from the "intel" weight, and fills the top-level classes.
 * Button1_Click then reads the posted form, checks it, and redirects back with an error list in
 * "r". If it passes, it saves the question and deducts the base cost plus the reward. Page_Load
 * runs before the click handler, so isjiFen and myJiFen are always fresh when the click handler
 * uses them.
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
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.UI.Page;

namespace SollaDor.Web.home.ask
{
    public class add : UserPage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl askTitle;
        protected HtmlGenericControl li_none;
        protected HtmlGenericControl li_my;
        protected HtmlGenericControl li_all;
        protected HtmlGenericControl li_isclose;
        protected HtmlGenericControl li_unclose;
        protected HtmlGenericControl li_ji;
        protected HtmlGenericControl DivMsg;
        protected HtmlGenericControl DivMsg1;
        protected HtmlForm form1;
        protected TextBox TxtTitle;
        protected TextBox TxtContent;
        protected TextBox TxtTag;
        protected FileUpload TxtPic;
        protected DropDownList TxtClassID;
        protected DropDownList TxtJiFen;
        protected CheckBox TxtJinji;
        protected Button Button1;
        /// <summary>
        /// Base cost of asking, equal to 20 × the configured weight, which is added to any reward
        /// when checking and deducting points.
        /// </summary>
        public int isjiFen = 0;
        /// <summary>
        /// The current user's points, loaded in Page_Load on every non-AJAX request.
        /// </summary>
        public int myJiFen = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            string type = Request.QueryString["a"];
            if (type == "child")
            {
                // Convert.ToInt32 turns a missing pid into 0, which asks for the top-level
                // classes.
                GetChildClass(Convert.ToInt32(Request.QueryString["pid"]));
            }
            else
            {
                if (!string.IsNullOrEmpty(Request.QueryString["r"]))
                {
                    DivMsg1.Visible = true;
                    // The text is encoded first and then only the <li> and </li> tags are
                    // restored, so the error list from Button1_Click shows as list items while
                    // other markup stays inert.
                    DivMsg1.InnerHtml = HttpUtility.HtmlEncode(Request.QueryString["r"]).Replace("&lt;li&gt;", "<li>").Replace("&lt;/li&gt;", "</li>");
                }
                User UserBll = new User();
                UserInfo UserModel = new UserInfo();
                UserModel = UserBll.GetUserInfo(UserID);
                myJiFen = UserModel.integral;//获得用户的积分
                int weight = Convert.ToInt32(Public.GetXMLValue("intel"));//获得权重
                // Example: with weight 2, asking costs 40 points before any reward.
                isjiFen = weight * 20;
                // Adds eleven options from 0 to 100 × weight in steps of 10 × weight; with weight
                // 2 they are 0, 20, …, 200.
                for (int i = 0; i <= 10; i++)//循环添加悬赏积分
                {
                    string fen = (i * weight * 10).ToString();
                    TxtJiFen.Items.Add(new ListItem(fen + "分", fen));
                    TxtJiFen.DataBind();
                }
                GetClass(TxtClassID, 0);

            }
        }
        /// <summary>
        /// 获取所有子分类
        /// </summary>
        /// <param name="Pid"></param>
        protected void GetChildClass(int Pid)
        {
            Ask ask = new Ask();
            DataTable dt = ask.GetAskClass(Pid, 1);
            // The select's id and name match the form field "TxtchildClassID" that Button1_Click
            // reads first when picking the class.
            string strList = "<select id=\"TxtchildClassID\" name=\"TxtchildClassID\">";
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    strList = strList + "<option value=\"" + dt.Rows[i]["ID"].ToString() + "\">" + dt.Rows[i]["ClassName"].ToString() + "</option>";
                }
            }
            else
            {
                // With no subclasses the single option has an empty value, so Button1_Click falls
                // back to the top-level TxtClassID.
                strList = strList + "<option value=\"\">无下级分类</option>";
            }
            strList = strList + "</select>";
            dt.Clear();
            dt.Dispose();
            Response.Write(strList);
            Response.End();
        }
        /// <summary>
        /// 获得所有分类
        /// </summary>
        /// <param name="l"></param>
        /// <param name="Pid"></param>
        protected void GetClass(DropDownList l, int Pid)
        {

            Ask ask = new Ask();
            DataTable dt = ask.GetAskClass(Pid, 1);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    l.Items.Add(new ListItem(dt.Rows[i]["ClassName"].ToString(), dt.Rows[i]["ID"].ToString()));
                }
            }
            dt.Clear();
            dt.Dispose();
            l.DataBind();

        }
        /// <summary>
        /// 发布问题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Button1_Click(object sender, EventArgs e)
        {
            AskInfo askInfo = new AskInfo();//定义问题信息
            Ask ask = new Ask();//实例化问题处理类
            string msg = string.Empty;//错误消息
            #region 取值
            int _ParentID = 0; // 父级ID 默认为
            
            // Values are read by name from Request.Form, not from the server controls, so the
            // field names in the markup must match.
            string _Title = Request.Form["TxtTitle"];//取值问题的标题
            if(!string.IsNullOrEmpty(Request.Form["TxtTitle"]))
            {
                _Title = Request.Form["TxtTitle"];//取值问题的标题             
            }
            else
            {
                msg= msg+"<li>栏目不能为空</li>";
            }
           
            string _Content = string.Empty;//问题的内容
            if (!string.IsNullOrEmpty(Request.Form["TxtContent"]))
            {
                _Content = Request.Form["TxtContent"];//取值问题的内容

            }
            else
            {
                msg = msg + "<li>内容不能为空</li>";               
            }
            string _Tag = string.Empty;//标签
            if (!string.IsNullOrEmpty(Request.Form["TxtTag"]))
                _Tag = Request.Form["TxtTag"];//设置标签
            string _Pic = string.Empty;//上传图片 用来记住地址
            string file = string.Empty;//上传图片的名称
            string filepath = "uploads/ask";//上传的路径
            // The file is saved before the checks below, so it stays stored even when the post is
            // then sent back with errors. _Pic keeps the relative path "uploads/ask/{file}".
            if (TxtPic.HasFile)//如果有文件
            {
                Input.UploadFile(TxtPic.PostedFile, filepath, out file);//上传文件
                _Pic = filepath + "/" + file;
            }
            int _jifen = 0;//设置悬赏的积分  
            if (!string.IsNullOrEmpty(Request.Form["TxtJiFen"]))
            {
                // Convert.ToInt32 throws on a non-numeric value instead of adding an error
                // message.
                _jifen = Convert.ToInt32(Request.Form["TxtJiFen"]);
            }
            int _isJinji =0;//设置为紧急
            if (TxtJinji.Checked)
            {
                _isJinji = 1;

            }
            // Example: weight 2 and a 60-point reward give 40 + 60 = 100, which must not exceed
            // myJiFen.
            int xuanShangJiFen= isjiFen + _jifen;//获得需要扣除的积分
            if (myJiFen < xuanShangJiFen)
            {
                msg = msg + "<li>你积分不够</li>";
            }
            int classid = 0;//获得分类ID
            // A posted subclass takes priority; the top-level class is used only when no subclass
            // value was posted.
            if (!string.IsNullOrEmpty(Request.Form["TxtchildClassID"]))
            {
                classid = Convert.ToInt32(Request.Form["TxtchildClassID"]);

            }
            else
            {
                if (!string.IsNullOrEmpty(Request.Form["TxtClassID"]))
                {
                    classid = Convert.ToInt32(Request.Form["TxtClassID"]);

                }
                else
                {
                    msg = msg + "<li>栏目不能为空</li>";
                }
            }
            #endregion
            if (msg != string.Empty)
            {
                // Response.Redirect ends the request here, so a post with any error never reaches
                // the save below. The messages travel unencoded in the "r" query value.
                Response.Redirect("add.aspx?r=" + msg);
            }
            askInfo.UserID = UserID;//发站信息ID
            askInfo.Title = _Title;//标题
            askInfo.Tag = _Tag;//标签
            askInfo.Pic = _Pic;//图片           
            askInfo.ParentID = _ParentID;//父级ID
            askInfo.jiFen = _jifen;//添加悬赏积分
            // Whether a new question starts locked comes from the "isCheckAsk" configuration
            // value.
            askInfo.IsLock = Convert.ToInt32(Public.GetXMLValue("isCheckAsk"));//处理问题是否有防广告等需要的条件
            askInfo.IsJinji = _isJinji;//是否设置为紧急问题 1是紧急
            askInfo.isClose = 0;//问题是否关闭 0是没有
            askInfo.CreatTime = DateTime.Now;//创建问题的时间
            askInfo.Content = _Content;//问题的内容
            askInfo.Click = 0;//问题点击次数
            askInfo.ClassID = classid;// 问题的分类
            // The total cost is passed with the question so the Ask layer can deduct it. A result
            // of zero or less shows no message and leaves the form on the page.
            if (ask.Add(askInfo, xuanShangJiFen, 0) > 0)
            {
                PageRight("问题已经提交。", rooDir+"/home/ask?r=my");
            }
        }

    }

}
