namespace CalbeRo.box
{
    public partial class BoxBusinessExcel
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.DropDownList Vessel;
        protected global::System.Web.UI.WebControls.Label lbCLIENTNAME;
        protected global::System.Web.UI.WebControls.TextBox Voyage;
        protected global::System.Web.UI.WebControls.TextBox Etd;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPORT0;
        protected global::System.Web.UI.WebControls.TextBox ReachTime;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPORT;
        protected global::System.Web.UI.WebControls.FileUpload file;
        protected global::System.Web.UI.WebControls.Button ibexcel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORT0;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORT;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_sel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
    }
}
