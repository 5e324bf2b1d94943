/*
 * Reads the post query-string value as the page's post type, defaulting to 2, and writes it to the
 * h_posttype hidden input.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace CalbeRo.Message
{
    public partial class Message : System.Web.UI.Page
    {
        private int iPostType;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["post"] != null)
            {
                // int.Parse throws on a non-integer value, so post=abc fails the page load instead
                // of falling back to 2.
                iPostType = int.Parse(Request.QueryString["post"].ToString());
                h_posttype.Value =iPostType.ToString();
            }
            else
            {
                iPostType = 2;
                h_posttype.Value = iPostType.ToString();
            }
        }

    }
}
