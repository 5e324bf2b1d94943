namespace CalbeRo.Users
{
    public partial class UserAttributes
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
