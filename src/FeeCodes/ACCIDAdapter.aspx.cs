/*
 * Answers first-load GET requests from query-string values, either with a plain account name or
 * with an XML list of account options. Page_Load copies the query values into fields. When handle
 * is "accid", it looks the code up in account items and bank records together and writes the name.
 * Otherwise GetDoc parses the string built by BuildXML, which reads the fields Page_Load set, so
 * those fields must be filled first.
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
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    public class ACCIDAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Set from pos; int.Parse throws if pos is present but not numeric.
        /// </summary>
        private int iPos = 0;
        private string strHandle = "";
        /// <summary>
        /// Filled from the mask parameter; BuildXML only checks whether it is empty, and when it
        /// is, no rows are queried.
        /// </summary>
        private string strMark = "";
        private string strPos = "";
        private string strAccid = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks write nothing; only the first request produces output.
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
                    iPos = int.Parse(strPos);//起始值是0，不是1
                }
                if (Request.QueryString["handle"] != null)
                {
                    strHandle = Request.QueryString["handle"].ToString().Trim();
                }
                if (Request.QueryString["accid"] != null)
                {
                    strAccid = Request.QueryString["accid"].ToString().Trim();
                }
                // Exact, case-sensitive match after trimming; any other handle, or none, falls
                // through to the XML list.
                if (strHandle.Trim().Equals("accid"))   //如果是该accid那么
                {
                    //先进行判断客户端过来的该账户编码是否存在
                    T_ALL_DA allda = new T_ALL_DA();
                    // The union maps bank FINANCESOFTCODE and BANKNAME onto ACCID and ACCNAME, so
                    // one code can match either table; single quotes in the code are doubled
                    // inside the SQL literal.
                    string strResult=allda.GetStrSQL("ACCNAME", "SELECT ACCNAME FROM ((SELECT ACCID,ACCNAME FROM cw_accitems where ACCID is not null and ACCID<>'') UNION (SELECT FINANCESOFTCODE as ACCID,BANKNAME as ACCNAME FROM sys_bank where FINANCESOFTCODE is not null and FINANCESOFTCODE<>'')) as a WHERE ACCID='" + strAccid.Trim().Replace("'", "''") + "' order by ACCID");
                    Response.Write(strResult);//向客户端返回查询查询的结果
                }
                else
                {
                    XmlDocument xmldoc = GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(xmldoc.OuterXml.ToString());
                }
                
            }
        }
        public string BuildXML()
        {
            StringBuilder strXml = new StringBuilder();
            strXml.Append("<?xml version=\"1.0\" ?>");
            // For example, pos=0 gives <complete>, while pos=2 gives <complete add="true">.
            strXml.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");
            if (!string.IsNullOrEmpty(strMark))
            {
                T_ALL_DA allda = new T_ALL_DA();
                DataSet myds = allda.GetAllSQL("SELECT ACCID,ACCNAME FROM ((SELECT ACCID,ACCNAME FROM cw_accitems where ACCID is not null and ACCID<>'') UNION (SELECT FINANCESOFTCODE,BANKNAME FROM sys_bank where FINANCESOFTCODE is not null and FINANCESOFTCODE<>'')) as a order by ACCID");
                if (myds != null)
                {
                    foreach (DataRow dr in myds.Tables[0].Rows)
                    {
                        if (dr["ACCID"].ToString().Trim() != "" || dr["ACCID"].ToString().Trim() != "")
                        {
                            // Display text joins code and name, e.g. "1001" and "Cash" become
                            // "1001 | Cash".
                            string a = dr["ACCID"].ToString().Trim() + " | " + dr["ACCNAME"].ToString().Trim(); ;
                            strXml.AppendFormat("<option value=\"{0}\">{1}</option>", dr["ACCID"].ToString().Trim(), a);
                        }
                    }
                }
            }
            // A blank option is appended last in every case, so the list is never empty, even
            // without a mask or rows.
            strXml.AppendFormat("<option value=\"{0}\">{1}</option>", "","");
            strXml.Append("</complete>");
            // The ampersand escape runs over the whole built string, so every & in an account code
            // or name becomes &amp; and LoadXml can parse it; quotes and angle brackets in the
            // data are not escaped.
            return strXml.ToString().Replace("&", "&amp;");
        }

        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string s = BuildXML();
            try
            {
                // On a parse error the document stays empty, and Page_Load then writes an empty
                // body with an XML content type.
                doc.LoadXml(s);
            }
            catch (Exception)
            {
            }
            return doc;
        }
    }
}
