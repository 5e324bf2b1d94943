namespace CalbeRo.Settlements
{
    public partial class CommonRecvApplicationSettlement
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_settle;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvBillNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_billNO;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvBillStatus;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_billStatus;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleTime;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_applyTime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleUser;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_applicant;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCustomerName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_customerName;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_settlemode;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPayableTime;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_payableDate;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvChequePayable;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_chequePayable;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_total;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_remark;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_order;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_fee;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bsno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_vessel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_voyno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_feename;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_feecache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_sessionid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_exrmbtousd;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_exusdtormb;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_mod;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_total;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_id;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_billno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_user;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_settle;
    }
}
