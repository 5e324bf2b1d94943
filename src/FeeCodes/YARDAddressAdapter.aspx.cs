/*
 * Returns one plain-text field of a client record. Page_Load reads strIS, CODENAME and strF from
 * the query string, fetches the record through T_ALL_DA.GetWebCrmClientCODENAME, and writes the
 * ADDR, CHIEF or TEL column of its first row as chosen by strF. It runs on every request,
 * postbacks included.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    public partial class YARDAddressAdapter : System.Web.UI.Page
    {
        string strPortName = "";
        protected void Page_Load(object sender, EventArgs e)
        {
          

            if (Request.QueryString["strIS"] != null)
            {
                strIS = Request.QueryString["strIS"].ToString();
            }
            if (Request.QueryString["CODENAME"] != null)
            {
                strCODENAME = Request.QueryString["CODENAME"].ToString();
            }
            if (Request.QueryString["strF"] != null)
            {
                strF = Request.QueryString["strF"].ToString();
            }
            // The query runs only when both strIS and CODENAME are non-empty; otherwise nothing is
            // written. An strF other than ADDR, CHIEF or TEL still runs the query but writes
            // nothing.
            if (strIS != "" && strCODENAME != "")
            {
                T_ALL_DA clientAddressda = new T_ALL_DA();
                System.Data.DataSet ds = clientAddressda.GetWebCrmClientCODENAME(strIS, strCODENAME);
                if (strF.Trim().Equals("ADDR"))
                {
                    if (ds != null)
                    {
                        // Only the first row is read, so the data set must contain at least one
                        // row. A null data set writes an empty string.
                        strPortName = ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                    }
                    Response.Write(strPortName);
                }
                else if (strF.Trim().Equals("CHIEF"))
                {
                    if (ds != null)
                    {
                        strPortName = ds.Tables[0].Rows[0]["CHIEF"].ToString().Trim();
                    }
                    Response.Write(strPortName);
                }
                else if (strF.Trim().Equals("TEL"))
                {
                    if (ds != null)
                    {
                        strPortName = ds.Tables[0].Rows[0]["TEL"].ToString().Trim();
                        // Phone values made only of the 86 prefix and empty parts, exactly 86-0-0,
                        // 86-- or 86, are written as an empty string.
                        if(strPortName.Equals("86-0-0")||strPortName.Equals("86--")||strPortName.Equals("86"))
                        {
                            strPortName="";
                        }
                    }
                    Response.Write(strPortName);
                }
                else
                {
                }
                
            }
           
        }

        /// <summary>
        /// These start empty, so a missing query key leaves the field as "". That fails the check
        /// in Page_Load and lets strF.Trim() run without a null.
        /// </summary>
        string strIS="";
        string strCODENAME="";
        string strF = "";
    }
}
