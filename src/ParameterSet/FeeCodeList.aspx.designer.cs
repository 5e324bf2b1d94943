namespace CalbeRo.ParameterSet
{
    public partial class FeeCodeList
    {
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_billno;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_feecode;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
    }
}
