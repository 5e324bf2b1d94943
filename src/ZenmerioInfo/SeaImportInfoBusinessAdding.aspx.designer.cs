namespace CalbeRo.ZenmerioInfo
{

    public partial class SeaImportInfoBusinessAdding
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlAdd;

        protected global::System.Web.UI.WebControls.Button btnEnter;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboAdd;
    }
}
