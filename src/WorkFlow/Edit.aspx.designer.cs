namespace CalbeRo.WorkFlow
{
    public partial class Edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_wfname;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_wfdescription;

        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_workflowtype;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_company;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_wfcreateuser;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_wfcreatetime;

        protected global::System.Web.UI.WebControls.Button btn_enter;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_module;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_handle;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_compid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_workflowid;
    }
}
