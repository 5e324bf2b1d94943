namespace CalbeRo.ParameterSet
{
    public partial class CodeVesselSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVESSEL;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVOYNO;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgAdd;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgDel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_sel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVESSEL;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVOYNO;
        protected global::System.Web.UI.WebControls.Button btDel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgAdd2;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgDel2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log2;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting2;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header2;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_userid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_VSID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_handle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_strSel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id2;
        protected global::System.Web.UI.WebControls.Button btBLORDERNO;
        protected global::System.Web.UI.WebControls.Button btISSUETYPE;
        protected global::System.Web.UI.WebControls.Button btREMARK;
        protected global::System.Web.UI.WebControls.Button btAdd;
        protected global::System.Web.UI.WebControls.Button btDel2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState2;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdVSID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdVESSEL;
    }
}
