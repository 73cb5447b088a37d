/*
 * Admin editor for three site settings chosen by the type query value: 0 filtered words, 1 banned
 * member names, 2 whether member registration is open. First load fills the matching control from
 * SysConfig or the OpenReg value. The button writes the edited value back into an XML config file,
 * reloads SysConfig for the word lists, and returns to the same type.
 */
using System;
using System.Web.UI;
using SollaDor.UI.Page;
using System.Web.UI.WebControls;
using SollaDor.Config;
using System.Xml;
using System.Web;
using System.Web.UI.HtmlControls;
using SollaDor.Common;

namespace SollaDor.Web.system.sys
{
    public partial class SysKey : ManagePage
    {
        public string title = "";
        protected string sort = "sys";
        public string type = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing or empty type falls back to "0", the filtered-word editor. It is read on
            // every request, so a postback saves the settings the form was opened for.
            type = this.Request.QueryString["type"];
            if (string.IsNullOrEmpty(type))
            {
                type = "0";
            }
            if (!IsPostBack)
            {
                // Any error while reading settings is swallowed, leaving the controls and title
                // empty.
                try
                {
                    if (type == "0")
                    {
                        txtKey.Value = SysConfig.KeyWord;
                        title = "过滤关键字设置";
                    }
                    else if (type == "1")
                    {
                        txtName.Value = SysConfig.UserName;
                        title = "会员注册禁用姓名设置";
                    }
                    else if (type == "2")
                    {
                        radreg.SelectedValue = Common.Public.GetXMLValue("OpenReg");
                        title = "是否开启会员注册设置";
                    }
                }
                catch
                {
                 
                }
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Registration lives in a different file with a different layout, so setReg handles it
            // separately.
            if (type == "2")
            {//注册设置
                setReg();
                return;
            }

            string filepath = "~/config/sys/system.config";
            string fileSyspath = System.Web.HttpContext.Current.Server.MapPath(filepath);

            //更新过滤数据
            string nodename = "";
            string node = "";
            string wordstr = "";
            // A type other than 0, 1 or 2 leaves nodename empty, so no element matches below and
            // nothing is saved or redirected.
            if (type=="0")
            {
                nodename = "filter";
                node = "keyword";
                wordstr = txtKey.Value;
            }
            else if (type=="1")
            {
                nodename = "forbid";
                node = "username";
                wordstr = txtName.Value;
            }

            XmlDocument xmldoc = new XmlDocument();
            // Clearing the resolver stops the load from fetching external resources such as DTDs.
            xmldoc.XmlResolver = null;
            xmldoc.Load(fileSyspath);
            XmlNodeList list = xmldoc.SelectSingleNode("system").ChildNodes;
            foreach (XmlNode x in list)
            {
                // Comment nodes are skipped because the cast to XmlElement would fail on them.
                if (x.NodeType != XmlNodeType.Comment)
                {
                    XmlElement el = (XmlElement)x;
                    if (el.Name == nodename)
                    {   //findnode
                        // RemoveAll drops the element's old children and attributes before it is
                        // rebuilt.
                        el.RemoveAll();
                        // Each '|'-separated entry becomes its own child element, so "a|b" yields
                        // two elements and an empty box yields one empty element.
                        string[] lis = wordstr.Split('|');
                        for (int i = 0; i < lis.Length; i++)
                        {
                            XmlNode nd = xmldoc.CreateNode(XmlNodeType.Element, node, "");                            
                            nd.InnerText = lis[i];
                            el.AppendChild(nd);
                        }
                        xmldoc.Save(fileSyspath);

                        if (type=="0")
                        {
                            SysConfig.Reload(false);
                        }
                        else
                        {
                            SysConfig.Reload(true);
                        }

                        // Redirecting makes a fresh first load, which shows the saved value
                        // through Page_Load.
                        Response.Redirect("SysKey.aspx?type="+ type);

                        return;
                    }

                }
            }
        }

        public void setReg()
        {
            string filepath = HttpContext.Current.Server.MapPath("~/config/sys/juSite.config");
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.Load(filepath);
            XmlNodeList fl = xmldoc.DocumentElement.ChildNodes;
            foreach (XmlElement el in fl)
            {
                // Matched case-insensitively, so appSettings and appsettings both match.
                if (el.Name.ToLower() == "appsettings") //节点appSetting
                {
                    XmlNodeList cd = el.ChildNodes;
                    for (int i = 0; i < cd.Count;i++ )
                    {
                        if (cd[i].NodeType != XmlNodeType.Comment)
                        {
                            XmlElement child = (XmlElement)cd[i];
                            // The first child whose key is OpenReg receives the selected radio
                            // value.
                            if (child.Attributes["key"].InnerXml == "OpenReg")
                            {
                                child.SetAttribute("value", radreg.SelectedValue);//开启关闭
                                xmldoc.Save(filepath);
                                // Saving and the message happen only when an OpenReg entry
                                // exists. Otherwise the file is left untouched and nothing is
                                // shown.
                                PageRight("设置成功!", "SysKey.aspx?type="+type);
                                return;
                            }
                        }
                    }
                }
            }
        }

       
    }
}
