namespace CalbeRo.Invoice
{
    public partial class InvoiceApplicationList
    {
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_billno;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_invoicenum;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_mblno;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btislock;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_invoiceapp;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
    }
}
