namespace CalbeRo.Accounts
{
    public partial class ClientSignIn
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tbLOGINNAME;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tbLOGINPASSWORD;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.TextBox tbLPWACK;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox tbDESCRIPTION;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.TextBox tbEMAIL;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox tbTEL1;
        protected global::System.Web.UI.WebControls.TextBox tbTEL2;
        protected global::System.Web.UI.WebControls.TextBox tbTEL;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox tbADDR;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox tbMSN;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox tbQQ;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.TextBox tbSALE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCLIENTGID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDESCRIPTION;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdLOGINNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEMAIL;
        protected global::System.Web.UI.WebControls.LinkButton btLogin;
    }
}
