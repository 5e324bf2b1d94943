namespace CalbeRo.PriceCarrier
{
    public partial class EBPricequeryLogLCLList
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlCUSTOMERNAME;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlPODLOAD;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlDESTINATION;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlCARRIER;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlLANE;
        protected System.Web.UI.WebControls.TextBox tbLOGTIME;
        protected System.Web.UI.WebControls.TextBox tbLOGTIME2;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divexcel;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_id;
        protected System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSTOMERNAME;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCARRIER;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPODLOAD;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboDESTINATION;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hd_comboLANE;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_sel;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdCompanyid;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;
        protected System.Web.UI.WebControls.Button btExcel1;
    }
}
