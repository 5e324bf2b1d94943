namespace CalbeRo.Message
{
    public partial class SysAnnounceInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibAdd;
        protected global::System.Web.UI.WebControls.ImageButton ibAdd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibFullAdd;
        protected global::System.Web.UI.WebControls.ImageButton ibFullAdd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibEnter;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibDel;
        protected global::System.Web.UI.WebControls.ImageButton ibDel;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgFresh;
        protected global::System.Web.UI.WebControls.Button btISISSUE;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.WebControls.RadioButtonList rblTYPE;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox tbBEGINTIME;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox tbENDTIME;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.TextBox tbDESCRIPTION;
        protected global::System.Web.UI.WebControls.Label Label34;
        protected global::System.Web.UI.WebControls.TextBox tbANNOUNCECONTENT;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISISSUE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCARRIE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboFORWARDER;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPODLOAD;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORTDISCHARGE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSVC;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboLANE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboETD;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSICUT;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSCLSG;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCYCLSG;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVIA;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCOMPANYID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdLANE;
    }
}
