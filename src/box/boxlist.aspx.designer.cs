namespace CalbeRo.box
{
    public partial class boxlist
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.FileUpload file;

        protected global::System.Web.UI.WebControls.Button Button1;

        protected global::System.Web.UI.WebControls.TextBox txt_xh;

        protected global::System.Web.UI.WebControls.TextBox txt_xz;

        protected global::System.Web.UI.WebControls.TextBox txt_xx;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;

        protected global::System.Web.UI.WebControls.Button btDel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
    }
}
