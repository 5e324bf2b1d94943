/*
 * Looks up the description for the fee code given in the GOODCODE query parameter through
 * T_ALL_DA.GetDESCRIP and writes it as the raw response body.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    public class GOODCODEAdapter : System.Web.UI.Page
    {
        private string comboID = "";
        private string strPortName = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["GOODCODE"] != null)
            {
                comboID = Request.QueryString["GOODCODE"].ToString();//费用编号
            }

            // comboID starts as an empty string, so a missing or empty GOODCODE parameter skips
            // the database lookup and nothing is written here.
            if (comboID != "")
            {
                T_ALL_DA da = new T_ALL_DA();
                strPortName = da.GetDESCRIP(comboID);
                Response.Write(strPortName);
            }
        }
}
}
