namespace CalbeRo.Shipping
{
    public partial class FeeModify
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_check;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_old;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_new;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_reason;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPostModify;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_save;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_cancel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvAudit;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_auditpass;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_auditreject;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_exit;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPrint;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_print;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_fee;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_type;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_oplb;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bsno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_old;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_new;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_readonly;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_reason;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_do;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_loadtype;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_handle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_applystate;
    }
}
