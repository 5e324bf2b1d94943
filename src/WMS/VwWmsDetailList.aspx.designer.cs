namespace CalbeRo.WMS
{
    public partial class VwWmsDetailList2
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txt_no;
        protected global::System.Web.UI.WebControls.TextBox txt_beginetd;
        protected global::System.Web.UI.WebControls.TextBox txt_endetd;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.WebControls.TextBox txt_beginetd2;
        protected global::System.Web.UI.WebControls.TextBox txt_endetd2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divfresh;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_seae;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_vessel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_voyno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_operator;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_uid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_searchcache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_op;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_oplb;
    }
}
