namespace CalbeRo.Shipping
{
    public partial class CompanysAccount
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head2;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_recv;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden dvOrderNumVal;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden payContainer;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden recvContainer;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden gainContainer;
    }
}
