/*
 * Serves an XML completion list. On the first (non-postback) request, Page_Load reads the mask and
 * pos query values into fields. BuildXML turns those fields into a complete element, GetDoc parses
 * that text into an XmlDocument, and Page_Load writes it out as text/xml. BuildXML reads the
 * fields rather than taking arguments, so they must be set before it runs.
 */
using System;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Text;


namespace CalbeRo.FeeCodes
{
    public class MIDNUMAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Stays 0 unless pos is supplied; any nonzero value adds the add="true" attribute to the
        /// root element.
        /// </summary>
        private int iPos = 0;

        /// <summary>
        /// Only whether it is empty matters: any non-empty mask makes BuildXML emit the five fixed
        /// options.
        /// </summary>
        private string strMark;

        public string strBSNO = "";

        private string strPos;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string strAbsolutePath = Request.Url.ToString();

                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // A non-numeric pos makes int.Parse throw before anything is written to the
                    // response.
                    iPos = int.Parse(strPos);
                }
              

                XmlDocument objDoc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(objDoc.OuterXml.ToString());
            }
        }


        /// <summary>
        /// //缮显示效果
        /// </summary>
        /// <returns></returns>
        public string BuildXML()
        {
            StringBuilder objSB = new StringBuilder();
            objSB.Append("<?xml version=\"1.0\" ?>");
            // For example, pos=0 gives <complete>, while pos=3 gives <complete add="true">.
            objSB.AppendFormat("<complete{0}>",
                               (iPos == 0
                                    ? string.Empty
                                    : " add=\"true\""));


            // With no mask, the result is just the empty complete element.
            if (!string.IsNullOrEmpty(strMark))
            {
                string bscode = "前程";
                objSB.AppendFormat("<option value=\"{0}\">{1}</option>", bscode, bscode);
                bscode = "二程";
                objSB.AppendFormat("<option value=\"{0}\">{1}</option>", bscode, bscode);
                bscode = "三程";
                objSB.AppendFormat("<option value=\"{0}\">{1}</option>", bscode, bscode);
                bscode = "四程";
                objSB.AppendFormat("<option value=\"{0}\">{1}</option>", bscode, bscode);
                bscode = "五程";
                objSB.AppendFormat("<option value=\"{0}\">{1}</option>", bscode, bscode);


            }

            objSB.Append("</complete>");

            // Ampersands must be escaped for LoadXml in GetDoc to accept the text; the fixed
            // option values contain none.
            string strrr = objSB.ToString();
            //将&替换成&amp;
            return strrr.Replace("&", "&amp;");
        }


        public XmlDocument GetDoc()
        {
            var objXmlDocument = new XmlDocument();
            string strResult = BuildXML();
            try
            {
                // If parsing fails, the exception is discarded and the empty document is returned,
                // so Page_Load writes an empty body.
                objXmlDocument.LoadXml(strResult);
            }
            catch (Exception)
            {
            }
            return objXmlDocument;
        }
    }
}
