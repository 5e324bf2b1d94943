/*
 * Writes an XML list of voyage options for one vessel on the first request; postbacks write
 * nothing. Page_Load reads mask, pos and strVESSEL from the query string into fields. It then
 * calls GetDoc, which parses BuildXML's text and sends it as text/xml. BuildXML depends on those
 * fields, so it must run after Page_Load has set them.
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
    public class TCodeVoynoAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// This is the trimmed vessel filter handed to GetTCodeVoyno; it stays empty when strVESSEL
        /// is missing, and the empty string is still passed on.
        /// </summary>
        public string strVESSEL = "";
        private string strMark;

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
                    // A non-numeric pos makes int.Parse throw, so the request fails before the XML
                    // is written.
                    iPos = int.Parse(strPos);
                }

                if (Request.QueryString["strVESSEL"] != null)
                {
                    strVESSEL = Request.QueryString["strVESSEL"].ToString().Trim();
                }

                XmlDocument xmlDoc = this.GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(xmlDoc.OuterXml.ToString());
            }
        }

        public string BuildXML()
        {
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.Append("<?xml version=\"1.0\" ?>");
            // Any non-zero pos adds add="true" to the root; pos=0 or no pos leaves the root bare.
            strBuilder.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                T_ALL_DA allda = new T_ALL_DA();
                DataSet ds = allda.GetTCodeVoyno(strVESSEL);

                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // A row is kept when either field is non-blank. VOID becomes the value and
                        // VOYNO the text, so VOID "" with VOYNO "V12" yields an option with an
                        // empty value.
                        if (dr["VOID"].ToString().Trim() != "" || dr["VOYNO"].ToString().Trim() != "")
                        {
                            strBuilder.AppendFormat("<option value=\"{0}\">{1}</option>",
                                dr["VOID"].ToString().Trim(),
                                dr["VOYNO"].ToString().Trim());
                        }

                    }
                }

            }

            // The trailing empty option is always added, even when no rows were fetched.
            strBuilder.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");

            strBuilder.Append("</complete>");

            // Escaping & over the whole string turns "A&B" into "A&amp;B" before parsing.
            return strBuilder.ToString().Replace("&", "&amp;");

        }

        public XmlDocument GetDoc()
        {

            XmlDocument xmldoc = new XmlDocument();
            string strXml = this.BuildXML();

            try
            {
                // A parse failure is dropped, leaving an empty document whose OuterXml makes the
                // response body empty.
                xmldoc.LoadXml(strXml);
            }
            catch (Exception)
            {

            }

            return xmldoc;
        }

    }
}
