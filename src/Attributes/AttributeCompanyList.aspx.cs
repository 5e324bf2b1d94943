/*
 * Code-behind for the AttributeCompanyList page. Page_Load is empty, so this class runs nothing
 * when the page loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Attributes;

namespace CalbeRo.Attributes
{
    public partial class AttributeCompanyList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
