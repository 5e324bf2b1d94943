namespace CalbeRo.CRM
{
    public partial class CRMClientQuotationList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox tbname;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSALE;
        protected global::System.Web.UI.WebControls.TextBox tbtime;
        protected global::System.Web.UI.WebControls.TextBox tbtime1;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgAdd;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgEdit;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgDel;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgFresh;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_log;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_clientgid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_exceltitle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSALE;
    }
}
