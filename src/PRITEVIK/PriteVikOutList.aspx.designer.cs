namespace CalbeRo.PRITEVIK
{
    public partial class PriteVikOutList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divexcel;
        protected global::System.Web.UI.WebControls.TextBox tbislockdate;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btislock;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnotislock;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_bsno;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_goods;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button2;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_invoiceapp;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPACKT;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPACKV;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divFeeT;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divFeeV;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divKGST;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divKGSV;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPACKTH;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPACKVH;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divFeeTH;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divFeeVH;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divKGSTH;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divKGSVH;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_searchJson;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_beginetd;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_endetd;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_goods;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bsno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_curpage;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;
        protected global::System.Web.UI.WebControls.Button btExcel1;
    }
}
