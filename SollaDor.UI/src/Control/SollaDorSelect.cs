using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace SollaDor.UI.Control
{
    /// <summary>
    /// The site's &lt;select runat="server"&gt; (mapped in Web.config): Mono's HtmlSelect empties its items on a
    /// DataBind() without a data source, which loses the items and the posted value of the pages that call
    /// Page.DataBind(); here the items and the selection are kept, as on .NET.
    /// </summary>
    public class SollaDorSelect : HtmlSelect
    {
        protected override void OnDataBinding(EventArgs e)
        {
            if (DataSource != null || !string.IsNullOrEmpty(DataSourceID))
            {
                base.OnDataBinding(e);
                return;
            }
            ListItem[] items = new ListItem[Items.Count];
            Items.CopyTo(items, 0);
            base.OnDataBinding(e);
            Items.Clear();
            Items.AddRange(items);
        }
    }
}
