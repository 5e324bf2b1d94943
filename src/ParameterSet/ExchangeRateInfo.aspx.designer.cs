namespace CalbeRo.ParameterSet
{
    public partial class ExchangeRateInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton ibAdd;
        protected global::System.Web.UI.WebControls.ImageButton ibFullAdd;
        protected global::System.Web.UI.WebControls.ImageButton ibEnter;
        protected global::System.Web.UI.WebControls.ImageButton ibDel;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect ddlCURRENCY;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.TextBox tbVALUE;
        protected global::System.Web.UI.WebControls.Label Label3;
        protected global::System.Web.UI.WebControls.DropDownList ddlTYPE;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox tbSTARTTIME;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.Label Label5;
        protected global::System.Web.UI.WebControls.TextBox tbENDTIME;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdCOMPANYID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandleType;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCURRENCY;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hd_comboCURRENCYID;
    }
}
