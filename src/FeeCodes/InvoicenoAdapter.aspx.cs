/*
 * Serves an XML list of invoice numbers that are still free to be made out, as options for a
 * select control that requests this page by URL. On the first GET, Page_Load reads the mask and
 * pos query values into fields. GetDoc then parses the text from BuildXML, and the page writes the
 * document back as text/xml. BuildXML queries the database only when mask is non-empty. If the
 * built text does not parse, GetDoc swallows the error and the written document has no content.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Text;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    public partial class InvoicenoAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Stays 0 unless pos is in the query; BuildXML uses it only to choose the form of the root
        /// element.
        /// </summary>
        private int iPos = 0;
        private string strMark;
        private string strPos;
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
                    // int.Parse throws on a non-numeric pos, so the request fails before any XML
                    // is written.
                    iPos = int.Parse(strPos);
                }

                XmlDocument doc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(doc.OuterXml.ToString());
            }
        }

        public string BuildXML()
        {
            StringBuilder strXML = new StringBuilder();
            strXML.Append("<?xml version=\"1.0\" ?>");
            // pos=0 or absent gives <complete>; any other number, e.g. pos=20, gives <complete
            // add="true">.
            strXML.AppendFormat("<complete{0}>", (iPos == 0) ? string.Empty : " add=\"true\"");

            // Only whether mask is empty is checked; its text never enters the query, so any
            // non-empty mask returns the same full list.
            if (!string.IsNullOrEmpty(strMark))
            {
                T_ALL_DA TAllDa = new T_ALL_DA();
                // Selects numbers from items that are not deleted, locked or made out, in books
                // that are not deleted or locked, sorted by number; a NULL flag counts as 0.
                string strSql = "SELECT B.INVOICENUM FROM ch_fee_invoiceitems as B INNER JOIN ch_fee_invoicebooks as A ON B.BOOKID = A.GID " +
                    "WHERE (A.ISDELETE=0 or A.ISDELETE is null) and (A.ISLOCK=0 or A.ISLOCK is null) and (B.ISDELETE=0 or B.ISDELETE is null) and (B.ISLOCK=0 or B.ISLOCK is null) and (B.ISMAKEOUT=0 or B.ISMAKEOUT is null) order by B.INVOICENUM";

                DataTable dt = TAllDa.GetExcuteSql(strSql).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    int intCount = 0;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            // Blank cells are skipped; with one selected column the inner loop
                            // runs once per row.
                            if (!dt.Rows[i][j].ToString().Trim().Equals(""))
                            {
                                strXML.AppendFormat("<option value=\"{0}\">{1}</option>", dt.Rows[i][j].ToString().Trim(), dt.Rows[i][j].ToString().Trim());
                                intCount++;
                            }
                        }
                    }
                }
   
            }
            // A blank option is always appended, even when mask is empty or no row matches.
            strXML.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            strXML.Append("</complete>");
            // Escapes every ampersand so LoadXml accepts values that contain one; other markup
            // characters in a value stay unescaped and make parsing fail.
            return strXML.ToString().Replace("&", "&amp;");
        }

        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            String strXML = BuildXML();
            try
            {
                doc.LoadXml(strXML);
            }
            catch (Exception)
            {
            }
            return doc;
        }
    }
}
