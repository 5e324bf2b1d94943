namespace CalbeRo.Accounts
{
    public partial class ClientSignInAudit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList ddlISAUDIT;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgApply;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_BSNO;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdFEESTATUS;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDisabled;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdqx;

        protected global::System.Web.UI.WebControls.Button btSQDF;
    }
}
