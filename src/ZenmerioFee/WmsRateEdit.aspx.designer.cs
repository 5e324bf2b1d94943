namespace CalbeRo.ZenmerioFee
{
    public partial class WmsRateEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_rate;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_post;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden RateContainer;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bsno;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cust;
    }
}
