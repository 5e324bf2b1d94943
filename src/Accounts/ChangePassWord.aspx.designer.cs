namespace CalbeRo.Accounts
{
    public partial class ChangePassWord
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txt_origpwd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvOrigNotice;

        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txt_newpwd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvNewPwd;

        protected global::System.Web.UI.HtmlControls.HtmlInputPassword txt_comfirm;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvConfirm;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_post;
    }
}
