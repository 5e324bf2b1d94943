namespace CalbeRo.Invoice
{
    public partial class InvoiceMakeOutList
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_invoice;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
