/*
 * Serves the fee grid data for one business number. Page_Load copies the session identity and the
 * query-string options into fields, then dispatches on the "read" value and the "type" number.
 * With a positive type, GetCells loads receivable (1) or payable (other) fee rows, limited by the
 * user's visible-range SQL. It relabels the numeric status through getStatusNameTable and writes
 * rows/cell XML, or instead answers "1", a blank template row or "-3". The read values "isfeename"
 * and "getgain" return a name count or the result of recomputing the fee_gain totals, and any
 * other value gets "-2".
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Text;
using CalbeRo.Authority;
using WebSqlHelper;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace CalbeRo.Shipping
{
    /// <summary>
    /// 取类型费用信息
    /// </summary>
    public class FeeGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Set from "type"; stays 0 when absent, which keeps Page_Load off the grid path. GetCells
        /// branches on this field directly, while the same value is passed as Type to the entity
        /// lookup.
        /// </summary>
        private int iType;
        /// <summary>
        /// Parsed from "showcount" with int.Parse, so a non-numeric value throws before anything is
        /// written; GetCells only compares it with zero.
        /// </summary>
        private int iShowCount;
        /// <summary>
        /// Business number that keys every query here; null when "bsno" is missing, and GetCells
        /// then filters on an empty BSNO instead.
        /// </summary>
        private string strBSNO;
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// When non-empty, GetCells uses the three-argument lookup and the template that filters on
        /// A.WMSOUTBSNO; the empty default keeps the Equals checks from seeing null.
        /// </summary>
        private string strwmsoutbsno = "";

        /// <summary>
        /// Every helper reads these fields rather than parameters, so all session and query values
        /// must be stored before the dispatch at the end of this method.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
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

            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString().Trim();
            }

            if (Request.QueryString["wmsoutbsno"] != null)
            {
                strwmsoutbsno = Request.QueryString["wmsoutbsno"].ToString().Trim();
            }

            if (Request.QueryString["type"] != null)
            {
                // int.Parse throws FormatException on a non-numeric "type" and nothing here
                // catches it.
                iType = int.Parse(Request.QueryString["type"].ToString().Trim());
            }

            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }

            

            if (Request.QueryString["showcount"] != null)
            {
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }

            if (Request.QueryString["feename"] != null)
            {
                UnicodeEncoding unc = new UnicodeEncoding();
                // Regex.Unescape turns backslash escape sequences in the query value into the
                // characters they name; for well-formed text the UTF-16 GetBytes/GetString round
                // trip gives back the same string.
                strfeename = unc.GetString(unc.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["feename"].ToString())));
            }

            // The grid path needs both a positive type and a non-empty read value; otherwise only
            // the read value matters, and an empty or unknown one ends in "-2".
            if (iType > 0 && !strReadXmlType.Equals(""))
            {
                string sResult = "";
                sResult = GetCells(iShowCount, iType, strReadXmlType);
                Response.ContentType = "text/xml";
                // Escapes '&' across the finished document, cell values from the database
                // included, so a value "A&B" is sent as "A&amp;B"; no other character is escaped.
                sResult = sResult.Replace("&", "&amp;");
                Response.Write(sResult);
            }
            else
            {
                if (strReadXmlType.Equals("isfeename"))
                {
                    Response.Write(getisfeename());
                }
                else if (strReadXmlType.Equals("getgain"))
                {
                    Response.Write(getgain());
                }
                else
                {
                    Response.ContentType = "text/xml";
                    Response.Write("-2");
                }
                
            }

        }
        #region 毛利计算
        /// <summary>
        /// Rewrites the fee_gain row for strBSNO from the ch_fee rows whose FEENAME is a code_fee
        /// entry of FEETYPE 普通 and returns "1" after commit. Any exception is caught, leaving the
        /// result "0" and the transaction uncommitted.
        /// </summary>
        string getgain()
        {
            int istart = 0;
            using (SqlTransaction Tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] para ={ new SqlParameter( "@bsno",SqlDbType.VarChar, 100 ),
                      new SqlParameter( "@modified_user",SqlDbType.VarChar, 36)};
                    para[0].Value = strBSNO;
                    para[1].Value = strUserID;

                        // FEETYPE 1 is summed as DR and 2 as CR, per currency. B holds the raw
                        // RMB/USD sums, and A adds USD amounts times each row's EXCHANGERATE into
                        // DRTTL/CRTTL, with TTLPROFIT = DRTTL - CRTTL. Example: DR 1000 RMB plus
                        // 100 USD at 7 gives DRTTL 1700; with CR 1200 RMB, profit is 500 and
                        // PROFITRATE is ROUND(500/1200,4)*100 = "41.67%". When CRTTL is 0 the rate
                        // is "100.00%". It only updates an existing fee_gain row, and with no
                        // matching fees the sums come out NULL.
                        string sql = " UPDATE fee_gain SET RMBDR = B.RMBDR,RMBCR = B.RMBCR,USDDR = B.USDDR,USDCR = B.USDCR,RMBPROFIT = A.RMBPROFIT, USDPROFIT = A.USDPROFIT,TTLPROFIT = A.TTLPROFIT," +
                            "DRTTL = A.DRTTL,CRTTL = A.CRTTL,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),PROFITRATE = A.PROFITRATE" + 
                            " FROM (SELECT SUM(RMBDR) AS RMBDR,SUM(RMBCR) AS RMBCR,SUM(USDDR) AS USDDR,SUM(USDCR) AS USDCR" + 
                            " FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                            " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, " +
                            " FEETYPE FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS D) AS B, " +
                             " (SELECT SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,SUM(USDDR) - SUM(USDCR) AS USDPROFIT,SUM(RMBDR+USDTORMBDR) as DRTTL, " +
                             " SUM(RMBCR+USDTORMBCR) as CRTTL,SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT, " +
                             " (CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE " +
                             " FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " +
                             " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " +
                             " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, " +
                             " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR, " +
                             " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE " +
                             " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A WHERE fee_gain.BSNO = @bsno ";

                    // The affected-row count is ignored, so a business number with no fee_gain row
                    // still returns "1".
                    SqlHelper.ExecuteNonQuery(Tran, CommandType.Text, sql, para);
                    Tran.Commit();
                    istart = 1;
                }
                catch (Exception)
                {
                   
                }
                finally
                {
                    // Runs on both the commit path and the caught-exception path.
                    SqlHelper.CloseConnection();
                }
            }

            return istart.ToString();

        }
        #endregion

        #region 判断是否费用类型名称
        /// <summary>
        /// Returns, as text, how many code_fee entries have exactly this name and a FEETYPE other
        /// than 普通. "0" therefore means the name is unknown or is a 普通 fee; an absent "feename"
        /// counts empty names.
        /// </summary>
        string getisfeename()
        {
            string strgetisfeename = "";
            T_ALL_DA t_all_da = new T_ALL_DA();
            string strsql = "";
            // Doubling single quotes keeps the name inside the SQL string literal.
            strsql = "select count(*) num from code_fee where [name]='" + strfeename.Replace("'", "''") + "' and FEETYPE<>'普通'";
            strgetisfeename = t_all_da.GetStrSQL("num", strsql);
            
            return strgetisfeename.Trim();

        }
        #endregion

        /// <summary>
        /// 取费用信息
        /// </summary>
        /// <param name="iShowCount">是否显示类型0，默认显示所有</param>
        /// <param name="Type">费用类型1为应收费用，2位应付费用</param>
        /// <param name="strReadXmlType">读取类型，add为增加一行空数据，exist时判断是否存在记录</param>
        /// <returns></returns>
        string GetCells(int iShowCount, int Type, string strReadXmlType)
        {
            FeeEntity Entity = new FeeEntity();
            FeeDA feeDA = new FeeDA();
            FeeEntity sEntity = new FeeEntity();
            // sEntity works only as an existence check for a fee of this type on the business
            // number, and on the WMS out number when one is given. Found and read is not "exist":
            // full grid. Found and "exist": "1". Not found and "add": one blank row. Anything
            // else: "-3".
            if (!strwmsoutbsno.Equals(""))
            {
                sEntity = feeDA.GetFeeByBSNOAndType(strBSNO, Type, strwmsoutbsno);
            }
            else
            {
                sEntity = feeDA.GetFeeByBSNOAndType(strBSNO, Type);
            }

            if (sEntity != null && (!strReadXmlType.Equals("exist")))
            {
                DataTable tempTable = new DataTable();
               
                string sql = "";
                if (!strwmsoutbsno.Equals(""))
                {
                    // Placeholders: {0} goes before the column list (always empty here), {1} is
                    // the FEETYPE filter, {2} the BSNO filter plus visible-range SQL, {3} the
                    // ORDER BY, {4} extra columns and {5} the WMS out number. The column order
                    // fixes the positions the render loop switches on: 0 GID, 1 FEESTATUS, 2
                    // FEENAME, 3 CUSTOMERNAME, 4 UNIT, 9 CURRENCY, 11 FEEFRT, 13 ISADVANCEDPAY.
                    sql = " SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, " +
                   " A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY{4} " +
                   " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID WHERE A.WMSOUTBSNO='{5}' {1} {2} {3}";
                }
                else
                {
                    // "1> 0" gives the appended AND clauses a condition to follow. This template
                    // has no {5}, and string.Format ignores the unused sixth argument.
                    sql = " SELECT {0} A.GID,A.FEESTATUS, A.FEENAME, A.CUSTOMERNAME, A.UNIT, A.UNITPRICE, A.QUANTITY,A.COMMISSIONRATE,A.AMOUNT, A.CURRENCY, " +
                   " A.EXCHANGERATE,A.FEEFRT,A.REMARK,A.ISADVANCEDPAY{4} " +
                   " FROM ch_fee as A LEFT JOIN [user] as B ON A.ENTEROPERATOR = B.GID WHERE 1> 0 {1} {2} {3}";
                }

                string strgetdata = "";

                // Receivable rows are checked against the "modRecvFeeManagement" authority and
                // carry invoice columns; the else branch mirrors this for payable.
                if (iType == 1)
                {
                    string strsearch = "";
                    UserAuthorityManage userauthority = new UserAuthorityManage(strUserID, "modRecvFeeManagement");
                    // When VisibleType is NULL, or stroplb matches none of the three values,
                    // strsearch stays empty and no range condition is added.
                    if (userauthority.VisibleType != AuthorityType.NULL)
                    {
                        if (stroplb == "op_Seae") //海运出口二级权限
                        {
                            // Whatever GetVisibleRangeSql returns is appended verbatim after the
                            // BSNO condition and so becomes part of the WHERE clause.
                            strsearch = userauthority.GetVisibleRangeSql(userauthority.VisibleType, ModuleType.RECVFEE, strShowName, strCompanyID, strDeptName, strUserID);

                        }
                        else if (stroplb == "op_Zenmerio") //海运进口二级权限
                        {
                            strsearch = userauthority.GetVisibleRangeSql(userauthority.VisibleType, ModuleType.SEAIRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        else if (stroplb == "op_Brinolor") //海运散杂二级权限
                        {
                            strsearch = userauthority.GetVisibleRangeSql(userauthority.VisibleType, ModuleType.SEANRECVFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                    }
                    if (iShowCount > 0)
                    {
                        // Extra receivable columns follow ISADVANCEDPAY: settlement, invoice flag
                        // and number, the entering user's SHOWNAME, ENTERDATE, a constant TID of
                        // '0', WMSOUTBSNO and LINENUM.
                        strgetdata = string.Format(sql, "",
                        " AND A.FEETYPE = 1 ", "AND A.BSNO = '" + (strBSNO ?? "").Replace("'", "''") + "' " + strsearch,
                        " ORDER BY A.BSNO,A.LINENUM,A.ENTERDATE ASC ", ",ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID,isnull(A.WMSOUTBSNO,'') WMSOUTBSNO,LINENUM ", strwmsoutbsno.Replace("'", "''"));
                    }
                    else
                    {
                        strgetdata = string.Format(sql, "",
                        " AND A.FEETYPE = 1 ", "AND A.BSNO = '" + (strBSNO ?? "").Replace("'", "''") + "' " + strsearch,
                        " ORDER BY A.BSNO,A.LINENUM,A.ENTERDATE ASC ", ",ISNULL(A.SETTLEMENT,0),ISNULL(A.INVOICE,0),ISNULL(A.INVOICENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID,isnull(A.WMSOUTBSNO,'') WMSOUTBSNO,LINENUM ", strwmsoutbsno.Replace("'", "''"));
                    }
                }
                else
                {
                    string strsearch = "";
                    // Payable rows use the "modPayFeeManagement" authority and the pay-fee module
                    // types.
                    UserAuthorityManage userauthority = new UserAuthorityManage(strUserID, "modPayFeeManagement");
                    if (userauthority.VisibleType != AuthorityType.NULL)
                    {
                        if (stroplb == "op_Seae") //海运出口二级权限
                        {
                            strsearch = userauthority.GetVisibleRangeSql(userauthority.VisibleType, ModuleType.PAYFEE, strShowName, strCompanyID, strDeptName, strUserID);

                        }
                        else if (stroplb == "op_Zenmerio") //海运进口二级权限
                        {
                            strsearch = userauthority.GetVisibleRangeSql(userauthority.VisibleType, ModuleType.SEAIPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                        else if (stroplb == "op_Brinolor") //海运散杂二级权限
                        {
                            strsearch = userauthority.GetVisibleRangeSql(userauthority.VisibleType, ModuleType.SEANPAYFEE, strShowName, strCompanyID, strDeptName, strUserID);
                        }
                    }
                    if (iShowCount > 0)
                    {
                        // Same layout as the receivable query, with ORDERAMOUNT and CHEQUENUM in
                        // place of the invoice flag and number.
                        strgetdata = string.Format(sql, "",
                        " AND A.FEETYPE = 2 ", "AND A.BSNO = '" + (strBSNO ?? "").Replace("'", "''") + "' " + strsearch,
                        " ORDER BY A.BSNO,A.LINENUM,A.ENTERDATE ASC ", ",ISNULL(A.SETTLEMENT,0),ISNULL(A.ORDERAMOUNT,0),ISNULL(A.CHEQUENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID,isnull(A.WMSOUTBSNO,'') WMSOUTBSNO,LINENUM ", strwmsoutbsno.Replace("'", "''"));
                    }
                    else
                    {
                        strgetdata = string.Format(sql, "",
                        " AND A.FEETYPE = 2 ", "AND A.BSNO = '" + (strBSNO ?? "").Replace("'", "''") + "' " + strsearch,
                        " ORDER BY A.BSNO,A.LINENUM,A.ENTERDATE ASC ", ",ISNULL(A.SETTLEMENT,0),ISNULL(A.ORDERAMOUNT,0),ISNULL(A.CHEQUENUM,''),B.SHOWNAME,A.ENTERDATE,'0' AS TID,isnull(A.WMSOUTBSNO,'') WMSOUTBSNO,LINENUM ", strwmsoutbsno.Replace("'", "''"));
                    }
                }
               
                // Takes only the first result table; getStatusNameTable replaces each FEESTATUS
                // code with its label before rendering.
                tempTable = getStatusNameTable(feeDA.GetExcuteSql(strgetdata).Tables[0]);

                StringBuilder sbResult = new StringBuilder();
                sbResult.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");//xml编码
                sbResult.Append("<rows>");

                int rowCount = tempTable.Rows.Count;
                for (int i = 0; i < rowCount; i++)
                {

                    int column = tempTable.Columns.Count;
                    // The GID column becomes the row id rather than a cell, and a literal "0" cell
                    // takes its place. The loop then starts at column 1, so the status label is
                    // the second cell.
                    sbResult.Append("<row id=\"" + tempTable.Rows[i]["GID"].ToString() + "\">");
                    sbResult.Append("<cell>0</cell>");

                    // Columns without a case are written as plain cell text, extra columns
                    // included.
                    for (int j = 1; j < column; j++)
                    {
                        // Fee name, customer, currency and freight term go through the cell
                        // helpers; unit (4) and freight term (11) also get fixed option lists.
                        switch (j)
                        {
                            case 2:
                                sbResult.Append(GetFeeCodeCells(tempTable.Rows[i][j].ToString().Trim()));
                                break;
                            case 3:
                                sbResult.Append(GetCRMClientCells(tempTable.Rows[i][j].ToString().Trim()));
                                break;
                            case 4:
                                sbResult.Append(GetUnitCells(tempTable.Rows[i][j].ToString().Trim()));
                                break;
                            case 9:
                                sbResult.Append(GetCurrencyCells(tempTable.Rows[i][j].ToString().Trim()));
                                break;
                            case 10:
                                sbResult.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 11:
                                sbResult.Append(GetFRTCells(tempTable.Rows[i][j].ToString()));
                                break;
                            case 13:
                                // A bit column reads as "True"/"False", so lowering it lets "true"
                                // map to 1; DBNull gives an empty string and therefore 0.
                                string strbool = tempTable.Rows[i][j].ToString().Trim().ToLower();
                                if (strbool.Equals("true"))
                                {
                                    sbResult.Append("<cell>1</cell>");
                                }
                                else
                                {
                                    sbResult.Append("<cell>0</cell>");
                                }

                                break;

                            default:
                                sbResult.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");
                                break;
                        }
                    }

                    sbResult.Append("</row>");

                }
                sbResult.Append("</rows>");
                return sbResult.ToString();
            }
            else if (sEntity != null && strReadXmlType.Equals("exist"))
            {
                // Only says that at least one fee of this type exists for the business number.
                return "1";
            }
            else if (sEntity == null && strReadXmlType.Equals("add"))
            {
                StringBuilder sbResult = new StringBuilder();
                sbResult.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");//xml编码
                sbResult.Append("<rows>");

                // The blank row is not stored yet, so it gets a fresh Guid as id and defaults of
                // RMB currency, PP freight term and zero amounts.
                sbResult.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                sbResult.Append("<cell>录入状态</cell>");

                sbResult.Append(GetFeeCodeCells(""));
                sbResult.Append(GetCRMClientCells(""));
                sbResult.Append(GetUnitCells(""));
                sbResult.Append("<cell>0</cell>");
                sbResult.Append("<cell>0</cell>");
                sbResult.Append("<cell>0</cell>");
                sbResult.Append("<cell>0</cell>");
                sbResult.Append(GetCurrencyCells("RMB"));
                sbResult.Append("<cell>0</cell>");
                sbResult.Append(GetFRTCells("PP"));
                sbResult.Append("<cell></cell>");
                sbResult.Append("<cell>0</cell>");
                sbResult.Append("<cell></cell>");

                sbResult.Append("</row>");

                sbResult.Append("</rows>");
                return sbResult.ToString();
            }
            else
            {
                // Reached when no fee exists and the read value is not "add", for example "exist"
                // with nothing found.
                return "-3";
            }

        }

        /// <summary>
        /// 生成改箱人单元格
        /// </summary>
        /// <param name="strClientValue"></param>
        /// <returns></returns>
        public string GetCRMClientCells(string strClientValue)
        {
            // Puts the value into an editable cell without escaping it; only the '&' replacement
            // in Page_Load touches it afterwards.
            CRMClientDA crmClientDA = new CRMClientDA();
            StringBuilder sbResult = new StringBuilder();
            //整数类型单元格：<cell xmlcontent="2" style="background-color:red">value</cell>  
            //下拉列表单元格：<cell xmlcontent="1">value<option value="a">a</option>  <option value="b">b</option></cell>
            sbResult.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);
            sbResult.Append("</cell>");

            return sbResult.ToString();
        }

        /// <summary>
        /// 生成币种单元格
        /// </summary>
        /// <param name="strCurrencyValue"></param>
        /// <returns></returns>
        public string GetCurrencyCells(string strCurrencyValue)
        {
            // Writes only the current value into the cell and adds no option list.
            CurrencyDA currencyDA = new CurrencyDA();
            StringBuilder sbResult = new StringBuilder();
            sbResult.Append("<cell xmlcontent=\"1\">" + strCurrencyValue);
            sbResult.Append("</cell>");

            return sbResult.ToString();
        }

        /// <summary>
        /// 生成费用代码单元格
        /// </summary>
        /// <param name="strFeeCodeValue"></param>
        /// <returns></returns>
        public string GetFeeCodeCells(string strFeeCodeValue)
        {
            // Writes the fee name as the cell text and adds no option list.
            FeeCodeDA feeCodeDA = new FeeCodeDA();
            StringBuilder sbResult = new StringBuilder();
            sbResult.Append("<cell xmlcontent=\"1\">" + strFeeCodeValue );
            sbResult.Append("</cell>");

            return sbResult.ToString();
        }

        /// <summary>
        /// The current value is written as the cell text before the seven fixed unit options; a
        /// value outside the list is still written as it is.
        /// </summary>
        public string GetUnitCells(string strUnitValue)
        {
            StringBuilder sbResult = new StringBuilder();
            sbResult.Append("<cell xmlcontent=\"1\">" + strUnitValue );
            sbResult.Append("<option value=\"单票\">单票</option>");
            sbResult.Append("<option value=\"重量\">重量</option>");
            sbResult.Append("<option value=\"尺码\">尺码</option>");
            sbResult.Append("<option value=\"TEU\">TEU</option>");
            sbResult.Append("<option value=\"箱型\">箱型</option>");
            sbResult.Append("<option value=\"CBM\">CBM</option>");
            sbResult.Append("<option value=\"BILL\">BILL</option>");
            sbResult.Append("</cell>");

            return sbResult.ToString();
        }
        /// <summary>
        /// The current value comes first, followed by the two freight-term options PP and CC.
        /// </summary>
        public string GetFRTCells(string strFRTValue)
        {
            StringBuilder sbResult = new StringBuilder();
            sbResult.Append("<cell xmlcontent=\"1\">" + strFRTValue );
            sbResult.Append("<option value=\"PP\">PP</option>");
            sbResult.Append("<option value=\"CC\">CC</option>");
            sbResult.Append("</cell>");

            return sbResult.ToString();
        }

        /// <summary>
        /// The empty default keeps the Equals calls in Page_Load from throwing when "read" is
        /// missing.
        /// </summary>
        private string strReadXmlType = "";
        /// <summary>
        /// The empty default selects none of the visible-range branches in GetCells.
        /// </summary>
        private string stroplb = "";
        /// <summary>
        /// Stays empty when "feename" is absent, so getisfeename then counts entries with an empty
        /// name.
        /// </summary>
        private string strfeename = "";
        /// <summary>
        /// 获取费用状态名称
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Builds a copy of the table in which FEESTATUS holds text. The schema is built while
            // handling the first row, so an empty input returns a table with no columns at all.
            DataTable table = tempTable;
            DataTable newtable = new DataTable();
            int iSetTable = 0;

            for (int i = 0; i < table.Rows.Count; i++)
            {

                if (iSetTable == 0)
                {
                    #region 设定临时表
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        if (table.Columns[j].ColumnName.Equals("FEESTATUS"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = table.Columns[j].ColumnName;
                            // The source status column is numeric, and a label like 录入状态 can only
                            // be stored in a string column.
                            dc.DataType = System.Type.GetType("System.String");
                            newtable.Columns.Add(dc);
                        }
                        else
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = table.Columns[j].ColumnName;
                            dc.DataType = table.Columns[j].DataType;
                            newtable.Columns.Add(dc);
                        }

                    }

                    #endregion

                    iSetTable = 1;
                }

                DataRow nRow = newtable.NewRow();
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    if (table.Columns[j].ColumnName.Equals("FEESTATUS"))
                    {
                        // int.Parse of ToString means a DBNull status gives "" and throws
                        // FormatException. A code outside 0 to 10 is stored as an empty label; for
                        // example, 1 becomes 录入状态.
                        int iInt = int.Parse(table.Rows[i][j].ToString());
                        string strStatus = "";
                        switch (iInt)
                        {
                            case 0:     //审核通过
                                strStatus = "审核通过";
                                break;
                            case 1:     //费用录入
                                strStatus = "录入状态";
                                break;
                            case 2:     //提交审核
                                strStatus = "提交审核";
                                break;
                            case 3:     //申请修改
                                strStatus = "申请修改";
                                break;
                            case 4:     //申请删除
                                strStatus = "申请删除";
                                break;
                            case 5:     //取消申请
                                strStatus = "取消申请";
                                break;
                            case 6:     //驳回提交
                                strStatus = "驳回提交";
                                break;
                            case 7:     //驳回申请
                                strStatus = "驳回申请";
                                break;
                            case 8:     //部分结算
                                strStatus = "部分结算";
                                break;
                            case 9:     //结算完毕
                                strStatus = "结算完毕";
                                break;
                            case 10:     //申请通过
                                strStatus = "申请通过";
                                break;
                        }
                        nRow[table.Columns[j].ColumnName] = strStatus;
                    }
                    else
                    {
                        // All other columns are copied unchanged under the same name.
                        nRow[table.Columns[j].ColumnName] = table.Rows[i][j];
                    }

                    
                }

                newtable.Rows.Add(nRow);
                
            }

            return newtable;
        }
    }
}
