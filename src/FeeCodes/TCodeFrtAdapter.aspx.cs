/*
 * Serves a drop-down option list as XML, taken from the FRT column of the data returned by
 * T_ALL_DA.GetTCodeFrt, on non-postback requests. Page_Load stores the mask and pos query values
 * in fields that BuildXML then reads. GetDoc parses the built string, and Page_Load writes it out
 * as text/xml.
 */
using System;
using System.Text;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using CalbeRo.EntityDA;
namespace CalbeRo.FeeCodes
{
    public class TCodeFrtAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// 得到当前标记
        /// </summary>
        private string strMark;
        /// <summary>
        /// 得到当前行
        /// </summary>
        private string strPos;
        //控制行插入
        int iPos = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string sUrl = Request.Url.ToString();
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // int.Parse throws on a non-numeric pos; a pos of 0, or none at all, leaves
                    // iPos at 0.
                    iPos = int.Parse(strPos);
                }

                System.Xml.XmlDocument strXML = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(strXML.OuterXml.ToString());
            }
        }

        /// <summary>
        /// 生成XML字符串
        /// </summary>
        /// <returns></returns>
        public string BuildXML()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("<?xml version=\"1.0\" ?>");
            // For example, pos=3 gives <complete add="true">, while pos=0 gives a bare <complete>.
            strBuilder.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");

            #region 列表结果集
            // Database rows are listed only when mask has a non-empty value.
            if (!string.IsNullOrEmpty(strMark))
            {
                CalbeRo.EntityDA.T_ALL_DA dadml = new CalbeRo.EntityDA.T_ALL_DA();
                DataSet dsData = dadml.GetTCodeFrt();
                if (dsData != null)
                {
                    foreach (DataRow dr in dsData.Tables[0].Rows)
                    {
                        // Rows whose trimmed FRT is blank are skipped; each kept value is both the
                        // option's value and its text.
                        if (dr["FRT"].ToString().Trim() != "")
                        {
                            strBuilder.AppendFormat("<option value=\"{0}\">{1}</option>", dr["FRT"].ToString().Trim(), dr["FRT"].ToString().Trim());
                        }
                    }
                }
            }
            #endregion
            // The empty option is appended even when mask is absent or dsData is null, so the list
            // always holds at least one option.
            strBuilder.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            strBuilder.Append("</complete>");
            //处理xml可能出现的错误
            return strBuilder.ToString().Replace("&", "&amp;");
        }

        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string strXml = BuildXML();
            try
            {
                // If parsing throws, the exception is swallowed and the empty document is
                // returned, so OuterXml is an empty string.
                doc.LoadXml(strXml);
            }
            catch (Exception)
            {
            }

            return doc;
        }
    }
}
