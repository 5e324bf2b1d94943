/*
 * Serves a drop-down option list as XML. On the first request Page_Load copies the query-string
 * values into fields. GetDoc then calls BuildXML, which reads those fields instead of taking
 * parameters, and parses the markup it returns. Page_Load writes the parsed document with a
 * text/xml content type, so the fields must be set before GetDoc runs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Text;
using CalbeRo.EntityDA;
namespace CalbeRo.FeeCodes
{
    public partial class OPAdapter : System.Web.UI.Page
    {
        private string strMark;
        private string strPos;
        private int iPos = 0;
       
        public string strUserID="";
        public string rName = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string s = Request.Url.ToString();

                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // int.Parse throws FormatException for a non-numeric pos, so the request fails
                    // before any XML is written. A missing pos leaves iPos at 0.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["userID"] != null)
                {
                    strUserID = Request.QueryString["userID"].ToString();
                }
                if (Request.QueryString["rName"] != null)
                {
                    rName = Request.QueryString["rName"].ToString();
                }
               
               
                #region 强制为XML
                XmlDocument xdoc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(xdoc.OuterXml.ToString());

                #endregion
            }
        }

        #region 生成XML
        ///<summary>
        ///生成XML
        ///</summary>
        /// <returns>string</returns>
        public string BuildXML()
        {
            StringBuilder sbXml = new StringBuilder();
            sbXml.Append("<?xml version=\"1.0\" ?>");// 写入版本控制信息
            // A non-zero pos adds add="true" to the root: pos=3 gives <complete add="true">, while
            // pos=0 or no pos gives a bare <complete>.
            sbXml.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");// 开始主节点                        

            // Without a mask value no query runs, and the list holds only the trailing empty
            // option.
            if (!string.IsNullOrEmpty(strMark))
            {
                T_ALL_DA opda = new T_ALL_DA();
                DataSet ds = opda.GetOP(strUserID,rName);
                if (ds != null)
                {
                    foreach (DataRow ro in ds.Tables[0].Rows)
                    {
                        // A row is kept when either CODENAME or SHORTNAME is non-blank after
                        // trimming. The option value is CODENAME and the text joins CODENAME and
                        // SHOWNAME, so CODENAME "A01" with SHOWNAME "Li" gives the text "A01 |
                        // Li".
                        if (ro["CODENAME"].ToString().Trim() != "" || ro["SHORTNAME"].ToString().Trim() != "")
                        {
                            string name = ro["CODENAME"].ToString().Trim() + " | " + ro["SHOWNAME"].ToString().Trim();
                            sbXml.AppendFormat("<option value=\"{0}\">{1}</option>", ro["CODENAME"].ToString().Trim(), name);
                        }
                    }
                }

            }

            sbXml.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");       //增加空标籤
            sbXml.Append("</complete>");                                            // 结尾节点
            // Every & in the whole string is escaped once, so a name such as "R&D" parses back as
            // "R&D". No other markup character is escaped.
            return sbXml.ToString().Replace("&", "&amp;");
        }

        #endregion

        #region  强制转为XML
        ///<summary>
        ///强制转为XML
        ///</summary>
        ///<returns>XmlDocument</returns>
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string xml = BuildXML();
            try
            {
                // A parse failure is swallowed and an empty document is returned. Its OuterXml is
                // an empty string, so Page_Load then writes an empty response.
                doc.LoadXml(xml);
            }
            catch (Exception) { }
            return doc;
        }
        #endregion
    }
}
