namespace CalbeRo.Shipping
{
    public partial class SeaeOrderAudit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlORSTATUS;
        protected global::System.Web.UI.WebControls.TextBox tbETD;
        protected global::System.Web.UI.WebControls.TextBox tbETD2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCUSTOMERNAME;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVESSEL;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVOYNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btAudit;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btRejected;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_ddlORSTATUS;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSTOMERNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVESSEL;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVOYNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_ORDNO;
        protected global::System.Web.UI.WebControls.Button btAudit1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCOMPANYID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
    }
}
