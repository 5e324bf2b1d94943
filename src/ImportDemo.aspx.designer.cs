namespace CalbeRo
{
    public partial class ImportDemo
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputFile import_file;
        protected global::System.Web.UI.WebControls.Button btn_import;
        protected global::System.Web.UI.WebControls.Button btn_in;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl dvResult;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
