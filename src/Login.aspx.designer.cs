namespace CalbeRo {

    public partial class Login {

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox list_subcompany;

        protected global::System.Web.UI.HtmlControls.HtmlInputText lb_subcompany;

        protected global::System.Web.UI.WebControls.TextBox list_CODENAME;

        protected global::System.Web.UI.HtmlControls.HtmlInputText lb_CODENAME;

        protected global::System.Web.UI.WebControls.TextBox tbpassword;

        protected global::System.Web.UI.WebControls.CheckBox CheckBox1;

        protected global::System.Web.UI.WebControls.CheckBox CheckBox2;

        protected global::System.Web.UI.WebControls.LinkButton btLogin;

        protected global::System.Web.UI.WebControls.LinkButton lbLoginEB;

        protected global::System.Web.UI.WebControls.LinkButton lnkTo;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISAbout;
    }
}
