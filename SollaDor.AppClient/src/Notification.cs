/*
 * Sends and reads notifications through AppRequest. Send builds "Sender,Receiver,Notice,PostIP" as
 * the param and returns the numeric reply. The short overload fills PostIP from the current
 * request. GetNotice parses the XML reply into NoticeInfo records by reflection, matching each
 * property name to a child of a Row under root.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SollaDor.AppClient
{
    public class Notification
    {
        public static int Send(NoticeInfo info)
        {
            // For example, sender 3, receiver 9, notice "hi" and PostIP p give "3,9,hi,p". The
            // fields are not escaped.
            StringBuilder param = new StringBuilder();
            param.Append(info.Sender);
            param.Append(",");
            param.Append(info.Receiver);
            param.Append(",");
            param.Append(info.Notice);
            param.Append(",");
            param.Append(info.PostIP);
            AppRequest req = new AppRequest("Notification", "Send", param.ToString());
            int ID = 0;
            // A non-numeric reply gives 0.
            int.TryParse(req.Result, out ID);
            return ID;
        }

        public static int Send(int Sender, int Receiver, string Notice)
        {
            NoticeInfo info = new NoticeInfo();
            info.Sender = Sender;
            info.Receiver = Receiver;
            info.Notice = Notice;
            info.PostIP = getClientIP();
            return Send(info);
        }

        public static List<NoticeInfo> GetNotice(int UserID)
        {
            AppRequest req = new AppRequest("Notification", "GetNotice", UserID.ToString());
            List<NoticeInfo> list = strToXML(req.Result);
            return list;
        }

        /// <summary>
        /// Every public NoticeInfo property needs a matching child element, or reading its
        /// InnerText throws. The text "true" or "false" becomes 1 or 0. Any other text goes through
        /// Convert.ChangeType, so PostTime must hold text that DateTime can parse.
        /// </summary>
        private static List<NoticeInfo> strToXML(string str)
        {
            List<NoticeInfo> list = new List<NoticeInfo>();
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, external DTDs or entities named in the reply are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(str);
            System.Xml.XmlNodeList rows = doc.SelectNodes("/root/Row");
            for (int i = 0; i < rows.Count; i++)
            {
                System.Xml.XmlNode nd = rows[i];
                if (nd.NodeType != System.Xml.XmlNodeType.Comment)
                {
                    NoticeInfo info = new NoticeInfo();
                    System.Reflection.PropertyInfo[] pro = info.GetType().GetProperties();
                    foreach (System.Reflection.PropertyInfo pf in pro)
                    {
                        System.Xml.XmlNode cnd = nd.SelectSingleNode(pf.Name);
                        object val;
                        // Boolean text maps to ints, so it fits int properties such as Sender or
                        // AppID.
                        if (cnd.InnerText.ToLower() == "true")
                        {
                            val = 1;
                        }
                        else
                        {
                            if (cnd.InnerText.ToLower() == "false")
                            {
                                val = 0;
                            }
                            else
                            {
                                val = Convert.ChangeType(cnd.InnerText, pf.PropertyType);
                            }
                        }
                        pf.SetValue(info, val, null);
                    }
                    list.Add(info);
                }
            }
            return list;
        }

        private static string getClientIP()
        {
            // When a Via header is present, the address comes from X-Forwarded-For, which may list
            // several comma-separated addresses. Otherwise it is the connecting peer's address.
            if (System.Web.HttpContext.Current.Request.ServerVariables["HTTP_VIA"] != null)
            {
                return System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString();
            }
            else
            {
                return System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"].ToString();
            }
        }


    }
}
