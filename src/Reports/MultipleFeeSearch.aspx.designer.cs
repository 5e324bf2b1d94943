namespace CalbeRo.Reports
{
    public partial class MultipleFeeSearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_vessel;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_voyno;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_begin;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_end;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_feesearch;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_vessel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_voyno;
    }
}
