namespace CalbeRo.Settlements
{
    public partial class PaySettleApplicationEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvBillNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_billno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCustomer;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleMode;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_settlemode;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_settletype;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvAccount;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_chequepayable;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvApplyUser;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_applyuser;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvApplyTime;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_applytime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvPayableTime;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_payabletime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRMB;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_rmb;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvUSD;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_usd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCHEQUENUMREMARK;
        protected global::System.Web.UI.WebControls.TextBox txtCHEQUENUMREMARK;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRemark;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txt_remark;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_order;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_fee;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_paysettleappid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bsno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_opcache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_account;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_settletype;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_currency;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_billno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_runsettleid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_checktype;
    }
}
