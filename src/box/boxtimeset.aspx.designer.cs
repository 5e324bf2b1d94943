namespace CalbeRo.box
{

    public partial class boxtimeset
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ImageButton ibEnter;

        protected global::System.Web.UI.WebControls.TextBox deadline1;

        protected global::System.Web.UI.WebControls.TextBox deadline2;

        protected global::System.Web.UI.WebControls.Literal msg;
    }
}
