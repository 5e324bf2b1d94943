namespace CalbeRo.ParameterSet
{
    public partial class CrmKeyCodeSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.DropDownList ddlKEYTYPE;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_recvadd;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_recvsave;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_recvdel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl btn_recvrefresh;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_recv;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cachename;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cachetemplate;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_importtype;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_authority;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_recvauthority;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_custcache;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cachehistory;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_historytype;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_historycachename;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_historyoptype;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_IsFeeGain;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden recvContainer;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_post;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_feecache;
    }
}
