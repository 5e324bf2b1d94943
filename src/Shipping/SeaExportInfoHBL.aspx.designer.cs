namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoHBL
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgAdd;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgEdit;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgDel;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgFresh;

        protected global::System.Web.UI.HtmlControls.HtmlAnchor btNpsesa;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_BSNO;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;

        protected global::System.Web.UI.WebControls.Button btDel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHBLGID;
    }
}
