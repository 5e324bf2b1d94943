/*
 * Writes plain text straight into the response, picked by the handle query value; the only handled
 * value returns the company's renamed invoice title. Page_Load takes the company from session and
 * the handle from the query string, and GetAttribute maps the request type to a company attribute
 * lookup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    public class AttributeService : System.Web.UI.Page
    {
        private string strHandle;
        private string strCompanyID;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            // Any other handle value writes nothing, so the response body is empty.
            if (strHandle != null)
            {
                if (strHandle == "getinvoicerename")
                {
                    Response.Write(GetAttribute(RequestAttributeType.INVOICEAPPRENAME));
                }
            }
        }

        #region 获取配置相同信息
        /// <summary>
        /// 获取配置信息
        /// </summary>
        /// <returns></returns>
        private string GetAttribute(RequestAttributeType tempRequestAttributeType)
        {
            string result = "";
            switch (tempRequestAttributeType)
            {
                case RequestAttributeType.INVOICEAPPRENAME:
                    // strCompanyID is still null here when the session held no company.
                    result = new CompanyAttributeDA().GetCompanyAttributeValue(strCompanyID, "refSubCompanyInvoiceTotalName"); break;
                default: break;
            }
            return result;
        }
        #endregion
    }
}
