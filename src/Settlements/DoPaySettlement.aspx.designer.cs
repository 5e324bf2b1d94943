namespace CalbeRo.Settlements
{
    public partial class DoPaySettlement
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvBillNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_billNO;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCustomerName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_customerName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvBillStatus;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_billStatus;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_settlemode;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvVoucherNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_voucherNO;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvChequeNo;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_chequeno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleUser;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_settleUser;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleTime;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_settleTime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_chequenousd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_paydo;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_remark;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_enter;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_post;
        protected global::System.Web.UI.WebControls.Button btn_cancelsettle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_billno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_feecache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_settlecurrency;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_settleinfo;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_enter;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_currency;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_amount;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_account;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_usdtormb;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_rmbtousd;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bankinfo;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_total;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_usdaccount;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_rmbaccount;
    }
}
