namespace CalbeRo.PriceCarrier
{
    public partial class EBPricequeryLogLCList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCUSTOMERNAME;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCARRIER;

        protected global::System.Web.UI.WebControls.TextBox tbLOGTIME;

        protected global::System.Web.UI.WebControls.TextBox tbLOGTIME2;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divexcel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRange;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSTOMERNAME;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCARRIER;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboLANE;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_sel;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCompanyid;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;

        protected global::System.Web.UI.WebControls.Button btExcel1;
    }
}
