namespace CalbeRo.CRM
{
    public partial class CRMClientVisitInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton ibAdd;
        protected global::System.Web.UI.HtmlControls.HtmlImage ibEnter;
        protected global::System.Web.UI.WebControls.ImageButton ibDel;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btFaq;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btQuotation;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSHORTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCONTACTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSALE;
        protected global::System.Web.UI.WebControls.DropDownList ddlVISITWAY;
        protected global::System.Web.UI.WebControls.TextBox tbVISITDATE;
        protected global::System.Web.UI.WebControls.TextBox tbVISITCONTENT;
        protected global::System.Web.UI.WebControls.DropDownList ddlNEXTACTION;
        protected global::System.Web.UI.WebControls.TextBox tbNEXTDATE;
        protected global::System.Web.UI.WebControls.TextBox tbNEXTCONTENT;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdLINKID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISLINKID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSHORTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCONTACTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSALE;
        protected global::System.Web.UI.WebControls.ImageButton btnEnter;
    }
}
