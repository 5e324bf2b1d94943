namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissueCheckoutAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlEXPRESSCORP;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tbEXPRESSNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboEXPRESS;
        protected global::System.Web.UI.WebControls.Button btnEnter;
    }
}
