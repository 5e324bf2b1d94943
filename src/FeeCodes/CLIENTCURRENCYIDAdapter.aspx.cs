/*
 * Returns a client's details as plain text in the response body, looked up by the client short
 * name. Page_Load takes the name from CUSTOMERNAME and then runs one lookup: the currency billing
 * details when CURRENCY is present, otherwise the sales field when SALE is present. Both lookups
 * put their output in strPortName. Each writes an empty string when the name is missing or no
 * active client matches.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using System.Data;

namespace CalbeRo.FeeCodes
{
    public class CLIENTCURRENCYIDAdapter : System.Web.UI.Page
    {
        private string strSHORTNAME = "";        //公司简称
        private string strCURRENCY = "";         //币种
        private string strPortName = "";
        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["CUSTOMERNAME"] != null)
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                strSHORTNAME = converter.GetString(converter.GetBytes((Request.QueryString["CUSTOMERNAME"]).ToString()));
            }
            // CURRENCY takes precedence over SALE; when both are absent nothing is written at all.
            if (Request.QueryString["CURRENCY"] != null)
            {
                strCURRENCY = Request.QueryString["CURRENCY"].ToString();
                getCURRENCY();
            }
            else if (Request.QueryString["SALE"] != null)
            {
                getSALE();

            }
        }
        /// <summary>
        /// 获取客户账单抬头
        /// </summary>
        protected void getCURRENCY()
        {
            // The literal text null is treated like a missing name, as is an empty one.
            if (strSHORTNAME != "" && strSHORTNAME != "null")
            {
                // Doubling single quotes keeps a name such as A'B inside the quoted literal; only
                // clients with ISSTOP=0 are matched.
                DataSet ds = T_ALL_DA.GetAllSQL("select * from info_client where SHORTNAME='" + strSHORTNAME.Replace("'", "''") + "' and ISSTOP=0");
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        if (strCURRENCY.Trim() == "USD")
                        {
                            // Only the first matching row is used; title, bank, account and
                            // address are joined with &&, e.g. T&&B&&123&&Addr, and an empty field
                            // leaves two separators side by side.
                            strPortName = ds.Tables[0].Rows[0]["USDBillRises"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["USDBank"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["USDAccount"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                        }
                        else if (strCURRENCY.Trim() == "RMB")
                        {
                            strPortName = ds.Tables[0].Rows[0]["RMBBillRises"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["RMBBank"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["RMBAccount"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                        }
                        else
                        {
                            strPortName = "";
                        }

                    }
                }

            }
            Response.Write(strPortName);
        }
        /// <summary>
        /// 获取客户业务
        /// </summary>
        protected void getSALE()
        {
            if (strSHORTNAME != "" && strSHORTNAME != "null")
            {
                strPortName = "";
                strPortName = T_ALL_DA.GetStrSQL("SALE", "select SALE from info_client where SHORTNAME='" + strSHORTNAME.Replace("'", "''") + "' and ISSTOP=0");
            }
            Response.Write(strPortName);
        }

    }
}
