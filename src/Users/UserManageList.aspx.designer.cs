namespace CalbeRo.Users
{
    public partial class UserManageList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_user;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_step;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_workflow;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_deptid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_compid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
    }
}
