namespace CalbeRo.Main
{
    public partial class MainTain
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
