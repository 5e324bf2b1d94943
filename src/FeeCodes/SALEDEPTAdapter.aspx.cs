/*
 * Returns XML option elements listing the departments that belong to the company found for a user
 * ID given in the query string. Page_Load stores the mask, pos and userID values, then GetDoc
 * parses what BuildXML builds from them and writes it out; postbacks write nothing.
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

namespace CalbeRo.FeeCodes
{
    public class SALEDEPTAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Any nonzero pos adds add="true" to the root element, and int.Parse throws if pos is
        /// non-numeric.
        /// </summary>
        private int iPos = 0;
        private string strMark;
        private string strPos;
        public string userID = "";
        public string rName = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string strUrl = this.Request.Url.ToString();

                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    iPos = int.Parse(strPos);
                }

                if (Request.QueryString["userID"] != null)
                {
                    // Read from the query string rather than the session; it stays empty when
                    // absent.
                    userID = Request.QueryString["userID"].ToString();
                }

                XmlDocument doc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(doc.OuterXml.ToString());
            }
        }
        //生成XML文档
        public string BuildXML()
        {
            StringBuilder strXml = new StringBuilder();
            strXml.Append("<?xml version=\"1.0\" ?>");
            strXml.AppendFormat("<complete{0}>", this.iPos == 0 ? string.Empty : " add=\"true\"");
            if (!string.IsNullOrEmpty(strMark))
            {
                CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();

                string sqlTxt = da.GetCORPID(userID);
                // The value from GetCORPID selects sys_dept rows by LINKID, sorted by DEPTNO, with
                // its single quotes doubled inside the literal.
                DataSet dsTmp = da.GetAllSQL("select * from sys_dept where LINKID='" + (sqlTxt ?? "").Replace("'", "''") + "' order by DEPTNO");
                if (dsTmp != null)
                {
                    foreach (DataRow dr in dsTmp.Tables[0].Rows)
                    {
                        // Skips only rows where both fields are blank; DEPTNO 01 with DEPTNAME
                        // Sales gives <option value="01">01 | Sales</option>.
                        if (dr["DEPTNO"].ToString().Trim() != "" || dr["DEPTNAME"].ToString().Trim() != "")
                        {
                            string strTemp = dr["DEPTNO"].ToString().Trim() + " | " + dr["DEPTNAME"].ToString().Trim();
                            strXml.AppendFormat("<option value=\"{0}\">{1}</option>", dr["DEPTNO"].ToString().Trim(), strTemp);
                        }
                    }
                }
            }
            // A blank option always closes the list, even with no mask or no rows.
            strXml.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            strXml.Append("</complete>");
            // Every ampersand is escaped so department names containing & still parse.
            return strXml.ToString().Replace("&", "&amp;");
        }

        //读xml文档
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string strXml = BuildXML();

            // A parse error is swallowed, so the caller still gets a document.
            try
            {
                doc.LoadXml(strXml);
            }
            catch { }
            return doc;
        }
    }
}
