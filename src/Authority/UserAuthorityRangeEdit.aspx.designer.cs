namespace CalbeRo.Authority
{
    public partial class UserAuthorityRangeEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_range;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_step;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_workflow;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_checkuser;
    }
}
