namespace CalbeRo.PriceCarrier
{
    public partial class EBPricequeryList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm FormEBPL;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPODLOAD;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPORTDISCHARGE;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlDESTINATION;
        protected global::System.Web.UI.WebControls.LinkButton lbEdit;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCARRIER;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlLANE;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divexcel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCARRIER;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPODLOAD;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORTDISCHARGE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboDESTINATION;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboLANE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdLOCKFLAGGID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden isLOCKFLAGGID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISSUEGID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden isISSUE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdtimeCount;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_sel;
        protected global::System.Web.UI.WebControls.Button btExcel1;
        protected global::System.Web.UI.WebControls.Button btSelect;
    }
}
