/*
 * Returns an XML option list built from crm_key_code rows. Page_Load copies mask, pos and keytype
 * from the query string into fields. It then calls GetDoc, which calls BuildXML to read those
 * fields, and writes the parsed document as text/xml. The fields must be set before GetDoc runs.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using CalbeRo.ConfigManager;

namespace CalbeRo.FeeCodes
{
    public partial class TcodeTradeType : System.Web.UI.Page
    {
        /// <summary>
        /// Only whether mask is non-empty is used: BuildXML queries the table only when it is set.
        /// </summary>
        private string strMark;
        private string strPos;
        public string keytype;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string BaseUrl = Request.Url.ToString();

                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();

                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // int.Parse throws on a non-numeric pos; any nonzero value gives the root
                    // element <complete add="true">.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["keytype"] != null)
                {
                    UnicodeEncoding encoding = new UnicodeEncoding();
                    keytype = encoding.GetString(encoding.GetBytes(Request.QueryString["keytype"].ToString()));

                }
                XmlDocument xmlDoc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(xmlDoc.OuterXml.ToString());

            }

        }
        private int iPos = 0;
        #region class XMLRequest

        public string BuildXML()
        {
            StringBuilder strBuild = new StringBuilder();
            strBuild.Append("<?xml version=\"1.0\" ?>");

            strBuild.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                T_ALL_DA cFeeCodesProxy = new T_ALL_DA();
                // Doubling single quotes keeps keytype inside the SQL literal; a null keytype is
                // compared as an empty string.
                string sqlStr = "SELECT * FROM crm_key_code where keytype='" + (keytype ?? "").Replace("'", "''") + "'";

                DataSet ds = cFeeCodesProxy.GetAllSQL(sqlStr);
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Each kept row yields one option whose value and text are both the
                        // trimmed keyvalue.
                        if (dr["keytype"].ToString().Trim() != "" || dr["keyvalue"].ToString().Trim() != "")
                        {
                            sqlStr = dr["keyvalue"].ToString().Trim();
                            strBuild.AppendFormat("<option value=\"{0}\">{1}</option>",
                            dr["keyvalue"].ToString().Trim(), sqlStr);
                        }
                        
                    }
                } 
            }
            // An empty option always closes the list, so it has one entry even with no mask or no
            // matching rows.
            strBuild.AppendFormat("<option value=\"{0}\">{1}</option>",
                    "", "");
            strBuild.Append("</complete>");
            // Every & becomes &amp;, so a keyvalue A&B loads back as the text A&B.
            return strBuild.ToString().Replace("&", "&amp;"); // 写出XML文档并返回
        }

        public XmlDocument GetDoc()
        {
            #region
            XmlDocument doc = new XmlDocument();
            string strXML = BuildXML();
            try
            {
                // A parse failure is swallowed and the empty document is returned, which gives an
                // empty response body.
                doc.LoadXml(strXML);
            }
            catch (Exception)
            {

            }
            return doc;
            #endregion
        }
        #endregion
    }
}
