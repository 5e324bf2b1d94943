namespace CalbeRo.Shipping
{
    public partial class OwefeeModuleReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlMODULETYPE;
        protected global::System.Web.UI.WebControls.DropDownList ddlBSTYPE;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCUSTOMERNAME;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlSALE;
        protected global::System.Web.UI.WebControls.TextBox tbACCDATE;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton Button1;
        protected global::System.Web.UI.WebControls.TextBox tbETD;
        protected global::System.Web.UI.WebControls.TextBox tbETD2;
        protected global::System.Web.UI.WebControls.DropDownList ddlFEETYPE;
        protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton imgAdd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divexcel;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCUSTOMERNAME;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboSALE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_FEETYPE;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_CheckBox1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_sel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdNAMES;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdSQL;
        protected global::System.Web.UI.WebControls.ImageButton ibExcel;
        protected global::System.Web.UI.WebControls.ImageButton ibSelect;
    }
}
