/*
 * Supplies XML option lists for two lookups on the first request, chosen by the type query value.
 * countryid lists the distinct country IDs found in code_disport, using each one as both option
 * value and text. lanegid lists code_lanes rows with GID as value and lane as text, plus a
 * trailing empty option. Both builders return rows only when mask is non-empty and add add="true"
 * to the root for a non-zero pos. Any other or missing type writes nothing.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Xml;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// CountryID类型Adapter类
    /// </summary>
    public partial class COUNTRYIDAdapter : System.Web.UI.Page
    {
        private string strMark;
        private string strPos;
        /// <summary>
        /// Runs only on the first request; a postback produces no output.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string strUrl = Request.Url.ToString();
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // A non-numeric pos makes int.Parse throw before anything is written; an
                    // absent pos keeps iPos at 0.
                    iPos = int.Parse(strPos);
                }

                if (Request.QueryString["type"] != null)
                {
                    strType = unicode.GetString(unicode.GetBytes(Request.QueryString["type"].ToString()));
                    // Matched case-sensitively after trimming, so CountryID selects neither branch
                    // and writes nothing.
                    if(strType.Trim().Equals("countryid")==true)
                    {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        Response.ContentType = "text/xml";
                        string strOut = BuildXML();
                        try
                        {
                            // If the markup fails to parse, the exception is discarded and the
                            // empty document writes an empty string.
                            doc.LoadXml(strOut);
                        }
                        catch (Exception)
                        { }
                        Response.Write(doc.OuterXml.ToString());
                    }
                    else if(strType.Trim().Equals("lanegid")==true)
                    {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        Response.ContentType = "text/xml";
                        string strOut = getLANEGID();
                        try
                        {
                            doc.LoadXml(strOut);
                        }
                        catch (Exception)
                        { }
                        Response.Write(doc.OuterXml.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Lanes are emitted in lane order; with an empty mask or a null DataSet only the trailing
        /// empty option remains.
        /// </summary>
        public string getLANEGID()
        {
            StringBuilder result = new StringBuilder();
            result.Append("<?xml version=\"1.0\" ?>");
            result.AppendFormat("<complete{0}>",(iPos==0?string.Empty:" add=\"true\""));
            if (!string.IsNullOrEmpty(strMark))
            {
                T_ALL_DA oHelpDA = new T_ALL_DA();
              
                DataSet ds = null ;
                ds = oHelpDA.GetAllSQL("SELECT * FROM code_lanes order by lane");
                 
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // A row is kept when either GID or lane is non-blank; only rows where both
                        // are blank are skipped.
                        if (dr["GID"].ToString().Trim() != "" || dr["lane"].ToString().Trim() != "")
                        {
                            // Both values are trimmed and escaped, e.g. GID " 7 " with lane "A&B"
                            // gives <option value="7">A&amp;B</option>.
                            result.AppendFormat("<option value=\"{0}\">{1}</option>", System.Security.SecurityElement.Escape(dr["GID"].ToString().Trim()), System.Security.SecurityElement.Escape(dr["lane"].ToString().Trim()));

                        }

                    }
                }
            }
            // An empty option closes this list; BuildXML does not add one.
            result.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            result.Append("</complete>");
            return result.ToString();


        }
        /// <summary>
        /// Option value and text are the same country ID, and no trailing empty option is appended.
        /// </summary>
        public string BuildXML()
        {
            StringBuilder result = new StringBuilder();
            result.Append("<?xml version=\"1.0\" ?>");

            //开始节点
            result.AppendFormat("<complete{0}>",(iPos==0?string.Empty:" add=\"true\""));


            if (!string.IsNullOrEmpty(strMark))
            {

                T_ALL_DA oHelpDA = new T_ALL_DA();
                // ISNULL turns the NULL group into an empty string, so records without a country
                // produce an option with empty value and text.
                DataSet ds = oHelpDA.GetAllSQL("SELECT countryid=isnull(countryid,'') FROM code_disport group by countryid order by countryid");
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        result.AppendFormat("<option value=\"{0}\">{1}</option>", System.Security.SecurityElement.Escape(dr["countryid"].ToString().Trim()), System.Security.SecurityElement.Escape(dr["countryid"].ToString().Trim()));

                    }
                }

            }
            result.Append("</complete>");
            return result.ToString();
        }

        /// <summary>
        /// Stays 0 unless pos was parsed, which leaves add off the root tag.
        /// </summary>
        int iPos = 0;
        public string strType = "";
        System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
    }
}
