/*
 * Answers discharge-port lookups in one of three modes, chosen from the query string when the
 * request is not a postback. A port parameter writes the lane linked to that port, and an edicode
 * parameter writes the port's EDICODE. Otherwise BuildXML builds an XML option list of ports
 * filtered by strSel, GetDoc parses it, and Page_Load sends it as text/xml. The port check is made
 * first, so it wins when both parameters are present.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Text;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Data;
using System.Data.SqlClient;

namespace CalbeRo.FeeCodes
{
    public partial class TCodeDisportAdapter2 : System.Web.UI.Page
    {
        private CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
        private string strMark;
        private string strPos;
        private int iPos = 0;
        private string strPortName = "";
        private string strSel = "";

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
                    // A non-integer pos makes Int32.Parse throw FormatException.
                    iPos = Int32.Parse(strPos);
                }

                if (Request.QueryString["strSel"] != null)
                {
                    strSel = Request.QueryString["strSel"].ToString();
                }

                if (Request.QueryString["port"] != null)
                {
                    string strTemp = Request.QueryString["port"].ToString();
                    getlanegid(strTemp);
                }
                else if (Request.QueryString["edicode"] != null)
                {
                    // The edicode parameter's value is passed on as a port name and matched
                    // against PORT.
                    string strTemp = Request.QueryString["edicode"].ToString();
                    getedicode(strTemp);
                }
                else
                {
                    XmlDocument doc = GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(doc.OuterXml.ToString());
                }
            }
        }

        /// <summary>
        /// 查询EDI
        /// </summary>
        /// <param name="strPORT"></param>
        protected void getedicode(string strPORT)
        {
            strPortName = "";
            // An empty value or the literal text "null" skips the query, and an empty response is
            // written.
            if (strPORT != "" && strPORT != "null")
            {
                strPortName = T_ALL_DA.GetStrSQL("EDICODE", "SELECT EDICODE FROM code_disport where PORT = '" + strPORT.Replace("'", "''") + "'");
            }

            Response.Write(strPortName);
        }

        /// <summary>
        /// 查询航线
        /// </summary>
        /// <param name="strPORT"></param>
        protected void getlanegid(string strPORT)
        {
            strPortName = "";
            if (strPORT != "" && strPORT != "null")
            {
                // Follows code_disport.LANEGID to its code_lanes row and writes LANE as plain
                // text, without the text/xml content type used by the list mode.
                strPortName = T_ALL_DA.GetStrSQL("LANE", "SELECT code_lanes.LANE FROM code_lanes INNER JOIN code_disport ON code_lanes.GID = code_disport.LANEGID WHERE (code_disport.PORT = '" + strPORT.Replace("'", "''") + "')");
            }

            Response.Write(strPortName);
        }

        public string BuildXML()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" ?>");
            // Any nonzero pos marks the root with add="true"; for example, pos=1 gives <complete
            // add="true">.
            sb.AppendFormat("<complete{0}>", (iPos == 0 ? string.Empty : " add=\"true\""));

            if (!string.IsNullOrEmpty(strMark))
            {
                string strERPID = "";
                // With no filter, only the first 50 ports by name are listed. With a filter, every
                // port starting with it is listed, so strSel "SHA" gives PORT like 'SHA%'; percent
                // and underscore in strSel act as LIKE wildcards.
                if (strSel == "")
                {
                    strERPID = "select top 50 * from code_disport order by PORT";
                }
                else
                {
                    strERPID = "select * from code_disport where PORT like '" + strSel.Replace("'", "''") + "%' order by PORT";
                }
                DataTable dt = ((WebSqlHelper.DbHelper)WebSqlHelper.BaseClass.db).GetSqlStrTable(strERPID);
                foreach (DataRow dr in dt.Rows)
                {
                    // Blank PORT rows are skipped; each option's value is PORTID and its text is
                    // PORT.
                    if (dr["PORT"].ToString().Trim() != "")
                    {
                        sb.AppendFormat("<option value=\"{0}\">{1}</option>", dr["PORTID"].ToString().Trim(), dr["PORT"].ToString().Trim());
                    }
                }
            }

            // The empty option is always appended, even when no port matched.
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");

            // All ampersands are escaped before parsing, so "A&B" becomes "A&amp;B".
            return sb.ToString().Replace("&", "&amp;");
        }

        /// <summary>
        /// 获取Doc对象
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string strXml = BuildXML();

            try
            {
                // A parse failure leaves an empty document, so the response body is empty.
                doc.LoadXml(strXml);
            }
            catch (Exception e)
            {
            }
            return doc;
        }
    }
}
