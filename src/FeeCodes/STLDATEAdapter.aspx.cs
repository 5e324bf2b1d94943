/*
 * Looks up a client's settlement fields by short name and writes them out as one plain-text
 * string. It runs on every request, including postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    public partial class STLDATEAdapter : System.Web.UI.Page
    {
        private string strSHORTNAME="";
        private string strPortName = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["CUSTOMERNAME"] != null)
            {
                UnicodeEncoding unicode = new UnicodeEncoding();
                // Encoding to UTF-16 and decoding back returns the same text for a well-formed
                // string.
                strSHORTNAME = unicode.GetString(unicode.GetBytes(Request.QueryString["CUSTOMERNAME"].ToString()));
            }

            // The lookup is skipped when the name is empty or is the literal text "null", which
            // leaves the reply empty.
            if (strSHORTNAME != "" && strSHORTNAME != "null")
            {
                T_ALL_DA dh = new T_ALL_DA();
                // Apostrophes are doubled so the name stays inside the quoted SQL literal, and
                // only rows with ISSTOP=0 match.
                DataSet ds = dh.GetAllSQL("select * from info_client where SHORTNAME='" + strSHORTNAME.Replace("'", "''") + "' and ISSTOP=0");
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first matching row is used, and its five trimmed fields are
                        // joined by "&&". For example, STLDATE "30" with the rest empty gives
                        // "30&&&&&&&&".
                        strPortName = ds.Tables[0].Rows[0]["STLDATE"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["STLFIRSTHALFDATE"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["STLMIDDLEDATE"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["STLNAME"].ToString().Trim() + "&&" + ds.Tables[0].Rows[0]["STLDATEPJ"].ToString().Trim();
                    }
                }
            }

            Response.Write(strPortName);
        }
    }
}
