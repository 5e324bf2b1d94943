namespace CalbeRo
{
    public partial class About
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISAbout;
    }
}
