/*
 * Supplies the data behind a grid of locked fee settlement bills; by default only bills without a
 * voucher number are listed. Page_Load copies the user, display name, company and department from
 * session, plus the search, paging and gids values from the query string, into page fields that
 * the handlers then read. The handle value picks the output: "settlelist" writes one page of rows
 * as a JavaScript-object-style string and "settlelistpage" writes the matching row count for the
 * pager. "isvouchers" writes the reasons that block voucher creation for the chosen bills. Both
 * list handlers add the same visibility clause from UserAuthorityManage and parse the search
 * string the same way.
 */
using System;
using System.Data;
using System.Web.Caching;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.Authority;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Text.RegularExpressions;

namespace CalbeRo.CW
{
    public class CwVouchersChFeeSettlementListGridSource : System.Web.UI.Page
    {
        public string strHandle = null;
        /// <summary>
        /// Search text in the form {"key":"value",...}, parsed by GetSettleList and
        /// GetSettleListPage.
        /// </summary>
        public string strSearch = null;
        /// <summary>
        /// One-based page number; 0 when absent, which makes GetSettleList return the empty result.
        /// </summary>
        public int iCurrentPage = 0;
        /// <summary>
        /// Rows per page; 0 when absent, which likewise selects the empty result.
        /// </summary>
        public int iShowPage = 0;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        public string strUserID;
        /// <summary>
        /// Comma-separated settlement GIDs checked by GetIsVouchers.
        /// </summary>
        public string strGids;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                this.strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                this.strDeptName = Session["DEPTNAME"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["search"] != null)
            {
                #region 解析导出
                UnicodeEncoding converter = new UnicodeEncoding();
                this.strSearch = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
                #endregion

            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException for a non-numeric value, so a bad cur_page or
                // show_page fails the whole request.
                this.iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                this.iCurrentPage = 0;
            }

            if (Request.QueryString["show_page"] != null)
            {
                this.iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                this.iShowPage = 0;
            }

            if (Request.QueryString["gids"] != null)
            {
                this.strGids = Request.QueryString["gids"].ToString();
            }

            // Only the three handle values below produce output; any other value, or no handle at
            // all, leaves the response body empty.
            if (this.strHandle != null)
            {
                #region 委托管理处理
                if (this.strHandle == "settlelist")
                {
                    Response.Write(GetSettleList());
                }
                else if (this.strHandle == "settlelistpage")
                {
                    Response.Write(GetSettleListPage());
                }
                #endregion
                #region 凭证判断
                else if (this.strHandle.Trim().ToLower().Equals("isvouchers"))
                {
                    Response.Write(GetIsVouchers().ToString());
                }
                #endregion
            }
        }

