namespace CalbeRo.Shipping
{
    public partial class OweFeeReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divexcel;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCUSTOMERNAME;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSALE;
        protected global::System.Web.UI.WebControls.TextBox tbETD;
        protected global::System.Web.UI.WebControls.TextBox tbETD2;
        protected global::System.Web.UI.WebControls.TextBox tbACCDATE;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVESSEL;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlVOYNO;
        protected global::System.Web.UI.WebControls.DropDownList ddlFEETYPE;
        protected global::System.Web.UI.WebControls.DropDownList ddlBSTYPE;
        protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_CheckBox1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_sel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_userid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSTOMERNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSALE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVESSEL;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboVOYNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_FEETYPE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;
        protected global::System.Web.UI.WebControls.ImageButton ibExcel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvGain;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div5;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee5;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div11;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee11;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div12;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee12;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvGain2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div6;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee6;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div7;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee7;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div8;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee8;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div9;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee9;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div10;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee10;
    }
}
