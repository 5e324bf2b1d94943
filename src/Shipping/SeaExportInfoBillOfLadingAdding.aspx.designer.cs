namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBillOfLadingAdding
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlAdd;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboAdd;

        protected global::System.Web.UI.WebControls.Button btnEnter;
    }
}
