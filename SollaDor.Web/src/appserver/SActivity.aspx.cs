/*
 * Handles activity API calls posted as form fields. init reads appkey, action and param, checks
 * the key to get AppID, and ends the request with an error code on failure. Page_Load then uses
 * reflection to call the non-public instance method whose name matches action. Each handler splits
 * param on commas, calls the Activity API with AppID, and writes either an integer result or XML
 * built from a template file.
 */
namespace SollaDor.Web.appserver
{
    using Common;
    using Config;
    using Model.ApiInterface;
    using System;
    using System.Collections.Generic;
    using System.Xml;


    public class SActivity : System.Web.UI.Page
    {
        /// <summary>
        /// Request values filled by init and read by the handler that Page_Load invokes.
        /// </summary>
        protected string appkey = string.Empty;
        protected string action = string.Empty;
        protected string param = string.Empty;

        /// <summary>
        /// Set by VerifyKey, so every handler acts within the calling app.
        /// </summary>
        protected int AppID = 0;

        /// <summary>
        /// Relative path to the XML template, resolved with Server.MapPath in writeXml.
        /// </summary>
        protected string XmlPath = "./xml/Action.xml";


        protected void Page_Load(object sender, EventArgs e)
        {
            init();
            // The lookup is case-sensitive, so action "GetList" selects GetList and "getlist"
            // returns null.
            var method = this.GetType().GetMethod(action, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (method == null)
            {
                Response.Write((int)enumErrorCode.UndefinedMethod);
                // Response.End stops the request here, so Invoke is not reached with a null
                // method.
                Response.End();
            }
            method.Invoke(this, null);
        }

        protected void init()
        {
            appkey = Request.Form["appkey"];
            action = Request.Form["action"];
            param = Request.Form["param"];

            // The key is checked before action, so a bad key reports AppKeyNotCorrect even when
            // action is also missing.
            bool suc = SollaDor.ApiInterface.App.VerifyKey(appkey, out AppID);

            if (!suc)
            {
                Response.Write((int)enumErrorCode.AppKeyNotCorrect);
                Response.End();
            }

            if (string.IsNullOrEmpty(action))
            {
                Response.Write((int)enumErrorCode.UndefinedMethod);
                Response.End();
            }
        }
        /// <summary>
        /// 添加活动
        /// </summary>
        protected void Add()
        {
            // param is "UserID,Content[,Params]".
            string[] s = param.Split(',');

            int UserID = 0;
            string Content = string.Empty;
            string Params = string.Empty;

            if (!int.TryParse(s[0], out UserID))
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }

            // Content may hold commas; Params is the last field.
            Content = string.Join(",", s, 1, Math.Max(1, s.Length - 2));
            // For "5,a,b,x", Content joins two fields into "a,b" and Params is "x". For "5,hi",
            // Content is "hi" and index 2 is out of range, so the catch leaves Params empty.
            try { Params = s[Math.Max(2, s.Length - 1)]; }
            catch { }

            AppActiveInfo info = new AppActiveInfo();
            info.AppID = AppID;
            info.UserID = UserID;
            info.Content = Content;
            info.CreationTime = DateTime.Now;
            info.Params = Params;

            int r = SollaDor.ApiInterface.Activity.Add(info);

            Response.Write(r);
        }
        /// <summary>
        /// 删除活动
        /// </summary>
        protected void Del()
        {
            int ActionID = 0;
            // param here is only the numeric activity id.
            if (!int.TryParse(param, out ActionID))
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }
            int r = SollaDor.ApiInterface.Activity.Del(AppID, ActionID);
            Response.Write(r);
        }
        /// <summary>
        /// 获取活动列表
        /// </summary>
        protected void GetList()
        {
            // param is "UserID,Num", and both parts must parse as integers.
            string[] s = param.Split(',');
            int UserID, Num;
            if (!int.TryParse(s[0], out UserID))
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }
            if (!int.TryParse(s[1], out Num))
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }

            List<AppActiveInfo> list = SollaDor.ApiInterface.Activity.GetList(AppID, UserID, Num);

            writeXml(list);
        }
        /// <summary>
        /// 获取好友活动列表
        /// </summary>
        protected void GetFriendActivity()
        {
            // Same "UserID,Num" format as GetList, but this reads the friends' activities.
            string[] s = param.Split(',');
            int UserID, Num;
            if (!int.TryParse(s[0], out UserID))
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }
            if (!int.TryParse(s[1], out Num))
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }

            List<AppActiveInfo> list = SollaDor.ApiInterface.Activity.GetFriendActivity(AppID, UserID, Num);

            writeXml(list);
        }
        /// <summary>
        /// 获取活动信息
        /// </summary>
        protected void GetInfo()
        {
            // param is "UserID,ActiveID".
            string[] s = param.Split(',');
            int UserID, ActiveID;
            if (!int.TryParse(s[0], out UserID))
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }
            if (!int.TryParse(s[1], out ActiveID))
            {
                Response.Write((int)enumErrorCode.ParamIsInvalid);
                return;
            }

            // The single result is wrapped in a list so writeXml can produce the same XML shape as
            // the list calls.
            List<AppActiveInfo> list = new List<AppActiveInfo>();

            list.Add(SollaDor.ApiInterface.Activity.GetInfo(AppID, ActiveID));

            writeXml(list);
        }

        /// <summary>
        /// Builds the response from the template by cloning the first child of root once per record
        /// and filling it. The template node is then removed, so an empty list yields an empty
        /// root.
        /// </summary>
        private void writeXml(List<AppActiveInfo> infolist)
        {
            //获取root
            XmlDocument xml = new XmlDocument();

            xml.Load(Server.MapPath(XmlPath));

            XmlNode xmlRoot = xml.SelectSingleNode("/root");
            XmlNode xmlItem = xmlRoot.FirstChild;

            for (int i = 0; i < infolist.Count; i++)
            {
                XmlNodeList xmlList = xmlItem.ChildNodes;
                XmlNode item = xmlItem.Clone();

                AppActiveInfo info = infolist[i];
                var props = info.GetType().GetProperties();

                foreach (var prop in props)
                {
                    // Each public property of AppActiveInfo is matched to a child element of the
                    // same name in the template item.
                    var xmlNode = item.SelectSingleNode(prop.Name);
                    object val = prop.GetValue(info, null);

                    if (val == null)
                        xmlNode.InnerText = "";
                    else
                        xmlNode.InnerText = val.ToString();
                }
                xmlRoot.AppendChild(item);
            }

            // The template sits at index 0 because the clones are appended after it.
            xmlRoot.RemoveChild(xmlRoot.ChildNodes[0]);

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Xml.XmlWriter xWriter = System.Xml.XmlWriter.Create(sb);
            xml.WriteTo(xWriter);
            // Flush is needed before reading sb, or buffered output would be missing from the
            // response.
            xWriter.Flush();

            Response.Write(sb.ToString());
        }
    }
}
