namespace CalbeRo.PriceCarrier
{
    public partial class OpSailingDateListHtml
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox tbTITLE;

        protected global::System.Web.UI.WebControls.TextBox tbBEGINTIME;

        protected global::System.Web.UI.WebControls.TextBox tbBEGINTIME2;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgEdit;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgFresh;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
    }
}
