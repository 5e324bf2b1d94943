namespace CalbeRo.Charts
{
    public partial class MultipleBusinessPieChart
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
