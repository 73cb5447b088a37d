/*
 * Edits the email letter template stored in the emailset config file. The first load shows
 * emailsetConfig.letter in the text area. Button1_Click loads the XML file, replaces the letter
 * element's content with the submitted text as a CDATA section, and saves the file. It then calls
 * emailsetConfig.Reload so the cached value matches the file before redirecting.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SollaDor.UI;
using System.Web.UI.Adapters;
using SollaDor.Home;
using SollaDor.Model;
using SollaDor.Common;
using System.Xml;
using SollaDor.Config;

namespace SollaDor.Web.system.sys
{
    public partial class Email :SollaDor.UI.Page.ManagePage
    {
        
        protected string sort = "sys";
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                txtContent.Value = emailsetConfig.letter;
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string configPath = "~/config/email/emailset.config";
            string absolutConfigPath = HttpContext.Current.Server.MapPath(configPath);
            XmlDocument xDoc = new XmlDocument();
            // With a null XmlResolver, external resources such as a DTD are not resolved while the
            // file loads.
            xDoc.XmlResolver = null;
            xDoc.Load(absolutConfigPath);
            XmlNodeList xnl = xDoc.SelectSingleNode("emailset").ChildNodes;
            foreach (XmlNode xn in xnl)
            {
                // Comment nodes are skipped because the cast to XmlElement below cannot handle
                // them.
                if (xn.NodeType == XmlNodeType.Comment)
                    continue;
                XmlElement xe = (XmlElement)xn;
                if (xe.Name == "letter")
                {
                    xe.RemoveAll();
                    // A CDATA section keeps markup inside the letter text from being parsed as
                    // XML.
                    XmlNode xntxtContent = xDoc.CreateNode("cdatasection", "letter", "");
                    xntxtContent.InnerText = txtContent.Value;
                    xe.AppendChild(xntxtContent);
                    xDoc.Save(absolutConfigPath);
                    emailsetConfig.Reload();
                    // The redirect ends the request, so the loop stops after the letter element is
                    // handled.
                    Response.Redirect("Email.aspx");
                }
            }
        }
    }
}
