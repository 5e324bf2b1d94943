namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissueSign
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVESSEL;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVOYNO;

        protected global::System.Web.UI.WebControls.TextBox tbETD;

        protected global::System.Web.UI.WebControls.TextBox tbETD2;

        protected global::System.Web.UI.WebControls.DropDownList ddlISSUETYPE;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_sel;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_userid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVESSEL;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVOYNO;

        protected global::System.Web.UI.WebControls.Button btAdd;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
    }
}
