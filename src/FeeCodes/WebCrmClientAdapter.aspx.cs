/*
 * Serves the client drop-down's data for one request, choosing the output from the query string.
 * An isbeing value writes back the trimmed result of getBeing. Otherwise a djqstr value writes a
 * comma-joined client record from getdjq. Otherwise GetDoc parses what BuildXML assembles, and the
 * page returns it as XML option elements. Page_Load fills the fields from the session and query
 * string first, so BuildXML and getdjq read that shared state and give filtered results only after
 * it has run.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Text;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// 功能：客户下拉数据
    /// 日期：2011-01-04
    /// </summary>
    public partial class WebCrmClientAdapter : System.Web.UI.Page
    {

        /// <summary>
        /// Only whether this is null or empty matters: BuildXML lists clients only when mask was
        /// given.
        /// </summary>
        private string  strMark;
        private string strPos;
        /// <summary>
        /// A non-zero value makes BuildXML add add="true" to the root element. For example, pos=3
        /// gives &lt;complete add="true"&gt; and pos=0 gives &lt;complete&gt;.
        /// </summary>
        private int iPos = 0;
        public string strCompanyID;
        /// <summary>
        /// Stays empty when the query string lacks the value, so with both strIS and strIS2 empty
        /// BuildXML runs its own company query instead of GetWebCrmClient.
        /// </summary>
        public string strIS = "";
        public string strIS2 = "";
        public string strBeing = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Read on every request, postbacks included; without a session value strCompanyID
            // stays null and the SQL literals built from it end up empty.
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (!IsPostBack)
            {
                //获得当前URL
                string strReferer = Request.Url.ToString();
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // int.Parse throws on a non-numeric pos, so the request fails before any
                    // output is written.
                    iPos = int.Parse(strPos);
                }

                if (Request.QueryString["strIS"] != null)
                {
                    strIS = Request.QueryString["strIS"].ToString();
                }
                if (Request.QueryString["strIS2"] != null)
                {
                    strIS2 = Request.QueryString["strIS2"].ToString();
                }

                // The three outputs are exclusive and tried in this order, so isbeing wins when
                // djqstr is also present.
                if (Request.QueryString["isbeing"] != null)
                {
                    strBeing = getBeing(Request.QueryString["isbeing"].ToString());
                    Response.Write(strBeing.Trim());
                }
                else if (Request.QueryString["djqstr"] != null)
                {
                    UnicodeEncoding converter = new UnicodeEncoding();
                    // Encoding to UTF-16 and decoding back returns the same text for a well-formed
                    // string.
                    String unicodeString = converter.GetString(converter.GetBytes(Request.QueryString["djqstr"].ToString()));

                    unicodeString = getdjq(unicodeString.Trim());
                    Response.Write(unicodeString.Trim());
                }
                else
                {
                    //设置Document
                    XmlDocument xm = GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(xm.OuterXml.ToString());
                }
            }
        }


        /// <summary>
        /// 得到当前客户的类型
        /// </summary>
        /// <returns></returns>
        public string getBeing(string strClientID)
        {
            string strBeing = "";
            CalbeRo.EntityDA.T_ALL_DA crmCallDA = new CalbeRo.EntityDA.T_ALL_DA();
            strBeing = crmCallDA.GetBeing(strClientID);
            return strBeing;
        }


        /// <summary>
        /// 按简称得到客户信息
        /// </summary>
        /// <returns></returns>
        public string getdjq(string strClientID)
        {
            string strName = "", strSql = "";
            // Matches the exact short name among clients with ISSTOP=0; top 1 keeps only the first
            // row when several match.
            strSql = "select top 1 * from info_client where SHORTNAME='" + SqlEscape(strClientID) + "' and ISSTOP=0";
            CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();                
            System.Data.DataSet ds = da.GetAllSQL(strSql);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                // The result is GID,CODENAME,SHORTNAME,DESCRIPTION with each part trimmed; with no
                // match or a null DataSet the method returns an empty string.
                strName = ds.Tables[0].Rows[0]["GID"].ToString().Trim() + "," + ds.Tables[0].Rows[0]["CODENAME"].ToString().Trim() +
              "," + ds.Tables[0].Rows[0]["SHORTNAME"].ToString().Trim() + "," + ds.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
            }
            return strName;
        }


        /// <summary>
        /// 创建Xml
        /// </summary>
        public string BuildXML()
        {
            //Xml
            StringBuilder strXml = new StringBuilder();
            strXml.Append("<?xml version=\"1.0\" ?>");
            strXml.AppendFormat("<complete{0}>",
                iPos == 0 ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strName = "";
                // With neither filter set, lists clients whose CORPID is the session company or
                // that are shared to it with ISSHARE=1, excluding ISSTOP rows and ordering by
                // CODENAME.
                if (strIS == "" && strIS2 =="")
                {
                    CalbeRo.EntityDA.CRMClientDA crmClientDA = new CalbeRo.EntityDA.CRMClientDA();
                    string strSql = "SELECT CODENAME,SHORTNAME FROM info_client where (CORPID='" + SqlEscape(strCompanyID) + "' or gid in(select clientid from info_client_share where ISSHARE=1 and companyid='" + SqlEscape(strCompanyID) + "')) and ISSTOP=0 ORDER BY CODENAME ASC ";
                    System.Data.DataTable dt = crmClientDA.GetExcuteSql(strSql).Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // The option pairs code and short name: C001 and Acme give value C001
                            // and text "C001 | Acme". This branch keeps rows even when both
                            // columns are blank.
                            strName = dt.Rows[i][0].ToString().Trim() + " | " + dt.Rows[i][1].ToString().Trim();
                            strXml.AppendFormat("<option value=\"{0}\">{1}</option>",
                                dt.Rows[i][0].ToString().Trim(), strName);
                        }
                    }
                }
                else
                {

                    CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();
                    System.Data.DataSet ds = da.GetWebCrmClient(strIS, strIS2, strCompanyID);
                    if (ds != null)
                    {
                        foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                        {

                            // Rows are skipped only when both CODENAME and SHORTNAME are blank.
                            if (dr["CODENAME"].ToString().Trim() != "" || dr["SHORTNAME"].ToString().Trim() != "")
                            {
                                strName = dr["CODENAME"].ToString().Trim() + " | " + dr["SHORTNAME"].ToString().Trim();
                                strXml.AppendFormat("<option value=\"{0}\">{1}</option>", dr["CODENAME"].ToString().Trim(), strName);
                            }

                        }
                    }
                }
            }

            // A blank option always closes the list, so even with no mask or no rows the root
            // holds one option.
            strXml.AppendFormat("<option value=\"{0}\">{1}</option>",
                     "", "");
            strXml.Append("</complete>");
            // The markup built here contains no ampersand, so only data values are affected; each
            // & becomes &amp; before parsing, for example A&B becomes A&amp;B.
            return strXml.ToString().Replace("&", "&amp;");
        }

        /// <summary>
        /// 返回XmlDocument对象
        /// </summary>
        /// <returns>返回XmlDocument对象</returns>
        public XmlDocument GetDoc()
        {
            XmlDocument xmdoc = new XmlDocument();
            string sXml = BuildXML();
            try
            {
                // A parse failure is discarded, and the document is still returned for Page_Load
                // to write out.
                xmdoc.LoadXml(sXml);
            }
            catch (Exception)
            {

            }

            return xmdoc;
        }

        private static string SqlEscape(string value)
        {
            // Doubles single quotes so the value stays inside its quoted literal, for example
            // O'Neil becomes O''Neil. Null passes through and concatenates as empty text.
            return value == null ? null : value.Replace("'", "''");
        }
    } 
}
