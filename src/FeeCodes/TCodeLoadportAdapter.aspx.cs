/*
 * Answers load-port lookups on the first request only; postbacks write nothing. With an edicode
 * parameter, it writes the EDICODE for that port as plain text. Otherwise it writes an XML list of
 * port options. Page_Load copies mask and pos into fields, and BuildXML reads them, so the list
 * has ports only after Page_Load has run with a non-empty mask. GetDoc parses BuildXML's text into
 * an XmlDocument, and that document's OuterXml becomes the response.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using CalbeRo.EntityDA;
using System.Text;
using System.Xml;

namespace CalbeRo.FeeCodes
{
    public class TCodeLoadportAdapter : System.Web.UI.Page
    {
        

        private string strMark;

        /// <summary>
        /// pos is kept as text and as a number; iPos stays 0 when pos is absent, and that leaves
        /// the add attribute off the root element.
        /// </summary>
        private string strPos;
        private int iPos = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string url = Request.Url.ToString();

                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }

                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // int.Parse throws FormatException for a non-numeric pos such as "abc", so
                    // such a request fails before any output is written.
                    iPos = int.Parse(strPos);
                }

                if (Request.QueryString["edicode"] != null)
                {
                    string strPORT = Request.QueryString["edicode"].ToString();
                    getedicode(strPORT);
                }
                else
                {
                    XmlDocument xmlDoc = this.GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(xmlDoc.OuterXml.ToString());
                }
            }
        }
       
        protected void getedicode(string strPORT)
        {
            string strResult = "";
            // An empty value and the literal text "null" both skip the query, so the response body
            // is an empty string.
            if (strPORT != "" && strPORT != "null")
            {
                T_ALL_DA da = new T_ALL_DA();
                // Doubling each single quote keeps a port such as O'X inside the SQL string
                // literal as O''X.
                strResult = da.GetStrSQL("EDICODE", "SELECT EDICODE FROM code_loadport where PORT = '" + strPORT.Replace("'", "''") + "'");
            }
            Response.Write(strResult);
        }

        public string BuildXML()
        {
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("<?xml version=\"1.0\" ?>");
            // pos=3 gives <complete add="true">, while pos=0 or no pos gives a bare <complete>.
            strBuilder.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");

            // Without a mask, no ports are fetched and the list holds only the trailing blank
            // option.
            if (!string.IsNullOrEmpty(strMark))
            {
                T_ALL_DA allda = new T_ALL_DA();
                DataSet ds = allda.GetTCodeLoadport();

                if (ds != null)
                {
                    foreach ( DataRow dr in ds.Tables[0].Rows)
                    {
                        // Rows whose trimmed PORT is blank are skipped; the trimmed port serves as
                        // both the option value and its text.
                        if (dr["PORT"].ToString().Trim() != "")
                        {
                            strBuilder.AppendFormat("<option value=\"{0}\">{1}</option>",
                                dr["PORT"].ToString().Trim(),
                                dr["PORT"].ToString().Trim());
                        }
                        
                    }
                }
                
            }

            // An empty option is appended in every case, after any port options.
            strBuilder.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");

            strBuilder.Append("</complete>");

            // The replacement runs over the whole built string, so a port "A&B" becomes "A&amp;B"
            // and the text stays parseable at that character.
            return strBuilder.ToString().Replace("&", "&amp;");

        }

        public XmlDocument GetDoc()
        {

            XmlDocument xmldoc = new XmlDocument();
            string strXml = this.BuildXML();

            try
            {
                // If parsing throws, the exception is dropped and the empty document is returned,
                // so the response is an empty body with the text/xml content type.
                xmldoc.LoadXml(strXml);
            }
            catch (Exception)
            {

            }

            return xmldoc;
        }
    }
}
