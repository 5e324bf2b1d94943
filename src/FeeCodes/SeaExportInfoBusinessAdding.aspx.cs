/*
 * Answers a first-load GET with a small XML document whose root is complete and which holds up to
 * four fixed option entries, sent as text/xml. Page_Load reads the mask and pos query values into
 * fields that BuildXML later reads, so they must be set before GetDoc runs. GetDoc builds the text
 * with BuildXML and parses it into an XmlDocument, whose OuterXml becomes the response body.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Xml;
using System.Text;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    public class SeaExportInfoBusinessAddingAdapter : System.Web.UI.Page
    {
        private string strMark;//装货单
        private string strPos = "";
        public string strBSNO = "";

        int iPos = 0;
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
                    // A pos value that is not an integer, such as abc, makes int.Parse throw
                    // before any XML is written.
                    iPos = int.Parse(strPos);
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
            // Any non-zero pos adds add="true" to the root: pos=3 gives <complete add="true">,
            // while a missing pos or pos=0 leaves iPos at 0 and gives a bare <complete>.
            sb.AppendFormat("<complete{0}>", (iPos == 0 ? string.Empty : " add=\"true\""));

            // The four options are written only when mask was present and non-empty; otherwise the
            // root element is empty.
            if (!string.IsNullOrEmpty(strMark))
            {
                sb.AppendFormat("<option value=\"{0}\">{1}</option>", "入货通知", "入货通知");
                sb.AppendFormat("<option value=\"{0}\">{1}</option>", "派车通知", "派车通知");
                sb.AppendFormat("<option value=\"{0}\">{1}</option>", "电放保函", "电放保函");
                sb.AppendFormat("<option value=\"{0}\">{1}</option>", "更改通知", "更改通知");
            }
            sb.Append("</complete>");

            return sb.ToString().Replace("&", "&amp;");
        }

        /// <summary>
        /// 获取XML文档
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string xml = BuildXML();
            try
            {
                doc.LoadXml(xml);
            }
            catch (Exception)
            {

            }
            return doc;
        }
    }
}
