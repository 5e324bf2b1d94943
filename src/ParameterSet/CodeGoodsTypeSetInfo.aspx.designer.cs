namespace CalbeRo.ParameterSet
{
    public partial class CodeGoodsTypeSetInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ImageButton ibAdd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibEnter;
        protected global::System.Web.UI.WebControls.ImageButton ibDel;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox tbGoodsTypeCode;
        protected global::System.Web.UI.WebControls.Label Label8;
        protected global::System.Web.UI.WebControls.TextBox tbGoodsTypeName;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.TextBox tbDescription;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandleType;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;
        protected global::System.Web.UI.WebControls.ImageButton ibEnter;
    }
}
