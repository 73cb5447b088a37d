/*
 * Wraps the server's Activity calls. Each method builds a comma-separated param string and creates
 * an AppRequest, whose constructor posts at once. It then turns the text reply into an int or a
 * list. List replies are XML with Row elements under root, and each Row is mapped onto an
 * ActiveInfo by matching property names to child elements.
 */
using System;
using System.Collections.Generic;

namespace SollaDor.AppClient
{
    public class Activity
    {
        public static int Add(ActiveInfo info)
        {
            // Fields are joined with commas and are not escaped, while Params uses '|' between its
            // items. For example, user 5, content "hi" and items a,b give "5,hi,a|b".
            string param = info.UserID + "," + info.Content + "," + info.Params;
            AppRequest req = new AppRequest("Activity", "Add", param);
            int ActiveID = 0;
            // A reply that is not an integer leaves ActiveID at 0, so 0 means no new id was
            // returned.
            int.TryParse(req.Result, out ActiveID);
            return ActiveID;
        }

        public static int Add(int UserID, string Content, params string[] param)
        {
            // Each item is prefixed with '|' and the leading bar is then cut, so ("a","b") gives
            // "|a|b" and then "a|b". With no items Params stays empty.
            string Params = "";
            for (int i = 0; i < param.Length; i++)
            {
                Params += "|" + param[i];
            }
            if (Params != "")
            {
                Params = Params.Substring(1);
            }
            ActiveInfo info = new ActiveInfo();
            info.UserID = UserID;
            info.Content = Content;
            info.Params = Params;
            return Add(info);
        }


        public static int Delete(int ActiveID)
        {
            // Sends the id alone as the param. The reply is parsed as in Add, giving 0 when it is
            // not numeric.
            AppRequest req = new AppRequest("Activity", "Del", ActiveID.ToString());
            int id = 0;
            int.TryParse(req.Result, out id);
            return id;
        }


        public static List<ActiveInfo> GetList(int UserID,int Num)
        {
            List<ActiveInfo> list = new List<ActiveInfo>();
            // The param is "UserID,Num", for example "7,20". The parsed XML list replaces the
            // empty one made above.
            AppRequest req = new AppRequest("Activity", "GetList", UserID.ToString() + "," + Num);
            list = strToXML(req.Result);
            return list;
        }

        public static List<ActiveInfo> GetFriendActivity(int UserID,int Num)
        {
        	//action:首页动态 当前仅代表好友动态
            List<ActiveInfo> list = new List<ActiveInfo>();
            AppRequest req = new AppRequest("Activity", "GetFriendActivity", UserID.ToString() + "," + Num);
            list = strToXML(req.Result);
            return list;
        }

        /// <summary>
        /// Builds one ActiveInfo per Row under root and fills every public property from the child
        /// element named after it. A missing element gives a null node, so reading its InnerText
        /// throws.
        /// </summary>
        private static List<ActiveInfo> strToXML(string str)
        {
            List<ActiveInfo> list = new List<ActiveInfo>();
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, LoadXml does not fetch any external DTD or entity that the reply
            // names.
            doc.XmlResolver = null;
            doc.LoadXml(str);
            System.Xml.XmlNodeList rows = doc.SelectNodes("/root/Row");
            for (int i = 0; i < rows.Count; i++)
            {
                System.Xml.XmlNode nd = rows[i];
                if (nd.NodeType != System.Xml.XmlNodeType.Comment)
                {
                    ActiveInfo info = new ActiveInfo();
                    System.Reflection.PropertyInfo[] pro = info.GetType().GetProperties();
                    foreach (System.Reflection.PropertyInfo pf in pro)
                    {
                        System.Xml.XmlNode cnd = nd.SelectSingleNode(pf.Name);
                        object val;
                        // The text "true" or "false", in any case, becomes the boxed int 1 or 0.
                        // This lets boolean text fill int properties.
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
                                // Other text is converted to the property's type, for example "42"
                                // to int for ActiveID. Text that does not convert throws.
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

    }
}
