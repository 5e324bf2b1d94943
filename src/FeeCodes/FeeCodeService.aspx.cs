/*
 * Answers fee-code lookups from client script by writing plain text, XML or JSON-like strings
 * straight to the response, and only on a non-postback request. Page_Load first copies the query
 * string into the page fields. BuildXML reads those fields (pos, mask, handle), so it depends on
 * Page_Load having run first. An isbeing value short-circuits everything else. Otherwise handle
 * picks the fee list as JSON, one fee's defaults by name, or the XML option list, and the XML list
 * is also the answer when no handle is given.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Xml;
using CalbeRo.EntityDA;
using System.Data;
using System.Text.RegularExpressions;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    public partial class FeeCodeService : System.Web.UI.Page
    {
        /// <summary>
        /// Non-zero only when a pos value was sent; BuildXML then adds add="true" to the root
        /// element.
        /// </summary>
        private int iPos = 0;
        private string strMark;
        private string strPos;
        private string strHandle;
        private string strFeeName;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //类型
                string strType = Request.Url.ToString();

                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }

                //取得光标当前的位置
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // pos must be an integer string: int.Parse throws FormatException for input
                    // such as pos=abc, and the request fails before anything is written.
                    iPos = (int.Parse(strPos));
                }

                if (Request.QueryString["handle"] != null)
                {
                    strHandle = Request.QueryString["handle"].ToString();
                }
                if (Request.QueryString["feename"] != null)
                {
                    UnicodeEncoding ec=new UnicodeEncoding();

                    if (!(Request.QueryString["feename"].ToString().Trim().IndexOf("/") < 0))
                    {
                        strFeeName = Request.QueryString["feename"].ToString().Trim();
                    }
                    else
                    {
                        strFeeName = UnicodeToGB(ec.GetString(ec.GetBytes(Regex.Unescape(Request.QueryString["feename"].ToString()))));

                    }
                }



                if (Request.QueryString["isbeing"] != null)
                {

                    // isbeing takes priority over handle: when it is present, only the trimmed
                    // GetBeingCodeFee result is written.
                    string CodFee = Request.QueryString["isbeing"].ToString();

                    T_ALL_DA tAllDA = new T_ALL_DA();
                    CodFee = tAllDA.GetBeingCodeFee(CodFee);
                    Response.Write(CodFee.Trim());
                }
                else
                {
                    XmlDocument doc;
                    if (strHandle != null)
                    {

                        // A handle other than feecode, getcurrency or all matches no branch and
                        // leaves the response body empty.
                        if (strHandle == "feecode")
                        {
                            Response.Write(GetFeeNameJson());
                        }
                        else if (strHandle == "getcurrency")
                        {
                            Response.Write(GetFeeCodeCurrencyJson(strFeeName));
                        }
                        else if (strHandle == "all")//全部的费用代码
                        {
                            doc = GetDoc();
                            // ContentType is set only on the XML branches; the JSON and isbeing
                            // branches keep the page's default content type.
                            Response.ContentType = "text/xml";
                            Response.Write(doc.OuterXml.ToString());
                        }
                    }
                    else
                    {   //直接请求
                        doc = GetDoc();
                        Response.ContentType = "text/xml";
                        Response.Write(doc.OuterXml.ToString());
                    }
                }


            }
        }

        public string BuildXML()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("<?xml version=\"1.0\" ?>");
            // With no pos or pos=0 the root is <complete>; with pos=5 it becomes <complete
            // add="true">.
            strBuilder.AppendFormat("<complete{0}>", (iPos == 0) ? string.Empty : " add=\"true\"");
            // Without a mask value the document is just the empty root element, and the database
            // is not queried.
            if (!string.IsNullOrEmpty(strMark))
            {
                //全部
                if (strHandle == "all")
                {
                    strBuilder.AppendFormat("<option value=\"{0}\">{1}</option>", "0", "ALL | 全部");
                }
                DataTable dtTable = new DataTable();
                FeeCodeDA fcDA = new FeeCodeDA();
                // ISNULL keeps a NULL part from nulling the whole FULLNAME, so FEECODE 'A1' with a
                // NULL Name gives 'A1 | '. Each option uses name as its value and FULLNAME as its
                // text, ordered by name descending.
                dtTable = fcDA.GetExcuteSql("SELECT ISNULL(FEECODE,'')+' | '+ISNULL(Name,'') AS FULLNAME,FEECODE,name FROM code_fee order by name desc").Tables[0];

                if (dtTable.Rows.Count > 0)
                {
                    for (int i = 0; i < dtTable.Rows.Count; i++)
                    {
                        strBuilder.AppendFormat("<option value=\"{0}\">{1}</option>", dtTable.Rows[i]["name"].ToString(), dtTable.Rows[i]["FULLNAME"].ToString());
                    }
                }
            }
            strBuilder.Append("</complete>");
            // Every "&" is escaped after the whole string is built; any "&amp;" already present
            // would become "&amp;amp;". "<" or quotes in names are left as they are.
            return strBuilder.ToString().Replace("&", "&amp;");
        }

        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string strXml = BuildXML();
            try
            {
                // If the built string is not well-formed XML, the exception is swallowed and the
                // empty document is returned, so its OuterXml is an empty string.
                doc.LoadXml(strXml);
            }
            catch (Exception ex) { };
            return doc;

        }


        public string GetFeeNameJson()
        {
            FeeCodeDA fcDA = new FeeCodeDA();
            DataTable dtTable = new DataTable();
            string strSql = "SELECT GID,ISNULL(FEECODE,'')+' '+ISNULL(Name,'') AS FullName,Name FROM code_fee ORDER BY FEECODE ASC";

            // The table is cached under "feecodes" with no expiry set, so later changes to
            // code_fee are not seen while that cache entry remains.
            if (Cache["feecodes"] != null)
            {
                dtTable = (DataTable)Cache["feecodes"];
            }
            else
            {
                dtTable = fcDA.GetExcuteSql(strSql).Tables[0];
                Cache.Insert("feecodes", dtTable);
            }
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("{");
            strBuilder.Append("feecode:[");
            // The "code" field carries the FullName column. For example, a row with GID g1,
            // FullName 'A01 Ocean' and Name 'Ocean' yields {feecode:[{id:"g1","code":"A01
            // Ocean","name":"Ocean"}]}. Later rows get a leading comma, and zero rows yield
            // {feecode:[]}.
            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                if (i == 0)
                {
                    strBuilder.Append("{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                }
                else
                {
                    strBuilder.Append(",{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                }
                strBuilder.Append("\"code\":\"" + dtTable.Rows[i][1].ToString() + "\",");
                strBuilder.Append("\"name\":\"" + dtTable.Rows[i][2].ToString() + "\"}");

            }
            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }

        private string GetFeeCodeCurrencyJson(string tempFeeCodeName)
        {
            FeeCodeDA fcDA = new FeeCodeDA();
            DataTable dtTable;
            // Single quotes are doubled so the name stays inside the SQL literal: Agent's fee
            // becomes 'Agent''s fee'. A null name searches for the empty string.
            string strSql = string.Format(@" SELECT GID,ISNULL(FEECODE,'') as FEECODE,ISNULL(Name,'') AS NAME,DEFAULTCURR,ISSEA,ISAIR,DEFAULTUNIT,DEFAULTDEBIT,DEFAULTCREDIT FROM code_fee WHERE NAME = '{0}'", (tempFeeCodeName ?? string.Empty).Replace("'", "''"));
            dtTable = fcDA.GetExcuteSql(strSql).Tables[0];
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("{");
            strBuilder.Append("feecode:[");
            if (dtTable.Rows.Count > 0)
            {
                for (int i = 0; i < dtTable.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        strBuilder.Append("{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                    }
                    else
                    {
                        strBuilder.Append(",{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                    }
                    strBuilder.Append("\"code\":\"" + dtTable.Rows[i][1].ToString() + "\",");
                    strBuilder.Append("\"name\":\"" + dtTable.Rows[i][2].ToString() + "\",");
                    strBuilder.Append("\"cur\":\"" + dtTable.Rows[i][3].ToString() + "\",");
                    // Bit columns print as True/False, so the lower-cased compare maps them to 1
                    // or 0; issea is written as a bare number, while isair is quoted.
                    strBuilder.Append("\"issea\":" + ((dtTable.Rows[i][4].ToString().ToLower().Equals("true")) ? "1" : "0") + ",");
                    strBuilder.Append("\"isair\":\"" + ((dtTable.Rows[i][5].ToString().ToLower().Equals("true")) ? "1" : "0") + "\",");
                    strBuilder.Append("\"unit\":\"" + dtTable.Rows[i][6].ToString() + "\",");
                    strBuilder.Append("\"debit\":\"" + dtTable.Rows[i][7].ToString() + "\",");
                    strBuilder.Append("\"credit\":\"" + dtTable.Rows[i][8].ToString() + "\"");
                    strBuilder.Append("}");
                }
            }
            else {
                // When no fee has that name, one placeholder entry with an empty id and -1 flags
                // is written, so the array is never empty.
                strBuilder.Append("{id:\"\",");
                strBuilder.Append("\"code\":\"\",");
                strBuilder.Append("\"name\":\"\",");
                strBuilder.Append("\"cur\":\"\",");
                strBuilder.Append("\"issea\":-1,");
                strBuilder.Append("\"isair\":-1,");
                strBuilder.Append("\"unit\":0,");
                strBuilder.Append("\"debit\":0,");
                strBuilder.Append("\"credit\":0");
                strBuilder.Append("}");
            }
            
            strBuilder.Append("]");
            strBuilder.Append("}");
            return strBuilder.ToString();
        }
         /// <summary>
        /// 将Unicode转中文
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB(string text)
        {
            UnicodeEncoding ec = new UnicodeEncoding();
            text = ec.GetString(ec.GetBytes(Regex.Unescape(text.Trim())));
            return text;
        }
        /// <summary>
        /// 将Unicode转中文
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB_Old(string text)
        {

            //匹配中文字符
            MatchCollection mc = Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            if (mc != null && mc.Count>0)
            {
                StringBuilder st = new StringBuilder();

                foreach (Match ma in mc)
                {
                    //Unicode中文范围 [\u4e00-\u9fbb]
                    string temp = ma.Value;
                    if (temp.IndexOf(@"\") > -1)//Unicode
                    {
                        //Unicode转中文
                        string str_2 = temp.Substring(2);
                        byte[] bts = new byte[2];
                        bts[0] = (byte)Convert.ToInt32(str_2.Substring(2), 16);
                        bts[1] = (byte)Convert.ToInt32(str_2.Substring(0, 2), 16);
                       
                        st.Append(Encoding.Unicode.GetString(bts) );
                    }
                    else
                    {
                        st.Append(temp);
                    }

                }

                return st.ToString();
            }
            else
            {
                return text;
 
            }

        }



    }
}
