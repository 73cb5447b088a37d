/*
 * Admin page that lists photos 20 to a page and applies bulk actions to ticked photos. bindData
 * runs on every load, including postbacks. It picks a named paged query, adds an optional search
 * key from the query string, binds the rows to the repeater, and builds pager links that keep the
 * order and key. Each button handler reads the ticked ids from the "albumchkedid" form field and
 * calls Photo once per id. It then redirects, which rebinds the list in a fresh request. The
 * remaining helpers format repeater cells: a yes/no flag, truncated text and a file size.
 */
namespace SollaDor.Web.system.album
{
    using SollaDor.Common;
    using SollaDor.Home;
    using SollaDor.Model;
    using SollaDor.UI.Control;
    using SollaDor.UI.Page;
    using System;
    using System.Data;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class photo : ManagePage
    {
        protected HtmlGenericControl ptitle;
        protected HtmlGenericControl DivErr;
        protected HtmlForm form1;
        protected Repeater RptData;
        protected HtmlGenericControl DivPage;
        protected Button lockPhoto;
        protected Button unlockPhoto;
        protected Button setCover;
        protected Button delPhoto;
        protected TextBox Key;
        protected string sort = "album";

        /// <summary>
        /// Returns whatever Photo.Del returns; the delete handler ignores this value.
        /// </summary>
        protected int delPhotofuc(int photoID)
        {
            Photo photo = new Photo();
            return photo.Del(photoID);
        }

        protected void bindData()
        {
            int num;
            int num2;
            // Page 1 is used when the Page parameter is absent; a non-numeric Page makes
            // Convert.ToInt32 throw FormatException.
            int pageIndex = 1;
            string str = base.Request.QueryString["order"];
            string str2 = base.Request.QueryString["key"];
            // The search box is refilled from the query string on each load, so it shows the key
            // the list is filtered by.
            Key.Text = str2;
            if (string.IsNullOrEmpty(str))
            {
                str = "PhotoID";
            }
            // Names the paged query to run; it switches to the key variant when a search term is
            // present.
            string containsKey = "managePhotoList_aspx";
            SqlConditionInfo[] conditionInfo = new SqlConditionInfo[] { new SqlConditionInfo("@order", str, TypeCode.Int32) };
            if (base.Request.QueryString["Page"] != null)
            {
                pageIndex = Convert.ToInt32(base.Request.QueryString["Page"]);
            }
            if (!string.IsNullOrEmpty(str2))
            {
                str2 = Input.Filter(str2.Trim());
                // Grows the array from one to two entries so that @key sits at index 1, after
                // @order.
                Array.Resize<SqlConditionInfo>(ref conditionInfo, conditionInfo.Length + 1);
                conditionInfo[1] = new SqlConditionInfo("@key", str2, TypeCode.String);
                conditionInfo[1].Blur = 3;
                containsKey = "managePhotoList_key_aspx";
            }
            // num is compared with the page size of 20 to decide whether paging is shown, and num2
            // is handed to the pager.
            DataTable page = UtilPage.GetPage(containsKey, pageIndex, 20, out num, out num2, conditionInfo);
            string str4 = "photo.aspx";
            RptData.DataSource = page;
            RptData.DataBind();
            str4 = str4 + "?";
            if (!string.IsNullOrEmpty(str))
            {
                str4 = str4 + "&order=" + str;
            }
            if (!string.IsNullOrEmpty(str2))
            {
                str4 = str4 + "&key=" + base.Server.UrlEncode(str2);
            }
            // Order is never empty at this point, so with order PhotoID and key cat the string
            // "photo.aspx?&order=PhotoID&key=cat" becomes "photo.aspx?order=PhotoID&key=cat".
            str4 = str4.Replace("??", "?");
            str4 = str4.Replace("?&", "?");
            // With 20 rows or fewer the pager is hidden rather than left empty.
            if (num > 20)
            {
                DivPage.InnerHtml = PageNavigator.Pagination(pageIndex, num2, str4);
            }
            else
            {
                DivPage.Visible = false;
            }
        }

        // The ids of the ticked photos; none when nothing is ticked.
        private string[] CheckedIDs()
        {
            // A missing field becomes an empty string, which splits into no ids.
            // RemoveEmptyEntries drops the gaps, so "3,,7," yields 3 and 7.
            return (base.Request.Form["albumchkedid"] ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        protected void delPhoto_Click(object sender, EventArgs e)
        {
            string[] strArray = CheckedIDs();
            for (int i = 0; i < strArray.Length; i++)
            {
                // A non-numeric id throws here, after the photos before it have already been
                // deleted.
                delPhotofuc(Convert.ToInt32(strArray[i]));
            }
            // Unlike the other actions, this one returns to plain photo.aspx, which drops the
            // order, key and page.
            base.Response.Redirect("photo.aspx");
        }

        protected string isno(object isbool)
        {
            // The unboxing cast throws InvalidCastException if the cell is not a bool, for example
            // DBNull.
            bool flag = (bool) isbool;
            if (flag)
            {
                return "是";
            }
            return "否";
        }

        protected string noContent(object content, string msg)
        {
            // A DBNull cell turns into an empty string and yields msg. Other text is cut to 20
            // characters by Input.GetSubString.
            string s = content.ToString();
            if (string.IsNullOrEmpty(s))
            {
                return msg;
            }
            return Input.GetSubString(s, 20);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            bindData();
        }

        protected void setCover_Click(object sender, EventArgs e)
        {
            string[] strArray = CheckedIDs();
            Photo photo = new Photo();
            for (int i = 0; i < strArray.Length; i++)
            {
                // Each ticked photo is passed to SetCover together with the current UserID.
                photo.SetCover(Convert.ToInt32(strArray[i]), UserID, false);
            }
            // RawUrl reloads the same list, keeping its order, key and page.
            base.Response.Redirect(base.Request.RawUrl);
        }

        protected void unlockPhoto_Click(object sender, EventArgs e)
        {
            string[] strArray = CheckedIDs();
            Photo photo = new Photo();
            for (int i = 0; i < strArray.Length; i++)
            {
                photo.unLock(Convert.ToInt32(strArray[i]));
            }
            base.Response.Redirect(base.Request.RawUrl);
        }

        protected void lockPhoto_Click(object sender, EventArgs e)
        {
            string[] strArray = CheckedIDs();
            Photo photo = new Photo();
            for (int i = 0; i < strArray.Length; i++)
            {
                photo.Lock(Convert.ToInt32(strArray[i]));
            }
            base.Response.Redirect(base.Request.RawUrl);
        }

        protected string viewFileSize(object b)
        {
            // Zero gives an empty cell. Up to 1024 bytes shows bytes, above that whole KB, and
            // above 1048576 whole MB. All divisions are integer, so 1536 gives "1KB" and 3000000
            // gives 2929 KB, which becomes "2MB".
            int num = Convert.ToInt32(b);
            if (num == 0)
            {
                return "";
            }
            string str = num + "字节";
            if (num > 0x400)
            {
                str = (num / 0x400) + "KB";
            }
            if (num > 0x100000)
            {
                str = ((num / 0x400) / 0x400) + "MB";
            }
            return str;
        }
    }
}
