namespace CalbeRo.tools
{
    public partial class DownLoad
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
