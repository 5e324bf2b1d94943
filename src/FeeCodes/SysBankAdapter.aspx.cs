/*
 * Serves the bank accounts linked to the signed-in user's company as an XML option list,
 * optionally filtered by currency. Page_Load requires a USERID in session, then on the first GET
 * reads mask, pos and strIS into fields. BuildXML resolves the company id through GetCORPID and
 * queries sys_bank with those filters. GetDoc parses the text into the XmlDocument that is written
 * back as text/xml.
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
    /// <summary>
    /// 增加这两个页的原因：主要为了避免一个页面出现多个控件而出现客户端IIS线程堵塞
    /// 系统银行类
    /// </summary>
    public partial class SysBankAdapter: System.Web.UI.Page
    {
        /// <summary>
        /// One data-access instance per page request serves both the company lookup and the bank
        /// query.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private string strMark;
        private string strPos;
        private int iPos = 0;
        /// <summary>
        /// Holds a ready-made SQL fragment, or an empty string when no currency filter was given.
        /// </summary>
        public string strIS = string.Empty;
        public string strUserID;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a session user, the request goes to the error page and no list is built.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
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
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["strIS"] != null)
                {
                    // Apostrophes are doubled to keep the value inside its quotes, so strIS=USD
                    // yields " and CURRENCY='USD'".
                    strIS =" and CURRENCY='"+ Request.QueryString["strIS"].ToString().Replace("'", "''")+"'";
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
            _xml.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");

            // The company lookup and the bank query run only when mask is non-empty.
            if (!string.IsNullOrEmpty(strMark))
            {
                string CORPID = T_ALL_DA.GetCORPID(strUserID);//订舱公司

                // The always-true 1=1 lets the optional strIS filter be appended as another
                // and-clause, and results come sorted by BANKNAME.
                DataSet ds = T_ALL_DA.GetAllSQL("SELECT CODENAME,BANKNAME FROM [sys_bank] where 1=1 and LINKID='" + CORPID + "' " + strIS + " order by BANKNAME");
              
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            // Columns are read by position, with 0 as CODENAME and 1 as BANKNAME,
                            // as selected above; a row is kept if either is non-blank.
                            if (ds.Tables[0].Rows[i][0].ToString().Trim() != "" || ds.Tables[0].Rows[i][1].ToString().Trim() != "")
                            {
                                // For example, code "B1" with bank name "Main" gives the value
                                // "B1" and the text "B1 | Main".
                                string DisplayCode = ds.Tables[0].Rows[i][0].ToString().Trim() + " | " + ds.Tables[0].Rows[i][1].ToString().Trim();
                                _xml.AppendFormat("<option value=\"{0}\">{1}</option>", ds.Tables[0].Rows[i][0].ToString().Trim(), DisplayCode);
                            }
                        }
                    }
                }
            }
            _xml.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            _xml.Append("</complete>");

            // Every ampersand in the whole text is escaped, so bank names containing one still
            // parse.
            return _xml.ToString().Replace("&", "&amp;");
        }
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();

            string xmlData = BuildXML();
            try
            {
                // If LoadXml throws, the exception is swallowed and an empty document is returned,
                // so the response body is empty.
                doc.LoadXml(xmlData);
            }
            catch (Exception ex)
            {
            }
            return doc;
        }
    }
}
