namespace CalbeRo.Reports
{
    public partial class FileExport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
