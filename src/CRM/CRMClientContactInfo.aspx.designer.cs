namespace CalbeRo.CRM
{
    public partial class CRMClientContactInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton ibAdd;
        protected global::System.Web.UI.HtmlControls.HtmlImage ibEnter;
        protected global::System.Web.UI.WebControls.ImageButton ibDel;
        protected global::System.Web.UI.WebControls.CheckBox cbISSTOP;
        protected global::System.Web.UI.WebControls.TextBox tbSHOWNAME;
        protected global::System.Web.UI.WebControls.TextBox tbJOB;
        protected global::System.Web.UI.WebControls.RadioButtonList rblSEX;
        protected global::System.Web.UI.WebControls.TextBox tbAGE;
        protected global::System.Web.UI.WebControls.DropDownList ddlMARRY;
        protected global::System.Web.UI.WebControls.TextBox tbCHILDREN;
        protected global::System.Web.UI.WebControls.TextBox tbADDR;
        protected global::System.Web.UI.WebControls.TextBox tbEMAIL;
        protected global::System.Web.UI.WebControls.TextBox tbTEL1;
        protected global::System.Web.UI.WebControls.TextBox tbTEL2;
        protected global::System.Web.UI.WebControls.TextBox tbTEL;
        protected global::System.Web.UI.WebControls.TextBox tbFAX1;
        protected global::System.Web.UI.WebControls.TextBox tbFAX2;
        protected global::System.Web.UI.WebControls.TextBox tbFAX;
        protected global::System.Web.UI.WebControls.TextBox tbMOBILE1;
        protected global::System.Web.UI.WebControls.TextBox tbMOBILE;
        protected global::System.Web.UI.WebControls.TextBox tbHOBBIES;
        protected global::System.Web.UI.WebControls.CheckBox cbBIRTHDAY;
        protected global::System.Web.UI.WebControls.TextBox tbBIRTHDAY;
        protected global::System.Web.UI.WebControls.TextBox tbBIRTHDAYDAY;
        protected global::System.Web.UI.WebControls.CheckBox cbANNIVERSARY1;
        protected global::System.Web.UI.WebControls.TextBox tbANNIVERSARY1;
        protected global::System.Web.UI.WebControls.CheckBox cbANNIVERSARY2;
        protected global::System.Web.UI.WebControls.TextBox tbANNIVERSARY2;
        protected global::System.Web.UI.WebControls.TextBox tbANNIVERSARYDAY1;
        protected global::System.Web.UI.WebControls.TextBox tbANNIVERSARYDAY2;
        protected global::System.Web.UI.WebControls.TextBox tbAREMARK1;
        protected global::System.Web.UI.WebControls.TextBox tbAREMARK2;
        protected global::System.Web.UI.WebControls.TextBox tbREMARK;
        protected global::System.Web.UI.WebControls.ImageButton btnEnter;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
    }
}
