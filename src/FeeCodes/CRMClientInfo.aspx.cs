/*
 * Answers requests for client data from info_client, choosing the output by query-string values
 * that are read only on the first, non-postback request. With a handle value it writes JSON-style
 * text: the full client list, the clients sharing a short name with their settlement method turned
 * into a number, or a prompt about invoice and cheque titles. Without a handle it writes an XML
 * list of invoice titles as option elements. Page_Load stores the query values in private fields
 * before any builder runs, and the builders read those fields, so that order must be kept.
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
using CalbeRo.EntityDA;
using System.Collections.Generic;

namespace CalbeRo.FeeCodes
{
    public partial class CRMClientInfo : System.Web.UI.Page
    {
        /// <summary>
        /// The XML option list is filled only when strMark is non-empty; its value is not read
        /// anywhere else.
        /// </summary>
        private string strMark;
        private string strPos;
        private string strClientName;
        /// <summary>
        /// iPos stays 0 unless pos is given. Any non-zero value adds add="true" to the XML root.
        /// </summary>
        private int iPos = 0;
        private int iType;
        private string strHandle;
        private string strGID; 
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                string urlRaq = Request.Url.ToString();

                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // A non-numeric pos makes Parse throw and the request fail, and the same holds
                    // for type below.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["name"] != null)
                {
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    // Regex.Unescape turns backslash escape sequences in the name into the
                    // characters they denote. The UnicodeEncoding round trip then returns that
                    // text unchanged for well-formed strings.
                    strClientName = unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["name"].ToString())));

                }
                if (Request.QueryString["type"] != null)
                {
                    iType = Int32.Parse(Request.QueryString["type"].ToString());

                }
                if (Request.QueryString["handle"] != null)
                {
                    strHandle = Request.QueryString["handle"].ToString();

                }
                if (Request.QueryString["gid"] != null)
                {
                    strGID = Request.QueryString["gid"].ToString();

                }
                if (strHandle != null)
                {
                    // Each handle value is tested separately. A handle that matches none of them
                    // writes nothing from this code.
                    if (strHandle == "client")//客户档案信息加载json
                    {
                        Response.Write(GetCRMClientJson());
                    }
                    if (strHandle == "clientstl")//客户档案信息加载json
                    {
                        Response.Write(GetCrmClientStlName(strClientName));
                    }
                    if (strHandle == "rises")
                    {
                        Response.Write(GetRises());
                    }
                }
                else
                {
                    // Without a handle the reply is XML, and the content type is set before
                    // anything is written.
                    XmlDocument xmlDoc = this.GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(xmlDoc.OuterXml.ToString());
                }
            }
        }

        /// <summary>
        /// Loads the first client whose GID matches and whose ISSTOP is 0. It returns the prompt
        /// text when either bill title, the RMB title or the USD title differs from the trimmed
        /// DESCRIPTION. For example, DESCRIPTION "A Co." with BillRises1 "A Co." but an empty
        /// USDBillRises yields the prompt. A missing or stopped client, or four titles that all
        /// match, yields an empty string. The method needs the gid query value, because strGID is
        /// trimmed directly.
        /// </summary>
        private string GetRises()  //发票和支票抬头全等于公司全称提示
        {
            string strJson = "";

            T_ALL_DA _tAllDA = new T_ALL_DA();
            string strbillrises1 = "";
            string strbillrises2 = "";
            string strrmb = "";
            string strusd = "";
            string strCompany = "";

            // Single quotes in the GID are doubled so the value stays inside the SQL string
            // literal.
            DataSet ds = _tAllDA.GetAllSQL("select top 1 * from info_client where GID='" + strGID.Trim().Replace("'", "''") + "' and ISSTOP=0");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {

                    strbillrises1 = ds.Tables[0].Rows[0]["BillRises1"].ToString().Trim();
                    strbillrises2 = ds.Tables[0].Rows[0]["BillRises2"].ToString().Trim();
                    strrmb = ds.Tables[0].Rows[0]["RMBBillRises"].ToString().Trim();
                    strusd = ds.Tables[0].Rows[0]["USDBillRises"].ToString().Trim();
                    strCompany = ds.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();

                    if (strCompany.Trim() != strbillrises1 || strbillrises2 != strCompany.Trim()
                        || strrmb != strCompany.Trim() || strusd != strCompany.Trim())
                    {
                        strJson = "发票和支票抬头是否要全部默认为公司全称？";
                    }
                }
            }


            return strJson;
        }


        /// <summary>
        /// Finds the clients whose SHORTNAME equals the given name, ordered by CODENAME, and reads
        /// a NULL STLNAME as an empty string. getStatusNameTable then replaces the settlement label
        /// with its number, so a client on 月结 comes out as stl "3" and one with no label as "0". A
        /// null name is searched as an empty string.
        /// </summary>
        private string GetCrmClientStlName(string tempClientName)
        {
            CRMClientDA _crmClientDA = new CRMClientDA();
            DataTable dtCust;

            string strSql = "SELECT GID,CODENAME,SHORTNAME,ISNULL(STLNAME,'') as STLNAME FROM info_client WHERE SHORTNAME = '" + (tempClientName ?? "").Replace("'", "''") + "' ORDER BY CODENAME ASC";
            dtCust = getStatusNameTable(_crmClientDA.GetExcuteSql(strSql).Tables[0]);
            StringBuilder sbCom = new StringBuilder();

            // The customer key is written without quotes, so the text is a JavaScript object
            // literal rather than strict JSON. Zero rows give {customer:[]}.
            sbCom.Append("{");
            sbCom.Append("customer:[");
            for (int i = 0; i < dtCust.Rows.Count; i++)
            {
                // Only the first object has no leading comma, which keeps the array elements
                // separated by commas.
                if (i == 0)
                {
                    // JavaScriptStringEncode escapes quotes and backslashes so field values cannot
                    // end the string literals early.
                    sbCom.Append("{\"id\":\"" + HttpUtility.JavaScriptStringEncode(dtCust.Rows[i][0].ToString()) + "\",");
                }
                else
                {
                    sbCom.Append(",{\"id\":\"" + HttpUtility.JavaScriptStringEncode(dtCust.Rows[i][0].ToString()) + "\",");
                }
                sbCom.Append("\"code\":\"" + HttpUtility.JavaScriptStringEncode(dtCust.Rows[i][1].ToString()) + "\",");
                sbCom.Append("\"name\":\"" + HttpUtility.JavaScriptStringEncode(dtCust.Rows[i][2].ToString()) + "\",");
                sbCom.Append("\"stl\":\"" + HttpUtility.JavaScriptStringEncode(dtCust.Rows[i][3].ToString()) + "\"}");

            }

            sbCom.Append("]");
            sbCom.Append("}");

            return sbCom.ToString();
        }
        /// <summary>
        /// 构造数据，生成XML
        /// </summary>
        /// <returns></returns>
        public string BuildXML()
        {
            // With a non-empty mask, type 1 reads the two bill titles of the clients with the
            // requested short name, and any other type reads them for every client. Each non-blank
            // title becomes an option whose value and label are the same escaped, trimmed text,
            // and repeated titles are kept. A trailing empty option is always added, so a request
            // without mask gets only that one option.
            StringBuilder sbXml = new StringBuilder();
            sbXml.Append("<?xml version=\"1.0\" ?>");
            // pos 0 writes <complete>, and any other pos writes <complete add="true">.
            sbXml.AppendFormat("<complete{0}>", this.iPos == 0 ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strSql = "";
                if (iType == 1)
                {
                    strSql = string.Format("SELECT BILLRISES1,BILLRISES2 FROM info_client WHERE SHORTNAME = '{0}'", (strClientName ?? "").Replace("'", "''"));
                }
                else
                {
                    strSql = "SELECT BILLRISES1,BILLRISES2 FROM info_client";
                }
                CRMClientDA _crmClientDA = new CRMClientDA();
                DataTable dtCust = _crmClientDA.GetExcuteSql(strSql).Tables[0];
                if (dtCust.Rows.Count > 0)
                {
                    int iDetCount = 0;
                    for (int i = 0; i < dtCust.Rows.Count; i++)
                    {
                        for (int j = 0; j < dtCust.Columns.Count; j++)
                        {
                            if (!dtCust.Rows[i][j].ToString().Trim().Equals(""))
                            {
                                // SecurityElement.Escape replaces XML special characters such as &
                                // and < so the titles keep the document well-formed.
                                sbXml.AppendFormat("<option value=\"{0}\">{1}</option>", System.Security.SecurityElement.Escape(dtCust.Rows[i][j].ToString().Trim()), System.Security.SecurityElement.Escape(dtCust.Rows[i][j].ToString().Trim()));
                                iDetCount = iDetCount + 1;
                            }
                        }
                    }
                }
            }
            sbXml.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sbXml.Append("</complete>");

            return sbXml.ToString();
        }

        /// <summary>
        /// 文本内容转换为XmlDocument类型返回
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetDoc()
        {
            // If the built text fails to parse, the exception is swallowed and an empty document
            // is returned. Its OuterXml is an empty string, so the reply body is empty.
            XmlDocument xmlDoc = new XmlDocument();
            string Strxml = BuildXML();
            try
            {
                xmlDoc.LoadXml(Strxml);
            }
            catch (Exception)
            { }

            return xmlDoc;
        }
        /// <summary>
        /// Lists every client by GID, code and short name in CODENAME order. When at least one row
        /// exists, a blank entry with empty id, code and name is placed first; with no rows the
        /// result is {customer:[]}. The customer and id keys are unquoted, while code and name are
        /// quoted.
        /// </summary>
        public string GetCRMClientJson()
        {
            CurrencyDA _currencyDA = new CurrencyDA();
            DataTable dtCom;
            string strSql = "SELECT GID,CODENAME,SHORTNAME FROM info_client ORDER BY CODENAME ASC";
            dtCom = _currencyDA.GetExcuteSql(strSql).Tables[0];
            StringBuilder sbCom = new StringBuilder();

            sbCom.Append("{");
            sbCom.Append("customer:[");
            for (int i = 0; i < dtCom.Rows.Count; i++)
            {
                if (i == 0)
                {
                    sbCom.Append("{id:\"\",");
                    sbCom.Append("\"code\":\"\",");
                    sbCom.Append("\"name\":\"\"},");
                    sbCom.Append("{id:\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][0].ToString()) + "\",");
                }
                else
                {
                    sbCom.Append(",{id:\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][0].ToString()) + "\",");
                }
                sbCom.Append("\"code\":\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][1].ToString()) + "\",");
                sbCom.Append("\"name\":\"" + HttpUtility.JavaScriptStringEncode(dtCom.Rows[i][2].ToString()) + "\"}");

            }
            sbCom.Append("]");
            sbCom.Append("}");

            return sbCom.ToString();
        }
        /// <summary>
        /// Copies the table column by column, retypes STLNAME to string and replaces its trimmed
        /// label with a code. 票结 gives 1, 半月结 gives 2, 月结 gives 3, and anything else, including the
        /// empty string, gives 0. The column layout is built while handling the first row, so an
        /// input with no rows returns a table with no columns.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            //修改STLNAME(结算方式)状态名称
            List<string> _bit = new List<string> { "STLNAME" };//需要对应显示中文对应值字段
            DataTable dtData = tempTable;
            DataTable dtTemp = new DataTable();
            int tempInt = 0;
            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                if (tempInt == 0)//第一次循环加载列结构
                {
                    for (int _rows = 0; _rows < dtData.Columns.Count; _rows++)
                    {
                        if (dtData.Columns[_rows].ColumnName.Equals(_bit[0]))
                        {

                            DataColumn dataColumn = new DataColumn();
                            dataColumn.ColumnName = dtData.Columns[_rows].ColumnName;
                            dataColumn.DataType = Type.GetType("System.String");
                            dtTemp.Columns.Add(dataColumn);
                        }
                        else
                        {
                            DataColumn dataColumn = new DataColumn();
                            dataColumn.ColumnName = dtData.Columns[_rows].ColumnName;
                            dataColumn.DataType = dtData.Columns[_rows].DataType;
                            dtTemp.Columns.Add(dataColumn);
                        }
                    }
                    tempInt = 1;
                }
                DataRow newRow = dtTemp.NewRow();

                for (int _rows = 0; _rows < dtData.Columns.Count; _rows++)
                {
                    if (dtData.Columns[_rows].ColumnName.Equals(_bit[0]))
                    {
                        string tempStatus = dtData.Rows[i][_rows].ToString().Trim();
                        int tempType = 0;
                        switch (tempStatus)
                        {
                            case "票结":
                                tempType = 1;
                                break;
                            case "半月结":
                                tempType = 2;
                                break;
                            case "月结":
                                tempType = 3;
                                break;
                            default:
                                tempType = 0;
                                break;
                        }

                        // For example, a label of "半月结 " trims to 半月结 and is stored as "2".
                        newRow[dtData.Columns[_rows].ColumnName] = tempType.ToString();
                    }
                    else
                    {
                        newRow[dtData.Columns[_rows].ColumnName] = dtData.Rows[i][_rows];
                    }
                }
                dtTemp.Rows.Add(newRow);
            }

            return dtTemp;
        }

    }
   
}
