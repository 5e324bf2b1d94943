/*
 * Loads a customer for the page: Page_Load takes the id query parameter, stores it in the h_custid
 * hidden field and calls GetCustomer. GetCustomer looks the client up by that GID and puts its
 * trimmed short name in h_cusname. Without an id, both fields stay empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsRateList : System.Web.UI.Page
    {
        private string strid;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["id"] != null)
            {
                strid = Request.QueryString["id"].ToString();
                h_custid.Value = strid;
                GetCustomer(strid);
            }
        }
        /// <summary>订单客户的带出填充值
        /// </summary>
        /// <param name="strid"></param>
        private void GetCustomer(string strid)
        {

            CRMClientEntity tempCRMInspModel = new CRMClientEntity();
            CRMClientDA tempCRMInspDA = new CRMClientDA();
            tempCRMInspModel = tempCRMInspDA.GetCrmClientInfoByGID(strid);
            // ToString and Trim run on ShortName directly, so an id that finds no client, or a
            // client with no short name, throws here rather than leaving the field blank.
            h_cusname.Value = tempCRMInspModel.ShortName.ToString().Trim();


        }
    }
}
