/*
 * Captures the errorurl query-string value, when present, into a private field as the page loads;
 * nothing else happens on load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;

namespace CalbeRo.SignOn
{
    public class ReSignIn : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlSelect sel_company;
        protected HtmlSelect sel_user;
        protected HtmlInputText txt_password;

        /// <summary>
        /// Stays null when the request carries no errorurl parameter.
        /// </summary>
        private string errorUrl;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["errorurl"] != null)
            {
                this.errorUrl = Request.QueryString["errorurl"].ToString();
            }
        }
    }
}
