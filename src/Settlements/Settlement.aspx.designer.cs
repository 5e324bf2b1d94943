namespace CalbeRo.Settlements
{
    public partial class Settlement
    {
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_billno;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton input1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_amount1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_amount2;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_mblno;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_other;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_settlement;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
    }
}
