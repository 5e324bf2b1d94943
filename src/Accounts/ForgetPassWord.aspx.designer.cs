namespace CalbeRo.Accounts
{
    public partial class ForgetPassWord
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox tbDESCRIPTION;

        protected global::System.Web.UI.WebControls.Button Button1;

        protected global::System.Web.UI.WebControls.Label lbREMARK;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSender;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdPassWord;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdTitle;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdMailServe;
    }
}
