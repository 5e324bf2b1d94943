namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBusinessSur
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ImageButton ibEnter;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgPrint;

        protected global::System.Web.UI.WebControls.TextBox tbTO;

        protected global::System.Web.UI.WebControls.TextBox tbATTN;

        protected global::System.Web.UI.WebControls.TextBox tbFM;

        protected global::System.Web.UI.WebControls.TextBox tbVESSELVOYNO;

        protected global::System.Web.UI.WebControls.TextBox tbMBLNO;

        protected global::System.Web.UI.WebControls.TextBox tbPORTLOAD;

        protected global::System.Web.UI.WebControls.TextBox tbPORTDISCHARGE;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.TextBox tbCONSIGNEE;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.TextBox tbREMARK;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
    }
}
