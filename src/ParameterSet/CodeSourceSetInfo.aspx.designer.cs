namespace CalbeRo.ParameterSet
{
    public partial class CodeSourceSetInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandleType;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;

        protected global::System.Web.UI.WebControls.TextBox tbSOURCENAME;

        protected global::System.Web.UI.WebControls.ImageButton ibAdd;

        protected global::System.Web.UI.WebControls.ImageButton ibDel;
    }
}
