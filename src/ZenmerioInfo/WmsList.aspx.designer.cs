namespace CalbeRo.ZenmerioInfo
{
    public partial class WmsList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txt_wmsno;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCUSTOMERNAME;
        protected global::System.Web.UI.WebControls.TextBox tbREMARK;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button1;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl anylinkmenu1;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor imgAdd;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor imgAdd2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divexcel;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btislock;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnotislock;
        protected global::System.Web.UI.WebControls.ImageButton ibExcel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div5;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divFeeV3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div6;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divFeeV4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPACKT;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPACKV;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divKGST;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divKGSV;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div7;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divFeeVH3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div9;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divFeeVH4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPACKTH;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPACKVH;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divKGSTH;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divKGSVH;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_associatedno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_SQLExcel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSTOMERNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
    }
}
