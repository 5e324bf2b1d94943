namespace CalbeRo.Attributes
{
    public partial class AttributeManageList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
