/*
 * A Literal whose HtmlText setter HTML-encodes the given string through the current request's
 * server utility and stores it in Text. Markup passed in this way renders as visible characters,
 * and the getter returns the encoded form.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using SollaDor.Common; 
using SollaDor.Config;
namespace SollaDor.UI.Control
{
    /// <summary>
    /// 功能：服务器控件JuSNSLiteral
    /// </summary>
    [
    ToolboxData("<{0}:SollaDorLiteral runat=server></{0}:SollaDorLiteral>"),
    DefaultProperty("Text")
    ]
    public class SollaDorLiteral : Literal
    {
        /// <summary>
        /// Gets or sets the HTML Text.
        /// </summary>
        [
        DefaultValue(""),
        Category("Appearance"),
        Bindable(true)
        ]
        public string HtmlText
        {
            get
            {
                return this.Text;
            }

            set
            {
                // This needs a live HTTP request. For example, "<b>" is stored as "&lt;b&gt;".
                this.Text = HttpContext.Current.Server.HtmlEncode(value);
            }
        }
    }
}
