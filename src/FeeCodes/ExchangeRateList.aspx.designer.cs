namespace CalbeRo.FeeCodes
{
    public partial class ExchangeRateList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_billno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_ratelist;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_recvamountid;
    }
}
