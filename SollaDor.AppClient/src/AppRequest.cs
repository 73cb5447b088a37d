/*
 * Performs one form-encoded POST to the app server and keeps the reply text. Both constructors
 * fill the fields and call Send at once, so creating an AppRequest makes the request and Result is
 * ready when the constructor returns. Send throws an Exception when the whole reply equals one of
 * the EnumErr codes. Otherwise it stores the raw reply for the caller to parse.
 */
using System;
using System.Text;

namespace SollaDor.AppClient
{
    public class AppRequest
    {
        public string UserID;
        public string AccessType;
        public string Action;
        public string Param;
        public string AppKey;
        private string _Result;
        public string Result
        {
            get { return _Result; }
        }
        /// <summary>
        /// Used for per-user calls: UserID is sent as the userid form field unless it is "0".
        /// </summary>
        public AppRequest(string UserID, string AccessType, string Action, string Param)
        {
            this.AccessType = AccessType;
            AppKey = Config.AppKey;
            this.Param = Param;
            this.Action = Action;
            this.UserID = UserID;
            Send();
        }

        /// <summary>
        /// Used for calls without a user. UserID is set to "0", which Send treats as no user and
        /// leaves the userid field out.
        /// </summary>
        public AppRequest(string AccessType, string Action, string Param)
        {
            this.AccessType = AccessType;
            AppKey = Config.AppKey;
            this.Param = Param;
            this.Action = Action;
            this.UserID = "0";
            Send();
        }

        public void Send()
        {
            // Each value is URL-encoded as UTF-8, so Action "Add" with Param "5,hi" gives
            // action=Add&param=5%2chi followed by the appkey field.
            string postData = "action=" + System.Web.HttpUtility.UrlEncode(Action, Encoding.UTF8)
                + "&param=" + System.Web.HttpUtility.UrlEncode(Param, Encoding.UTF8)
                + "&appkey=" + System.Web.HttpUtility.UrlEncode(AppKey, Encoding.UTF8);
            if (UserID != "0")
            {
                postData = "userid=" + System.Web.HttpUtility.UrlEncode(UserID, Encoding.UTF8) + "&" + postData;
            }
            // AccessType picks the endpoint page, so "Friend" posts to ServerUrl plus
            // "/SFriend.aspx".
            string url = Config.ServerUrl + "/S" + AccessType + ".aspx";
            System.Net.WebRequest wReq = System.Net.WebRequest.Create(url);
            wReq.Method = "Post";
            wReq.ContentType = "application/x-www-form-urlencoded;;charset=\"utf-8\"";
            byte[] postdata = System.Text.Encoding.UTF8.GetBytes(postData);
            // The length is the byte count of the UTF-8 body, not the string length, so each
            // non-ASCII character counts as several bytes.
            wReq.ContentLength = postdata.Length;
            using (System.IO.Stream postdatastream = wReq.GetRequestStream())
            {
                postdatastream.Write(postdata, 0, postdata.Length);
            }
            System.Net.WebResponse wResp = wReq.GetResponse();
            System.IO.StreamReader sr = new System.IO.StreamReader(wResp.GetResponseStream());
            string respData = sr.ReadToEnd();
            wResp.Close();
            // Compares the reply with each EnumErr value written as decimal text. A reply of
            // exactly "105" maps to ErrParams and throws, while "1050" or " 105" matches nothing
            // and passes through as data.
            Array ErrList = Enum.GetValues(typeof(EnumErr));
            for (int i = 0; i < ErrList.Length; i++)
            {
                string ErrNum = ((int)(EnumErr)ErrList.GetValue(i)).ToString();
                if (ErrNum == respData)
                {
                    switch ((EnumErr)Convert.ToInt32(ErrNum))
                    {
                        case EnumErr.ErrKey: throw (new Exception("AppKey错误"));
                        case EnumErr.ErrUserID: throw (new Exception("用户ID错误"));
                        case EnumErr.ErrField: throw (new Exception("不支持此字段"));
                        case EnumErr.NoExistUserID: throw (new Exception("用户ID不存在"));
                        case EnumErr.ErrParams: throw (new Exception("参数错误"));
                        case EnumErr.ErrRequestType: throw (new Exception("请求类型错误"));
                    }
                }
            }
            // Reached only when no error code matched the reply.
            _Result = respData;
        }

    }
}
