/*
 * Hands request parameters to the settlement page's client side by copying them into hidden inputs
 * on every load, postbacks included. handle is trimmed and lower-cased, cus has its escape
 * sequences resolved, and verifycache and cur are copied as given. A missing parameter leaves its
 * hidden field at whatever the markup sets.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Settlements
{
    public partial class CommonSettlement : System.Web.UI.Page
    {
        private string strHandle;
        private string strCustomerName;
        private string strVerifyCacheName;
        private string strVerifyCurrency;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
                this.h_handle.Value = strHandle;
            }
            if (Request.QueryString["cus"] != null) 
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                strCustomerName = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["cus"].ToString())));
                this.h_customer.Value = strCustomerName;
            }
            if (Request.QueryString["verifycache"] != null)
            {
                strVerifyCacheName = Request.QueryString["verifycache"].ToString();
                this.h_verifycache.Value = strVerifyCacheName;
            }

            if (Request.QueryString["cur"] != null)
            {
                strVerifyCurrency = Request.QueryString["cur"].ToString();
                this.h_verifycur.Value = strVerifyCurrency;
            }
        }
    }
}
