namespace CalbeRo.Shipping
{
    public partial class EDIList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;

        protected global::System.Web.UI.WebControls.Button btEDI;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_EDI;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDOCGID;
    }
}
