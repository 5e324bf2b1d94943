namespace CalbeRo.WMS
{
    public partial class VwWmsDetailList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox txt_no;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSTORAGENAME;

        protected global::System.Web.UI.WebControls.TextBox txt_beginetd;

        protected global::System.Web.UI.WebControls.TextBox txt_endetd;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button1;

        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;

        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlGOODSNAME;

        protected global::System.Web.UI.WebControls.TextBox txt_beginetd2;

        protected global::System.Web.UI.WebControls.TextBox txt_endetd2;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgAdd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divexcel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_associatedno;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCLIENTNAME;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboGOODSNAME;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSTORAGENAME;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_sel;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;

        protected global::System.Web.UI.WebControls.ImageButton ibExcel;
    }
}
