/*
 * Checks the posted app key and then uses reflection to call a non-public instance method named by
 * the "action" form field, such as Send or GetNotice. The "param" field carries that action's
 * input: a comma-separated notice for Send, or a count for GetNotice. Results go back as bare
 * numeric codes, or for GetNotice as XML built by copying a template row from Notice.xml once per
 * notice. init must run before dispatch because it fills the fields the actions read.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Text; 
using SollaDor.ApiInterface;
using SollaDor.Model.ApiInterface;
using SollaDor.Common;
namespace SollaDor.Web.appserver
{
    public partial class SNotification : System.Web.UI.Page
    {
        /// <summary>
        /// These fields are filled by init from the form. AppID comes from the key check and scopes
        /// both sent and fetched notices.
        /// </summary>
        protected string appkey = string.Empty;
        protected string action = string.Empty;
        protected string param = string.Empty;
        protected int AppID = 0;


        /// <summary>
        /// The path is resolved with Server.MapPath. The file needs a /root element holding a
        /// /root/Row template whose children are named after NoticeInfo properties.
        /// </summary>
        protected string XmlPath = "./xml/Notice.xml";

        protected void Page_Load(object sender, EventArgs e)
        {
            init();
            // The lookup is case-sensitive and finds only protected or private instance methods.
            // An unknown name writes 106.
            MethodInfo method = this.GetType().GetMethod(action, BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null)
            {
                Response.Write(106);
                // Response.End stops the request by throwing, so Invoke is not reached.
                Response.End();
            }
            method.Invoke(this, null);
        }

        protected void init()
        {
            appkey = Request.Form["appkey"];
            action = Request.Form["action"];
            param = Request.Form["param"];
            // A failed key check writes 101 before the action is examined.
            bool verify = App.VerifyKey(appkey, out AppID);
            if (!verify)
            {
                Response.Write(101);
                Response.End();
            }
            if (string.IsNullOrEmpty(action))
            {
                Response.Write(106);
                Response.End();
            }
        }

        /// <summary>
        /// 发送通知
        /// </summary>
        protected void Send()
        {
            NoticeInfo ni = new NoticeInfo();
            string[] noticeinfo = param.Split(',');
            // The param needs at least sender, receiver, one notice field and the IP, otherwise
            // 105 is written.
            if (noticeinfo.Length < 4)
            {
                Response.Write(105);
                return;
            }
            int fromUid = 0, toUid = 0;
            string title = string.Empty;
            string ip = string.Empty;
            DateTime postTime = DateTime.Now;
            int.TryParse(noticeinfo[0], out fromUid);
            int.TryParse(noticeinfo[1], out toUid);
            // The notice may hold commas; the IP is the last field.
            title = string.Join(",", noticeinfo, 2, noticeinfo.Length - 3);
            ip = noticeinfo[noticeinfo.Length - 1];

            ni.AppID = AppID;
            ni.Sender = fromUid;
            ni.Receiver = toUid;
            ni.PostIP = ip;
            ni.Notice = title;
            ni.PostTime = postTime;

            int result = Notification.Send(ni);
            Response.Write(result);
        }

        protected void GetNotice()
        {
            int count = 0;
            // A non-numeric count writes 105.
            if (!int.TryParse(param, out count))
            {
                Response.Write(105);
                return;
            }
            List<NoticeInfo> list = Notification.GetNotice(count, AppID);
            writeXml(list);
        }

        void writeXml(List<NoticeInfo> infolist)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(Server.MapPath(XmlPath));
            XmlNode xnodeRoot = xmldoc.SelectSingleNode("/root");
            XmlNode xnodeRow = xmldoc.SelectSingleNode("/root/Row");
            for (int j = 0; j < infolist.Count; j++)
            {
                // A deep clone gives each notice its own copy of the template's child fields.
                XmlNode newNode = xnodeRow.Clone();
                XmlNodeList xnodelist = newNode.ChildNodes;//新添加的Row 节点的子节点
                NoticeInfo appInfo = infolist[j];//查询出的数据
                PropertyInfo[] ps = appInfo.GetType().GetProperties();//通过反射取得数据的属性作为节点的名字
                foreach (PropertyInfo p in ps)
                {
                    // Every NoticeInfo property needs a child of the same name under Row.
                    XmlNode xnode = newNode.SelectSingleNode(p.Name);
                    object ob = p.GetValue(appInfo, null);
                    if (ob == null)
                    {
                        xnode.InnerText = "";
                    }
                    else
                    {
                        xnode.InnerText = ob.ToString();
                    }                    
                }
                xnodeRoot.AppendChild(newNode);

            }
            // This drops the root's first child. When the template Row comes first in the file,
            // only the filled copies remain.
            xnodeRoot.RemoveChild(xnodeRoot.ChildNodes[0]);
            StringBuilder sb = new StringBuilder();
            XmlWriter textWriter = XmlWriter.Create(sb);
            xmldoc.WriteTo(textWriter);
            textWriter.Flush();
            Response.Write(sb.ToString());
        }
    }
}
