/*
 * Serves a dropdown option list of one customer's contacts as XML, and does so only when the
 * request is not a postback. Page_Load copies the query-string values into fields first. GetDoc
 * then calls BuildXML, which reads only those fields and emits one option per matching contact.
 * GetDoc parses the text, and Page_Load writes it out as text/xml.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Xml;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    public partial class OPERATORAdapter : System.Web.UI.Page
    {
        private string strMark;
        private string strPos;
        private int iPos = 0;

        public string CUSTOMERNAME = "";
        public string rName = "";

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
                    // Int32.Parse throws FormatException when pos is not an integer, so a value
                    // such as "x" fails the request.
                    iPos = Int32.Parse(strPos);
                }
                if (Request.QueryString["rName"] != null)
                {
                    rName = Request.QueryString["rName"].ToString();
                }
                if (Request.QueryString["CUSTOMERNAME"] != null)
                {
                    System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
                    // Round-trips the value through UTF-16 bytes with the same encoding, so
                    // well-formed text comes back unchanged.
                    CUSTOMERNAME = unicode.GetString(unicode.GetBytes(Request.QueryString["CUSTOMERNAME"].ToString()));
                }

                XmlDocument doc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(doc.OuterXml.ToString());
            }
        }

        public string BuildXML()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" ?>");
            // Any nonzero pos marks the root element: pos=3 gives <complete add="true">, while
            // pos=0 or no pos gives <complete>.
            sb.AppendFormat("<complete{0}>", (iPos == 0 ? string.Empty : " add=\"true\""));

            // mask only gates the lookup and its value is never read; without it the list holds
            // just the trailing empty option.
            if (!string.IsNullOrEmpty(strMark))
            {
                CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

                // rName is stripped to letters, digits and underscores and used as a column name
                // tested for 1, so "IS OP" becomes "ISOP". Single quotes in CUSTOMERNAME are
                // doubled inside its literal, and top 1 takes a single client when several share
                // the short name.
                DataSet dsTemp = T_ALL_DA.GetAllSQL("select * from info_client_contact where ISDELETED=0 and LINKID in (select top 1 GID from info_client where SHORTNAME='" + CUSTOMERNAME.Replace("'", "''") + "') and " + System.Text.RegularExpressions.Regex.Replace(rName, "[^A-Za-z0-9_]", "") + "=1");
                if (dsTemp != null)
                {
                    string strTempp;
                    foreach (DataRow dr in dsTemp.Tables[0].Rows)
                    {
                        // Rows whose CODENAME and SHOWNAME are both blank are skipped; each option
                        // carries GID as its value and SHOWNAME as its text.
                        if ((dr["CODENAME"].ToString().Trim() != "" || dr["SHOWNAME"].ToString().Trim() != ""))
                        {
                            strTempp = dr["CODENAME"].ToString().Trim() + " | " + dr["SHOWNAME"].ToString().Trim();
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>", dr["GID"].ToString().Trim(), dr["SHOWNAME"].ToString().Trim());
                        }
                    }
                }
            }

            // An empty option always closes the list, even when no contact matched.
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");

            // Escapes every ampersand in the assembled text, so "A&B" becomes "A&amp;B"; other
            // markup characters in names are left as they are.
            return sb.ToString().Replace("&", "&amp;");
        }

        /// <summary>
        /// 获取Doc对象
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string strXml = BuildXML();

            try
            {
                // If parsing fails, the empty document is returned and its OuterXml is an empty
                // string.
                doc.LoadXml(strXml);
            }
            catch (Exception e)
            {
            }
            return doc;
        }
    }
}
