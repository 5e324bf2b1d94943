/*
 * Returns a sales code list as an XML option list, on the first GET only. Page_Load copies mask,
 * pos, userID and rName from the query string into fields. BuildXML reads those fields and passes
 * userID and rName to GetSALE, and GetDoc parses the result into an XmlDocument whose text is
 * written as text/xml. Unlike its sibling adapters, this one escapes values per field rather than
 * running one ampersand replace over the whole string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Xml;
using System.Data.SqlClient;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// 增加这两个页的原因：主要为了避免一个页面出现多个控件而出现客户端IIS线程堵塞
    /// </summary>
    public partial class SALEAdapter : System.Web.UI.Page
    {
        private  string strMark;
        private  string strPos;
        private int iPos = 0;
        /// <summary>
        /// Both fields stay empty strings when their query values are absent, and are handed to
        /// GetSALE as they are.
        /// </summary>
        public string strUserID = "";
        public string rName = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string _url = Request.Url.ToString();
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // A non-numeric pos makes int.Parse throw before anything is written.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["userID"] != null)// 登陆人
                {
                    strUserID = Request.QueryString["userID"].ToString();
                }
                if (Request.QueryString["rName"] != null)
                {
                    rName = Request.QueryString["rName"].ToString();
                }
                XmlDocument doc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(doc.OuterXml.ToString());	//获取没有Schema声明的xml文档字符串 
            }
        }

        public string BuildXML()
        {

            StringBuilder _xml = new StringBuilder();
            _xml.Append("<?xml version=\"1.0\" ?>");
            // With pos at 0 or absent, the root is bare; any other integer adds add="true".
            _xml.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");

            // GetSALE is called only when mask is non-empty; otherwise only the blank option is
            // returned.
            if (!string.IsNullOrEmpty(strMark))
            {
                EntityDA.T_ALL_DA dh = new EntityDA.T_ALL_DA();

                DataSet ds = dh.GetSALE(strUserID, rName);
                if (ds != null)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        // A row is kept when either CODENAME or SHORTNAME is non-blank after
                        // trimming, even though SHORTNAME is not shown.
                        if (row["CODENAME"].ToString().Trim() != "" || row["SHORTNAME"].ToString().Trim() != "")
                        {
                            // For example, CODENAME "A1" with SHOWNAME "East" gives the value "A1"
                            // and the text "A1 | East".
                            string DisplayCode = row["CODENAME"].ToString().Trim() + " | " + row["SHOWNAME"].ToString().Trim();
                            // SecurityElement.Escape turns &, <, >, quotes and apostrophes into
                            // entities, so each value stays well-formed XML.
                            _xml.AppendFormat("<option value=\"{0}\">{1}</option>", System.Security.SecurityElement.Escape(row["CODENAME"].ToString().Trim()), System.Security.SecurityElement.Escape(DisplayCode));
                        }
                    }
                }
            }
            _xml.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            _xml.Append("</complete>");

            return _xml.ToString();
        }
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();

            string xmlData = BuildXML();
            try
            {
                // If parsing still fails, the empty catch leaves doc empty and an empty body is
                // sent.
                doc.LoadXml(xmlData);
            }
            catch (Exception ex)
            {
            }
            return doc;
        }
    }

}
