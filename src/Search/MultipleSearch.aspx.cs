/*
 * Passes the optional handle and opentype query values to client script on the search form through
 * hidden fields.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace CalbeRo.Search
{
    public partial class MultipleSearch : System.Web.UI.Page
    {
        private string strHandle,strOpenType;

         protected void Page_Load(object sender, EventArgs e)
         {
                // A missing key skips its assignment, leaving that hidden field with its posted or
                // markup value.
                if (Request.QueryString["handle"] != null)
                {
                    strHandle = Request.QueryString["handle"].ToString();
                    this.h_handle.Value = strHandle;
                }

                if (Request.QueryString["opentype"] != null)
                {
                    strOpenType = Request.QueryString["opentype"].ToString();
                    this.h_opentype.Value = strOpenType;
                }
        }
    }
}
