namespace CalbeRo.CRM
{
    public partial class CRMClientQuotationInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div6;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSHORTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCONTACTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSALE;
        protected global::System.Web.UI.WebControls.TextBox tbQUOTATIONDATE;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCARRIER;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPORTLOAD;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPORTDISCHARGE;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlENTREPORT;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlLANE;
        protected global::System.Web.UI.WebControls.TextBox tbTT;
        protected global::System.Web.UI.WebControls.TextBox tbGOODSNAME;
        protected global::System.Web.UI.WebControls.TextBox tbVALIDDATE;
        protected global::System.Web.UI.WebControls.TextBox tbETD;
        protected global::System.Web.UI.HtmlControls.HtmlInputText lbWEEK;
        protected global::System.Web.UI.WebControls.TextBox tbREMARK;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_recvadd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_recvsave;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_recvdel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_recvrefresh;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_recv;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_payadd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_paysave;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_paydel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_payrefresh;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_pay;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cachename;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cachetemplate;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_importtype;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_authority;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_recvauthority;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_payauthority;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_custcache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cachehistory;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_historytype;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_historycachename;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_historyoptype;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_IsFeeGain;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden payContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden recvContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_post;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_feecache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSHORTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSALE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORTLOAD;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORTDISCHARGE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboENTREPORT;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCARRIER;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboLANE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCONTACTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCLIENTGID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISCLIENTGID;
    }
}
