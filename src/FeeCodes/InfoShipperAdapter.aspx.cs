/*
 * Answers a lookup request with an XML list of shipper options. Page_Load copies query-string
 * values into the page fields, GetDoc calls BuildXML and parses the string it returns, and the
 * page writes the parsed document as text/xml. BuildXML reads those fields, so they must be set
 * before GetDoc runs. When no client code is given, it first resolves one from the client short
 * name, then lists the shippers that belong to that code or are public, filtered by shipper type.
 */
using System;
using System.Linq;
using System.Xml;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    public class InfoShipperAdapter : Page
    {
        /// <summary>
        /// Zero leaves the root element bare; any other pos value makes BuildXML add add="true" to
        /// it.
        /// </summary>
        private int iPos = 0;
        public int iShippertype = 0;
        public string strCODENAME = string.Empty;
        public string strSHORTNAME = string.Empty;
        string strMark;
        string strPos;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string str = Request.Url.ToString();


                #region 获取页面显示内容
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // A pos that is not an integer makes int.Parse throw, so no response body is
                    // written.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["shippertype"] != null)
                {//要查找的发送人属性【0：客户，1：货代】
                    iShippertype = int.Parse(Request.QueryString["shippertype"].ToString());
                }
                if (Request.QueryString["CODENAME"] != null)
                {//客户编码
                    strCODENAME = Request.QueryString["CODENAME"].ToString();
                }
                if (Request.QueryString["SHORTNAME"] != null)
                {//客户简称
                    System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding(); 
                    strSHORTNAME = converter.GetString(converter.GetBytes(Request.QueryString["SHORTNAME"].ToString()));
                }
                #endregion

                XmlDocument doc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(doc.OuterXml.ToString());
            }
        }

        /// <summary>
        /// 当Combox发送人为某一客户时:创建xml文档内容
        /// </summary>
        /// <returns></returns>
        public string BuildXML()
        {
            StringBuilder strXML = new StringBuilder();

            strXML.Append(@"<?xml version=""1.0"" ?>");
            strXML.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : @" add=""true""");
            // An empty or absent mask skips the database lookup, so the document holds only the
            // trailing blank option.
            if (!string.IsNullOrEmpty(strMark))
            {
                string strOption = ""; 
                T_ALL_DA dbt_all=new T_ALL_DA();

                // A code of "" or the literal text "null" counts as no code. The first non-stopped
                // client whose SHORTNAME matches supplies the code. If none matches, the code
                // keeps its value and the filter relies on ISPUBLIC=1 rows.
                if (strCODENAME == "" || strCODENAME == "null")
                {
                    if (strSHORTNAME != "")
                    {
                        System.Data.DataSet dsclient = dbt_all.GetInfoClient(" and SHORTNAME='" + strSHORTNAME.Replace("'", "''") + "' and ISSTOP='False'");
                        if (dsclient != null && dsclient.Tables[0].Rows.Count > 0)
                        {
                            strCODENAME = dsclient.Tables[0].Rows[0]["CODENAME"].ToString().Trim();
                        }
                    }
                }
                // strOption is reused: here it is the filter text, and inside the loop it is the
                // display text.
                strOption = " and (CODENAME='" + strCODENAME.Replace("'", "''") + "' or ISPUBLIC=1) and Shippertype=" + iShippertype;
                System.Data.DataSet dsshipper = dbt_all.GetInfoShipperSQL(strOption);
                if (dsshipper != null)
                {
                    foreach (System.Data.DataRow dr in dsshipper.Tables[0].Rows)
                    {
                        // A row is kept if either field is non-blank. For example, shipperID S01
                        // and SHORTNAME ABC give value S01 and label "S01 | ABC".
                        if (dr["shipperID"].ToString().Trim() != "" || dr["SHORTNAME"].ToString().Trim() != "")
                        {
                            strOption = dr["shipperID"].ToString().Trim() + " | " + dr["SHORTNAME"].ToString().Trim();
                            strXML.AppendFormat(@"<option value=""{0}"">{1}</option>", dr["shipperID"].ToString().Trim(), strOption);
                        }
                    }
                }



            }

            // A blank option always ends the list, even when the lookup was skipped.
            strXML.AppendFormat(@"<option value=""{0}"">{1}</option>", "", "");
            strXML.Append("</complete>");
            // Every ampersand becomes &amp; so that names such as A&B parse in LoadXml.
            return strXML.ToString().Replace("&", "&amp;");
        }
        /// <summary>
        /// 输出XML内容
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string str = BuildXML();
            try
            {
                // If parsing fails, the exception is discarded and the empty document is returned,
                // so Page_Load writes an empty body.
                doc.LoadXml(str);
            }
            catch (Exception)
            {
            }
            return doc;
        }

    }
}
