namespace CalbeRo.box
{
    public partial class BoxBusiness
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txt_tdh;
        protected global::System.Web.UI.WebControls.TextBox txt_cm;
        protected global::System.Web.UI.WebControls.TextBox txt_hc;
        protected global::System.Web.UI.WebControls.TextBox txt_xh;
        protected global::System.Web.UI.WebControls.TextBox dsdate;
        protected global::System.Web.UI.WebControls.TextBox dedate;
        protected global::System.Web.UI.WebControls.TextBox asdate;
        protected global::System.Web.UI.WebControls.TextBox aedate;
        protected global::System.Web.UI.WebControls.TextBox isdate;
        protected global::System.Web.UI.WebControls.TextBox iedate;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btExcel;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
    }
}
