namespace CalbeRo.SignOn
{
    public partial class Close
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
