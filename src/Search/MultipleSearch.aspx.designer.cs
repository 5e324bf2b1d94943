namespace CalbeRo.Search
{
    public partial class MultipleSearch
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_option1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_name1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_equal1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_value1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_option2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_name2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_equal2;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_value2;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_option3;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_name3;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_equal3;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_value3;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_option4;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_name4;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_equal4;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_value4;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_option5;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_name5;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_equal5;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_value5;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_option6;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_name6;
        protected global::System.Web.UI.HtmlControls.HtmlSelect sel_equal6;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_value6;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_search;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_cancel;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btn_initsearch;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_handle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_searchcache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_opentype;
    }
}
