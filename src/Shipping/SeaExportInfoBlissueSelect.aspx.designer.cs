namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissueSelect
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divrollback;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVESSEL;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVOYNO;

        protected global::System.Web.UI.WebControls.TextBox tbETD;

        protected global::System.Web.UI.WebControls.TextBox tbETD2;

        protected global::System.Web.UI.WebControls.TextBox tbNO;

        protected global::System.Web.UI.WebControls.DropDownList ddlISSUETYPE;

        protected global::System.Web.UI.WebControls.DropDownList ddlBLSTATUS;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVESSEL;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVOYNO;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdsel;
    }
}
