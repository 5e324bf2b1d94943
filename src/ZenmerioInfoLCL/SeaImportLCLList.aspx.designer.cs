namespace CalbeRo.ZenmerioInfoLCL
{

    public partial class SeaImportLCLList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txt_no;

        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;

        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_vessel;

        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_op;

        protected global::System.Web.UI.WebControls.TextBox txt_beginetd;

        protected global::System.Web.UI.WebControls.TextBox txt_endetd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divadd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divcopyadd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divdel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divfresh;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_zenmerio;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_vessel;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_operator;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_uid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_searchcache;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_op;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
    }
}
