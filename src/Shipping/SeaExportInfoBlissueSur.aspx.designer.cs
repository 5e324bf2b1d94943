namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissueSur
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgPut;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgApply;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgAdd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divadd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divsave;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divdel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_recv;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden dvOrderNumVal;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden payContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden recvContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden gainContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdFEESTATUS;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdDisabled;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_BSNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdqx;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
        protected global::System.Web.UI.WebControls.Button btSQDF;
    }
}
