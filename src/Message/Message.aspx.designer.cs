namespace CalbeRo.Message
{
    public partial class Message
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_message;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_message;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_userid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_posttype;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_messageid;
    }
}
