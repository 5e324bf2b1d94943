/*
 * Serves two kinds of responses for currency selection, chosen by the query string in Page_Load.
 * With handle=drate it writes every row of code_currency as the object literal built by
 * GetCurrencyRateJson, and any other handle value writes nothing. Without handle, mask and pos set
 * page fields that BuildXML reads. GetDoc parses that text into an XmlDocument, which is written
 * as text/xml, so those fields must be set before GetDoc runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Xml;
using System.Text;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// 描述：选择币种
    /// </summary>
    public partial class CurrencyAdapter : System.Web.UI.Page
    {
        private string strMark;     //用于 转换 意图
        private string strPos;      //用于 转换 意图
        private string strHandle;   //用于处理 
        /// <summary>
        /// Stays 0 unless pos is given; any non-zero value adds the add attribute to the root
        /// element.
        /// </summary>
        private int iPos = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            string url = Request.Url.ToString();
            if (Request.QueryString["handle"] != null)
            {
                // Lowercased, so handle=DRATE and handle=drate both match the check below.
                strHandle = Request.QueryString["handle"].ToString().ToLower();
            }


            if (strHandle != null)  //处理
            {
                if (strHandle == "drate")
                {
                    Response.Write(GetCurrencyRateJson());
                }
            }
            else
            {
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // int.Parse throws FormatException for a non-numeric pos, so no XML is
                    // written.
                    iPos = int.Parse(strPos);
                }               
                
                XmlDocument xmlDoc = GetDoc();

                Response.ContentType = "text/xml";
                Response.Write(xmlDoc.OuterXml.ToString());
            }
        }

        /// <summary>
        /// 建立模糊匹配结果
        /// </summary>
        /// <returns></returns>
        public string BuildXML()
        {

            StringBuilder sbFlow = new StringBuilder();
            sbFlow.Append("<?xml version=\"1.0\" ?>");
            sbFlow.AppendFormat("<complete{0}>", (iPos == 0) ? string.Empty : " add=\"true\"");//xml节点<complete>的声明，如果是有多个下拉框则用add="true"区别
            // Only the emptiness of the mask is tested; its text does not filter the list, so
            // mask=a and mask=z return the same currencies.
            if (!string.IsNullOrEmpty(strMark))
            {
                //读取出数据
                CurrencyDA da = new CurrencyDA();
                IList<CurrencyEntity> dt = da.GetAllCurrency();
                foreach (CurrencyEntity item in dt)
                {                
                        // A currency is kept when either GID or CodeName is non-blank after
                        // trimming; it is skipped only when both are blank.
                        if (item.GID.ToString().Trim() != "" || item.CodeName.ToString().Trim() != "")
                         {
                            // Values go in unescaped apart from the & replacement below. A name
                            // holding < or a quote makes LoadXml throw, and GetDoc then returns an
                            // empty document.
                            sbFlow.AppendFormat("<option value=\"{0}\">{1}</option>", item.GID, item.CodeName);
                          }
                }

            }
            // An empty option is always appended, so with no mask the body is just
            // <complete><option value=""></option></complete>.
            sbFlow.AppendFormat("<option value=\"{0}\">{1}</option>", "", "" );
            sbFlow.Append("</complete>");
            // Every & is turned into &amp; so LoadXml accepts names that contain it.
            return sbFlow.ToString().Replace("&", "&amp;");
        }
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string ss = BuildXML();
            // A parse failure is swallowed here, so the returned document is empty and Page_Load
            // writes an empty string.
            try
            {
                doc.LoadXml(ss);
            }
            catch (Exception)
            {
                
            }
            return doc;
        }

        public string GetCurrencyRateJson()
        {
            CurrencyDA currencyDf = new CurrencyDA();
            DataTable sourceTable;
            string sqlStr = @"SELECT GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE
                                FROM code_currency";
            sourceTable = currencyDf.GetExcuteSql(sqlStr).Tables[0];
            StringBuilder str = new StringBuilder();
            //drate
            str.Append("{");
            // The output is a JavaScript object literal, not strict JSON: the keys drate and id
            // are unquoted and string values are escaped. With 2 rows it reads
            // {drate:[{id:"..",...},{id:"..",...}]}.
            str.Append("drate:[");
                // Column indexes 0 to 4 follow the order of the SELECT list, and the first row
                // skips the leading comma. An empty table gives {drate:[]}.
                for (int i=0; i<sourceTable.Rows.Count; i++)
                {
                    if (i==0)
                         str.Append("{id:\"" + sourceTable.Rows[i][0].ToString() + "\",");
                    else 
                         str.Append(",{id:\"" + sourceTable.Rows[i][0].ToString() + "\",");
                             str.Append("\"code\":\"" + HttpUtility.JavaScriptStringEncode(sourceTable.Rows[i][1].ToString()) + "\",");
                             str.Append("\"name\":\"" + HttpUtility.JavaScriptStringEncode(sourceTable.Rows[i][2].ToString()) + "\",");
                             str.Append("\"desc\":\"" + HttpUtility.JavaScriptStringEncode(sourceTable.Rows[i][3].ToString()) + "\",");
                             str.Append("\"drate\":\"" + HttpUtility.JavaScriptStringEncode(sourceTable.Rows[i][4].ToString()) + "\"}");
                }
            str.Append("]");
            str.Append("}");
            return str.ToString();
        }
     
    }
}
