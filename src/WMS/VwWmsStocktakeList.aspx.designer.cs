namespace CalbeRo.WMS
{
    public partial class VwWmsStocktakeList2
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox tbREMARK;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlGOODSNAME;
        protected global::System.Web.UI.WebControls.TextBox tblGOODSSTANDARD;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCHARGEUNIT;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button1;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgAdd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divexcel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_associatedno;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee3;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div6;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div7;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee5;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div8;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSumFee6;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCLIENTNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboGOODSNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSTORAGENAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_sel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSTOMNO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboGOODSSTANDARD;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCHARGEUNIT;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_SQLExcel;
        protected global::System.Web.UI.WebControls.ImageButton ibExcel;
    }
}
