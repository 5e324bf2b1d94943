namespace CalbeRo.ParameterSet
{
    public partial class CodeFeeSetInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ImageButton ibAdd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibEnter;

        protected global::System.Web.UI.WebControls.Label Label6;

        protected global::System.Web.UI.WebControls.TextBox tbFEECODE;

        protected global::System.Web.UI.WebControls.Label Label7;

        protected global::System.Web.UI.WebControls.TextBox tbNAME;

        protected global::System.Web.UI.WebControls.Label Label8;

        protected global::System.Web.UI.WebControls.TextBox tbDESCRIPTION;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.DropDownList ddlFEETYPE;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlDEFAULTCURR;

        protected global::System.Web.UI.WebControls.Label Label9;

        protected global::System.Web.UI.WebControls.DropDownList ddlDEFAULTUNIT;

        protected global::System.Web.UI.WebControls.Label Label10;

        protected global::System.Web.UI.WebControls.DropDownList ddlDEFAULTDEBIT;

        protected global::System.Web.UI.WebControls.Label Label11;

        protected global::System.Web.UI.WebControls.DropDownList ddlDEFAULTCREDIT;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlFEEGROUP;

        protected global::System.Web.UI.WebControls.CheckBox cbISSEA;

        protected global::System.Web.UI.WebControls.CheckBox cbISAIR;

        protected global::System.Web.UI.WebControls.CheckBox cbISTRUCKING;

        protected global::System.Web.UI.WebControls.CheckBox cbISTRUCKINGFIXED;

        protected global::System.Web.UI.WebControls.CheckBox cbISWMS;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandleType;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdNAME;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboDEFAULTCURR;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboFEEGROUP;

        protected global::System.Web.UI.WebControls.ImageButton ibEnter;

        protected global::System.Web.UI.WebControls.ImageButton ibDel;
    }
}
