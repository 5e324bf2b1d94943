namespace CalbeRo.CRM
{
    public partial class CRMClientList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlISJHCU;
        protected global::System.Web.UI.WebControls.TextBox tbname;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgAdd;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgEdit;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgDel;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgFresh;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btISJHCU;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_log;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_associatedno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_exceltitle;
    }
}
