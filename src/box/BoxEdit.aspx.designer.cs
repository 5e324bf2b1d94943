namespace CalbeRo.box
{
    public partial class BoxEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton ibAdd;
        protected global::System.Web.UI.WebControls.ImageButton ibsave;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox cntrno;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.DropDownList CntrOwner;
        protected global::System.Web.UI.WebControls.Label lbCLIENTNAME;
        protected global::System.Web.UI.WebControls.DropDownList Cntype;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.DropDownList CnSource;
        protected global::System.Web.UI.WebControls.Label Label7;
        protected global::System.Web.UI.WebControls.TextBox Buytime;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox Rent_begintime;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.TextBox Rent_endtime;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.DropDownList Status;
        protected global::System.Web.UI.WebControls.Label Label12;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlPORT;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tbREMARK;
        protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
        protected global::System.Web.UI.WebControls.HiddenField hfCntrNo;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboPORT;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_sel;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnabled;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_port;
    }
}
