namespace CalbeRo.Reports
{
    public partial class MultipleBussinessReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txt_no;
        protected global::System.Web.UI.WebControls.TextBox txt_beginetd;
        protected global::System.Web.UI.WebControls.TextBox txt_endetd;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_op;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_vessel;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_voyno;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_bstype;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_report;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_total;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_searchcache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_uid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_vessel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_voyno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_operator;
    }
}
