namespace CalbeRo.Shipping
{
    public partial class CompanysInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.ImageButton ibAdd;
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
        protected global::System.Web.UI.WebControls.ImageButton ibEnter;
        protected global::System.Web.UI.WebControls.ImageButton ibDel;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tbCODENAME;
        protected global::System.Web.UI.WebControls.TextBox tbNAME;
        protected global::System.Web.UI.WebControls.TextBox tbFULLNAME;
        protected global::System.Web.UI.WebControls.TextBox tbENNAME;
        protected global::System.Web.UI.WebControls.TextBox tbADDRESS;
        protected global::System.Web.UI.WebControls.TextBox tbENADDRESS;
        protected global::System.Web.UI.WebControls.TextBox tbOFFICEPHONE;
        protected global::System.Web.UI.WebControls.TextBox tbFAX;
        protected global::System.Web.UI.WebControls.TextBox tbWEBSITEURL;
        protected global::System.Web.UI.WebControls.TextBox tbEMAIL;
        protected global::System.Web.UI.WebControls.TextBox tbLICENSECODE;
        protected global::System.Web.UI.WebControls.TextBox tbTAXCODE;
        protected global::System.Web.UI.WebControls.TextBox tbBillRises;
        protected global::System.Web.UI.WebControls.TextBox tbChequePayable;
        protected global::System.Web.UI.WebControls.TextBox tbBANKSHEAD;
        protected global::System.Web.UI.WebControls.TextBox tbPRTHEADXML1;
        protected global::System.Web.UI.WebControls.TextBox tbPRTHEADXML2;
        protected global::System.Web.UI.WebControls.TextBox tbPRTHEADXML3;
        protected global::System.Web.UI.WebControls.TextBox tbPRTHEADXML4;
        protected global::System.Web.UI.WebControls.TextBox tbPRTHEADXML5;
        protected global::System.Web.UI.HtmlControls.HtmlImage myimg;
        protected global::System.Web.UI.WebControls.FileUpload myFile;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
    }
}
