namespace CalbeRo.ParameterSet
{
    public partial class CodeGoodsDetailSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label Label62;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlGOODSNAME;

        protected global::System.Web.UI.WebControls.TextBox tbGOODSDETAILNAME;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;

        protected global::System.Web.UI.WebControls.Button btDel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboGOODSNAME;
    }
}
