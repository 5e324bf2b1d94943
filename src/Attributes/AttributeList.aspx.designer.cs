namespace CalbeRo.Attributes
{
    public partial class AttributeList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_billno;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_attributelist;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
    }
}
