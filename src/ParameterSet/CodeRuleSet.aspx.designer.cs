namespace CalbeRo.ParameterSet
{
    public partial class CodeRuleSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton ibEnter;
        protected global::System.Web.UI.WebControls.CheckBox cbISSTARTUSING;
        protected global::System.Web.UI.WebControls.DropDownList ddlRULETYPE;
        protected global::System.Web.UI.WebControls.DropDownList ddlRULENAME;
        protected global::System.Web.UI.WebControls.CheckBox cbISALLOWEDITS;
        protected global::System.Web.UI.WebControls.CheckBox cbISCLEAREDINEARLY;
        protected global::System.Web.UI.WebControls.TextBox tbRULECONTENT;
        protected global::System.Web.UI.WebControls.CheckBox cbISCOMPANY;
        protected global::System.Web.UI.WebControls.CheckBox cbISDEPT;
        protected global::System.Web.UI.WebControls.DropDownList ddlRULEDATE;
        protected global::System.Web.UI.WebControls.DropDownList ddlRULEYEAR;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tbRULENOLENGTH;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tbRULENOSTART;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGID;
    }
}
