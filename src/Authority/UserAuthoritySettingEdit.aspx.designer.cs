namespace CalbeRo.Authority
{
    public partial class UserAuthoritySettingEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
