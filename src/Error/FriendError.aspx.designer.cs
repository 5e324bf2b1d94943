namespace CalbeRo.Error
{
    public partial class FriendError
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
