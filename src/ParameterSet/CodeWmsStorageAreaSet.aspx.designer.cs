namespace CalbeRo.ParameterSet
{
    public partial class CodeWmsStorageAreaSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ImageButton ibAdd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibEnter;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSTORAGENAME;

        protected global::System.Web.UI.WebControls.Label Label6;

        protected global::System.Web.UI.WebControls.TextBox tbAREACODE;

        protected global::System.Web.UI.WebControls.Label Label7;

        protected global::System.Web.UI.WebControls.TextBox tbAREANAME;

        protected global::System.Web.UI.WebControls.Label Label8;

        protected global::System.Web.UI.WebControls.TextBox tbACREAGE;

        protected global::System.Web.UI.WebControls.CheckBox cbISENABLE;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandleType;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSTORAGENAME;

        protected global::System.Web.UI.WebControls.ImageButton ibEnter;

        protected global::System.Web.UI.WebControls.ImageButton ibDel;
    }
}
