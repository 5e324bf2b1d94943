namespace CalbeRo.Reports
{
    public partial class ReportManagementList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
