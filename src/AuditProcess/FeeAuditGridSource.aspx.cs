/*
 * Serves the fee-audit grid as a page whose whole response is text written by Page_Load. Page_Load
 * reads the current user from session and the mode, business number, handler and search from the
 * query string. Modes 1 to 3 go to getGridSource, which turns the search text into SQL filter
 * clauses, picks one of many fixed SQL statements by mode, init flag and handler, runs it through
 * FeeDA and writes the rows as a rows/data JSON-like string; for modes 2 and 3, getStatusNameTable
 * first turns status codes into labels. Mode 4 goes to getProfit, which writes one fee_gain row as
 * a columns object. The query methods read fields that only Page_Load fills, so it must run first.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
namespace CalbeRo.AuditProcess
{
    /******************************
    * 功能说明：费用审核列表GRID源
    * *******************************/
    public partial class FeeAuditGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Session USERID, written into every AUDITOR test of the grid queries so that only
        /// workflow entries assigned to this user are listed. It stays null when the session has no
        /// user, and string.Format then writes it as empty text.
        /// </summary>
        private string strUserID;
        /// <summary>
        /// Mode from the type query value: 1 to 3 select a grid query and 4 selects the profit row.
        /// It stays 0 when type is absent, and Page_Load then writes nothing.
        /// </summary>
        private int iType;
        /// <summary>
        /// Filter text that is appended to every branch of the type 1 query. getGridSource clears
        /// it and rebuilds it from strSearch, so the condition value read in Page_Load is replaced
        /// before any query uses it.
        /// </summary>
        private string strCondition;
        /// <summary>
        /// Business number from the bsno query value. It is the BSNO filter of the type 2, 3 and 4
        /// queries and may be null when bsno is absent.
        /// </summary>
        private string strBSNO;
        /// <summary>
        /// Value of the handle query key. For types 2 and 3 it must equal op_Seae, op_Zenmerio,
        /// op_Brinolor, op_Apply, op_Bulk or op_Other exactly, including case, for any query to be
        /// chosen.
        /// </summary>
        private string strHandler;
        /// <summary>
        /// Decoded search query value, a flat object of quoted field names and values that
        /// getGridSource turns into AND clauses on the type 1 query.
        /// </summary>
        private string strSearch;
        /// <summary>
        /// Value of the init query key, 0 when absent. For type 1 the value 1 selects the query
        /// limited to ISFINISH = 0. For types 2 and 3 the value 2 selects the query without the
        /// ISFINISH = 0 test.
        /// </summary>
        private int iInitType;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        private string stroplb;
        /// <summary>
        /// Copies session and query values into the fields, then writes exactly one response body
        /// chosen by iType. Each key is read only when present, so a missing key leaves its field
        /// null or 0. A type or init value that is present but not a number makes int.Parse throw
        /// FormatException before anything is written.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Session entries are converted with ToString only after the null check, so a missing
            // entry never throws here; it just leaves the field unset.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            // handle and oplb are stored as given; only strHandler is read by the query code
            // below.
            if (Request.QueryString["handle"] != null)
            {
                strHandler = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }

            if (Request.QueryString["type"] != null)
            {
                iType = int.Parse(Request.QueryString["type"].ToString());
            }
            if (Request.QueryString["condition"] != null)
            {
                strCondition = Request.QueryString["condition"].ToString();
            }
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }
            if (Request.QueryString["search"] != null)
            {
                //处理中文乱码问题
                UnicodeEncoding conv = new UnicodeEncoding();
                this.strSearch = conv.GetString(conv.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
            }
            if (Request.QueryString["init"] != null)
            {
                iInitType = int.Parse(Request.QueryString["init"].ToString());
            }
            else
            {
                // With no init value the default branch of every mode is used.
                iInitType = 0;
            }
            // Only types 1, 2 and 3 reach getGridSource, and type 4 reaches getProfit. Any other
            // number, and an absent type (0), produce an empty response.
            if (iType > 0 && iType < 4)
            {
                if (strBSNO == null)
                {
                    // A missing bsno is passed as an empty string, so the type 2 and 3 queries
                    // compare BSNO with '' and return no fee rows unless such a record exists.
                    Response.Write(getGridSource(iType, strCondition, ""));
                }
                else
                {
                    Response.Write(getGridSource(iType, strCondition, strBSNO));
                }
            }
            else if (iType == 4)
            {
                // strBSNO may be null here. EscapeSql then returns null, and string concatenation
                // treats it as empty, giving BSNO = ''.
                Response.Write(getProfit(strBSNO));
            }
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Null passes through unchanged so that callers can still concatenate it, which yields
            // an empty literal.
            if (value == null)
            {
                return null;
            }
            // Each single quote is doubled so that the value stays inside one SQL string literal;
            // for example O'Neil becomes O''Neil.
            return value.Replace("'", "''");
        }
        /// <summary>
        /// 绑定利润单
        /// </summary>
        private string getProfit(string tempBSNO)
        {
            // Builds the query for a single business number; the value is quote-escaped by
            // EscapeSql before it is concatenated into the literal.
            string tempSql = " SELECT GID, BSNO, RMBDR, USDDR, OTDR, RMBCR, USDCR, OTCR, DRTTL, CRTTL, STLDRRMB, STLDRUSD, STLDROT, "
                                + " STLCRRMB, STLCRUSD, STLCROT,  STLDRTTL, STLCRTTL, RMBPROFIT, USDPROFIT, OTPROFIT, TTLPROFIT, PROFITRATE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME  "
                                + " FROM fee_gain WHERE BSNO = '" + EscapeSql(tempBSNO) + "'";
            CalbeRo.EntityDA.FeeProfitDA temp = new EntityDA.FeeProfitDA();
            // FeeProfitDA runs the SQL text, and only the first table of the returned DataSet is
            // used.
            DataTable tempTable = temp.GetProfitistByCondition(tempSql).Tables[0];
            StringBuilder strReturn = new StringBuilder();
            // When at least one row is found, only row 0 is written; any further fee_gain rows
            // with the same BSNO are ignored. Keys are the lower-cased column names and each value
            // is its ToString text in quotes, so numbers arrive as strings and DBNull arrives as
            // "". Example shape: {"columns":[{"gid":"g1","bsno":"B1",...}]}.
            if (tempTable.Rows.Count > 0)
            {
                strReturn.Append("{");
                strReturn.Append("\"columns\":");
                strReturn.Append("[");
                strReturn.Append("{");
                for (int i = 0; i < tempTable.Columns.Count; i++)
                {
                    // The last column is written without a trailing comma so that the object stays
                    // well formed; the empty-result branch below uses the same check.
                    if (i == tempTable.Columns.Count - 1)
                    {
                        strReturn.Append("\"" + tempTable.Columns[i].ColumnName.ToLower() + "\":\"" + tempTable.Rows[0][i].ToString() + "\"");
                    }
                    else
                    {
                        strReturn.Append("\"" + tempTable.Columns[i].ColumnName.ToLower() + "\":\"" + tempTable.Rows[0][i].ToString() + "\",");
                    }
                }
                strReturn.Append("}");
                strReturn.Append("]");
                strReturn.Append("}");
            }
            else
            {

                // With no row, every column of the result table is written with an unquoted
                // numeric 0. The client therefore still receives the same keys, with zero amounts,
                // instead of an empty object.
                strReturn.Append("{");
                strReturn.Append("\"columns\":");
                strReturn.Append("[");
                strReturn.Append("{");
                for (int i = 0; i < tempTable.Columns.Count; i++)
                {
                    if (i == tempTable.Columns.Count - 1)
                    {
                        strReturn.Append("\"" + tempTable.Columns[i].ColumnName.ToLower() + "\":0");
                    }
                    else
                    {
                        strReturn.Append("\"" + tempTable.Columns[i].ColumnName.ToLower() + "\":0,");
                    }
                }
                strReturn.Append("}");
                strReturn.Append("]");
                strReturn.Append("}");
            }
            // Both branches return the same one-element columns array, so the caller reads element
            // 0 in either case.
            return strReturn.ToString();
        }

        /// <summary>
        /// 绑定
        /// </summary>
        /// <param name="iTempType">类型    1 待审核的费用 2 审核中的费用 3 争议费用</param>
        /// <param name="strTempCondition">条件</param>
        /// <param name="tempBSNO">业务编号 BsNO</param>
        /// <returns></returns>
        private string getGridSource(int iTempType, string strTempCondition, string tempBSNO)
        {
            // Builds the SQL for one grid mode, runs it and returns {rows:[...]}. The business
            // number is escaped first because it is concatenated into the BSNO literal of the type
            // 2 and 3 queries.
            tempBSNO = EscapeSql(tempBSNO);
            // The strCondition field is reset on every call so that clauses never pile up from an
            // earlier call; from here on it is rebuilt only from strSearch.
            strCondition = "";
            string tempCondition = "";
            // A null or blank search leaves strCondition empty, and the {1} placeholders of the
            // type 1 query then add nothing.
            if (null != strSearch)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    //格式化json字符串
                    string strResult = strSearch;
                    // Braces and brackets are stripped so that the text becomes a flat list of
                    // "key":"value" pairs. Single quotes are doubled for the SQL literals built
                    // below. Example: {"cusno":"A'1","cusno2":"0"} becomes
                    // "cusno":"A''1","cusno2":"0".
                    strResult = strResult.Replace("{", "");
                    strResult = strResult.Replace("}", "");
                    strResult = strResult.Replace("[", "");
                    strResult = strResult.Replace("]", "");
                    strResult = strResult.Replace("'", "''");

                    //定义变量
                    string strCusNo = "";
                    // Each text field has a companion match flag, and -1 means the flag was not
                    // sent. Only the value 0 selects LIKE '%text%'. The value -1, 1 or any other
                    // number selects exact equality.
                    int intCusNo2 = -1;
                    string strMblNo = "";
                    int intMblNo2 = -1;
                    string strHblNo = "";
                    int intHblNo2 = -1;
                    string strCustomer = "";
                    int intCustomer2 = -1;
                    string strVessel = "";
                    int intVessel2 = -1;
                    string strDestination = "";
                    int intDestination2 = -1;
                    // Pairs are split on commas and then on colons, and only the first two parts
                    // are used. A value that contains a comma or a colon is therefore cut off at
                    // that character.
                    foreach (string item in strResult.Split(','))
                    {
                        string[] result = null;
                        result = item.Split(':');

                        // A pair without a colon, or whose value is empty once quotes are removed
                        // and it is trimmed, is skipped, so an empty search field never adds a
                        // clause.
                        if (result.Length > 1 && !result[1].Replace("\"", "").Trim().Equals(""))
                        {
                            // Keys are compared after quotes are removed but without trimming or
                            // lower-casing. A key with surrounding spaces, or with a different
                            // case, falls to default and is ignored.
                            switch (result[0].Replace("\"", ""))
                            {
                                case "cusno":
                                    strCusNo = result[1].Replace("\"", "").Trim();
                                    break;
                                case "cusno2":
                                    // Flag values go through int.Parse, so a flag that is not a
                                    // number, such as "x", throws FormatException and ends the
                                    // request.
                                    intCusNo2 = int.Parse(result[1].Replace("\"", "").Trim());
                                    break;
                                case "mblno":
                                    strMblNo = result[1].Replace("\"", "").Trim();
                                    break;
                                case "mblno2":
                                    intMblNo2 = int.Parse(result[1].Replace("\"", "").Trim());
                                    break;
                                case "hblno":
                                    strHblNo = result[1].Replace("\"", "").Trim();
                                    break;
                                case "hblno2":
                                    intHblNo2 = int.Parse(result[1].Replace("\"", "").Trim());
                                    break;
                                case "cus":
                                    strCustomer = result[1].Replace("\"", "").Trim();
                                    break;
                                case "cus2":
                                    intCustomer2 = int.Parse(result[1].Replace("\"", "").Trim());
                                    break;
                                case "vessel":
                                    strVessel = result[1].Replace("\"", "").Trim();
                                    break;
                                case "vessel2":
                                    intVessel2 = int.Parse(result[1].Replace("\"", "").Trim());
                                    break;
                                case "dest":
                                    strDestination = result[1].Replace("\"", "").Trim();
                                    break;
                                case "dest2":
                                    intDestination2 = int.Parse(result[1].Replace("\"", "").Trim());
                                    break;
                                // ETD bounds are appended while the loop runs, in the order the
                                // keys arrive. convert(char(10),ETD,120) keeps the yyyy-mm-dd date
                                // part as text, so the test is a text comparison against the sent
                                // value. The emptiness check trims the value, but the text
                                // inserted into the SQL is untrimmed.
                                case "etdb": //ETD开始日期
                                    if (!result[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        strCondition += string.Format(" AND convert(char(10),ETD,120) >= '{0}' ", result[1].Replace("\"", ""));
                                    }
                                    break;
                                case "etde":  //ETD结束日期
                                    if (!result[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        strCondition += string.Format(" AND convert(char(10),ETD,120) <= '{0}' ", result[1].Replace("\"", ""));
                                    }
                                    break;
                                // ACCDATE bounds compare the column directly with the sent text,
                                // without the char(10) conversion that the ETD bounds use.
                                case "accb": //ACCDATE开始日期
                                    if (!result[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        strCondition += string.Format(" AND ACCDATE >= '{0}' ", result[1].Replace("\"", ""));
                                    }
                                    break;
                                case "acce":  //ACCDATE结束日期
                                    if (!result[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        strCondition += string.Format(" AND ACCDATE <= '{0}' ", result[1].Replace("\"", ""));
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // Text filters are appended after the loop. Whatever order the keys arrive in,
                    // they follow the date clauses in a fixed order: customer number, MBL, HBL,
                    // customer name, vessel, destination.
                    if (!strCusNo.Equals(""))
                    {
                        // Example: cusno AB12 with cusno2 0 appends " AND CUSTNO  LIKE '%AB12%'".
                        // If cusno2 is absent (-1), it appends " AND CUSTNO  = 'AB12'".
                        strCondition += string.Format(" AND CUSTNO {0}", intCusNo2 == 0 ? " LIKE '%" + strCusNo + "%'" : " = '" + strCusNo + "'");
                    }
                    if (!strMblNo.Equals(""))
                    {
                        strCondition += string.Format(" AND MBLNO {0}", intMblNo2 == 0 ? " LIKE '%" + strMblNo + "%'" : " = '" + strMblNo + "'");
                    }
                    if (!strHblNo.Equals(""))
                    {
                        strCondition += string.Format(" AND HBLNO {0}", intHblNo2 == 0 ? " LIKE '%" + strHblNo + "%'" : " = '" + strHblNo + "'");
                    }
                    if (!strCustomer.Equals(""))
                    {
                        strCondition += string.Format(" AND CUSTOMERNAME {0}", intCustomer2 == 0 ? " LIKE '%" + strCustomer + "%'" : " = '" + strCustomer + "'");
                    }
                    if (!strVessel.Equals(""))
                    {
                        // {0} appears twice, so the vessel text is tested against both VESSEL and
                        // VOYNO with the same operator. The parentheses keep the OR from breaking
                        // out of the surrounding AND chain.
                        strCondition += string.Format(" AND (VESSEL {0} OR VOYNO {0}) ", intVessel2 == 0 ? " LIKE '%" + strVessel + "%'" : " = '" + strVessel + "'");
                    }
                    if (!strDestination.Equals(""))
                    {
                        strCondition += string.Format(" AND DESTINATION {0}", intDestination2 == 0 ? " LIKE '%" + strDestination + "%'" : " = '" + strDestination + "'");
                    }
                    tempCondition += strCondition;
                }
            }


            // FeeDA runs the finished SQL after the switch; the switch itself only builds the
            // text.
            CalbeRo.EntityDA.FeeDA temp = new CalbeRo.EntityDA.FeeDA();
            string strSql ="";
            // Type 1 lists business records and types 2 and 3 list fee rows of one business
            // number. strSql stays empty when no case or handler matches.
            switch (iTempType)
            {
                case 1: //待审核的费用

                    // Init 1: only workflow entries with ISFINISH = 0 count. Fees in status 2
                    // (提交审核) are matched against the first workflow type of each branch's pair,
                    // and fees in status 3 or 4 (申请修改, 申请删除) against the second type.
                    if (iInitType == 1)
                    {
                        // Six SELECTs joined by UNION ALL, one each over op_seae, op_zenmerio,
                        // op_brinolor, op_apply, op_bulk and op_other. Each returns 11 columns in
                        // the same order, filling absent ones with '', and op_apply supplies
                        // CUSTOMDATE as ETD. FEESTATUS is turned into 锁定 or 未锁定 in SQL. {0} is the
                        // auditor in every branch and {1} appends the search clauses to every
                        // branch. TOP 100 PERCENT lets ORDER BY stand inside the IN subqueries; it
                        // does not change which BILLNO values match.
                        strSql = string.Format(" SELECT BSNO,'海运出口' 类别, CUSTNO,CASE WHEN FEESTATUS = 1 THEN '锁定' ELSE '未锁定' END as FEESTATUS,MBLNO,HBLNO," +
                                              " CUSTOMERNAME,VESSEL+' '+VOYNO,ETD,ACCDATE,DESTINATION FROM op_seae WHERE 1=1 " +
                                              " AND BSNO IN (SELECT BSNO FROM ch_fee WHERE FEESTATUS = 2 AND GID IN " +
                                              " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID "
                                              + " WHERE B.TYPE = 1 " +
                                              " AND A.AUDITOR = '{0}' AND ISFINISH = 0 ORDER BY A.AUDITTIME DESC ) OR ((FEESTATUS = 3 OR FEESTATUS = 4) AND GID IN " +
                                              " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID WHERE B.TYPE = 3 " +
                                              " AND A.AUDITOR = '{0}' AND ISFINISH = 0 ORDER BY A.AUDITTIME DESC  ))) {1} " +
                            " union all " +
                            " SELECT BSNO,'海运进口' 类别,CUSTNO,CASE WHEN FEESTATUS = 1 THEN '锁定' ELSE '未锁定' END as FEESTATUS,MBLNO,HBLNO," +
                                              "CUSTOMERNAME,VESSEL+' '+VOYNO,ETD,ACCDATE,DESTINATION FROM op_zenmerio WHERE 1=1 " +
                                              " AND BSNO IN (SELECT BSNO FROM ch_fee WHERE FEESTATUS = 2 AND GID IN " +
                                              " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID "
                                              + " WHERE B.TYPE = 11 " +
                                              " AND A.AUDITOR = '{0}' AND ISFINISH = 0 ORDER BY A.AUDITTIME DESC ) OR ((FEESTATUS = 3 OR FEESTATUS = 4) AND GID IN " +
                                              " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID WHERE B.TYPE = 13 " +
                                              " AND A.AUDITOR = '{0}' AND ISFINISH = 0 ORDER BY A.AUDITTIME DESC  ))) {1} " +
                            " union all " +
                            " SELECT BSNO,'内贸海运' 类别,CUSTNO,CASE WHEN FEESTATUS=1 THEN '锁定' ELSE '未锁定' END AS FEETATUS,MBLNO,'' AS HBLNO," +
                            " CUSTOMERNAME,VESSEL+' '+VOYNO,ETD,ACCDATE,'' AS DESTINATION FROM [op_brinolor] WHERE 1=1 " +
                            " AND BSNO IN (SELECT BSNO FROM [ch_fee] WHERE FEESTATUS=2 AND GID IN " +
                            " (SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A INNER JOIN workflow AS B ON A.WORKFLOWID=B.GID " +
                            " WHERE B.TYPE=72  " +
                            " AND A.AUDITOR ='{0}' AND ISFINISH=0 ORDER BY A.AUDITTIME DESC )  OR ((FEESTATUS=3 OR FEESTATUS=4) AND GID IN  " +
                            " (SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A INNER JOIN workflow AS B ON A.WORKFLOWID=B.GID WHERE B.TYPE=73  " +
                            " AND A.AUDITOR='{0}' AND ISFINISH=0 ORDER BY A.AUDITTIME DESC ))) {1} " +
                            " union all " +
                            " SELECT BSNO,'报关业务' 类别,CUSTNO,CASE WHEN FEESTATUS = 1 THEN '锁定' ELSE '未锁定' END as FEESTATUS,MBLNO,'' HBLNO, " +
                            " CUSTOMERNAME,'' as VESSELVOYNO,CUSTOMDATE AS ETD,ACCDATE,'' AS DESTINATION FROM [op_apply] WHERE 1>0 " +
                            " AND BSNO IN (SELECT BSNO FROM [ch_fee] WHERE FEESTATUS=2 AND GID IN " +
                            " (SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A INNER JOIN workflow AS B ON A.WORKFLOWID=B.GID "
                            + " WHERE B.TYPE=101  " +
                            " AND A.AUDITOR ='{0}' AND ISFINISH=0 ORDER BY A.AUDITTIME DESC )  OR ((FEESTATUS=3 OR FEESTATUS=4) AND GID IN  " +
                            " (SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A INNER JOIN workflow AS B ON A.WORKFLOWID=B.GID WHERE B.TYPE=103  " +
                            " AND A.AUDITOR='{0}' AND ISFINISH=0 ORDER BY A.AUDITTIME DESC ))) {1} " +
                            " union all " +
                            " SELECT BSNO,'大宗散货' 类别,CUSTNO,CASE WHEN FEESTATUS = 1 THEN '锁定' ELSE '未锁定' END as FEESTATUS,'' MBLNO,'' HBLNO, " +
                            " CUSTOMERNAME,'' as VESSELVOYNO,ETD,ACCDATE,PORTDISCHARGE AS DESTINATION FROM [op_bulk] WHERE 1>0 " +
                            " AND BSNO IN (SELECT BSNO FROM [ch_fee] WHERE FEESTATUS=2 AND GID IN " +
                            " (SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A INNER JOIN workflow AS B ON A.WORKFLOWID=B.GID "
                            + " WHERE B.TYPE=104  " +
                            " AND A.AUDITOR ='{0}' AND ISFINISH=0 ORDER BY A.AUDITTIME DESC )  OR ((FEESTATUS=3 OR FEESTATUS=4) AND GID IN  " +
                            " (SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A INNER JOIN workflow AS B ON A.WORKFLOWID=B.GID WHERE B.TYPE=106  " +
                            " AND A.AUDITOR='{0}' AND ISFINISH=0 ORDER BY A.AUDITTIME DESC ))) {1} " +
                            " union all " +
                            " SELECT BSNO,'散杂运输' as 类别,CUSTNO,CASE WHEN FEESTATUS = 1 THEN '锁定' ELSE '未锁定' END as FEESTATUS,MBLNO,HBLNO, " +
                            " CUSTOMERNAME,VESSEL+' '+VOYNO,ETD,ACCDATE,PORTDISCHARGE as DESTINATION FROM op_other WHERE 1=1 " +
                            " AND BSNO IN (SELECT BSNO FROM ch_fee WHERE FEESTATUS = 2 AND GID IN " +
                            " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID "
                            + " WHERE B.TYPE = 11 " +
                            " AND A.AUDITOR = '{0}' AND ISFINISH = 0 ORDER BY A.AUDITTIME DESC ) OR ((FEESTATUS = 3 OR FEESTATUS = 4) AND GID IN " +
                            " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID WHERE B.TYPE = 13 " +
                            " AND A.AUDITOR = '{0}' AND ISFINISH = 0 ORDER BY A.AUDITTIME DESC  ))) {1} "
                            , strUserID, strCondition);


                    }
                    else
                    {
                        // Default init: there is no ISFINISH test, and the fee statuses are
                        // broader. Status 0, 2 or 6 is matched against the first workflow type and
                        // 0, 7, 3 or 4 against the second, so finished workflow entries still
                        // appear. The branches, columns and {0}/{1} use are the same as in the
                        // init 1 query.
                        strSql = string.Format(" SELECT BSNO,'海运出口' 类别,CUSTNO,CASE WHEN FEESTATUS = 1 THEN '锁定' ELSE '未锁定' END as FEESTATUS,MBLNO,HBLNO," +
                                              " CUSTOMERNAME,VESSEL+' '+VOYNO,ETD,ACCDATE,DESTINATION FROM op_seae " +
                                              " WHERE 1 > 0 " +
                                              " AND BSNO IN (SELECT BSNO FROM ch_fee WHERE (FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND GID IN " +
                                              " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID  "
                                              + " WHERE B.TYPE = 1 " +
                                              " AND A.AUDITOR = '{0}' ORDER BY A.AUDITTIME DESC ) OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) " +
                                              " AND GID IN " +
                                              " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID WHERE B.TYPE = 3 " +
                                              " AND A.AUDITOR = '{0}' ORDER BY A.AUDITTIME DESC  ))) " +
                                              " {1}" +
                            " union all " +
                            " SELECT BSNO,'海运进口' 类别,CUSTNO,CASE WHEN FEESTATUS = 1 THEN '锁定' ELSE '未锁定' END as FEESTATUS,MBLNO,HBLNO," +
                                              "CUSTOMERNAME,VESSEL+' '+VOYNO,ETD,ACCDATE,DESTINATION " +
                                              "FROM op_zenmerio  WHERE 1 > 0 " +
                                              " AND BSNO IN (SELECT BSNO FROM ch_fee WHERE (FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND GID IN " +
                                              " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID "
                                              + " WHERE B.TYPE = 11 "+
                                              " AND A.AUDITOR = '{0}' ORDER BY A.AUDITTIME DESC ) OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) " +
                                              " AND GID IN " +
                                              " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID WHERE B.TYPE = 13 " +
                                              " AND A.AUDITOR = '{0}' ORDER BY A.AUDITTIME DESC  ))) " +
                                              " {1}" +
                            " union all " +
                            " SELECT BSNO,'内贸海运' 类别,CUSTNO,CASE WHEN FEESTATUS=1 THEN '锁定' ELSE '未锁定' END AS FEETATUS,MBLNO,'' AS HBLNO," +
                            "CUSTOMERNAME,VESSEL+' '+VOYNO,ETD,ACCDATE,'' AS DESTINATION " +
                            "FROM [op_brinolor] WHERE 1>0 " +
                            "AND BSNO IN (SELECT BSNO FROM ch_fee WHERE (FEESTATUS=0 OR FEESTATUS=2 OR FEESTATUS=6) AND GID IN  " +
                            "(SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A INNER JOIN workflow AS B " +
                            "ON A.WORKFLOWID=B.GID WHERE B.TYPE=72 "+
                            " AND A.AUDITOR ='{0}' ORDER BY A.AUDITTIME DESC )  OR (( FEESTATUS=0 OR FEESTATUS=7 OR FEESTATUS=3 OR FEESTATUS=4) AND GID IN   " +
                            "(SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A " +
                            "INNER JOIN workflow AS B ON A.WORKFLOWID=B.GID WHERE B.TYPE=73 " +
                            " AND A.AUDITOR='{0}' ORDER BY A.AUDITTIME DESC ))) " +
                            " {1}" +
                            " union all " +
                            " SELECT BSNO,'报关业务' 类别,CUSTNO,CASE WHEN FEESTATUS = 1 THEN '锁定' ELSE '未锁定' END as FEESTATUS,MBLNO,'' HBLNO, " +
                            "CUSTOMERNAME,'' as VESSELVOYNO,CUSTOMDATE AS ETD,ACCDATE,'' AS DESTINATION " +
                            "FROM [op_apply] WHERE 1>0 " +
                            "AND BSNO IN (SELECT BSNO FROM ch_fee WHERE (FEESTATUS=0 OR FEESTATUS=2 OR FEESTATUS=6) AND GID IN  " +
                            "(SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A INNER JOIN workflow AS B " +
                            "ON A.WORKFLOWID=B.GID WHERE B.TYPE=101 " +
                            " AND A.AUDITOR ='{0}' ORDER BY A.AUDITTIME DESC )  OR (( FEESTATUS=0 OR FEESTATUS=7 OR FEESTATUS=3 OR FEESTATUS=4) AND GID IN   " +
                            "(SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A " +
                            "INNER JOIN workflow AS B ON A.WORKFLOWID=B.GID WHERE B.TYPE=103 " +
                            " AND A.AUDITOR='{0}' ORDER BY A.AUDITTIME DESC ))) " +
                            " {1}" +
                            " union all " +
                            " SELECT BSNO,'大宗散货' 类别,CUSTNO,CASE WHEN FEESTATUS = 1 THEN '锁定' ELSE '未锁定' END as FEESTATUS,'' MBLNO,'' HBLNO, " +
                            "CUSTOMERNAME,'' as VESSELVOYNO,ETD,ACCDATE,PORTDISCHARGE AS DESTINATION " +
                            "FROM [op_bulk] WHERE 1>0 " +
                            "AND BSNO IN (SELECT BSNO FROM ch_fee WHERE (FEESTATUS=0 OR FEESTATUS=2 OR FEESTATUS=6) AND GID IN  " +
                            "(SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A INNER JOIN workflow AS B " +
                            "ON A.WORKFLOWID=B.GID WHERE B.TYPE=104 " +
                            " AND A.AUDITOR ='{0}' ORDER BY A.AUDITTIME DESC )  OR (( FEESTATUS=0 OR FEESTATUS=7 OR FEESTATUS=3 OR FEESTATUS=4) AND GID IN   " +
                            "(SELECT TOP 100 PERCENT A.BILLNO FROM workflow_do AS A " +
                            "INNER JOIN workflow AS B ON A.WORKFLOWID=B.GID WHERE B.TYPE=106 " +
                            " AND A.AUDITOR='{0}' ORDER BY A.AUDITTIME DESC ))) " +
                            " {1}" +
                            " union all " +
                            " SELECT BSNO,'散杂运输' as 类别,CUSTNO,CASE WHEN FEESTATUS = 1 THEN '锁定' ELSE '未锁定' END as FEESTATUS,MBLNO,HBLNO, " +
                            "CUSTOMERNAME,VESSEL+' '+VOYNO,ETD,ACCDATE,PORTDISCHARGE as DESTINATION FROM op_other WHERE 1 > 0 " +
                            " AND BSNO IN (SELECT BSNO FROM ch_fee WHERE (FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND GID IN " +
                            " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID "
                            + " WHERE B.TYPE = 11 "+
                            " AND A.AUDITOR = '{0}' ORDER BY A.AUDITTIME DESC ) OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) " +
                            " AND GID IN " +
                            " (SELECT top 100 PERCENT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID WHERE B.TYPE = 13 " +
                            " AND A.AUDITOR = '{0}' ORDER BY A.AUDITTIME DESC  ))) {1} "
                            , strUserID, strCondition);
                    }
                    break;
                // Lists the FEETYPE 1 fee rows of one business number; the search clauses in
                // strCondition are not part of these queries.
                case 2: //审核中的费用
                    // Init 2 leaves out the ISFINISH = 0 test, and each handler matches only its
                    // own pair of workflow types.
                    if (iInitType == 2)
                    {
                        if (strHandler == "op_Seae")
                        {
                            // Format arguments: {0} is the FEETYPE filter, {1} the BSNO filter,
                            // {2} the ORDER BY ENTERDATE ASC placed after the closing parenthesis,
                            // and {3} the auditor. The outer parentheses group both status halves,
                            // so the FEETYPE and BSNO tests apply to each of them.
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                              ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 1 "+
                                              " AND A.AUDITOR = '{3}')" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 3 "+
                                              " AND A.AUDITOR = '{3}')) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 1", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Zenmerio")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                                ",FEEFRT,REMARK,ISADVANCEDPAY FROM ch_fee WHERE 1> 0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 11 " +
                                              " AND A.AUDITOR = '{3}')" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 13 " +
                                              " AND A.AUDITOR = '{3}')) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 1", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Brinolor")
                        {
                            strSql = string.Format(" SELECT GID,FEESTATUS,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE" +
                                            ",FEEFRT,REMARK,ISADVANCEDPAY FROM [ch_fee] WHERE 1>0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS=0 OR FEESTATUS=2 OR FEESTATUS=6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM [workflow_do] AS A INNER JOIN [workflow] AS B ON A.WORKFLOWID=B.GID WHERE B.TYPE=72 " +
                                              " AND A.AUDITOR='{3}')" +
                                              " OR ((FEESTATUS=0 OR FEESTATUS=7 OR FEESTATUS=3 OR FEESTATUS=4 ) AND " +
                                              " GID IN (SELECT A.BILLNO FROM [workflow_do] AS A INNER JOIN [workflow] AS B ON A.WORKFLOWID=B.GID WHERE B.TYPE=73 " +
                                              " AND A.AUDITOR='{3}')) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE=1 ", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Apply")
                        {
                            strSql = string.Format(" SELECT GID,FEESTATUS,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE" +
                                            ",FEEFRT,REMARK,ISADVANCEDPAY FROM [ch_fee] WHERE 1>0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS=0 OR FEESTATUS=2 OR FEESTATUS=6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM [workflow_do] AS A INNER JOIN [workflow] AS B ON A.WORKFLOWID=B.GID WHERE B.TYPE=101" +
                                              " AND A.AUDITOR='{3}')" +
                                              " OR ((FEESTATUS=0 OR FEESTATUS=7 OR FEESTATUS=3 OR FEESTATUS=4 ) AND " +
                                              " GID IN (SELECT A.BILLNO FROM [workflow_do] AS A INNER JOIN [workflow] AS B ON A.WORKFLOWID=B.GID  WHERE B.TYPE=103 " +
                                              " AND A.AUDITOR='{3}')) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE=1 ", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Bulk")
                        {
                            strSql = string.Format(" SELECT GID,FEESTATUS,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE" +
                                            ",FEEFRT,REMARK,ISADVANCEDPAY FROM [ch_fee] WHERE 1>0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS=0 OR FEESTATUS=2 OR FEESTATUS=6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM [workflow_do] AS A INNER JOIN [workflow] AS B ON A.WORKFLOWID=B.GID WHERE B.TYPE=104" +
                                              " AND A.AUDITOR='{3}')" +
                                              " OR ((FEESTATUS=0 OR FEESTATUS=7 OR FEESTATUS=3 OR FEESTATUS=4 ) AND " +
                                              " GID IN (SELECT A.BILLNO FROM [workflow_do] AS A INNER JOIN [workflow] AS B ON A.WORKFLOWID=B.GID  WHERE B.TYPE=106 " +
                                              " AND A.AUDITOR='{3}')) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE=1 ", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Other")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                              ",FEEFRT,REMARK,ISADVANCEDPAY FROM ch_fee WHERE 1=1 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 11 " +
                                              " AND A.AUDITOR = '{3}')" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 13 "+
                                              " AND A.AUDITOR = '{3}'))" +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 1", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                    }
                    else
                    {


                        // Default init: ISFINISH = 0 is required. The workflow type lists here
                        // grow with the handler: op_Seae uses 1 and 3, op_Zenmerio adds 11 and 13,
                        // op_Brinolor adds 72 and 73, op_Apply adds 101 and 103, and op_Bulk adds
                        // 104 and 106. op_Other uses 1 and 11 against 3 and 13.
                        if (strHandler == "op_Seae")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                              ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 1 or B.TYPE = 1) "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 3 or B.TYPE = 3) "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 1", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Zenmerio")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                              ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 1 or B.TYPE = 11) " +
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 3 or B.TYPE = 13)"+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 1", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Brinolor")
                        {
                            strSql = string.Format(" SELECT GID,FEESTATUS,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE" +
                                              ",FEEFRT,REMARK,ISADVANCEDPAY FROM [ch_fee] WHERE 1>0" +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 1 or B.TYPE = 11 or B.TYPE=72) "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 3 or B.TYPE = 13 OR B.TYPE=73) "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 1", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Apply")
                        {
                            strSql = string.Format(" SELECT GID,FEESTATUS,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE" +
                                              ",FEEFRT,REMARK,ISADVANCEDPAY FROM [ch_fee] WHERE 1>0" +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 1 or B.TYPE = 11 or B.TYPE=72 or B.TYPE=101) "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 3 or B.TYPE = 13 OR B.TYPE=73 OR B.TYPE=103) "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 1", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Bulk")
                        {
                            strSql = string.Format(" SELECT GID,FEESTATUS,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE" +
                                              ",FEEFRT,REMARK,ISADVANCEDPAY FROM [ch_fee] WHERE 1>0" +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 1 or B.TYPE = 11 or B.TYPE=72 or B.TYPE=101 or B.TYPE=104) "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 3 or B.TYPE = 13 OR B.TYPE=73 OR B.TYPE=103 OR B.TYPE=106) "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 1", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Other")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                              ",FEEFRT,REMARK,ISADVANCEDPAY FROM ch_fee WHERE 1=1 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 1 or B.TYPE = 11) "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE (B.TYPE = 3 or B.TYPE = 13)"+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 1", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        
                        }
                    }
                    break;
                // Same layout as type 2, but the queries select FEETYPE = 2 rows. In both init
                // branches every handler uses only its own pair of workflow types.
                case 3: //争议费用
                    // Init 2 again leaves out the ISFINISH = 0 test.
                    if (iInitType == 2)
                    {
                        if (strHandler == "op_Seae")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                             ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0 " +
                                             " {0} {1} " +
                                             " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                             " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                             " WHERE B.TYPE = 1 " +
                                             " AND A.AUDITOR = '{3}')" +
                                             " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                             " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                             " WHERE B.TYPE = 3 " +
                                             " AND A.AUDITOR = '{3}')) " +
                                             " ) " +
                                             " {2} ", " AND FEETYPE = 2", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Zenmerio")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                                ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0 " +
                                             " {0} {1} " +
                                             " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                             " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                             " WHERE B.TYPE = 11 " +
                                             " AND A.AUDITOR = '{3}')" +
                                             " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                             " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                             " WHERE B.TYPE = 13 " +
                                             " AND A.AUDITOR = '{3}')) " +
                                             " ) " +
                                             " {2} ", " AND FEETYPE = 2", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Brinolor")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                             ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 72 " +
                                              " AND A.AUDITOR = '{3}')" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 73 " +
                                              " AND A.AUDITOR = '{3}')) " +
                                             
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 2 ", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Apply")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                             ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 101 "+
                                              " AND A.AUDITOR = '{3}')" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 103 "+
                                              " AND A.AUDITOR = '{3}')) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 2 ", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Bulk")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                             ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 104 "+
                                              " AND A.AUDITOR = '{3}')" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 106 "+
                                              " AND A.AUDITOR = '{3}')) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 2 ", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Other")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                             ",FEEFRT,REMARK,ISADVANCEDPAY FROM ch_fee WHERE 1=1 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 11 " +
                                              " AND A.AUDITOR = '{3}')" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 13 " +
                                              " AND A.AUDITOR = '{3}')) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 2", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                    }
                    else
                    {
                        // Default init for type 3: ISFINISH = 0 is required, and each handler
                        // matches one pair of workflow types.
                        if (strHandler == "op_Seae")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                              ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 1 "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 3 "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 2", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Zenmerio")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                             ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 11 "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 13 "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 2", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Brinolor")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                             ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0" +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 72 " +
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 73 " +
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 2 ", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Apply")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                             ",FEEFRT,REMARK,ISADVANCEDPAY  FROM ch_fee WHERE 1> 0" +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 101 " +
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS= 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 103 " +
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 2 ", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Bulk")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                             ",FEEFRT,REMARK,ISADVANCEDPAY FROM ch_fee WHERE 1=1 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 104 " +
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 106 " +
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 2 ", " AND BSNO='" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                        else if (strHandler == "op_Other")
                        {
                            strSql = string.Format(" SELECT GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,EXCHANGERATE" +
                                             ",FEEFRT,REMARK,ISADVANCEDPAY FROM ch_fee WHERE 1=1 " +
                                              " {0} {1} " +
                                              " AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 11 "+
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)" +
                                              " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " +
                                              " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID " +
                                              " WHERE B.TYPE = 13 " +
                                              " AND A.AUDITOR = '{3}' AND ISFINISH = 0)) " +
                                              " ) " +
                                              " {2} ", " AND FEETYPE = 2", "AND BSNO = '" + tempBSNO + "'", " ORDER BY ENTERDATE ASC ", strUserID);
                        }
                    }
                    break;
                // Page_Load sends type 4 to getProfit, so this case is never reached through
                // getGridSource.
                case 4:
                    
                    break;
                default:
                    break;
            }
            DataTable t;

            // Types 2 and 3 return a raw FEESTATUS code and an ISADVANCEDPAY value, so they go
            // through getStatusNameTable to get text labels and 0/1. Type 1 already returns 锁定 or
            // 未锁定 from SQL, so its table is used as returned.
            if (iTempType != 1) { t = getStatusNameTable(temp.GetExcuteSql(strSql).Tables[0]); }
            else { t = temp.GetExcuteSql(strSql).Tables[0]; }

            // The output uses unquoted rows, id and data keys: {rows:[{id:"<col
            // 0>",data:["<flag>","<col 1>",...]}]}. For example, a fee row with GID g1 and status
            // code 2 is written as {id:"g1",data:["1","提交审核",...]}.
            StringBuilder strReturn = new StringBuilder();
            strReturn.Append("{");
            strReturn.Append("rows:[");
            // When there are no rows the loop is skipped and the result is {rows:[]}.
            for (int i = 0; i < t.Rows.Count; i++)
            {
                strReturn.Append("{id:\"" + t.Rows[i][0].ToString() + "\",");
                strReturn.Append("data:[");
                // The first data cell takes the place of column 0, which became the id. It is "1"
                // for the fee lists (types 2 and 3) and "0" for the type 1 business list.
                if (iTempType == 2 || iTempType == 3) { strReturn.Append("\"1\","); }
                else { strReturn.Append("\"0\","); }
                // The loop starts at column 1 because column 0 has already been written as the id.
                for (int j = 1; j < t.Columns.Count; j++)
                {
                    string strTemp = t.Rows[i][j].ToString();
                    // Backslashes are doubled before quotes are escaped. The quote in 5" becomes
                    // backslash-quote. If quotes were escaped first, that new backslash would then
                    // be doubled and the quote would close the string early.
                    strTemp = strTemp.Replace("\\", "\\\\");
                    strTemp = strTemp.Replace("\"", "\\\"");
                    // \r\n is replaced before \n so that a Windows line ending becomes two spaces
                    // rather than leaving a lone \r in the cell.
                    strTemp = strTemp.Replace("\r\n", "  ");
                    strTemp = strTemp.Replace("\n", "  ");
                    if (j == t.Columns.Count - 1) { strReturn.Append("\"" + strTemp + "\""); }
                    else { strReturn.Append("\"" + strTemp + "\","); }
                }
                // Only the last row is written without the trailing comma between row objects.
                if (i == t.Rows.Count - 1)
                {
                    strReturn.Append("]}");
                }
                else
                {
                    strReturn.Append("]},");
                }
            }
            strReturn.Append("]");
            strReturn.Append("}");
            return strReturn.ToString();
        }
        /// <summary>
        /// 获取状态名称表
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Builds a new table in which FEESTATUS is text and ISADVANCEDPAY is Int32, converting
            // row by row. pTable refers to the argument itself, which is only read, never changed.
            DataTable pTable = tempTable;
            DataTable dtReturn = new DataTable();
            // iFirst makes the column schema get built once, on the first row. An input with no
            // rows therefore gives a table with no columns and no rows, which getGridSource writes
            // as {rows:[]}.
            int iFirst = 0;
            for (int i = 0; i < pTable.Rows.Count; i++)
            {
                if (iFirst == 0)
                {
                    for (int j = 0; j < pTable.Columns.Count; j++)
                    {
                        // Column names are matched exactly, including case. All other columns keep
                        // their original DataType, so their values copy across without conversion.
                        if (pTable.Columns[j].ColumnName.Equals("FEESTATUS"))
                        {
                            DataColumn tempColumn = new DataColumn();
                            tempColumn.ColumnName = pTable.Columns[j].ColumnName;
                            tempColumn.DataType = Type.GetType("System.String");
                            dtReturn.Columns.Add(tempColumn);
                        }
                        else if (pTable.Columns[j].ColumnName.Equals("ISADVANCEDPAY"))
                        {
                            DataColumn tempColumn = new DataColumn();
                            tempColumn.ColumnName = pTable.Columns[j].ColumnName;
                            tempColumn.DataType = Type.GetType("System.Int32");
                            dtReturn.Columns.Add(tempColumn);
                        }
                        else
                        {
                            DataColumn tempColumn = new DataColumn();
                            tempColumn.ColumnName = pTable.Columns[j].ColumnName;
                            tempColumn.DataType = pTable.Columns[j].DataType;
                            dtReturn.Columns.Add(tempColumn);
                        }
                    }
                    iFirst = 1;
                }
                // Each row is filled by column name, which works because the new columns were
                // created with the same names in the same order.
                DataRow tempRow = dtReturn.NewRow();
                for (int j = 0; j < pTable.Columns.Count; j++)
                {
                    if (pTable.Columns[j].ColumnName.Equals("FEESTATUS"))
                    {
                        // The status is parsed from its ToString text, so a DBNull status yields
                        // an empty string and int.Parse throws FormatException.
                        int iTemp = int.Parse(pTable.Rows[i][j].ToString());
                        string strTemp = "";
                        // Codes 0 to 9 map to their labels. Any other code leaves strTemp empty; a
                        // code of 12, for example, shows as an empty cell.
                        switch (iTemp)
                        {
                            case 0:
                                strTemp = "审核通过";
                                break;
                            case 1:
                                strTemp = "录入状态";
                                break;
                            case 2:
                                strTemp = "提交审核";
                                break;
                            case 3:
                                strTemp = "申请修改";
                                break;
                            case 4:
                                strTemp = "申请删除";
                                break;
                            case 5:
                                strTemp = "取消申请";
                                break;
                            case 6:
                                strTemp = "驳回提交";
                                break;
                            case 7:
                                strTemp = "驳回申请";
                                break;
                            case 8:
                                strTemp = "部分结算";
                                break;
                            case 9:
                                strTemp = "结算完毕";
                                break;

                        }
                        tempRow[pTable.Columns[j].ColumnName] = strTemp;
                    }
                    else if (pTable.Columns[j].ColumnName.Equals("ISADVANCEDPAY"))
                    {
                        int iTemp = 0;
                        // Boolean values read as True or False through ToString, so a
                        // case-insensitive "true" gives 1. Everything else, DBNull included, gives
                        // 0.
                        if (pTable.Rows[i][j].ToString().ToLower().Equals("true"))
                        {
                            iTemp = 1;
                        }
                        tempRow[pTable.Columns[j].ColumnName] = iTemp;
                    }
                    else
                    {
                        // Remaining values are copied unchanged, DBNull included, into columns of
                        // the same type.
                        tempRow[pTable.Columns[j].ColumnName] = pTable.Rows[i][j];
                    }
                }
                dtReturn.Rows.Add(tempRow);
            }
            // The returned table has the same column order as the input, so getGridSource can
            // still take column 0 as the row id.
            return dtReturn;
        }
    }
}
