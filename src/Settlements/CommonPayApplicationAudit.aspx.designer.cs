namespace CalbeRo.Settlements
{
    public partial class CommonPayApplicationAudit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_accept;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_reject;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCustomer;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvBillNO;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleTime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvVessel;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_vessel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvVoyno;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_voyno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvFeeName;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_feename;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvBSType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_bstype;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvFeeType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_feetype;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_currency;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divCHEQUENUMREMARK;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_CHEQUENUMREMARK;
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
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_audit;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_settlecustomer;
    }
}
