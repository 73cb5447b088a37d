namespace SollaDor.Web.home.space
{
    public partial class edit_work
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ptitle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtYear;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtDay;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtCount;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtRes;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtDelID;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtID_0;
        protected global::System.Web.UI.HtmlControls.HtmlInputText companyName_0;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea company_desc_0;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_from_0;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_from_month_0;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_to_0;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_to_month_0;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox Check_0;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtID_1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText companyName_1;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea company_desc_1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_from_1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_from_month_1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_to_1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_to_month_1;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox Check_1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtID_2;
        protected global::System.Web.UI.HtmlControls.HtmlInputText companyName_2;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea company_desc_2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_from_2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_from_month_2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_to_2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_to_month_2;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox Check_2;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtID_3;
        protected global::System.Web.UI.HtmlControls.HtmlInputText companyName_3;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea company_desc_3;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_from_3;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_from_month_3;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_to_3;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_to_month_3;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox Check_3;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden txtID_4;
        protected global::System.Web.UI.HtmlControls.HtmlInputText companyName_4;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea company_desc_4;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_from_4;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_from_month_4;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_to_4;
        protected global::System.Web.UI.HtmlControls.HtmlSelect company_to_month_4;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox Check_4;
    }
}
