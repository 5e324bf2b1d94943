namespace CalbeRo.CRM
{
    public partial class CRMClientOverview
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DataList DLClient;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgAdd1;
        protected global::System.Web.UI.WebControls.GridView gvContact;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgAdd2;
        protected global::System.Web.UI.WebControls.GridView gvVisit;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgAdd3;
        protected global::System.Web.UI.WebControls.GridView gvFaq;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgAdd4;
        protected global::System.Web.UI.WebControls.GridView gvQuotation;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_Name;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_ShortName;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_Code;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboLANE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdhandle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
    }
}
