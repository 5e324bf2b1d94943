namespace CalbeRo.Invoice
{
    public partial class InvoiceBookEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_name;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvDescription;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_description;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_type;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvImgUrl;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_code;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvParent;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_startnum;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSort;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_endnum;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvState;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_company;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvTotal;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_total;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvLock;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox ck_lock;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvDelete;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox ck_delete;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCreateUser;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txt_createuser;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCreateTime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txt_createtime;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_create;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_update;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_cancel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_invoiceitem;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_userid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bookid;
    }
}
