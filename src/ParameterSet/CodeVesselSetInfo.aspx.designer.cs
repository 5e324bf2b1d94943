namespace CalbeRo.ParameterSet
{
    public partial class CodeVesselSetInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ImageButton ibAdd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibEnter;

        protected global::System.Web.UI.WebControls.ImageButton ibDel;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCARRIER;

        protected global::System.Web.UI.WebControls.Label Label6;

        protected global::System.Web.UI.WebControls.TextBox tbVESSEL;

        protected global::System.Web.UI.WebControls.Label Label7;

        protected global::System.Web.UI.WebControls.TextBox tbCNAME;

        protected global::System.Web.UI.WebControls.Label Label9;

        protected global::System.Web.UI.WebControls.TextBox tbEDICODE;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandleType;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCARRIER;

        protected global::System.Web.UI.WebControls.ImageButton ibEnter;
    }
}
