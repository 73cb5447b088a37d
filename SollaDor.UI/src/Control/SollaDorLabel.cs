/*
 * A Label whose HtmlText setter HTML-encodes the value into Text, so markup shows literally. The
 * getter returns the encoded Text.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SollaDor.UI.Control
{
    /// <summary>
    /// 自定义Lable标签控制
    /// </summary>

    [DefaultProperty("Text"), ToolboxData("<{0}:SollaDorLabel runat=server></{0}:SollaDorLabel>")]
    public class SollaDorLabel : Label
    {
        [Category("Appearance"), Bindable(true), DefaultValue("")]
        public string HtmlText
        {
            get
            {
                return this.Text;
            }
            set
            {
                // This relies on HttpContext.Current, so it works only within a web request.
                this.Text = System.Web.HttpContext.Current.Server.HtmlEncode(value);
            }
        }


    }
}
