namespace CalbeRo.Shipping
{
    public partial class ImportFeeTemplate
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList ddlBSTYPE;

        protected global::System.Web.UI.WebControls.TextBox tbNAME;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button1;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgAdd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_feetemplate;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_fee;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_import;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_cancel;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_type;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_templateid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_post;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cachename;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_postcachename;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_sel;
    }
}
