namespace CalbeRo.Attributes
{
    public partial class AttributeCompanyEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCompany;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_company;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvName;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_attribute;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvDescription;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_description;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_type;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvAttrVal;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txt_attrval;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCreateUser;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txt_createuser;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCreateTime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txt_createtime;
        protected global::System.Web.UI.WebControls.Button btn_enter;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_handle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_attrid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_attrname;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_typeid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_compattrid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_compid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_type;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_attrval;
    }
}
