/*
 * Serves a fixed XML option list of the seven weekday abbreviations, MON through SUN, for a select
 * control that calls this page by URL. On the first GET, Page_Load reads mask and pos from the
 * query. GetDoc then parses the text from BuildXML, and the page writes it as text/xml. The
 * options appear only when mask is non-empty; otherwise the root element is empty, with no blank
 * option added. pos only decides whether the root carries add="true", and a non-numeric pos makes
 * int.Parse throw.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Text;

namespace CalbeRo.FeeCodes
{
    public partial class WEEKAdapter : System.Web.UI.Page
    {
        private int iPos = 0;
        private string strMark;
        private string strPos;
        public string strBSNO = "";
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
                XmlDocument doc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(doc.OuterXml.ToString());
            }
        }

        public string BuildXML()
        {
            StringBuilder strXML = new StringBuilder();
            strXML.Append("<?xml version=\"1.0\" ?>");
            // pos 0 or absent gives a bare <complete>; any other value adds add="true".
            strXML.AppendFormat("<complete{0}>", (iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                //使用英文全称录入时,select框有宽度限制,显示不出来,修改为英文缩写
                strXML.AppendFormat("<option value=\"{0}\">{1}</option>", "MON", "MON");
                strXML.AppendFormat("<option value=\"{0}\">{1}</option>", "TUE", "TUE");
                strXML.AppendFormat("<option value=\"{0}\">{1}</option>", "WED", "WED");
                strXML.AppendFormat("<option value=\"{0}\">{1}</option>", "THU", "THU");
                strXML.AppendFormat("<option value=\"{0}\">{1}</option>", "FRI", "FRI");
                strXML.AppendFormat("<option value=\"{0}\">{1}</option>", "SAT", "SAT");
                strXML.AppendFormat("<option value=\"{0}\">{1}</option>", "SUN", "SUN");
            }
            strXML.Append("</complete>");
            return strXML.ToString().Replace("&", "&amp;");
        }

        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            String strXML = BuildXML();
            try
            {
                // A parse failure is swallowed and the document is written with no content; the
                // fixed values built here contain no characters that break parsing.
                doc.LoadXml(strXML);
            }
            catch (Exception)
            {
            }
            return doc;
        }
    }
}
