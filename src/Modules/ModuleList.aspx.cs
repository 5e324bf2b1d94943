/*
 * Declares the server controls of a module list page: three text inputs, a grid container element
 * and the form; the class holds no logic of its own.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using ICSharpCode.SharpZipLib.Zip;

namespace CalbeRo.Modules
{
    public class ModuleList : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlInputText txt_name;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_url;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_parent;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_module;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
