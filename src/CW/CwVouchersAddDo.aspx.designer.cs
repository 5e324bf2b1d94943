namespace CalbeRo.CW
{
    public partial class CwVouchersAddDo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head2;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divadd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divsave;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divdel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divrollback;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divrefresh;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgAdd;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPREPARED;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tbVOUDATE;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox tbRATE;
        protected global::System.Web.UI.WebControls.CheckBox cbISRATE;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_recv;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden payContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden recvContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden gainContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdOrdno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPREPARED;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdVOUALLNO;
    }
}
