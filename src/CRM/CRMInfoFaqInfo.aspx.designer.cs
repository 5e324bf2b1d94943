namespace CalbeRo.CRM
{
    public partial class CRMInfoFaqInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlImage ibEnter;
        protected global::System.Web.UI.WebControls.ImageButton ibFresh;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgAdd;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btCopy;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSHORTNAME;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.DropDownList ddlPROBLEMTYPE;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPORTLOAD;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPORTDISCHARGE;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.TextBox tbETD;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox tbCNTRTOTAL;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox tbGOODSNAME;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.TextBox tbKGS;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.TextBox tbPRICE;
        protected global::System.Web.UI.WebControls.CheckBox cbISTHROUGH;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlFAQREPLYMAN;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.DataList dlInfoShipper;
        protected global::System.Web.UI.WebControls.Panel Panel3;
        protected global::System.Web.UI.WebControls.TextBox tbPROBLEMCONTENT;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton tbEnter;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_CREATEUSER;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdLINKID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISLINKID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSHORTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORTLOAD;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORTDISCHARGE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboFAQREPLYMAN;
        protected global::System.Web.UI.WebControls.ImageButton btnEnter;
    }
}
