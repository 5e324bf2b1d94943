/*
 * Returns XML option elements listing the bank names or account numbers of the signed-in user's
 * companies for one currency. Page_Load copies the session user and the mask, pos, currency and
 * type query values into fields. GetDoc then calls BuildXML, which reads those fields to build the
 * SQL and the markup, and parses the text before it is written out. Postbacks write nothing.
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
    public class CompanyInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Any nonzero pos adds add="true" to the root element.
        /// </summary>
        private int iPos = 0;
        /// <summary>
        /// Only tested for being non-empty; without it the reply is an empty root element and no
        /// query runs.
        /// </summary>
        private string strMark;
        private string strPos;
        private string strUserID;
        private string strCurrency;
        private int iType;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string strUrl = this.Request.Url.ToString();

                // Without a USERID in session the request goes to the error page and no XML is
                // written.
                if (Session["USERID"] != null)
                {
                    strUserID = Session["USERID"].ToString();
                }
                else
                {
                    Server.Transfer("~/Error/FriendError.aspx");
                    return;
                }

                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }

                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // int.Parse throws on non-numeric input, so pos=abc fails the request instead
                    // of leaving iPos at 0.
                    iPos = int.Parse(strPos);
                }

                if (Request.QueryString["currency"] != null)
                {
                    UnicodeEncoding encoding = new UnicodeEncoding();
                    strCurrency = encoding.GetString(encoding.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["currency"].ToString())));
                }

                if (Request.QueryString["type"] != null)
                {
                    iType = int.Parse(Request.QueryString["type"].ToString().Trim());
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
                // Matches sys_bank rows linked to any company of this non-deleted user in the
                // given currency; single quotes in both values are doubled before they go inside
                // the SQL string literals.
                string strSql = string.Format(" SELECT BANKNAME,ACCOUNT FROM sys_bank WHERE LINKID IN " +
                                " (SELECT C.GID FROM [user] as A INNER JOIN user_company as B on A.GID = B.USERID " +
                                " INNER JOIN [company] as C  ON B.COMPANYID = C.GID" +
                                " WHERE A.GID = '{0}' and A.ISDELETED=0)" +
                                " AND CURRENCY = '{1}'", (strUserID ?? "").Replace("'", "''"), (strCurrency ?? "").Replace("'", "''"));

                CalbeRo.EntityDA.CRMClientDA da = new CalbeRo.EntityDA.CRMClientDA();
                DataTable dtResult = da.GetExcuteSql(strSql).Tables[0];
                if (dtResult.Rows.Count > 0)
                {
                    for (int i = 0; i < dtResult.Rows.Count; i++)
                    {
                        // Type 1 lists BANKNAME and type 2 lists ACCOUNT, each as both value and
                        // text, skipping blanks. A row with ACCOUNT 123 and type 2 gives <option
                        // value="123">123</option>, and any other type gives no options at all.
                        if (iType == 1)
                        {
                            //银行账户 name
                            if (dtResult.Rows[i][0].ToString().Trim() != "")
                            {
                                strXml.AppendFormat("<option value=\"{0}\">{1}</option>", dtResult.Rows[i][0].ToString().Trim(), dtResult.Rows[i][0].ToString().Trim());
                            }
                        }
                        else if (iType == 2)
                        {
                            //银行账户 account
                            if (dtResult.Rows[i][1].ToString().Trim() != "")
                            {
                                strXml.AppendFormat("<option value=\"{0}\">{1}</option>", dtResult.Rows[i][1].ToString().Trim(), dtResult.Rows[i][1].ToString().Trim());
                            }
                        }
                    }
                }
                else
                {
                    // Written only when the query returns no rows, not when every row is skipped
                    // as blank.
                    strXml.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
                }
            }
            strXml.Append("</complete>");
            // Escapes every ampersand, so a bank name like A&B still parses in GetDoc.
            return strXml.ToString().Replace("&", "&amp;");
        }

        //读xml文档
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string strXml = BuildXML();

            // A parse error is swallowed, so Page_Load still gets a document to write.
            try
            {
                doc.LoadXml(strXml);
            }
            catch { }
            return doc;
        }
    }
}
