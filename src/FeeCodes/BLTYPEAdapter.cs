/*
 * Answers a first-load request from a logged-in session with plain text or XML. Given BSNO or
 * ORDNO in the query string, it writes the count of matching rows from op_ctn or crm_seaeorderctn.
 * With neither parameter, it writes a fixed option list that BuildXML builds as text and GetDoc
 * parses into a document. A session without USERID is transferred to the error page before any
 * parameter is read. The pos parameter, parsed into iPos, only decides whether the XML root
 * carries an add attribute.
 */
using System;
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
    public class BLTYPEAdapter : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            // All work runs only on the first request; a postback writes nothing.
            if (!IsPostBack)
            {
                string path = Request.Url.ToString();

                if (Session["USERID"] != null)
                {
                    strUserID = Session["USERID"].ToString();
                }
                else
                {
                    // Server.Transfer ends the current response by throwing, so the return only
                    // keeps the rest of the method from running if that ever changes.
                    Server.Transfer("~/Error/FriendError.aspx");
                    return;
                }


                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // int.Parse throws on a non-numeric pos such as "abc"; an absent pos leaves
                    // iPos at 0, so the XML root stays bare.
                    iPos = int.Parse(strPos);
                }
                // BSNO takes precedence, so a request carrying both BSNO and ORDNO gets only the
                // BSNO count.
                if (Request.QueryString["BSNO"] != null)
                {
                    string strBSNO = Request.QueryString["BSNO"].ToString();
                    getCountBSNO(strBSNO);
                }
                else if (Request.QueryString["ORDNO"] != null)
                {
                    string strORDNO = Request.QueryString["ORDNO"].ToString();
                    getCountORDNO(strORDNO);
                }
                else
                {
                    XmlDocument soapResXML = GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(soapResXML.OuterXml.ToString());
                }
            }
        }

        private string strMark;
        private string strPos;

        /// <summary>
        /// Zero writes the XML root bare; any other value, including negatives, adds add="true".
        /// </summary>
        private int iPos = 0;
        private string strUserID;
        /// <summary>
        /// Holds the last count as text and is reset to "0" in each count method, so an empty or
        /// literal "null" key writes 0.
        /// </summary>
        public string strPortName = "0";

        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

        protected void getCountBSNO(string strBSNO)
        {
            strPortName = "0";
            // The literal text null counts as empty, so BSNO=null writes 0 without running the
            // query.
            if (strBSNO != "" && strBSNO != "null")
            {
                // Quotes are doubled before the value goes into the SQL literal, so O'B becomes
                // O''B.
                strPortName = T_ALL_DA.GetStrSQL("scount", "select count(*) as scount from op_ctn where BSNO='" + strBSNO.Replace("'", "''") + "'");
            }
            Response.Write(strPortName);
        }
        protected void getCountORDNO(string strORDNO)
        {
            strPortName = "0";
            if (strORDNO != "" && strORDNO != "null")
            {
                strPortName = T_ALL_DA.GetStrSQL("scount", "select count(*) as scount from crm_seaeorderctn where ORDNO='" + strORDNO.Replace("'", "''") + "'");
            }
            Response.Write(strPortName);
        }
        public string BuildXML()
        {
            StringBuilder soapXML = new StringBuilder();
            soapXML.Append("<?xml version=\"1.0\" ?>");
            // With pos=2 the root is written as <complete add="true">; with pos=0 or no pos it is
            // <complete>.
            soapXML.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");
            soapXML.AppendFormat("<option value=\"{0}\">{1}</option>", "整箱", "整箱");
            soapXML.AppendFormat("<option value=\"{0}\">{1}</option>", "拼箱单票", "拼箱单票");
            soapXML.AppendFormat("<option value=\"{0}\">{1}</option>", "拼箱主票", "拼箱主票");
            soapXML.AppendFormat("<option value=\"{0}\">{1}</option>", "拼箱分票", "拼箱分票");
            soapXML.AppendFormat("<option value=\"{0}\">{1}</option>", "散杂货", "散杂货");
            soapXML.Append("</complete>");
            // Every & is escaped after the whole string is built; the fixed option values hold
            // none, so this list comes out unchanged.
            return soapXML.ToString().Replace("&", "&amp;");
        }

        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();

            string strXml = BuildXML();

            // A parse failure is swallowed and the document comes back with no content, so the
            // response body is empty rather than an error.
            try
            {
                doc.LoadXml(strXml);
            }
            catch (Exception)
            {

            }

            return doc;
        }
    }
}
