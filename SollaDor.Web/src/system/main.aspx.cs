/*
 * Back-office main page; it inherits ManagePage and adds no logic of its own in Page_Load.
 */
using System;
using SollaDor.Common;
using SollaDor.UI.Control;
using SollaDor.Config;
using SollaDor.UI.Page;
using SollaDor.Model;
using SollaDor.Manage;
using SollaDor.Home;

namespace SollaDor.Web.system
{
    public partial class main : ManagePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            

        }
    }
}
