namespace CalbeRo.BrinolorInfo
{
    public partial class OpLetterTruckList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_startime;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_endtime;
        protected global::System.Web.UI.WebControls.CheckBox check_load;
        protected global::System.Web.UI.WebControls.CheckBox check_send;
        protected global::System.Web.UI.WebControls.TextBox txtmoresearch;
        protected global::System.Web.UI.WebControls.ImageButton img_btnsearch;
        protected global::System.Web.UI.WebControls.ImageButton img_DeleteInfo;
        protected global::System.Web.UI.WebControls.Repeater rep_letterTruck;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_savedeleteinfo;
        protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;
    }
}
