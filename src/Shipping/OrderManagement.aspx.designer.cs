namespace CalbeRo.Shipping
{
    public partial class OrderManagement
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected wucGridView wucGridView1;
    }
}
