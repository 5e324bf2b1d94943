namespace CalbeRo.Shipping
{
    public partial class ExchangesUnitRepeat
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btRepeat;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Label tbCODENAME;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.Label tbSHORTNAME;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label tbDESCRIPTION;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCUSTOMERNAME;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.Label lbCODENAME;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.Label lbSHORTNAME;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.Label lbDESCRIPTION;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdyCODENAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdySHORTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdyDESCRIPTION;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSTOMERNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdClientID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCODENAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSHORTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDESCRIPTION;
        protected global::System.Web.UI.WebControls.Button btnEnter;
    }
}
