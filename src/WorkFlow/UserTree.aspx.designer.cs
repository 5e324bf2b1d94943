namespace CalbeRo.WorkFlow
{
    public partial class UserTree
    {
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_auditor;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_step;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_workflow;
    }
}
