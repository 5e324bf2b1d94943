/*
 * Answers query-string requests with XML option lists for dropdowns. Page_Load copies the session
 * company and the request parameters into fields, then picks one builder by the handle value. Each
 * builder writes the XML as text under a complete root, queries the database only when mask is
 * non-empty, and always appends a blank option last. GetDoc parses that text, and the document's
 * OuterXml is written back as text/xml. Output is produced only when ctype is xml; for any other
 * ctype this code writes nothing.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;

namespace CalbeRo.FeeCodes {
    public partial class OpSeaServices : System.Web.UI.Page {

        /// <summary>
        /// Trimmed and lowercased, so handle=CodeSource and handle=codesource select the same
        /// branch.
        /// </summary>
        private string strHandle; // 操作 
        private string strCodeType; // 返回数据编码格式
        /// <summary>
        /// Filled from the mask parameter and gates every database query: when null or empty, each
        /// builder emits only the root and the blank option.
        /// </summary>
        private string strMark; // 执行脚本
        private string strPos; // 跳过第一项
        /// <summary>
        /// Zero leaves the root element bare, and any other value adds add="true" to it; only a pos
        /// parameter changes it from 0.
        /// </summary>
        private int iPos = 0; // 跳过第一项
        private string strUserID;
        /// <summary>
        /// Copied from session COMPANYID into the code_source, sys_dept and user queries; when the
        /// session lacks it the field stays null, string.Format inserts an empty string, and the
        /// queries then match an empty id.
        /// </summary>
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        private string strUserType; // 用户类型
        private string strCheckClientShowName; // 客户名称
        private string strClientContactType; // 联系人类型

        protected void Page_Load(object sender, EventArgs e) {
            if (Session["USERID"] != null) {
                this.strUserID = Session["USERID"].ToString();
            }
            if (Session["SHOWNAME"] != null) {
                this.strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null) {
                this.strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null) {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }
            // Each handle below has its own if, but the values differ, so at most one branch runs
            // per request.
            if (Request.QueryString["handle"] != null) {
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["ctype"] != null) {
                this.strCodeType = Request.QueryString["ctype"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["mask"] != null) {
                this.strMark = Request.QueryString["mask"].ToString();
            }
            if (Request.QueryString["pos"] != null) {
                this.strPos = Request.QueryString["pos"].ToString();
                // Int32.Parse throws FormatException for a value such as pos=abc and
                // OverflowException beyond Int32 range, before any output is written.
                this.iPos = Int32.Parse(this.strPos);
            }

            if (Request.QueryString["utype"] != null) {
                this.strUserType = Request.QueryString["utype"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["checkname"] != null) {
                // Regex.Unescape inside UnicodeToGB throws on a malformed escape such as a
                // trailing backslash.
                this.strCheckClientShowName = UnicodeToGB(Request.QueryString["checkname"].ToString());
            }
            if (Request.QueryString["contact"] != null) {
                this.strClientContactType = Request.QueryString["contact"].ToString().Trim().ToLower();
            }
            
            if (this.strHandle != null) {
                if (this.strHandle == "codesource") {
                    if (strCodeType == "xml") {
                        // GetDoc swallows parse errors, so unparseable builder output becomes an
                        // empty body rather than an exception.
                        XmlDocument xmlCodeSource = this.GetDoc(this.GetCodeSource());
                        Response.ContentType = "text/xml";
                        Response.Write(xmlCodeSource.OuterXml.ToString());
                    }
                }

                if (this.strHandle == "deptinfo") {
                    if (strCodeType == "xml") {
                        XmlDocument xmlDeptInfo = this.GetDoc(this.GetDeptInfo());
                        Response.ContentType = "text/xml";
                        Response.Write(xmlDeptInfo.OuterXml.ToString());
                    }
                }
                if (this.strHandle == "user" && this.strUserType != null) {
                    if (strCodeType == "xml") {
                        XmlDocument xmlUserInfo = this.GetDoc(this.GetUserInfo(this.strUserType));
                        Response.ContentType = "text/xml";
                        Response.Write(xmlUserInfo.OuterXml.ToString());
                    }
                }
                // Needs both utype and checkname; if either is missing, this request writes
                // nothing.
                if (this.strHandle == "clientcontact" && this.strUserType != null && this.strCheckClientShowName != null) {
                    if (strCodeType == "xml") {
                        XmlDocument xmlClientContact = this.GetDoc(this.GetClientContact(this.strUserType, this.strCheckClientShowName));
                        Response.ContentType = "text/xml";
                        Response.Write(xmlClientContact.OuterXml.ToString());
                    }
                }

                // Only contact is required; a missing checkname reaches GetClientInfo as null and
                // is matched as an empty short name.
                if (this.strHandle == "clientinfo" && this.strClientContactType != null) {
                    if (strCodeType == "xml") {
                        XmlDocument xmlClientInfo = this.GetDoc(this.GetClientInfo(this.strClientContactType, this.strCheckClientShowName));
                        Response.ContentType = "text/xml";
                        Response.Write(xmlClientInfo.OuterXml.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Lists code_source rows whose CORPID is the session company, plus rows with a null or
        /// empty CORPID that every company shares, sorted by SOURCENAME; the value is SOURCEID and
        /// the text is SOURCENAME.
        /// </summary>
        private string GetCodeSource() {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" ?>");
            sb.AppendFormat("<complete{0}>", (this.iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark)) {
                EntityDA.CodeSourceDA csd = new EntityDA.CodeSourceDA();
                DataTable csdTable = new DataTable();
                string sql = string.Format(" SELECT * FROM code_source WHERE ISNULL(CORPID,'') = '{0}' OR ISNULL(CORPID,'') = '' ORDER BY SOURCENAME ASC ", this.strCompanyID);
                csdTable = csd.GetExcuteSql(sql).Tables[0];

                for (int i = 0; i < csdTable.Rows.Count; i++) {
                    sb.AppendFormat("<option value=\"{0}\">{1}</option>", csdTable.Rows[i]["SOURCEID"].ToString().Trim(), csdTable.Rows[i]["SOURCENAME"].ToString().Trim());
                }
            }

            // Appended whether or not any rows were found, so an empty result still yields a list
            // with one blank option.
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");

            // Only & is escaped, and over the assembled text as a whole; a value holding < or a
            // double quote still fails to parse, and GetDoc then returns an empty document.
            return sb.ToString().Replace("&", "&amp;");
        }

        /// <summary>
        /// Lists the departments whose LINKID is the session company, ordered by DEPTNO; for
        /// example, DEPTNO 01 and DEPTNAME Sales give value 01 and text "01 | Sales".
        /// </summary>
        private string GetDeptInfo() {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" ?>");
            sb.AppendFormat("<complete{0}>", (this.iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark)) {
                EntityDA.SysDeptDA sdd = new EntityDA.SysDeptDA();
                DataTable sddTable = new DataTable();
                string sql = string.Format(" SELECT * FROM sys_dept WHERE LINKID = '{0}' ORDER BY DEPTNO ASC ", this.strCompanyID);
                sddTable = sdd.GetExcuteSql(sql).Tables[0];

                for (int i = 0; i < sddTable.Rows.Count; i++) {
                    string strTempDeptName = sddTable.Rows[i]["DEPTNO"].ToString().Trim() + " | " + sddTable.Rows[i]["DEPTNAME"].ToString().Trim();
                    sb.AppendFormat("<option value=\"{0}\">{1}</option>", sddTable.Rows[i]["DEPTNO"].ToString().Trim(), strTempDeptName);
                }
            }

            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");

            return sb.ToString().Replace("&", "&amp;");
        }

        private string GetUserInfo(string tempUserType) {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" ?>");
            sb.AppendFormat("<complete{0}>", (this.iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark)) {
                EntityDA.UserDA ud = new EntityDA.UserDA();
                DataTable udTable = new DataTable();
                string strSign = "";

                // op, sale, doc and cust each map to one attribute name whose value must be the
                // text true; any other utype leaves strSign empty, so every user with any
                // attribute row joins in, once per attribute row.
                switch (tempUserType) {
                    case "op":
                        strSign = " AND B.VALUE = 'true' AND C.NAME = 'isOperator' ";
                        break;
                    case "sale":
                        strSign = " AND B.VALUE = 'true' AND C.NAME = 'isSaleMan' ";
                        break;
                    case "doc":
                        strSign = " AND B.VALUE = 'true' AND C.NAME = 'isDocument' ";
                        break;
                    case "cust":
                        strSign = " AND B.VALUE = 'true' AND C.NAME = 'isCustomsService' ";
                        break;
                    default:
                        break;
                }

                // WHERE 1 > 0 is always true and lets strSign begin with AND whether or not a
                // filter was chosen; subquery D picks the users, and the outer joins keep only
                // those linked to the session company.
                string sql = string.Format(" SELECT D.CODENAME,D.SHOWNAME FROM (SELECT A.GID,A.CODENAME,A.SHOWNAME FROM [user] as A " +
                    " INNER JOIN user_userattribute AS B ON A.GID = B.USERID INNER JOIN user_attribute AS C ON B.ATTRIBUTEID = C.GID " +
                    " WHERE 1 > 0 " + strSign + " ) AS D INNER JOIN user_company AS E ON D.GID = E.USERID INNER JOIN company as F ON E.COMPANYID = F.GID WHERE F.GID = '{0}' " +
                    " ORDER BY D.CODENAME ASC ", this.strCompanyID);
                udTable = ud.GetExcuteSql(sql).Tables[0];

                for (int i = 0; i < udTable.Rows.Count; i++) {
                    string strTempUserName = udTable.Rows[i]["CODENAME"].ToString().Trim() + " | " + udTable.Rows[i]["SHOWNAME"].ToString().Trim();
                    // The option value is SHOWNAME rather than an id, while the text shows
                    // CODENAME | SHOWNAME.
                    sb.AppendFormat("<option value=\"{0}\">{1}</option>", udTable.Rows[i]["SHOWNAME"].ToString().Trim(), strTempUserName);
                }
            }

            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");

            return sb.ToString().Replace("&", "&amp;");
        }

        /// <summary>
        /// Lists the contacts of the client whose SHORTNAME equals tempClientName; op or finan
        /// keeps only contacts with ISOPERATOR or ISFINANCIALSTAFF set to 1, and any other value
        /// lists them all.
        /// </summary>
        private string GetClientContact(string tempUserType, string tempClientName) {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" ?>");
            sb.AppendFormat("<complete{0}>", (this.iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark)) {
                EntityDA.UserDA ud = new EntityDA.UserDA();
                DataTable udTable = new DataTable();
                string strSign = "";

                switch (tempUserType) {
                    case "op":
                        strSign = " AND B.ISOPERATOR = 1 ";
                        break;
                    case "finan":
                        strSign = " AND B.ISFINANCIALSTAFF = 1 ";
                        break;
                    default:
                        break;
                }

                // Single quotes are doubled so the name stays inside its SQL string literal, and a
                // null name becomes an empty string.
                string sql = string.Format(" SELECT B.CODENAME,B.SHOWNAME FROM info_client AS A INNER JOIN info_client_contact AS B ON A.GID = B.LINKID WHERE A.SHORTNAME = '{0}' " + strSign + "  ORDER BY B.CODENAME ASC ", (tempClientName ?? "").Replace("'", "''"));
                udTable = ud.GetExcuteSql(sql).Tables[0];

                for (int i = 0; i < udTable.Rows.Count; i++) {
                    string strTempUserName = "";
                    // A contact with no CODENAME shows only SHOWNAME, so the text never starts
                    // with " | "; either way the value is SHOWNAME.
                    if (udTable.Rows[i]["CODENAME"].ToString().Trim() != "") {
                        strTempUserName = udTable.Rows[i]["CODENAME"].ToString().Trim() + " | " + udTable.Rows[i]["SHOWNAME"].ToString().Trim();
                    } else {
                        strTempUserName = udTable.Rows[i]["SHOWNAME"].ToString().Trim();
                    }
                    sb.AppendFormat("<option value=\"{0}\">{1}</option>", udTable.Rows[i]["SHOWNAME"].ToString().Trim(), strTempUserName);
                }
            }

            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");

            return sb.ToString().Replace("&", "&amp;");
        }
        /// <summary>
        /// Lists the info_shipper rows that share a CODENAME with the active client (ISSTOP = 0)
        /// whose SHORTNAME matches, ordered by SHIPPERID.
        /// </summary>
        private string GetClientInfo(string tempClientContactType, string tempCheckClientShowName) {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" ?>");
            sb.AppendFormat("<complete{0}>", (this.iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark)) {
                EntityDA.CodeSourceDA csd = new EntityDA.CodeSourceDA();
                DataTable csdTable = new DataTable();
                string strSign = "";

                // ship keeps SHIPPERTYPE 2 and cons keeps 1, with a null type counted as 0 so it
                // matches neither; notify and any other value add no filter.
                switch (tempClientContactType) {
                    case "ship":
                        strSign = " AND ISNULL(B.SHIPPERTYPE,0) = 2 ";
                        break;
                    case "cons":
                        strSign = " AND ISNULL(B.SHIPPERTYPE,0) = 1 ";
                        break;
                    case "notify":
                        break;
                    default:
                        break;
                }

                // Because of the LEFT JOIN, a matching client with no shipper rows still yields
                // one row of nulls; DBNull.ToString gives an empty string, so that row becomes an
                // option with an empty value and the text " | ".
                string sql = string.Format(" SELECT B.SHIPPERID,B.SHORTNAME FROM info_client AS A LEFT JOIN info_shipper AS B ON A.CODENAME = B.CODENAME " +
                    " WHERE A.SHORTNAME = '{0}' AND A.ISSTOP = 0  " + strSign + " ORDER BY SHIPPERID ASC ", (tempCheckClientShowName ?? "").Replace("'", "''"));
                csdTable = csd.GetExcuteSql(sql).Tables[0];

                for (int i = 0; i < csdTable.Rows.Count; i++) {
                    sb.AppendFormat("<option value=\"{0}\">{1}</option>", csdTable.Rows[i]["SHIPPERID"].ToString().Trim(), csdTable.Rows[i]["SHIPPERID"].ToString().Trim() + " | " + csdTable.Rows[i]["SHORTNAME"].ToString().Trim());
                }
            }

            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");

            return sb.ToString().Replace("&", "&amp;");
        }

        #region AJAX

        /// <summary>
        /// XMLDOCUMENT
        /// </summary>
        /// <param name="tempXml"></param>
        public XmlDocument GetDoc(string tempXml) {
            // Any exception from LoadXml is swallowed and the still-empty document is returned, so
            // callers always get a non-null XmlDocument whose OuterXml is empty on bad input.
            XmlDocument doc = new XmlDocument();
            string strXml = tempXml;
            try {
                doc.LoadXml(strXml);
            } catch (Exception) {

            }
            return doc;
        }

        /// <summary>
        /// UNICODE转换GB
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public String UnicodeToGB(String text) {
            System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();
            text = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(text.Trim())));
            return text;
        }

        /// <summary>
        /// UNICODE转换GB
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB_Old(string text) {
            // 匹配中文字符
            System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))");
            if (mc != null && mc.Count > 0) {
                System.Text.StringBuilder sbTemp = new System.Text.StringBuilder();
                foreach (System.Text.RegularExpressions.Match ma in mc) {
                    string s1 = ma.Value;
                    if (s1.IndexOf("\\") >= 0) {
                        string s = s1.Substring(2);
                        byte[] bytes = new byte[2];
                        int first = Convert.ToInt32(s.Substring(0, 2), 16);
                        int sencond = Convert.ToInt32(s.Substring(2), 16);
                        bytes[0] = (byte)sencond;
                        bytes[1] = (byte)first;
                        sbTemp.Append(Encoding.Unicode.GetString(bytes));
                    } else {
                        sbTemp.Append(s1);
                    }

                }
                return sbTemp.ToString();
            } else {
                return text;
            }
        }

        #endregion


    }
}
