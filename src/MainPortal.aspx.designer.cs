namespace CalbeRo
{
    public partial class MainPortal
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
