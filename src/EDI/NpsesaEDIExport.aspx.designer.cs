namespace CalbeRo.EDI
{
    public partial class NpsesaEDIExport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgExport;
        protected global::System.Web.UI.WebControls.TextBox tbSENDERCODE;
        protected global::System.Web.UI.WebControls.TextBox tbRECEIVERCODE;
        protected global::System.Web.UI.WebControls.TextBox tbISSUEPARTYCODE;
        protected global::System.Web.UI.WebControls.RadioButtonList rblFILEFUNCTION;
        protected global::System.Web.UI.WebControls.RadioButtonList rblTYPE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGIDS;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdExport;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISHBL;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdBSNO;
    }
}
