/*
 * Serves as the base for app pages. On each Load it runs Application.Start and then caches the
 * session user id in UserID for the derived page.
 */
using System;

namespace SollaDor.AppClient
{
    public class BasePage : System.Web.UI.Page
    {
        #region 属性
        private int _UserID;

        protected int UserID
        {
            get { return _UserID; }
        }
        #endregion

        #region 构造函数

        public BasePage()
        {
            this.Load += new EventHandler(BasePage_Load);
            this.LoadComplete += new EventHandler(BasePage_LoadComplete);
        }

        #endregion

        #region 页面方法
        public void BasePage_Load(object sender, EventArgs e)
        {
            string reqstr = Config.ServerUrl + "/iframe.htm";
            SollaDor.AppClient.Application.Start();
            // Read after Start, so an id decrypted from this request's u value is already in
            // session.
            this._UserID = SollaDor.AppClient.User.UserID;
        }

        public void BasePage_LoadComplete(object sender, EventArgs e)
        {
            
        }
        #endregion
    }
}
