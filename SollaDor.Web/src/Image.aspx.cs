/*
 * Page load draws the image by calling the inherited DrawImage with 4.
 */
using System;
using SollaDor.UI.Page;
public class comm_Image : ImagePage
{
  protected System.Web.UI.HtmlControls.HtmlForm form1;

  protected void Page_Load(object sender, EventArgs e)
  {
    DrawImage(4);
  }
}
