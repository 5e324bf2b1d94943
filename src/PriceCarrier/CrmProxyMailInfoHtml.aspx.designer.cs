namespace CalbeRo.PriceCarrier
{
    public partial class CrmProxyMailInfoHtml
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lbTITLE;

        protected global::System.Web.UI.WebControls.Label lbBEGINTIME;

        protected global::System.Web.UI.WebControls.TextBox tbCONTENTS;
    }
}
