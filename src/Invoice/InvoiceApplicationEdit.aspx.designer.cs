namespace CalbeRo.Invoice
{
    public partial class InvoiceApplicationEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvInvoiceNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_invoiceno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCurrency;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_currency;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvInvoiceType;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_type;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPayCustomer;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvApplyTime;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_applytime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCUSTNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_custno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvVessel;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_vesselvoyage;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvMblno;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_mblno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvEtd;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_etd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPol;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_pol;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPod;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_pod;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRMB;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_rmb;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvUSD;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_usd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div1;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_remark;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvOpseae;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_fee;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_invoiceappid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bsno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_opcache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_invoicecus;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_account;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bank;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_currency;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
    }
}
