namespace CalbeRo.box
{
    public partial class boxReport3
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ImageButton ibsave;

        protected global::System.Web.UI.WebControls.GridView grid;
    }
}
