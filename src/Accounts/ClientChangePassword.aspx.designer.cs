namespace CalbeRo.Accounts
{
    public partial class ClientChangePassword
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox tbLOGINNAME;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.TextBox tbLOGINPASSWORD;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.TextBox tbLPWNEW;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.TextBox tbLPWACK;

        protected global::System.Web.UI.WebControls.LinkButton btLogin;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboAdd;
    }
}