        /// <summary>
        /// Builds a message string from several checks on the bills listed in strGids; an empty
        /// result means voucher creation may go ahead. Most checks only add text, but a missing
        /// cw_design result returns at once.
        /// </summary>
        private string GetIsVouchers()
        {
            T_ALL_DA newTalldea = new EntityDA.T_ALL_DA();
            string strSql = "";
            string strGid = "";
            string strResult = "";
            // Turns the id list into a quoted SQL list, for example a,b becomes 'a','b'; quotes
            // inside ids are doubled first. A null strGids throws here.
            string strGids0 = "'" + strGids.Trim().Replace("'", "''").Replace(",", "','") + "'";

            #region 判断是否已生成凭证
            // Any chosen bill that already carries a voucher number blocks the whole batch.
            strSql = "select top 1 GID from ch_fee_settlement where GID in(" + strGids0
                + ") and (VOUNO is not null and VOUNO<>'')";
            strGid = newTalldea.GetStrSQL("GID", strSql);
            if (strGid.Trim() != "")
            {
                strResult += "有已生成的凭证，不能重复生成！";
            }
            #endregion

            #region 判断结算单是否有费用
            // The count comes back as text, so only the exact string "0" counts as having no fee
            // rows.
            strSql = "select count(gid) as hj from ch_fee_do where BILLNO in (select BILLNO from ch_fee_settlement where GID in(" + strGids0 + "))";
            strGid = newTalldea.GetStrSQL("hj", strSql);
            if (strGid.Trim() == "0")
            {
                strResult += "没有相关的费用，不能生成凭证！";
            }
            #endregion

            #region 判断财务帐套是否存在
            strSql = "SELECT top 1 * from cw_design";
            DataSet dsDesign = newTalldea.GetAllSQL(strSql);
            if (dsDesign == null)
            {
                strResult += "请先设置系统帐套信息！";
                // Returns early because every later check reads the AR and AP account ids from the
                // first cw_design row.
                return strResult;
            }
            #endregion

            #region 判断财务软件代码配置档是否配置等
            string strCorpCodeResult = "";
            string strCurrencyCodeResult = "";
            #region 应收科目(币别代码)
            // Looks up the configured receivable account; its ISCORPACC and ISFCY flags decide
            // which code checks apply.
            strSql = "SELECT top 1 * from cw_accitems where ACCID='" + dsDesign.Tables[0].Rows[0]["AR"].ToString().Trim() + "'";
            DataSet dsAccitems = newTalldea.GetAllSQL(strSql);
            if (dsAccitems != null)
            {
                // A bit column renders as "True" or "False", hence the string comparison.
                if (dsAccitems.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    if (strCorpCodeResult.Trim() == "")
                    {
                        // BILLTYPE 1 marks receivable bills; any client matched by short name that
                        // has no FAPCODE blocks the batch.
                        strSql = "select top 1 GID from info_client where SHORTNAME in (select CUSTOMERNAME from ch_fee_settlement where gid in(" + strGids0 + ") and BILLTYPE = 1) and (FAPCODE is null or FAPCODE='')";
                        strGid = newTalldea.GetStrSQL("GID", strSql);
                        if (strGid.Trim() != "")
                        {
                            strCorpCodeResult = "有财务应收帐款代码为空的数据，请先维护！";
                        }
                    }
                }
                if (dsAccitems.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    // For receivable bills the currency is derived from the amounts, USD when
                    // AMOUNTUSD is non-zero and RMB otherwise; a matching code_currency row
                    // without a FINANCESOFTCODE is reported.
                    strSql = "select top 1 GID from code_currency where CODENAME in (select (case when AMOUNTUSD<>0 then 'USD' else 'RMB' end) as CURRENCY from ch_fee_settlement where gid in(" + strGids0 + ") and BILLTYPE = 1) and (FINANCESOFTCODE is null or FINANCESOFTCODE='')";
                    strGid = newTalldea.GetStrSQL("GID", strSql);
                    if (strGid.Trim() != "")
                    {
                        strCurrencyCodeResult = "有币别财务软件代码为空的数据，请先维护！";
                    }
                }
            }
            #endregion

            #region 应付科目(业务客户)
            // The same dataset variable is reused for the payable account, so the receivable
            // account flags are no longer reachable after this line.
            strSql = "SELECT top 1 * from cw_accitems where ACCID='" + dsDesign.Tables[0].Rows[0]["AP"].ToString().Trim() + "'";
            dsAccitems = newTalldea.GetAllSQL(strSql);
            if (dsAccitems != null)
            {
                if (dsAccitems.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim() == "True")
                {
                    #region 交通费模式下不需要判断是否维护了财务应付账款代码
                    // If the receivable check already produced a client-code message, the payable
                    // check is skipped, keeping at most one such message.
                    if (strCorpCodeResult.Trim() == "")
                    {
                        // The payable client check runs only when some cw_design row has both
                        // ISAPMBSPENDING and ISAPTMSFC set to 0.
                        strSql = "SELECT top 1 GID from cw_design where ISAPMBSPENDING=0 and ISAPTMSFC=0";
                        strGid = newTalldea.GetStrSQL("GID", strSql);
                        if (strGid.Trim() != "")
                        {
                            strSql = "select top 1 GID from info_client where SHORTNAME in (select CUSTOMERNAME from ch_fee_settlement where gid in(" + strGids0 + ") and BILLTYPE = 2) and (FAPCODE is null or FAPCODE='')";
                            strGid = newTalldea.GetStrSQL("GID", strSql);
                            if (strGid.Trim() != "")
                            {
                                strCorpCodeResult = "有财务应付帐款代码为空的数据，请先维护！";
                            }
                        }
                    }
                    #endregion
                }
                if (dsAccitems.Tables[0].Rows[0]["ISFCY"].ToString().Trim() == "True")
                {
                    // For payable bills (BILLTYPE 2) the currencies come from the fee rows'
                    // CURRENCY column instead of the settlement amounts.
                    strSql = "select top 1 GID from code_currency where CODENAME in (select CURRENCY from ch_fee_do where BILLNO in (select BILLNO from ch_fee_settlement where GID in(" + strGids0 + ") and BILLTYPE = 2)) and (FINANCESOFTCODE is null or FINANCESOFTCODE='')";
                    strGid = newTalldea.GetStrSQL("GID", strSql);
                    if (strGid.Trim() != "")
                    {
                        // Assigning the same text again keeps a single currency message even when
                        // both the receivable and payable checks fail.
                        strCurrencyCodeResult = "有币别财务软件代码为空的数据，请先维护！";
                    }
                }
            }
            #endregion

            #endregion

            // Client-code text follows the earlier voucher and fee messages, and currency text
            // comes last.
            strResult += strCorpCodeResult + strCurrencyCodeResult;
            return strResult;
        }



