namespace CalbeRo.CW
{
    public partial class CwVouchersInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton ibAdd;
        protected global::System.Web.UI.WebControls.ImageButton ibFullAdd;
        protected global::System.Web.UI.HtmlControls.HtmlImage ibEnter;
        protected global::System.Web.UI.WebControls.ImageButton ibDel;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgFresh;
        protected global::System.Web.UI.HtmlControls.HtmlImage ibPrint;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tbITEMNO;
        protected global::System.Web.UI.WebControls.Label Label41;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSALE;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlACCID;
        protected global::System.Web.UI.WebControls.Label lbACCNAME;
        protected global::System.Web.UI.WebControls.TextBox tbACCNAME;
        protected global::System.Web.UI.WebControls.Label lbCUSTOMERNAME;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCUSTOMERNAME;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.TextBox tbCORPID;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox tbAMTDR;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox tbAMTCR;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.TextBox tbFCYDR;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::System.Web.UI.WebControls.TextBox tbFCYCR;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.TextBox tbFCYEXRATE;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox tbEXPLAN;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox tbBLNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdORDNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCOMPANYID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSTOMERNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSALE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboACCID;
    }
}
