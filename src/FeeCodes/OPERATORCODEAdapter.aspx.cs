/*
 * Looks up a contact in info_client_contact by display name and writes its TEL, FAX and EMAIL as
 * plain text. When rName is given, it keeps contacts whose column named by rName equals 1 and
 * joins the three values with "&&". When rName is absent but a customer short name is given, it
 * keeps that non-stopped customer's contacts and joins the values with a full-width comma. Only
 * the first row is used, and any other combination of inputs writes an empty body.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CalbeRo.FeeCodes
{
    public partial class OPERATORCODEAdapter : System.Web.UI.Page
    {
        private string strSHOWNAME = "";
        private string strCUSTOMERNAME = "";
        private string strPortName = "";
        public string rName="";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["CUSTOMERNAME"] != null)
            {
                System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                strCUSTOMERNAME = encode.GetString(encode.GetBytes(Request.QueryString["CUSTOMERNAME"].ToString()));
            }
            if (Request.QueryString["SHOWNAME"] != null)
            {
                System.Text.UnicodeEncoding encode = new System.Text.UnicodeEncoding();
                strSHOWNAME = encode.GetString(encode.GetBytes(Request.QueryString["SHOWNAME"].ToString()));
            }
            if (Request.QueryString["rName"] != null)
            {
                rName = Request.QueryString["rName"].ToString();
            }


            if (strSHOWNAME != "" && rName != "")
            {
                CalbeRo.EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();
                System.Data.DataSet ds = da.GetAllSQL("select * from info_client_contact where ISDELETED=0 and SHOWNAME='"+SqlText(strSHOWNAME)+"' and "+SqlName(rName)+"=1");
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        strPortName = ds.Tables[0].Rows[0]["TEL"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["FAX"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["EMAIL"].ToString().Trim();
                    }
                }
            }
            else
            {
                // The customer must match SHORTNAME in info_client and have ISSTOP 0.
                if (strSHOWNAME != "" && rName == "" && strCUSTOMERNAME != "")
                {
                    CalbeRo.EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();
                    System.Data.DataSet ds = da.GetAllSQL("select * from info_client_contact where ISDELETED=0 and SHOWNAME='" + SqlText(strSHOWNAME) + "' and LINKID in(select GID from info_client where SHORTNAME='" + SqlText(strCUSTOMERNAME) + "' and ISSTOP=0)");
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            strPortName = ds.Tables[0].Rows[0]["TEL"].ToString().Trim() + "，" + ds.Tables[0].Rows[0]["FAX"].ToString().Trim() + "，" + ds.Tables[0].Rows[0]["EMAIL"].ToString().Trim();                            
                        }
                    }
                }               
            }

            Response.Write(strPortName);
        }

        private static string SqlText(string value)
        {
            // Doubles single quotes for use inside '...' literals; a null value becomes an empty
            // string.
            return value == null ? "" : value.Replace("'", "''");
        }

        private static string SqlName(string value)
        {
            // Wraps the name in brackets and doubles any closing bracket, so a]b becomes [a]]b]. A
            // null value gives [].
            return "[" + (value == null ? "" : value.Replace("]", "]]")) + "]";
        }
    }
}
