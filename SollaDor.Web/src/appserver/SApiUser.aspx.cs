/*
 * User API: before the base page checks the key and dispatches, OnLoad parses the posted userid
 * and loads that user, answering ErrUserID or NoExistUserID otherwise; each action then reads or
 * writes that user, taking its argument from param.
 */
namespace SollaDor.Web.appserver
{
    using Model.ApiInterface;
    using System;

    /// <summary>
    /// 用户接口: userid is posted beside appkey, action and param.
    /// </summary>
    public class SApiUser : ApiPage
    {
        protected SollaDor.ApiInterface.ApiUser user;

        protected override void OnLoad(EventArgs e)
        {
            int UserID;
            if (!int.TryParse(Request.Form["userid"], out UserID))
            {
                Response.Write((int)enumErrorCode.ErrUserID);
                Response.End();
            }
            user = new SollaDor.ApiInterface.ApiUser(UserID);
            if (!user.ExistUserID())
            {
                Response.Write((int)enumErrorCode.NoExistUserID);
                Response.End();
            }
            // base.OnLoad raises Load, which runs ApiPage.Page_Load, so the key check and the
            // action come only after the user is known.
            base.OnLoad(e);
        }

        /// <summary>
        /// Writes ErrField itself when the field is unknown, so callers only need to stop.
        /// </summary>
        private bool CheckField(string field)
        {
            if (user.HasField(field)) return true;
            Response.Write((int)enumErrorCode.ErrField);
            return false;
        }

        protected void GetProperty()
        {
            if (CheckField(param))
                Response.Write(user.GetProperty(param));
        }

        protected void GetAllProperty()
        {
            // param is a comma list of fields, such as "a,b"; one unknown field ends the action
            // with ErrField and no values, otherwise the values are written as one comma-joined
            // line.
            string[] fields = param.Split(',');
            foreach (string f in fields)
            {
                if (!CheckField(f)) return;
            }
            Response.Write(string.Join(",", user.GetAllProperty(fields).Values));
        }

        protected void HasField()
        {
            WriteBool(user.HasField(param));
        }

        protected void GetFields()
        {
            Response.Write(string.Join(",", user.GetFields()));
        }

        protected void IsAppAdded()
        {
            // AppID is the calling app's, set when its key verified.
            WriteBool(user.IsAppAdded(AppID));
        }

        protected void GetHeadImg()
        {
            Response.Write(user.GetHeadImg());
        }

        protected void CanWrite()
        {
            WriteBool(user.CanWrite(param));
        }

        protected void SetField()
        {
            // param is field,value split at the first comma, so "x,a,b" sets x to "a,b"; with no
            // comma the answer is ParamIsInvalid.
            int i = param.IndexOf(',');
            if (i < 0)
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }
            Response.Write(user.SetField(param.Substring(0, i), param.Substring(i + 1)));
        }

        protected void ExistEmail()
        {
            WriteBool(user.ExistEmail(param));
        }
    }
}
