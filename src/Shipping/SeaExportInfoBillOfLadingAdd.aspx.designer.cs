namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBillOfLadingAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
        protected global::System.Web.UI.WebControls.ImageButton ibEnter;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgPrint;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tbMBLNO;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tbHBLNO;
        protected global::System.Web.UI.WebControls.Label Label19;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSHIPPERID;
        protected global::System.Web.UI.WebControls.TextBox tbSHIPPER;
        protected global::System.Web.UI.WebControls.Label Label20;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCONSIGNEEID;
        protected global::System.Web.UI.WebControls.TextBox tbCONSIGNEE;
        protected global::System.Web.UI.WebControls.Label Label21;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlNOTIFYPARTYID;
        protected global::System.Web.UI.WebControls.TextBox tbNOTIFYPARTY;
        protected global::System.Web.UI.WebControls.Label Label22;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlAGENTID;
        protected global::System.Web.UI.WebControls.TextBox tbAGENT;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox ddlVESSEL;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox ddlVOYNO;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox ddlPORTLOAD;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.TextBox ddlPORTDISCHARGE;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox ddlDESTINATION;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox ddlPLACEDELIVERY;
        protected global::System.Web.UI.WebControls.Label Label15;
        protected global::System.Web.UI.WebControls.TextBox tbCNTRSEALNO;
        protected global::System.Web.UI.WebControls.Label Label16;
        protected global::System.Web.UI.WebControls.TextBox tbMARKS;
        protected global::System.Web.UI.WebControls.Label Label17;
        protected global::System.Web.UI.WebControls.TextBox tbDESCRIPTION;
        protected global::System.Web.UI.WebControls.Label Label18;
        protected global::System.Web.UI.WebControls.TextBox tbNOPKGS;
        protected global::System.Web.UI.WebControls.Label Label13;
        protected global::System.Web.UI.WebControls.TextBox tbGROSSWEIGHT;
        protected global::System.Web.UI.WebControls.Label Label14;
        protected global::System.Web.UI.WebControls.TextBox tbMEASUREMENT;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.TextBox tbTOTALNO;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.TextBox tbISSUEDATE;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::System.Web.UI.WebControls.TextBox tbISSUEPLACE;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::System.Web.UI.WebControls.DropDownList ddlNOBILL;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSTOMERCODE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSTOMERNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSHIPPERID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCONSIGNEEID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboNOTIFYPARTYID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboAGENTID;
    }
}
