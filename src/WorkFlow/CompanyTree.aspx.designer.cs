namespace CalbeRo.WorkFlow
{
    public partial class CompanyTree
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_company;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_companyid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_companyname;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_workflow;
    }
}
