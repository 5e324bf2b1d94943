namespace CalbeRo.ZenmerioFee
{
    public partial class WmsRateList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_feetemplate;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_custid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cusname;
    }
}
