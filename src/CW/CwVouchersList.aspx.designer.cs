namespace CalbeRo.CW
{
    public partial class CwVouchersList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting2;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
    }
}
