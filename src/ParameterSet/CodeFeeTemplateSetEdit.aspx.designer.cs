namespace CalbeRo.ParameterSet
{
    public partial class CodeFeeTemplateSetEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvOptype;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_optype;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvDescription;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_feetype;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvType;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_name;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvImgUrl;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_description;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCreateUser;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txt_createuser;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvCreateTime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl txt_createtime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRemark;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_remark;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_update;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvAf;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvStl;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvDf;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvRfl;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_fee;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_templateid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_feecache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_post;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_feenamecache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_custcache;
    }
}
