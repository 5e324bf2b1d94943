/*
 * Answers a request with the shipperdetail text of one shipper. The shipper is looked up by
 * shipperID, or by SHORTNAME from the query string when no usable id is given. Page_Load builds a
 * filter clause, passes it to T_ALL_DA.GetInfoShipperSQL, takes the trimmed shipperdetail of the
 * first row and writes it straight to the response.
 */
using System;
using System.Text;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// 显示船公司货柜信息
    /// </summary>
    public class ShipperdetailAdapter : System.Web.UI.Page
    {
        //下拉菜单值传递
        String comboID = "";
        /// <summary>
        /// These default to empty, so a missing parameter or a failed lookup writes an empty
        /// response.
        /// </summary>
        String strSHORTNAME = "";
        String strPortName = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["shipperID"] != null)
            {
                // Encodes the value to UTF-16 bytes and decodes it back before it is used.
                UnicodeEncoding code = new UnicodeEncoding();
                comboID = code.GetString(code.GetBytes(Request.QueryString["shipperID"].ToString()));
            }
            if (Request.QueryString["SHORTNAME"] != null)
            {
                UnicodeEncoding code = new UnicodeEncoding();
                strSHORTNAME = code.GetString(code.GetBytes(Request.QueryString["SHORTNAME"].ToString()));
            }
            // The literal text "null" is treated like no id and falls back to the short-name
            // lookup.
            if (comboID != "" && comboID != "null")//按船公司id查询
            {
                CalbeRo.EntityDA.T_ALL_DA shippergbox = new CalbeRo.EntityDA.T_ALL_DA();
                // Doubling each single quote keeps the value inside the quoted SQL literal in the
                // filter text.
                System.Data.DataSet ds = shippergbox.GetInfoShipperSQL(" and shipperID='" + comboID.Replace("'", "''") + "'");
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first matching row is used, and a blank value leaves strPortName
                    // empty.
                    if (ds.Tables[0].Rows[0]["shipperdetail"].ToString().Trim() != "")
                    {
                        strPortName = ds.Tables[0].Rows[0]["shipperdetail"].ToString().Trim();
                    }
                }
                Response.Write(strPortName);
            }
            else//按船简称查询
            {
                // With neither parameter present, strSHORTNAME is empty and the filter asks for
                // SHORTNAME=''.
                CalbeRo.EntityDA.T_ALL_DA shippergbox = new CalbeRo.EntityDA.T_ALL_DA();
                System.Data.DataSet ds = shippergbox.GetInfoShipperSQL(" and SHORTNAME='" + strSHORTNAME.Replace("'", "''") + "'");
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["shipperdetail"].ToString().Trim() != "")
                    {
                        strPortName = ds.Tables[0].Rows[0]["shipperdetail"].ToString().Trim();
                    }
                }
                Response.Write(strPortName);
            }
        }

    }
}
