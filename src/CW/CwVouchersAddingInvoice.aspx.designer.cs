namespace CalbeRo.CW
{
    public partial class CwVouchersAddingInvoice
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPREPARED;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tbVOUDATE;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.TextBox tbRATE;
        protected global::System.Web.UI.WebControls.CheckBox cbISRATE;
        protected global::System.Web.UI.WebControls.Button btnEnter;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPREPARED;
    }
}
