/*
 * Serves an XML list of template choices. On first load, Page_Load reads the mask and pos query
 * values into fields, then GetDoc calls BuildXML, parses its text and writes the result as
 * text/xml. BuildXML depends on those fields, so they must be set before it runs. Each usable row
 * from T_ALL_DA.GetTCodeTemplate becomes an option under a complete root.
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
    /// <summary>
    /// 字典编码获取
    /// </summary>
    public class TCodeTemplateAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Any value other than 0, taken from the pos parameter, adds add="true" to the root
        /// element.
        /// </summary>
        int iPos = 0;

        /// <summary>
        /// Only whether this is empty matters; its text never appears in the output.
        /// </summary>
        string strMark    = "";
        string strPos     = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks write nothing from this handler.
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
                    iPos   = int.Parse(strPos);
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
            // For example, pos=3 gives <complete add="true">, while pos=0 or no pos gives
            // <complete>.
            strXML.AppendFormat("<complete{0}>"
                , (iPos == 0 ? string.Empty : " add=\"true\"")
                );
            if (!string.IsNullOrEmpty(strMark))
            {
                string strTemp = "";

                T_ALL_DA da = new T_ALL_DA();
                DataSet ds  = da.GetTCodeTemplate();
                if (ds != null)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // A row is skipped only when both fields are blank; a row with just one of
                        // them filled still yields an option.
                        if (row["TEMPLATEID"].ToString().Trim() != ""
                         || row["TEMPLATE"].ToString().Trim() != ""
                            )
                        {
                            // For TEMPLATEID "A1" and TEMPLATE "Std" the option has value A1 and
                            // text "A1 | Std".
                            strTemp = row["TEMPLATEID"].ToString().Trim() + " | " + row["TEMPLATE"].ToString().Trim();
                            strXML.AppendFormat(
                                    "<option value=\"{0}\">{1}</option>"
                               , row["TEMPLATEID"].ToString().Trim()
                               , strTemp
                               );
                        }                       
                    }
                }
            }
            // One empty option is always added last, even with no mask or no rows.
            strXML.AppendFormat(
                    "<option value=\"{0}\">{1}</option>"
               , ""
               , ""
               );            

            strXML.Append("</complete>");
            // Every ampersand in the built text, including those from row data, is turned into
            // &amp; before parsing.
            return strXML.ToString().Replace("&", "&amp;");
        }



        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            string      str = BuildXML();

            // If LoadXml throws, the exception is dropped and the still-empty document is
            // returned, so the response body is empty.
            try
            {
                doc.LoadXml(str);
            }
            catch (Exception)
            { }
            return doc;
        }
    }
}
