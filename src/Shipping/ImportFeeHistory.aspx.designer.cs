namespace CalbeRo.Shipping
{
    public partial class ImportFeeHistory
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_no;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_begin;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_end;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox ck_all;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox ck_fee;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_opseae;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_recvfee;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_payfee;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_import;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_cancel;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_type;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bsno;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_post;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cachename;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_postcachename;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_oplb;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_searchJson;
    }
}
