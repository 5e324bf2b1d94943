namespace CalbeRo.Shipping
{
    public partial class SeaeAdjustETD
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox tbAdjustETD;
        protected global::System.Web.UI.WebControls.TextBox tbNO;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVESSEL;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVOYNO;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_seae;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVESSEL;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVOYNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdAdjust;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSelect;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGIDS;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
    }
}
