namespace CalbeRo.Cheque
{
    public partial class ChCheckList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_billno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_Chequelist;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
    }
}
