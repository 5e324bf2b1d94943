/*
 * On the first, non-postback request, clears any buffered output and writes a newly generated GUID
 * string to the response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CalbeRo.Shipping
{
    public class GuidAdapter : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Response.Clear();
                Response.Write(Guid.NewGuid().ToString());
            }
        }
    }
}
