namespace CalbeRo.PriceCarrier
{
    public partial class OpSailingDateInfo
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibAdd;
        protected global::System.Web.UI.WebControls.ImageButton ibAdd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibFullAdd;
        protected global::System.Web.UI.WebControls.ImageButton ibFullAdd;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibEnter;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divibDel;
        protected global::System.Web.UI.WebControls.ImageButton ibDel;
        protected global::System.Web.UI.WebControls.Button btISISSUE;
        protected global::System.Web.UI.WebControls.Label Label10;
        protected global::System.Web.UI.WebControls.TextBox tbTITLE;
        protected global::System.Web.UI.WebControls.Label Label34;
        protected global::System.Web.UI.WebControls.TextBox tbCONTENTS;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btFU;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgDel;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgFresh;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hid_id;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdHandle;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdISISSUE;
    }
}
