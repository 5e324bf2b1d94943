namespace CalbeRo.Invoice
{
    public partial class InvoiceRecvAmountVerify
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_settle;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox ck_usd;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox ck_rmb;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_rmbtotal;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_usdtotal;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_settlemode;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_rmbbank;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_usdbank;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_rate;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_settleTime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_feelist;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_recv;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_invoiceid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_feelist;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_post;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bankcache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_rmbtotal;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_usdtotal;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cacheid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_verifycache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_recvamount;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_docurrency;
    }
}
