/*
 * Answers lookup requests for attributes, chosen by the query string on the first request. With
 * handle=attrinfo it writes a JavaScript object listing undeleted attributes joined to their
 * undeleted types, optionally narrowed to one attrid. Without handle it writes an XML <complete>
 * list of <option> elements for attribute descriptions, which is filled only when mask is
 * non-empty. Page_Load must copy the query values into the fields before GetAttributeInfo or
 * BuildXML read them. A handle with any other value produces no output.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Xml;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes {
    /// <summary>
    /// Atttribute类型Adapter类
    /// </summary>
    public partial class AttributeAdapter : System.Web.UI.Page {
        /// <summary>
        /// Only its emptiness matters: BuildXML adds attribute rows when it is non-empty and never
        /// reads its content.
        /// </summary>
        private string strMark;
        private string strPos;
        private string strHandle;
        private string strAttributeID;

        /// <summary>
        /// All work runs on the first request; a postback writes nothing from here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            if (!IsPostBack) {
                string strUrl = Request.Url.ToString();
                if (Request.QueryString["mask"] != null) {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null) {
                    strPos = Request.QueryString["pos"].ToString();
                    // A non-numeric pos makes int.Parse throw, so the request fails before any
                    // output; an absent pos leaves iPos at 0.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["strIS"] != null) {
                    strIS = Request.QueryString["strIS"].ToString();
                }
                if (null != Request.QueryString["handle"]) {
                    // Trimmed and lowercased, so ATTRINFO and attrinfo both select the attribute
                    // branch.
                    strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
                }

                if (null != Request.QueryString["attrid"]) {
                    strAttributeID = Request.QueryString["attrid"].ToString().Trim();
                }

                if (null != strHandle) {
                    if (strHandle == "attrinfo") {
                        Response.Write(GetAttributeInfo());
                    }
                } else {
                    System.Xml.XmlDocument doc = GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(doc.OuterXml.ToString());
                }
            }
        }

        private string GetAttributeInfo() {
            AttributeCompanyDA oAttributeDA = new AttributeCompanyDA();
            DataTable dt;
            string sqlstr = "";
            if (null != strAttributeID) {
                // Single quotes are doubled so the id stays inside the SQL literal, e.g. O'Neil
                // becomes O''Neil; without attrid every undeleted attribute is returned.
                sqlstr = " AND A.GID = '" + strAttributeID.Replace("'", "''") + "'";
            }

            // ISNULL treats a NULL ISDELETE as 0, so only rows flagged 1 on either table are
            // dropped.
            string strSql = string.Format(@"SELECT A.GID,A.NAME,A.DESCRIPTION,A.DEFAULTVALUE,B.NAME AS TYPENAME,A.TYPEID from attribute as A INNER JOIN attribute_type as B ON A.TYPEID = B.GID WHERE 1 > 0  AND ISNULL(A.ISDELETE,0) <> 1 AND ISNULL(B.ISDELETE,0) <> 1 {0} ORDER BY A.DESCRIPTION ASC", sqlstr);
            dt = oAttributeDA.GetExcuteSql(strSql).Tables[0];
            StringBuilder strAttr = new StringBuilder();
            // The outer key attr is written unquoted, so the text is a JavaScript object literal
            // rather than strict JSON; zero rows give {attr:[]}.
            strAttr.Append("{");
            strAttr.Append("attr" + ":[");
            for (int i = 0; i < dt.Rows.Count; i++) {
                // Only the first object goes without a leading comma, so two rows give
                // [{...},{...}]; every value is JavaScript-string-encoded so quotes and
                // backslashes cannot break the text.
                if (i == 0) {
                    strAttr.Append("{\"id\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                } else {
                    strAttr.Append(",{\"id\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][0].ToString()) + "\",");
                }
                strAttr.Append("\"name\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][1].ToString()) + "\",");
                strAttr.Append("\"desp\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][2].ToString()) + "\",");
                strAttr.Append("\"dval\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][3].ToString()) + "\",");
                strAttr.Append("\"type\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][4].ToString()) + "\",");
                strAttr.Append("\"typeid\":\"" + HttpUtility.JavaScriptStringEncode(dt.Rows[i][5].ToString()) + "\"}");
            }
            strAttr.Append("]");
            strAttr.Append("}");
            return strAttr.ToString();
        }

        /// <summary>
        /// The opening tag gets add="true" for any non-zero pos; with an empty mask the result is
        /// just &lt;complete&gt;&lt;option value=""&gt;&lt;/option&gt;&lt;/complete&gt;.
        /// </summary>
        public string BuildXML() {
            StringBuilder result = new StringBuilder();
            result.Append("<?xml version=\"1.0\" ?>");

            //开始节点
            result.AppendFormat("<complete{0}>", (iPos == 0 ? string.Empty : " add=\"true\""));


            if (!string.IsNullOrEmpty(strMark)) {
                AttributeCompanyDA oAttributeDA = new AttributeCompanyDA();
                string sqlstr = "SELECT GID,DESCRIPTION FROM attribute WHERE ISNULL(ISDELETE,0) <> 1 ORDER BY DESCRIPTION ASC ";
                DataTable dt = oAttributeDA.GetExcuteSql(sqlstr).Tables[0];
                if (dt.Rows.Count > 0) {
                    for (int i = 0; i < dt.Rows.Count; i++) {
                        string strName1 = dt.Rows[i][1].ToString().Trim();
                        // SecurityElement.Escape turns <, >, &, quote and apostrophe into
                        // entities, e.g. A&B becomes A&amp;B, so the markup stays parseable.
                        result.AppendFormat("<option value=\"{0}\">{1}</option>", System.Security.SecurityElement.Escape(dt.Rows[i][0].ToString().Trim()), System.Security.SecurityElement.Escape(strName1));
                    }
                }
            }

            // An empty option always closes the list, whether or not any attribute rows were
            // added.
            result.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            result.Append("</complete>");
            return result.ToString();
        }

        /// <summary>
        /// Parsing and writing OuterXml re-serializes the markup; if LoadXml throws, the exception
        /// is discarded and the empty document writes an empty string.
        /// </summary>
        public System.Xml.XmlDocument GetDoc() {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            string strOut = BuildXML();
            try {
                doc.LoadXml(strOut);
            } catch (Exception) { }
            return doc;
        }

        /// <summary>
        /// Stays 0 unless pos was parsed, which leaves the add attribute off the opening tag.
        /// </summary>
        int iPos = 0;
        public string strIS = string.Empty;
    }
}
