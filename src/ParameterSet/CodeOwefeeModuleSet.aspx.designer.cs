namespace CalbeRo.ParameterSet
{
    public partial class CodeOwefeeModuleSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm formCodeOwefeeModuleSet;
        protected global::System.Web.UI.WebControls.ImageButton imgadd;
        protected global::System.Web.UI.WebControls.Button btCreate;
        protected global::System.Web.UI.WebControls.GridView gvModule;
        protected global::System.Web.UI.WebControls.ListBox ListBox2;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Button Button2;
        protected global::System.Web.UI.WebControls.Button Button3;
        protected global::System.Web.UI.WebControls.Button Button4;
        protected global::System.Web.UI.WebControls.Button Button5;
        protected global::System.Web.UI.WebControls.ListBox ListBox1;
        protected global::System.Web.UI.WebControls.ImageButton imgaddfee;
        protected global::System.Web.UI.WebControls.GridView gvFee;
        protected global::System.Web.UI.WebControls.ListBox ListBox4;
        protected global::System.Web.UI.WebControls.Button Button6;
        protected global::System.Web.UI.WebControls.Button Button7;
        protected global::System.Web.UI.WebControls.Button Button8;
        protected global::System.Web.UI.WebControls.Button Button9;
        protected global::System.Web.UI.WebControls.Button Button10;
        protected global::System.Web.UI.WebControls.ListBox ListBox3;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden gv_gid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden gv_gidfee;
        protected global::System.Web.UI.WebControls.LinkButton btgvfee;
        protected global::System.Web.UI.WebControls.LinkButton btgvDetailFee;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden0;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
    }
}
