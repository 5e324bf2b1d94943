namespace CalbeRo.UserSettings
{
    public partial class GridEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_gtype;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_title;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_name;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_new;

        protected global::System.Web.UI.WebControls.Button btn_save;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_userid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_name;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_handle;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_origcache;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_gridcache;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_templatename;
    }
}
