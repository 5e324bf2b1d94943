namespace CalbeRo.ParameterSet
{
    public partial class ExchangeRateEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCurrency;

        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_currency;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRateVal;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_rateval;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvType;

        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_type;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCompany;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_company;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvBeginTime;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_begintime;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvEndTime;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_endtime;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCreateUser;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txt_createuser;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCreateTime;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txt_createtime;

        protected global::System.Web.UI.WebControls.Button btn_enter;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_handle;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_exchangeid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_checkcompid;
    }
}
