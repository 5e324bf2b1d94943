namespace CalbeRo.Shipping
{
    public partial class ExchangesUnitContract
    {
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton btFU1;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divEnter;

        protected global::System.Web.UI.HtmlControls.HtmlImage iDel;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgDel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboDept;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSubcompany;

        protected global::System.Web.UI.WebControls.ImageButton ibAdd;

        protected global::System.Web.UI.HtmlControls.HtmlInputText tbCONTRACTNO;

        protected global::System.Web.UI.HtmlControls.HtmlInputText tbCHIEF;

        protected global::System.Web.UI.HtmlControls.HtmlInputText tbSIGNINGDATE;

        protected global::System.Web.UI.HtmlControls.HtmlInputText tbSTARTDATE;

        protected global::System.Web.UI.HtmlControls.HtmlInputText tbCANCELDATE;

        protected global::System.Web.UI.HtmlControls.HtmlTextArea tbREMARK;
    }
}
