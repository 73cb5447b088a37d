/*
 * Admin list of apps. On first load it applies any del or lock action named in the query string,
 * then fills the app repeater and the app-type filter bar from the same query. bind picks one of
 * three paged queries from c and key. lockState and iSState are helpers the row template can call
 * to format each app's status and review link.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.ApiInterface;
using SollaDor.Home;
using SollaDor.Config;
using SollaDor.UI.Page;
using SollaDor.UI.Control;
using System.Collections.Generic;
using SollaDor.Model;

namespace SollaDor.Web.system.app
{
    public partial class index : ManagePage
    {
        protected string sort = "app";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                string querytype = this.Request.QueryString["type"];
                int id = 0;
                string value = this.Request.QueryString["value"];
                // A missing or non-numeric id leaves id at 0, and that 0 is still passed to the
                // action.
                int.TryParse(this.Request.QueryString["id"],out id);
                if (!string.IsNullOrEmpty(querytype))
                {//删除&解锁&锁定
                    switch(querytype.ToLower())
                    {
                        case "del"://删除应用

                            App.Delete(id);

                            break;
                        case "lock":                            

                            // Any value other than empty or "0" locks; the review link built by
                            // iSState passes 0, so it takes the unlock path.
                            if (!string.IsNullOrEmpty(value) && value != "0") //锁定
                            {
                                App.Lock(id);
                            }
                            else //审核通过
                            {
                                App.UnLock(id);
                            }
                            
                            break;
                    }

                }

                // Runs after the action so the list reflects the change in the same response.
                bind();//绑定列表
                bindAppType();//绑定应用类型

            }
        }

        protected void bind()
        {
            string typestr = "manageAppList_aspx";
            SqlConditionInfo sc = null;

            string key = this.Request.QueryString["key"];//搜索关键字
            string ptype = this.Request.QueryString["c"];//应用类型
            // c=0 means all types, the same as having no c.
            if (!string.IsNullOrEmpty(ptype)&&ptype!="0")
            {
                sc = new SqlConditionInfo("@ctype", Convert.ToInt32(ptype), TypeCode.Int32);
                typestr = "manageTypeAppList_aspx";
            }
            // A keyword replaces any type filter set above, since sc and typestr are overwritten;
            // with c=3&key=abc only @likekey reaches the search query.
            if (!string.IsNullOrEmpty(key))//搜索
            {
                sc = new SqlConditionInfo("@likekey", key, TypeCode.String);
                typestr = "manageSearchAppList_aspx";
            }


            int pageCount, pageIndex;
            int pageSize = 20;
            int page = 1;
            if (!string.IsNullOrEmpty(this.Request.QueryString["Page"]))
            {
                page = Convert.ToInt32(this.Request.QueryString["Page"]);
            }
            DataTable applist = UtilPage.GetPage(typestr, page, pageSize, out pageCount, out pageIndex, sc);

            rpt.DataSource = applist;
            rpt.DataBind();
            // The pager URL always carries c= (empty when absent) and adds key whenever that
            // parameter is present, even if empty, so paging keeps the current filter.
            string url = Request.FilePath + "?c=";
            if (!string.IsNullOrEmpty(ptype))
                url += HttpUtility.UrlEncode(ptype);
            if (key != null)
                url += "&key=" + HttpUtility.UrlEncode(key);
            // Navigation is shown only when the pageIndex value from GetPage is above 1.
            if (pageIndex > 1)//首页不显示分页导航
            {
                DivPage.InnerHtml = PageNavigator.Pagination(page, pageIndex, url);
                DivPage.Visible = true;
            }
        }

        protected string lockState(object islock,object toadmin)
        {
            string msg = string.Empty;
            // For example islock 1 and toadmin 1 give the locked label followed by the red
            // submitted label in parentheses.
            int lockint = Convert.ToInt32(islock);
            msg = "正常";
            if (lockint == 1)
            {
                msg = "锁定";
            }
            string adminstr = "未提交";
            if (toadmin.ToString()=="1")
                adminstr = "<span style=\"color:Red;\">已提交</span>";//红色提示

            return  msg+"("+adminstr+")";

        }

        protected string iSState(object appid,object toadmin)
        {
            string msg = "|<span title=\"用户提交后才能审核\">审核</span>";
            // Only submitted apps get a clickable review link; the others show a plain label whose
            // tooltip says the user must submit first.
            if (toadmin.ToString()=="1")
            {
                msg = "|<a href=\"javascript:Lock('" + appid.ToString() + "',0)\"><span style=\"color:Red;\">审核</span></a>";
            }
            return msg; ;
        }

        /// <summary>
        /// 绑定应用类型
        /// </summary>
        protected void bindAppType()
        {
            string type = this.Request.QueryString["c"];
            DataTable dttype = new DataTable();
            dttype.Columns.Add("type", typeof(int));
            dttype.Columns.Add("typestr", typeof(string));
            dttype.Columns.Add("typeclass", typeof(string));

            DataRow dr = dttype.NewRow();
            dr["typeclass"] = "";
            // The leading all row (type 0) is marked current when c is absent or 0; the loop below
            // marks the entry whose key text equals c, so c=2 highlights key 2.
            if (string.IsNullOrEmpty(type)||type=="0")
            {
                dr["typeclass"] = "current";
            }
            dr["type"] = 0;
            dr["typestr"] = "全部";
            dttype.Rows.Add(dr);

            foreach (KeyValuePair<int, string> item in UserApiConfig.AppType)
            {
                dr = dttype.NewRow();
                dr["typeclass"] = "";
                if (type==item.Key.ToString())
                {
                    dr["typeclass"] = "current";
                }
                dr["type"] = item.Key;
                dr["typestr"] = item.Value;
                dttype.Rows.Add(dr);
            }
            this.apptypelist.DataSource = dttype;
            apptypelist.DataBind();
        }
        

        
    }
}
