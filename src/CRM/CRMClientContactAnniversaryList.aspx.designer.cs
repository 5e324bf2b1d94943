namespace CalbeRo.CRM
{
    public partial class CRMClientContactAnniversaryList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddltime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divzdy;
        protected global::System.Web.UI.WebControls.TextBox tbtime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divzdy1;
        protected global::System.Web.UI.WebControls.TextBox tbtime1;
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
    }
}
