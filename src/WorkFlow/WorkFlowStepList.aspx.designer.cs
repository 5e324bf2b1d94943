namespace CalbeRo.WorkFlow
{
    public partial class WorkFlowStepList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
