/*
 * Copies three query values into hidden inputs so that the page's client script can read them; no
 * data is loaded on the server. Any value missing from the query leaves its hidden input at the
 * markup default.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo;
using System.Text.RegularExpressions;
using System.Text;
using System.Data;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Invoice
{
    public class RecvSettleInvoiceVerification : System.Web.UI.Page
    {
        string strHandle;
        string strCustomerName;
        string strVerifyCacheName;

        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlSelect sel_customer;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_billno;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_invoicelist;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_customer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_handle;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_verifycache;
        protected System.Web.UI.HtmlControls.HtmlInputHidden h_searchJson;

        protected void Page_Load(object sender, EventArgs e)
        {

            if (Request.QueryString["handle"] != null)
            {
                // Trimmed and lower-cased, so HANDLE and handle reach the client as the same
                // value.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();

                h_handle.Value = strHandle;
            }
            if (Request.QueryString["cus"] != null)
            {
                UnicodeEncoding CD = new UnicodeEncoding();
                strCustomerName = CD.GetString(CD.GetBytes(Regex.Unescape(Request.QueryString["cus"].ToString())));

                h_customer.Value = strCustomerName;
            }
            if (Request.QueryString["verifycache"] != null)
            {
                // Passed through unchanged.
                strVerifyCacheName = Request.QueryString["verifycache"].ToString();

                h_verifycache.Value = strVerifyCacheName;
            }

        }
    }
}
