/*
 * Answers several container and package lookups from one page, chosen by which query keys are
 * present on the first request. ddl returns an XML option list of container codes, cntr returns a
 * JSON object with ten container slots, and ctn or kindpkgs returns one value fetched through
 * T_ALL_DA.GetStrSQL. Each present key appends its output to the same response in the order ddl,
 * cntr, ctn, kindpkgs, so a request carrying several keys gets their outputs concatenated. mask
 * and pos are read first because BuildXML depends on them.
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
    public partial class TopCtnAdapter : System.Web.UI.Page
    {
        private string strMark;
        private string strPos;
        private int iPos = 0;
  
        public string strPortName = "";      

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
                    // A non-numeric pos makes int.Parse throw before any branch writes output.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["ddl"] != null)
                {
                    string strPortSearch = Request.QueryString["ddl"].ToString();
                    // Only this branch sets text/xml; the other branches write with the page's
                    // default content type.
                    XmlDocument docsearch = BuildXML();
                    Response.ContentType = "text/xml";
                    Response.Write(docsearch.OuterXml.ToString());
                }
                if (Request.QueryString["cntr"] != null)
                {

                    Response.Write(getCNTR());
                }
                if (Request.QueryString["ctn"] != null)
                {
                    string strCTN = Request.QueryString["ctn"].ToString();
                    Response.Write(getCTN(strCTN));
                }
                if (Request.QueryString["kindpkgs"] != null)
                {
                    string strKINDPKGS = Request.QueryString["kindpkgs"].ToString();
                    Response.Write(getKINDPKGS(strKINDPKGS));
                }
            }

        }

        public string getCNTR()
        {
            CodeCtnDispDA codectnbll = new CodeCtnDispDA();
            CalbeRo.Models.CodeCtnDispEntity entity = new CalbeRo.Models.CodeCtnDispEntity();
            entity = codectnbll.GetAllCodeCtnDisp();

            StringBuilder sb = new StringBuilder();
            // A null entity yields an empty string. An entity with a null ID yields the same
            // ten-slot shape with every ctn empty, so any non-empty result always has exactly ten
            // entries.
            if (entity != null)
            {
                if (entity.ID != null)
                {
                    sb.Append("{");
                    sb.Append("\"ctns\":");
                    sb.Append("[");
                    // Slots are written CTN1 to CTN10 in order, with a null slot becoming "". For
                    // example, CTN1 "20GP" and CTN2 null start the array as
                    // [{"ctn":"20GP"},{"ctn":""},...].
                    sb.Append("{\"ctn\":\"" + (entity.CTN1 == null ? "" : entity.CTN1) + "\"},");
                    sb.Append("{\"ctn\":\"" + (entity.CTN2 == null ? "" : entity.CTN2) + "\"},");
                    sb.Append("{\"ctn\":\"" + (entity.CTN3 == null ? "" : entity.CTN3) + "\"},");
                    sb.Append("{\"ctn\":\"" + (entity.CTN4 == null ? "" : entity.CTN4) + "\"},");
                    sb.Append("{\"ctn\":\"" + (entity.CTN5 == null ? "" : entity.CTN5) + "\"},");
                    sb.Append("{\"ctn\":\"" + (entity.CTN6 == null ? "" : entity.CTN6) + "\"},");
                    sb.Append("{\"ctn\":\"" + (entity.CTN7 == null ? "" : entity.CTN7) + "\"},");
                    sb.Append("{\"ctn\":\"" + (entity.CTN8 == null ? "" : entity.CTN8) + "\"},");
                    sb.Append("{\"ctn\":\"" + (entity.CTN9 == null ? "" : entity.CTN9) + "\"},");
                    sb.Append("{\"ctn\":\"" + (entity.CTN10 == null ? "" : entity.CTN10) + "\"}");
                    sb.Append("]");
                    sb.Append("}");
                }
                else
                {
                    sb.Append("{");
                    sb.Append("\"ctns\":");
                    sb.Append("[");
                    sb.Append("{\"ctn\":\"\"},");
                    sb.Append("{\"ctn\":\"\"},");
                    sb.Append("{\"ctn\":\"\"},");
                    sb.Append("{\"ctn\":\"\"},");
                    sb.Append("{\"ctn\":\"\"},");
                    sb.Append("{\"ctn\":\"\"},");
                    sb.Append("{\"ctn\":\"\"},");
                    sb.Append("{\"ctn\":\"\"},");
                    sb.Append("{\"ctn\":\"\"},");
                    sb.Append("{\"ctn\":\"\"}");
                    sb.Append("]");
                    sb.Append("}");
                }
            }
            return sb.ToString();
        }

        public string getCTN(string strCTN)
        {
            T_ALL_DA tda = new T_ALL_DA();
            // Single quotes are doubled so the value stays inside the quoted SQL literal: 40'HC
            // becomes 40''HC. The same value is matched against both the ctn and EDICODE columns.
            string safeCTN = strCTN == null ? null : strCTN.Replace("'", "''");
            // The result is also stored in strPortName, which getKINDPKGS writes too, so the field
            // holds whichever lookup ran last.
            strPortName = tda.GetStrSQL("ctn", "select ctn from code_ctn where ctn='"+safeCTN+"' or EDICODE='"+safeCTN+"'");
           
            return strPortName;
        }

        public string getKINDPKGS(string strKINDPKGS)
        {
            T_ALL_DA tda = new T_ALL_DA();  
            string safeKINDPKGS = strKINDPKGS == null ? null : strKINDPKGS.Replace("'", "''");
            // Matches the package code exactly after the same quote doubling, passing PKGS as the
            // column name to GetStrSQL.
            strPortName= tda.GetStrSQL("PKGS","select * from code_package where PKGS='"+safeKINDPKGS+"' order by PKGS");

            return strPortName;
        }

        public XmlDocument BuildXML()
        {
            StringBuilder sbXml = new StringBuilder();
            sbXml.Append("<?xml version=\"1.0\" ?>");// 写入版本控制信息
            sbXml.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");// 开始主节点

            // Without mask no query runs, and only the trailing empty option is emitted.
            if (!string.IsNullOrEmpty(strMark))
            {
                T_ALL_DA tda = new T_ALL_DA();
                DataSet ds = tda.GetTCodeCtn();
               
                if (ds != null)
                {
                    foreach (DataRow ro in ds.Tables[0].Rows)
                    {
                        // Rows whose trimmed CTN is blank are skipped. Each kept row uses the
                        // trimmed CTN as both option value and text.
                        if (ro["CTN"].ToString().Trim() != "")
                        {
                            sbXml.AppendFormat("<option value=\"{0}\">{1}</option>", ro["CTN"].ToString().Trim(), ro["CTN"].ToString().Trim());
                        }
                    }
                }
            }
            // An empty option is always appended last.
            sbXml.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sbXml.Append("</complete>"); // 结尾节点

            XmlDocument doc = new XmlDocument();
            try
            {
                // Ampersands are escaped before parsing. A parse failure is swallowed, and the
                // empty document that is written has an empty OuterXml.
                doc.LoadXml(sbXml.ToString().Replace("&", "&amp;"));
            }
            catch (Exception)
            {

            }
            return doc;
        }
    }
}
