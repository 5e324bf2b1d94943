namespace CalbeRo.Modules
{
    public partial class ModuleManagement
    {
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_module;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_moduleid;
    }
}
