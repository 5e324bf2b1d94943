namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBusinessTruck
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgEnter;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgPrint;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlTRUCK;
        protected global::System.Web.UI.WebControls.TextBox tbATTNFAX;
        protected global::System.Web.UI.WebControls.TextBox tbTO;
        protected global::System.Web.UI.WebControls.TextBox tbATTN;
        protected global::System.Web.UI.WebControls.TextBox tbFM;
        protected global::System.Web.UI.WebControls.TextBox tbCTNS;
        protected global::System.Web.UI.WebControls.TextBox tbTRUCKFEE;
        protected global::System.Web.UI.WebControls.TextBox tbPAYTYPE;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlYARD;
        protected global::System.Web.UI.WebControls.TextBox tbYARDATTN;
        protected global::System.Web.UI.WebControls.TextBox tbYARDTEL;
        protected global::System.Web.UI.WebControls.TextBox tbFACTRYADDR;
        protected global::System.Web.UI.WebControls.TextBox tbFACTRYTIME;
        protected global::System.Web.UI.WebControls.TextBox tbFACTRYATTN;
        protected global::System.Web.UI.WebControls.TextBox tbFACTRYTEL;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlRETURNYARD;
        protected global::System.Web.UI.WebControls.TextBox tbRETURNATTN;
        protected global::System.Web.UI.WebControls.TextBox tbRETURNTEL;
        protected global::System.Web.UI.WebControls.TextBox tbCLOSINGDATE;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;
        protected global::System.Web.UI.WebControls.TextBox tbREMARK;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboTRUCK;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboYARD;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboRETURNYARD;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdBSNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISCLOSINGDATE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
    }
}
