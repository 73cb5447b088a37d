/*
 * Edits an existing gift or creates a new one in the management area. On the first GET, a numeric
 * ID in the query string loads that gift's name, picture, point value, content and class into the
 * form. It also stores the gift's id in the GiftID hidden field and its old picture path in opic.
 * The class drop-down is then bound from GetGiftClassT and set to the gift's class. On submit,
 * Button1_Click reads those hidden fields back, where a GiftID of 0 means a new gift, and passes
 * everything to addGift, whose return code picks the outcome.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SollaDor.Home;
using SollaDor.UI;
using SollaDor.Model;
using SollaDor.Common;

namespace SollaDor.Web.system.gift
{
    public partial class add :SollaDor.UI.Page.ManagePage
    {
        protected string sort = "sys";
        Gift gt = new Gift();
        protected string oldpic = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string ID = Request.QueryString["ID"];
                // This stays "0" when no valid ID is given, so a new gift leaves the first class
                // selected.
                string selectedClassID = "0";
                if (!string.IsNullOrEmpty(ID) && Input.IsInteger(ID))
                {
                    IDataReader dr = gt.GiftInfo(Convert.ToInt32(ID));
                    if (dr.Read())
                    {
                        gName.Text = dr["gname"].ToString();
                        opic.Value = dr["picture"].ToString();
                        oldpic = dr["picture"].ToString();
                        point.Text = dr["point"].ToString();
                        Content.Text = dr["content"].ToString();
                        GiftID.Value = dr["ID"].ToString();
                        selectedClassID = dr["ClassID"].ToString();
                    }
                    dr.Close();
                }
                DataTable dt = gt.GetGiftClassT();
                if (dt != null && dt.Rows.Count > 0)
                {
                    ClassID.DataSource = dt;
                    ClassID.DataTextField = "CName";
                    ClassID.DataValueField = "ID";
                    ClassID.DataBind();
                    // Index 0 is selected first, so a new gift, or a loaded gift whose class is
                    // not in the list, shows the first class.
                    ClassID.SelectedIndex = 0;
                    if (!string.IsNullOrEmpty(ID) && Input.IsInteger(ID))
                    {
                        getSelect(ClassID, selectedClassID);
                    }

                }
                dt.Clear();
                dt.Dispose();
            }
        }

        /// <summary>
        /// Selects the first item whose Value equals str exactly and stops there. If nothing
        /// matches, the current selection is left as it was. For example, str "7" with item values
        /// 3, 7, 9 selects the second item.
        /// </summary>
        public void getSelect(DropDownList select, string str)
        {

            for (int i = 0; i < select.Items.Count; i++)
            {
                if (str == select.Items[i].Value)
                {
                    select.SelectedValue = select.Items[i].Value;
                    break;
                }
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                // This reads back the id written on load. The branch below treats 0 as a new gift
                // that has no stored picture.
                int gid = Convert.ToInt32(GiftID.Value);
                string gname = gName.Text;
                string picpath = string.Empty;
                string fileName = string.Empty;
                if (fpicture.HasFile)
                {
                    // UploadFile saves the posted file under template/images/gift and returns the
                    // stored name through fileName, which becomes the picture path.
                    Input.UploadFile(fpicture.PostedFile, "template/images/gift", out fileName);
                    picpath = fileName;
                }
                else
                {
                    // Without an upload, a new gift has no picture to fall back on, while an
                    // existing gift keeps the path held in opic.
                    if (gid == 0)
                    {
                        PageError("请选择图片", "index.aspx");
                    }
                    else
                    {
                        picpath = opic.Value;
                    }
                }
                int gpoint = Convert.ToInt32(point.Text);
                string cot = Content.Text;
                int gcid = Convert.ToInt32(ClassID.SelectedValue);

                // gid is passed as well, so this one call serves both insert and update. A return
                // of 1 is success, 2 reports that the picture already exists, and any other value
                // is a failure.
                int t = gt.addGift(gname, picpath, gpoint, cot, gcid, gid);
                if (t == 2)
                {
                    PageError("礼物图片已经存在", "index.aspx");
                }
                else if (t == 1)
                {
                    Response.Redirect("index.aspx");
                }
                else
                {
                    PageError("添加失败", "index.aspx");
                }

            }
        }
    }
}