        #region 数据列表
        /// <summary>
        /// Builds the SQL for one page of bills, runs it, relabels the code columns and serializes
        /// the rows as a string of the form {rows:[{id:"...",data:[...]},...]}.
        /// </summary>
        public string GetSettleList()
        {
            EntityDA.FeeSettlementDA fsDA = new EntityDA.FeeSettlementDA();
            DataTable dt;

            StringBuilder sbSqlString = new StringBuilder();
            string strWhere = "";
            string strWhereNull = "";
            string strTopString = "";
            string strSql = "";
            // Default filter keeping only bills without a voucher number; the cbisv search key
            // clears it.
            string strJudge = " and (VOUNO is null or VOUNO='')";
            #region 查询条件
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    //如果有查询条件信息，则将它的语句组合到sql语句后
                    string strValue = strSearch;
                    // Braces and brackets are stripped so the search text becomes a flat list of
                    // "key":"value" pairs.
                    strValue = strValue.Replace("{", "");
                    strValue = strValue.Replace("}", "");
                    strValue = strValue.Replace("[", "");
                    strValue = strValue.Replace("]", "");
                    // Single quotes are doubled because the values are placed inside quoted SQL
                    // literals.
                    strValue = strValue.Replace("'", "''");
                    // Splits into pairs on commas and then into key and value on colons, so a
                    // value holding a comma or colon is cut short. For example
                    // {"cus":"ABC","cbisv":"true"} yields the pairs cus/ABC and cbisv/true.
                    string[] strSearch_rows = strValue.Split(new char[] { ',' });
                    foreach (string search_row in strSearch_rows)
                    {
                        string[] strSearch_col = search_row.Split(new char[] { ':' });
                        // A pair without a colon throws IndexOutOfRangeException; pairs whose
                        // value is empty after quote removal are skipped.
                        if (!strSearch_col[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strSearch_col[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // Style 20 turns SETTLETIME into yyyy-mm-dd text, so the bound
                                    // is compared as a string against the first ten characters.
                                    strWhere += " AND convert(char(10),A.SETTLETIME,20) >= '" + strSearch_col[1].Replace("\"", "") + "' ";
                                    break;
                                case "etime":
                                    strWhere += " AND convert(char(10),A.SETTLETIME,20) <= '" + strSearch_col[1].Replace("\"", "") + "' ";
                                    break;
                                case "cus":
                                    strWhere += " AND A.CUSTOMERNAME LIKE '%" + strSearch_col[1].Replace("\"", "") + "%' ";
                                    break;
                                case "no":
                                    strWhere += " AND A.BILLNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%'";
                                    break;
                                case "blno":
                                    // Matches a bill when any of its fee rows shares a bsno with a
                                    // VW_Settlement row whose CUSTNO, MBLNO, HBLNO, CUSTOMNO or
                                    // CUSTOMNO2 contains the text.
                                    strWhere += " AND exists (select BILLNO from ch_fee_do as v2 where exists (select bsno from VW_Settlement as v1 where (CUSTNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%' or MBLNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%' or HBLNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%' or CUSTOMNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%' OR CUSTOMNO2 LIKE '%" + strSearch_col[1].Replace("\"", "") + "%') and v1.bsno=v2.bsno) and v2.billno=A.billno)";
                                    break;
                                case "vouno":
                                    strWhere += " AND A.VOUNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%'";
                                    break;
                                case "cbisv":
                                    string strcbisv = strSearch_col[1].Replace("\"", "");
                                    // Only the exact text true lifts the voucher filter; any other
                                    // value keeps it.
                                    if (strcbisv.Trim() == "true")
                                    {
                                        strJudge = "";
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            #endregion
            // The voucher filter is appended after the search terms, so it always applies unless
            // cbisv cleared it.
            strWhere += strJudge;

            //判断权限状态
            string strAuthoritySql = "";
            UserAuthorityManage userAuthority = new UserAuthorityManage(this.strUserID, "modRecvSettleList");
            // The visible-range clause is added only when OperateType is not NULL; otherwise the
            // query is not narrowed by it.
            if (userAuthority.OperateType != AuthorityType.NULL) //判断是否有查看权限
            {
                strAuthoritySql = userAuthority.GetVisibleRangeSql(userAuthority.VisibleType, ModuleType.RECVSETTLELIST,
                    strShowName, strCompanyID, strDeptName, strUserID);
            }

            #region sql拼接
            // Both paging values must be positive; otherwise the else branch returns an empty
            // result.
            if (this.iCurrentPage > 0 && this.iShowPage > 0)//返回指定页面的列表数据信息
            {
                if (this.iCurrentPage == 1)
                {
                    strSql = String.Format(" SELECT {0} A.GID,A.VOUNO,CASE WHEN A.BILLTYPE = 1 THEN '收' ELSE '付' END as BILLTYPE,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,A.REMARK "
                        + " FROM ch_fee_settlement as A INNER JOIN [user] as B ON A.SETTLEUSER = B.GID WHERE 1=1 and (ISDELETE=0 or ISDELETE is null) and BILLSTATUS=1 " + strAuthoritySql + strWhere + " AND ISNULL(ISDELETE,0) <> 1 "
                        + " ORDER BY SETTLETIME,BILLNO", "top " + iShowPage.ToString());
                }
                else
                {
                    // Paging skips the rows of the earlier pages with NOT IN: for page 3 of 20
                    // rows, the inner query takes the top 40 GIDs and the outer query the next top
                    // 20. Both use the same filters and order, so the pages line up.
                    strWhereNull = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTopString = "top " + iShowPage.ToString();
                    strSql = String.Format(" SELECT {0} A.GID,A.VOUNO,CASE WHEN A.BILLTYPE = 1 THEN '收' ELSE '付' END as BILLTYPE,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,A.REMARK "
                        + " FROM ch_fee_settlement as A INNER JOIN [user] as B ON A.SETTLEUSER = B.GID WHERE 1=1 and (ISDELETE=0 or ISDELETE is null) and BILLSTATUS=1 "
                        + "AND A.GID NOT IN  (SELECT {1} A.GID FROM ch_fee_settlement as A WHERE 1=1 and (ISDELETE=0 or ISDELETE is null) and BILLSTATUS=1 " + strAuthoritySql + strWhere + " AND ISNULL(ISDELETE,0) <> 1 "
                        + " ORDER BY SETTLETIME,BILLNO ) " + strAuthoritySql + strWhere + " AND ISNULL(ISDELETE,0) <> 1 "
                        + "ORDER BY SETTLETIME,BILLNO ", strTopString, strWhereNull);
                }
            }
            else
            {
                // The false condition 1<0 keeps the column layout but returns no rows.
                strSql = " SELECT A.GID,A.VOUNO,CASE WHEN A.BILLTYPE = 1 THEN '收' ELSE '付' END as BILLTYPE,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,A.REMARK "
                        + " FROM ch_fee_settlement as A INNER JOIN [user] as B ON A.SETTLEUSER = B.GID WHERE 1<0";
            }
            #endregion
            sbSqlString.Append(strSql);

            dt = fsDA.GetExcuteSql(sbSqlString.ToString()).Tables[0];
            // When the query returns no rows the relabelled table also has no columns, which is
            // harmless here because the loop below never runs.
            dt = getStatusNameTableBillStatus(dt);

            StringBuilder returnString = new StringBuilder();
            returnString.Append("{");
            returnString.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 0 (GID) becomes the row id and is not repeated inside data.
                returnString.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                returnString.Append("data:[");
                // A constant "0" is prepended as the first data cell, so the grid's data positions
                // sit one ahead of the SQL column order after GID.
                returnString.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    string strValue = dt.Rows[i][j].ToString();
                    // Column 12 is REMARK in the SELECT list; spaces become full-width commas and
                    // line breaks full-width stops. \r\n is replaced before \n, so a CRLF yields
                    // one stop.
                    if (j == 12) //去换行符
                    {
                        strValue = strValue.Replace(" ", "，");
                        strValue = strValue.Replace("\r\n", "。");
                        strValue = strValue.Replace("\n", "。");
                    }
                    // The last cell and the last row get no trailing comma, keeping the array
                    // well-formed.
                    if (j == dt.Columns.Count - 1)
                    {
                        returnString.Append("\"" + strValue + "\"");
                    }
                    else
                    {
                        returnString.Append("\"" + strValue + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    returnString.Append("]}");
                }
                else
                {
                    returnString.Append("]},");
                }
            }
            returnString.Append("]");
            returnString.Append("}");
            return returnString.ToString();
        }

        /// <summary>
        /// Returns the total bill count for the pager, using the same status, visibility, search
        /// and voucher filters as GetSettleList.
        /// </summary>
        private string GetSettleListPage()
        {
            EntityDA.FeeSettlementDA fsDA = new EntityDA.FeeSettlementDA();
            // The count reads ch_fee_settlement alone, without the user join that GetSettleList
            // uses.
            string strSql = "SELECT COUNT(*) FROM ch_fee_settlement as A WHERE 1=1 and (ISDELETE=0 or ISDELETE is null) and BILLSTATUS=1 "
                        + " AND ISNULL(ISDELETE,0) <> 1 ";

            //判断权限状态
            string strAuthoritySql = "";
            UserAuthorityManage userAuthority = new UserAuthorityManage(this.strUserID, "modRecvSettleList");
            if (userAuthority.OperateType != AuthorityType.NULL)
            {
                strAuthoritySql = userAuthority.GetVisibleRangeSql(userAuthority.VisibleType, ModuleType.RECVSETTLELIST, strShowName, strCompanyID, strDeptName, strUserID);
                // The visibility clause is appended before the search terms, the reverse of
                // GetSettleList; both are AND conditions, so the order makes no difference.
                strSql += strAuthoritySql;
            }

            #region 查询条件
            string strWhere = "";
            string strJudge = " and (VOUNO is null or VOUNO='')";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    //如果有查询条件信息，则将它的语句组合到sql语句后
                    string strValue = strSearch;
                    strValue = strValue.Replace("{", "");
                    strValue = strValue.Replace("}", "");
                    strValue = strValue.Replace("[", "");
                    strValue = strValue.Replace("]", "");
                    strValue = strValue.Replace("'", "''");
                    string[] strSearch_rows = strValue.Split(new char[] { ',' });
                    foreach (string search_row in strSearch_rows)
                    {
                        string[] strSearch_col = search_row.Split(new char[] { ':' });
                        if (!strSearch_col[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strSearch_col[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // Unqualified column names are enough here because only table
                                    // A is in scope.
                                    strWhere += " AND convert(char(10),SETTLETIME,20) >= '" + strSearch_col[1].Replace("\"", "") + "' ";
                                    break;
                                case "etime":
                                    strWhere += " AND convert(char(10),SETTLETIME,20) <= '" + strSearch_col[1].Replace("\"", "") + "' ";
                                    break;
                                case "cus":
                                    strWhere += " AND CUSTOMERNAME LIKE '%" + strSearch_col[1].Replace("\"", "") + "%' ";
                                    break;
                                case "no":
                                    strWhere += " AND A.BILLNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%'";
                                    break;
                                case "blno":
                                    strWhere += " AND exists (select BILLNO from ch_fee_do as v2 where exists (select bsno from VW_Settlement as v1 where (CUSTNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%' or MBLNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%' or HBLNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%' or CUSTOMNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%' OR CUSTOMNO2 LIKE '%" + strSearch_col[1].Replace("\"", "") + "%') and v1.bsno=v2.bsno) and v2.billno=A.billno)";
                                    break;
                                case "vouno":
                                    strWhere += " AND A.VOUNO LIKE '%" + strSearch_col[1].Replace("\"", "") + "%'";
                                    break;
                                case "cbisv":
                                    string strcbisv = strSearch_col[1].Replace("\"", "");
                                    if (strcbisv.Trim() == "true")
                                    {
                                        strJudge = "";
                                    }
                                    break;
                            }
                        }
                    }
                    // Search terms are appended only for non-blank search text, but the voucher
                    // filter below is always added.
                    strSql += strWhere;
                }
            }
            #endregion
            strSql += strJudge;
            // The single COUNT(*) cell is parsed to an int and written back as text.
            int num = int.Parse(fsDA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());

            return num.ToString();
        }
        #endregion

        #region 临时函数
        /// <summary>
        /// Copies a table with FEETYPE retyped to string, where 1 becomes 收 and 2 becomes 付; any
        /// other code becomes an empty string.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable tableR = tempTable;
            DataTable tableR2 = new DataTable();
            int count = 0;
            for (int i0 = 0; i0 < tableR.Rows.Count; i0++)
            {
                // The output schema is built while handling the first row, so an input with no
                // rows returns a table with no columns.
                if (count == 0)
                {
                    for (int i = 0; i < tableR.Columns.Count; i++)
                    {
                        if (tableR.Columns[i].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tableR.Columns[i].ColumnName;
                            dc.DataType = System.Type.GetType("System.String");
                            tableR2.Columns.Add(dc);
                        }
                        else
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tableR.Columns[i].ColumnName;
                            dc.DataType = tableR.Columns[i].DataType;
                            tableR2.Columns.Add(dc);
                        }
                    }
                    count = 1;
                }
                DataRow drFee = tableR2.NewRow();
                for (int j = 0; j < tableR.Columns.Count; j++)
                {
                    if (tableR.Columns[j].ColumnName.Equals("FEETYPE"))
                    {
                        // int.Parse throws on a null or non-numeric FEETYPE value.
                        int typeint = int.Parse(tableR.Rows[i0][j].ToString());
                        string typestr = "";
                        switch (typeint)
                        {
                            case 1: typestr = "收"; break;
                            case 2: typestr = "付"; break;
                        }
                        drFee[tableR.Columns[j].ColumnName] = typestr;
                    }
                    else
                    {
                        drFee[tableR.Columns[j].ColumnName] = tableR.Rows[i0][j];

                    }
                }
                tableR2.Rows.Add(drFee);

            }
            return tableR2;
        }

        /// <summary>
        /// Copies the list table with BILLSTATUS, SETTLEMODE and SETTLETYPE retyped to string and
        /// their codes replaced by labels; all other columns keep their type and value.
        /// </summary>
        private DataTable getStatusNameTableBillStatus(DataTable tempTable)
        {
            DataTable tableR = tempTable;
            DataTable tableR2 = new DataTable();
            int count = 0;
            for (int i0 = 0; i0 < tableR.Rows.Count; i0++)
            {
                if (count == 0)
                {
                    for (int i = 0; i < tableR.Columns.Count; i++)
                    {
                        // These three columns must become string columns because integer columns
                        // could not hold the labels.
                        if (tableR.Columns[i].ColumnName.Equals("BILLSTATUS")
                            || tableR.Columns[i].ColumnName.Equals("SETTLEMODE")
                            || tableR.Columns[i].ColumnName.Equals("SETTLETYPE"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tableR.Columns[i].ColumnName;
                            dc.DataType = System.Type.GetType("System.String");
                            tableR2.Columns.Add(dc);
                        }
                        else
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = tableR.Columns[i].ColumnName;
                            dc.DataType = tableR.Columns[i].DataType;
                            tableR2.Columns.Add(dc);
                        }
                    }
                    count = 1;
                }
                DataRow drFee = tableR2.NewRow();
                for (int j = 0; j < tableR.Columns.Count; j++)
                {
                    if (tableR.Columns[j].ColumnName.Equals("BILLSTATUS"))
                    {
                        // BILLSTATUS 1 becomes 锁定 and 2 becomes 未锁定; a null value makes int.Parse
                        // throw, and unlisted codes become empty strings.
                        int typeint = int.Parse(tableR.Rows[i0][j].ToString());
                        string typestr = "";
                        switch (typeint)
                        {
                            case 1: typestr = "锁定"; break;
                            case 2: typestr = "未锁定"; break;
                        }
                        drFee[tableR.Columns[j].ColumnName] = typestr;
                    }
                    else if (tableR.Columns[j].ColumnName.Equals("SETTLEMODE"))
                    {
                        // SETTLEMODE maps codes 1 to 4 to labels; unlisted codes become empty
                        // strings.
                        int typeint = int.Parse(tableR.Rows[i0][j].ToString());
                        string typestr = "";
                        switch (typeint)
                        {
                            case 1: typestr = "申请"; break;
                            case 2: typestr = "自由"; break;
                            case 3: typestr = "发票"; break;
                            case 4: typestr = "流程"; break;
                        }
                        drFee[tableR.Columns[j].ColumnName] = typestr;
                    }
                    else if (tableR.Columns[j].ColumnName.Equals("SETTLETYPE"))
                    {
                        // SETTLETYPE maps codes 1 to 5, for example 3 becomes 电汇; unlisted codes
                        // become empty strings.
                        int typeint = int.Parse(tableR.Rows[i0][j].ToString());
                        string typestr = "";
                        switch (typeint)
                        {
                            case 1: typestr = "现金"; break;
                            case 2: typestr = "支票"; break;
                            case 3: typestr = "电汇"; break;
                            case 4: typestr = "转账"; break;
                            case 5: typestr = "承兑汇票"; break;
                        }
                        drFee[tableR.Columns[j].ColumnName] = typestr;
                    }
                    else
                    {
                        drFee[tableR.Columns[j].ColumnName] = tableR.Rows[i0][j];

                    }
                }
                tableR2.Rows.Add(drFee);

            }
            return tableR2;
        }

        /// <summary>
        /// Rounds half up at the given number of decimals: 2.345 with digit 2 gives 234.5, plus 0.5
        /// is 235, floored to 235 and divided back to 2.35. For negatives, -2.345 gives -2.34,
        /// because floor moves toward positive.
        /// </summary>
        public Double C1Round(Double value, int digit)
        {
            Double bit = Math.Pow(10, digit);
            Double temp = value * bit;
            temp += 0.5;
            return Math.Floor(temp) / bit;
        }

        /// <summary>
        /// 锁定/解锁请求返回值
        /// </summary>
        /// <returns></returns>
        private string GetPostResult(PostNoticeType tempPostNoticeType)
        {
            // Maps each notice to a numeric text code, from -1 to -4 for the failures and 1 for
            // success; any value not listed returns an empty string.
            string strResult = "";
            switch (tempPostNoticeType)
            {
                case PostNoticeType.DIFFCUSTOMER:
                    strResult = "-1";
                    break;
                case PostNoticeType.DIFFCURRENCY:
                    strResult = "-2";
                    break;
                case PostNoticeType.BEYONDMAXLINE:
                    strResult = "-3";
                    break;
                case PostNoticeType.SESSIONFAILURE:
                    strResult = "-4";
                    break;
                case PostNoticeType.POSTSUCCESS:
                    strResult = "1";
                    break;
            }
            return strResult;
        }

        #region 创建结算合计临时表
        /// <summary>
        /// The columns are added without a type, so each holds strings.
        /// </summary>
        private DataTable CreateTotalTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("RECVRMB");
            dt.Columns.Add("RECVUSD");
            dt.Columns.Add("PAYRMB");
            dt.Columns.Add("PAYUSD");
            dt.Columns.Add("TOTALRMB");
            dt.Columns.Add("TOTALUSD");
            return dt;

        }
        #endregion

        #region 创建业务单号临时表
        /// <summary>
        /// Empty table with a gid column and customer and reference-number columns, all
        /// string-typed.
        /// </summary>
        private DataTable CreategidTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("gid");
            dt.Columns.Add("CUSTOMERNAME");
            dt.Columns.Add("CUSTNO");
            dt.Columns.Add("MBLNO");
            dt.Columns.Add("HBLNO");
            return dt;
        }
        #endregion

        #region 创建费用临时表
        /// <summary>
        /// Empty fee table with string-typed columns, including both GID and gid column names.
        /// </summary>
        private DataTable CreateFeeTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("GID");
            dt.Columns.Add("gid");
            dt.Columns.Add("FEETYPE");
            dt.Columns.Add("CUSTOMERNAME");
            dt.Columns.Add("FEENAME");
            dt.Columns.Add("CURRENCY");
            dt.Columns.Add("AMOUNT");
            dt.Columns.Add("CTL");
            dt.Columns.Add("UCTL");
            return dt;
        }
        #endregion
        #endregion
    }
}
