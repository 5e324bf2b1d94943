namespace CalbeRo.Accounts
{
    public partial class FTPXML
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgExport;

        protected global::System.Web.UI.WebControls.TextBox tbFTPSERVE;

        protected global::System.Web.UI.WebControls.TextBox tbSENDER;

        protected global::System.Web.UI.WebControls.TextBox tbPASSWORD;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdExport;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdPASSWORD;
    }
}
