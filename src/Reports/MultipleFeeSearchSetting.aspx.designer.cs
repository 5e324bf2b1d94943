namespace CalbeRo.Reports
{
    public partial class MultipleFeeSearchSetting
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
