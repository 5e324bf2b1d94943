namespace CalbeRo.Settlements
{
    public partial class CommonSettlement
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCustomer;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvBillNO;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSettleTime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvBSType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_bstype;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvFeeType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_feetype;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvVessel;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_vessel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvVoyno;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_voyno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvFeeName;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_feename;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_currency;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_amount1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_amount2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvAccDate;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_order;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_fee;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox ck_rmb;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox ck_usd;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bsno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_vessel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_voyno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_feename;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_feecache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_sessionid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_exrmbtousd;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_exusdtormb;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_ordercache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cachename;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_postsession;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_handle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_verifycache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_verifycur;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_totalcache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bsnocache;
    }
}
