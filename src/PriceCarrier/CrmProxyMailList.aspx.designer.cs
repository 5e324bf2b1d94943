namespace CalbeRo.PriceCarrier
{
    public partial class CrmProxyMailList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList ddlISISSUE;

        protected global::System.Web.UI.WebControls.TextBox tbTITLE;

        protected global::System.Web.UI.WebControls.TextBox tbCREATETIME;

        protected global::System.Web.UI.WebControls.TextBox tbCREATETIME2;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgAdd;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgEdit;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgDel;

        protected global::System.Web.UI.HtmlControls.HtmlImage imgFresh;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;

        protected global::System.Web.UI.WebControls.Button btDel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRange;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCARRIE;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPODLOAD;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORTDISCHARGE;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboLANE;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISISSUEGID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden isISISSUEGID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISSUEGID;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden isISSUE;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;

        protected global::System.Web.UI.WebControls.Button btSubmit;

        protected global::System.Web.UI.WebControls.Button btExcel1;
    }
}
