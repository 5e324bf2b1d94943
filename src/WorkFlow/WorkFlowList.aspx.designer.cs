namespace CalbeRo.WorkFlow
{
    public partial class WorkFlowList
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_workflow;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
