namespace CalbeRo
{
    public partial class _Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lbShowName;

        protected global::System.Web.UI.WebControls.Label lbCompanyName;

        protected global::System.Web.UI.WebControls.Literal litMenu;
    }
}
