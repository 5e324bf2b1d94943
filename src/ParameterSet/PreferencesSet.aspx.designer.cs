namespace CalbeRo.ParameterSet
{
    public partial class PreferencesSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton ibEnter;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSubCompany;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPORTLOAD;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlBLFRT;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSERVICE;
        protected global::System.Web.UI.WebControls.CheckBox chkIsShowRemember;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlKGS;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cbISCGOL;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox cbISADVANCE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSubCompanyID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSubCompany;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORTLOADID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORTLOAD;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboBLFRT;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSERVICE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_kgs;
    }
}
