/*
 * A web control that keeps a Text string in view state, so it survives postbacks. When rendering,
 * it writes that string inside its own tag as it stands, so any markup in it reaches the page
 * unencoded.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using SollaDor.Common;
using SollaDor.Config;
namespace SollaDor.UI.Control
{
    /// <summary>
    /// 功能：服务器控件JuSNSMenu
    /// </summary>
    [
     DefaultProperty("Text"),
     ToolboxData("<{0}:SollaDorMenu runat=server></{0}:SollaDorMenu>")
    ]
    public class SollaDorMenu : WebControl
    {
        [
        Bindable(true),
        Category("Appearance"),
        DefaultValue(""),
        Localizable(true)
        ]
        public string Text
        {
            get
            {
                String s = (String)ViewState["Text"];
                // A missing view-state entry reads as an empty string, so rendering never writes
                // null.
                return ((s == null) ? String.Empty : s);
            }

            set
            {
                ViewState["Text"] = value;
            }
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            output.Write(Text);
        }
    }
}
