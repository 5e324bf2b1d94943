/*
 * Answers a first-time request with an XML list of contact display names for one customer, as
 * dropdown options. Page_Load copies the mask, pos and CUSTOMERNAME query values into fields, then
 * calls GetDoc. GetDoc calls BuildXML, which reads those fields, so they must be set first. The
 * parsed document is written back as text/xml.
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
using CalbeRo;
using System.Text;
using System.Xml;
using CalbeRo.EntityDA;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
namespace CalbeRo.FeeCodes
{
    public partial class InfoClientContactAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Zero unless pos is given; any non-zero value adds the add attribute to the root element.
        /// </summary>
        int iPos = 0;

        private string strMark = "";

        private string strPos = "";

       public  string strCUSTOMERNAME = "";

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

                    // A non-numeric pos throws FormatException here.
                    iPos = Int32.Parse(strPos);

                }


                if (Request.QueryString["CUSTOMERNAME"] != null)
                {

                    UnicodeEncoding enc = new UnicodeEncoding();
                    // Regex.Unescape turns backslash escape sequences into characters before the
                    // name is used in the query.
                    strCUSTOMERNAME = enc.GetString(enc.GetBytes(Regex.Unescape(Request.QueryString["CUSTOMERNAME"].ToString())));
                }


                XmlDocument doc = GetDoc();

                Response.ContentType = "text/xml";
                Response.Write(doc.OuterXml.ToString());


            }
        }


        public string BuildXML()
        {
            StringBuilder xmlBuilder = new StringBuilder();
            xmlBuilder.Append("<?xml version=\"1.0\" ?>");
            // For example, pos=3 gives <complete add="true"> and pos=0 gives a bare <complete>.
            xmlBuilder.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");
            if (!String.IsNullOrEmpty(strMark))
            {
                T_ALL_DA all = new T_ALL_DA();
                // Doubling single quotes keeps the name inside the SQL string literal; only
                // contacts not deleted, of clients not stopped, are selected.
                string slqsql = "select SHOWNAME from info_client_contact where ISDELETED=0 and LINKID in(select GID from info_client where SHORTNAME='" + (strCUSTOMERNAME ?? "").Replace("'", "''") + "' and ISSTOP=0)";
                DataSet dtall = all.GetAllSQL(slqsql);
                if (dtall != null)
                {
                    foreach (DataRow dtrow in dtall.Tables[0].Rows)
                    {
                        if(dtrow["SHOWNAME"].ToString().Trim()!="")
                        xmlBuilder.AppendFormat("<option value=\"{0}\">{1}</option>", dtrow["SHOWNAME"].ToString().Trim(), dtrow["SHOWNAME"].ToString().Trim());
                    }
                }
            }
            // An empty option is always appended last, even when mask is empty or no rows match.
            xmlBuilder.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            xmlBuilder.Append("</complete>");
            // Ampersands are escaped over the whole text after building, so names containing &
            // still parse.
            return xmlBuilder.ToString().Replace("&", "&amp;");
        }


        public XmlDocument GetDoc()
        {
            XmlDocument xmlDoc = new XmlDocument();
            string xmlStr = BuildXML();
            // If parsing fails the error is dropped and an empty document is returned, so the
            // response body is empty.
            try
            {
                xmlDoc.LoadXml(xmlStr);
            }
            catch (Exception Ex)
            {
            }
            return xmlDoc;
        }

       

    }
}
