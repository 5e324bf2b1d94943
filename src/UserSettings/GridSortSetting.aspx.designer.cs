namespace CalbeRo.UserSettings
{
    public partial class GridSortSetting
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm formTSysTemplateSet;

        protected global::System.Web.UI.WebControls.ListBox ListBox2;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_listbox3;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_listbox3Text;

        protected global::System.Web.UI.WebControls.Button btnSaveSort;

        protected global::System.Web.UI.WebControls.ListBox ListBox3;
    }
}
