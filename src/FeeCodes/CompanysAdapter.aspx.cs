/*
 * Serves a company lookup on first load only. The query string picks the mode: either one company
 * name is written as plain text, or an XML list of companies is written as text/xml. Page_Load
 * fills the fields from the query string before BuildXML reads them, so GetDoc and BuildXML depend
 * on that call order. GetDoc wraps BuildXML by parsing its string into an XmlDocument.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Xml;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    public partial class CompanysAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Set from the pos parameter; any nonzero value adds add="true" to the XML root element.
        /// int.Parse throws on a non-numeric or out-of-range pos.
        /// </summary>
        private int iPos = 0;
        /// <summary>
        /// Holds the mask parameter; when it is empty, the XML list carries no company options.
        /// </summary>
        string strMark = string.Empty;
        string strPos = string.Empty;

        /// <summary>
        /// Filled from the query parameters of the same names; the company filter in BuildXML uses
        /// its own fixed values instead.
        /// </summary>
        public string ISDISABLE = string.Empty;
        public string ISDELETED = string.Empty;
        public string strCODENAME = string.Empty;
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
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["ISDISABLE"] != null)
                {
                    ISDISABLE = Request.QueryString["ISDISABLE"].ToString();
                }
                if (Request.QueryString["ISDELETED"] != null)
                {
                    ISDELETED = Request.QueryString["ISDELETED"].ToString();
                }
                if (Request.QueryString["codename"] != null)
                {
                    strCODENAME = Request.QueryString["codename"].ToString();
                }

                // Any login parameter, whatever its value, selects plain-text mode: the company
                // matched by codename is looked up, and only its trimmed, HTML-encoded NAME is
                // written.
                if (Request.QueryString["login"] != null)
                {
                    CompanyDA cda = new CompanyDA();
                    CompanyEntity comdb = new CompanyEntity();
                    comdb = cda.GetCompanyByCODENAME(strCODENAME);
                    if (comdb == null)
                    {
                        Response.Write("");
                    }
                    else
                    {
                        // A company found with a null or blank GID is treated like no match and
                        // gives an empty response.
                        if (comdb.GID == null || comdb.GID.ToString().Trim() == "")
                        {
                            Response.Write("");
                        }
                        else
                        {
                            Response.Write(HttpUtility.HtmlEncode(comdb.NAME.ToString().Trim()));
                        }
                    }
                }
                else
                {
                    //output the response in xml format
                    XmlDocument xmlDoc = GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(xmlDoc.OuterXml.ToString());
                }
            }
        }

        public string BuildXML()
        {
            StringBuilder sbXML = new StringBuilder();
            sbXML.Append("<?xml version=\"1.0\" ?>");
            sbXML.AppendFormat("<complete{0}>",
            iPos == 0 ?
                string.Empty :
                " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strWhere = " and ISDISABLE=0 and ISDELETED=0";
                CompanyDA cda = new CompanyDA();
                DataSet ds = cda.GetCompanySQL(strWhere);
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // A row is kept when either CODENAME or NAME is non-blank; CODENAME "X1"
                        // with NAME "Blue" gives <option value="X1">X1 | Blue</option>.
                        if (dr["CODENAME"].ToString().Trim() != "" || dr["NAME"].ToString().Trim() != "")
                        {
                            strWhere = dr["CODENAME"].ToString().Trim() + " | " + dr["NAME"].ToString().Trim();
                            sbXML.AppendFormat("<option value=\"{0}\">{1}</option>",
                            dr["CODENAME"].ToString().Trim(), strWhere);
                        }
                    }
                }
            }
            // An option with empty value and label is appended in every mode, even when no mask
            // was given.
            sbXML.AppendFormat("<option value=\"{0}\">{1}</option>",
                "",
                "");
            sbXML.Append("</complete>");
            // The escape runs on the whole finished string, so an ampersand in any code or name
            // becomes &amp; before parsing.
            return sbXML.ToString().Replace("&", "&amp;");//must replace & for xml
        }

        public XmlDocument GetDoc()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null XmlResolver keeps LoadXml from resolving external entities or a DTD.
            xmlDoc.XmlResolver = null;
            string strXML = BuildXML();
            // If the built string is not well-formed, the exception is swallowed and the empty
            // document is returned, so the response body is empty.
            try
            {
                xmlDoc.LoadXml(strXML);
            }
            catch (Exception)
            {

            }
            return xmlDoc;
        }
    }
}
