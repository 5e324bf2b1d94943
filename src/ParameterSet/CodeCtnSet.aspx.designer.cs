namespace CalbeRo.ParameterSet
{
    public partial class CodeCtnSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head2;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divadd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divsave;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divdel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divrollback;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divrefresh;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_recv;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden payContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden recvContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden gainContainer;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div5;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCTN1;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCTN2;
        protected global::System.Web.UI.WebControls.Label Label6;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCTN3;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCTN4;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCTN5;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCTN6;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCTN7;
        protected global::System.Web.UI.WebControls.Label Label11;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCTN8;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCTN9;
        protected global::System.Web.UI.WebControls.Label Label13;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCTN10;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCTN;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCTN1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCTN2;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCTN3;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCTN4;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCTN5;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCTN6;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCTN7;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCTN8;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCTN9;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCTN10;
    }
}
