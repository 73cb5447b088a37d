/*
 * A page base for dialogs that holds an access level, ForAdmin by default. Derived pages can
 * change the level only through the write-only BrowserAuthor setter, and the attached load handler
 * does no work.
 */
using System;
using System.Web;

using SollaDor.Common;
using SollaDor.Config;
namespace SollaDor.UI.Page
{
	/// <summary>
	/// DialogPage 的摘要说明。
	/// </summary>
	public class DialogPage : BasePage
	{
		protected enum EnumDialogAuthority
		{
			Publicity,
			ForAdmin ,
			ForPerson
		}

		protected EnumDialogAuthority _BrowserAuthor = EnumDialogAuthority.ForAdmin;


		public DialogPage()
		{
			this.Load += new EventHandler(DialogPage_Load);
		}

		private void DialogPage_Load(object sender, EventArgs e)
		{
		}
		protected EnumDialogAuthority BrowserAuthor
		{
			set 
			{
				this._BrowserAuthor = value;
			}
		}
	}
}
