namespace CalbeRo.Settlements
{
    public partial class DoApplication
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
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvChequeNo;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_chequeNo;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPayableTime;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_payableDate;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleUser;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_applicant;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleTime;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_applyTime;
        protected global::System.Web.UI.WebControls.TextBox chequenumermark;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_payappdo;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_remark;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_enter;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_save;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_print;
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
    }
}
