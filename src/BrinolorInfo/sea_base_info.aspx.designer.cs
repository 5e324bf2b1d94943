namespace CalbeRo.BrinolorInfo
{
    public partial class BrinolorInTradeList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txt_allsearch;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_endTime;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_enaTime;
        protected global::System.Web.UI.WebControls.TextBox txt_accdate;
        protected global::System.Web.UI.WebControls.ImageButton img_search;
        protected global::System.Web.UI.WebControls.ImageButton img_DeleteInfo;
        protected global::System.Web.UI.WebControls.ImageButton img_btnexcel;
        protected global::System.Web.UI.WebControls.Repeater repeaterMess;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_saveallinfo;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_singlevalue;
        protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    }
}
