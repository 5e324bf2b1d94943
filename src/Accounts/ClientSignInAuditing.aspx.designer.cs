namespace CalbeRo.Accounts
{
    public partial class ClientSignInAuditing
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSALE;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tbCODENAME;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tbSHORTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSHORTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCODENAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSALE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSender;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdPassWord;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdMailServe;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdTITLEAUDIT;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdREMARKAUDIT;
        protected global::System.Web.UI.WebControls.LinkButton btLogin;
    }
}
