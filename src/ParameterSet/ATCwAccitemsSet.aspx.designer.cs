namespace CalbeRo.ParameterSet
{
    public partial class ATCwAccitemsSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head2;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divadd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divsave;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divdel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divrollback;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divrefresh;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_recv;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden payContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden recvContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden gainContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
    }
}
