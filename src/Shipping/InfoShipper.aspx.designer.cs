namespace CalbeRo.Shipping
{
    public partial class InfoShipper
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.ImageButton ibAdd;
        protected global::System.Web.UI.UpdatePanel UpdatePanel3;
        protected global::System.Web.UI.WebControls.ImageButton ibEnter;
        protected global::System.Web.UI.WebControls.ImageButton ibFresh;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvNotes;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tbshipperID;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tbSHORTNAME;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
        protected global::System.Web.UI.WebControls.CheckBox cbISPUBLIC;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtshipperdetail;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtloadAddress;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtdeliveraddress;
        protected global::System.Web.UI.WebControls.DataList dlInfoShipper;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_Handle;
    }
}
