/*
 * Answers requests for the receipt settlement pages with plain text: Page_Load copies the session
 * user and the query-string values into fields, and the lowercased handle value then picks one
 * method whose result is written straight to the response. The list methods build SQL from three
 * parts: a search string of "key":"value" pairs, the user's visible-range fragment, and top-N
 * paging. Their rows pass through a status-to-label mapping and come out as a rows/data object
 * literal. The count methods return the single total a pager needs. The action methods do four
 * jobs: start or restart approval workflows, confirm, delete or cancel settlements, and write a
 * log entry whenever the data layer returns 1. Every method reads the fields filled in Page_Load,
 * so they only give meaningful results after it has run in the same request.
 */
using System;
using System.Data;
using System.Text;
using System.Collections;
using System.Web.UI.WebControls; 

using CalbeRo;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.Authority;
using CalbeRo.WorkFlow;
using CalbeRo.Log;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace CalbeRo.Settlements
{
    /// <summary>
    /// 收款结算
    /// </summary>
    public class RecvSettlementGridSource : System.Web.UI.Page
    {
        #region 参数
        /// <summary>
        /// Requested action from the handle query value, trimmed and lowercased, so RecvApp and
        /// recvapp select the same branch. It stays null when the parameter is absent, and then
        /// Page_Load writes nothing at all.
        /// </summary>
        private string strHandle;
        /// <summary>
        /// Bill number from the billno query value. PostSavedPaySettleApplication and
        /// RePostRejectPaySettleApplication overwrite it with the number read back from the data
        /// layer, and their workflow rows, messages and log text then use that value.
        /// </summary>
        private string strBillNO;
        /// <summary>
        /// Search text after Regex.Unescape with every single quote doubled. The list and count
        /// methods parse it as comma-separated "key":"value" pairs. It is null when no search
        /// parameter was sent and an empty string when one was sent blank, and several methods
        /// treat those two cases differently.
        /// </summary>
        private string strSearch;
        /// <summary>
        /// Page number counted from 1. When cur_page is missing it is 0, which makes
        /// GetRecvApplicationList return no rows and makes the other paged lists return every row.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page. When it is missing it is 0, with the same effect on the
        /// list methods as a zero page number.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Session user id. It goes into the visible-range SQL and the auditor match of the audit
        /// lists, and it is passed as the acting user to every data-layer write and log entry.
        /// </summary>
        private string strUserID;
        /// <summary>
        /// Company id from the session, passed to the visible-range builder, the workflow lookup,
        /// the status updates and the reject call.
        /// </summary>
        private string strCompanyID;
        /// <summary>
        /// Display name from the session. It starts every log text and message content, and it is
        /// one input of the visible-range builder.
        /// </summary>
        private string strShowName;
        /// <summary>
        /// Department name from the session, used only as an input of the visible-range builder.
        /// </summary>
        private string strDeptName;
        /// <summary>
        /// Saved run-settlement id from runsettleid. It is the target of postsavedapp,
        /// deleteunsavedpaysettle and postunsavedpaysettle, and each of those writes nothing when
        /// it is missing.
        /// </summary>
        private string strRunSettleGID;
        /// <summary>
        /// Application GID from the id query value, read only by the repostpayapp branch.
        /// </summary>
        private string strPaySettleAppGID;
        /// <summary>
        /// Settlement GID from paysettleid. The cancelpaysettle branch passes it as the argument,
        /// and CacelPaySettle reads the field again for its data-layer call.
        /// </summary>
        private string strPaySettleGID;
        /// <summary>
        /// Business type from oplb. It selects which approval workflow is looked up, and it is
        /// replaced by an empty string before any ToLower call, so a missing value matches no
        /// branch.
        /// </summary>
        private string stroplb;
        #endregion

        #region 构造函数
        public RecvSettlementGridSource()
        {
        }
        #endregion

        /// <summary>
        /// Fills the fields from the session and the query string, then runs the handler named by
        /// strHandle and writes its result as text. The checks are separate if statements, but each
        /// compares against a different literal, so at most one handler runs per request. Guarded
        /// handlers write -1 when the authority check fails and write nothing when the id they need
        /// is missing.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                // ToLower makes every handle comparison below case-insensitive, and Trim drops
                // spaces around the value.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            #region 参数赋值
            // Session values are optional here. A missing key leaves its field null, and string
            // concatenation and string.Format later put that null into SQL and log text as empty
            // text.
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

            // Bill number is kept exactly as sent. The issettled branch uses it even when it is
            // null.
            if (Request.QueryString["billno"] != null)
            {
                strBillNO = Request.QueryString["billno"].ToString();
            }
            // Business type is read only here; it matters for the two workflow-starting handlers.
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }

            if (Request.QueryString["search"] != null)
            {
                UnicodeEncoding code = new UnicodeEncoding();
                string bstr = Regex.Unescape(Request.QueryString["search"].ToString());
                strSearch = code.GetString(code.GetBytes(bstr)).Replace("'", "''");
            }

            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException on a non-numeric page value, so the request
                // fails before any handler runs. A missing value gives page 0.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }
            if (Request.QueryString["show_page"] != null)
            {
                // Page size is parsed the same way. A negative size is accepted here, and the > 0
                // checks in the list methods then treat it like 0.
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }

            // The run-settlement id is read raw. Only PostSavedPaySettleApplication doubles its
            // quotes itself before placing it in SQL.
            if (Request.QueryString["runsettleid"] != null)
            {
                strRunSettleGID = Request.QueryString["runsettleid"].ToString();
            }
            // The generic id parameter is kept only for resubmitting a rejected application.
            if (Request.QueryString["id"] != null)
            {
                strPaySettleAppGID = Request.QueryString["id"].ToString();
            }
            if (Request.QueryString["paysettleid"] != null)
            {
                strPaySettleGID = Request.QueryString["paysettleid"].ToString();
            }
			#endregion
			
            // Without a handle the page produces an empty response body.
            if (strHandle != null)
            {
                // Paged receipt-application list, written as the object literal built by
                // GetRecvApplicationList.
                if (strHandle.Equals("recvapp"))
                {
                    Response.Write(GetRecvApplicationList());
                }
                // Total row count for the pager of that list.
                if (strHandle.Equals("recvapppage"))
                {
                    Response.Write(GetRecvApplicationListPageCount());
                }
                // Writes 1 or -1 from the authority check for the application module.
                if (strHandle == "validatepaysettleapp")
                {
                    Response.Write(ValidateUserRecvSettleApplicationAuthority());
                }

                // Rejecting an application needs authority on the application module. On success
                // the reject call's int result is written, and when billno is missing nothing is
                // written.
                if (strHandle == "auditreject")
                {
                    if (ValidateUserRecvSettleApplicationAuthority() != 1)
                    {
                        Response.Write("-1");
                    }
                    else if (strBillNO != null)
                    {
                        Response.Write(FeeRecvApplicationAuditReject(strBillNO).ToString());
                    }
                }
                // Unfiltered, unpaged list of every row of ch_fee_payapplication.
                if (strHandle.Equals("paysettle"))
                {
                    Response.Write(GetPaySettleApplicationList());
                }
                // Paged settlement list; the next two handles give its count and its export SQL.
                if (strHandle.Equals("paysettlelist"))
                {
                    Response.Write(GetPaySettlementList());
                }
                if (strHandle == "paysettlelistpage")
                {
                    Response.Write(GetPaySettlementPageCount());
                }
                // Writes the SQL text for the export, not the resulting rows.
                if (strHandle.Equals("paysettlelistexcel"))
                {
                    Response.Write(GetPaySettlementListExcel());
                }
                // Applications that still have fee lines not matched by CR or DR lines, without
                // paging.
                if (strHandle.Equals("recvappsettlelist"))
                {
                    Response.Write(GetRecvApplicationSettleList());
                }
                // Applications waiting on a workflow step audited by the current user. It is
                // skipped without a session user, because the SQL matches on that id.
                if (strHandle.Equals("payappauditlist"))
                {
                    if (strUserID != null)
                    {
                        Response.Write(GetPayApplyAuditList());
                    }
                }
                if (strHandle.Equals("payappauditlistpage"))
                {
                    // Count for the auditor list. It runs even without a session user, and then
                    // the auditor condition compares against an empty string.
                    Response.Write(GetPayApplyAuditListPageCount());
                }
                // Writes 1 or -1 from the authority check for the settlement module.
                if (strHandle == "validaterecvsettlement")
                {
                    Response.Write(ValidateUserRecvSettleAuthority());
                }
                // Submits a saved run settlement as an application and starts its approval
                // workflow. Without runsettleid nothing is written.
                if (strHandle == "postsavedapp")
                {
                    if (strRunSettleGID != null)
                    {
                        Response.Write(PostSavedPaySettleApplication(strRunSettleGID));
                    }
                }
                // Resubmits an application in status 6. It writes -4 or -5 from
                // RePostRejectPaySettleApplication when the application is missing or in another
                // status.
                if (strHandle == "repostpayapp")
                {
                    if (strPaySettleAppGID != null)
                    {
                        Response.Write(RePostRejectPaySettleApplication(strPaySettleAppGID));
                    }
                }
                #region 删除
                // Deleting a saved run settlement needs settlement-module authority; without it -1
                // is written. It writes -3 when the record is missing.
                if (strHandle == "deleteunsavedpaysettle")
                {
                    if (ValidateUserRecvSettleAuthority() != 1)
                    {
                        Response.Write("-1");
                    }
                    else if (strRunSettleGID != null)
                    {
                        Response.Write(DeleteSavedUnSettlePay(strRunSettleGID));
                    }
                }
                #endregion
                #region 确认结算
                // Confirms a saved run settlement into a settlement and writes the data-layer
                // result, or nothing when runsettleid is missing.
                if (strHandle == "postunsavedpaysettle")
                {
                    if (strRunSettleGID != null)
                    {
                        Response.Write(PostSavePaySettle(strRunSettleGID));
                    }
                }
                #endregion
                #region 结算撤销
                // Cancelling a settlement needs settlement-module authority; without it -1 is
                // written. It writes -3 when advance-payment detail rows still reference the bill,
                // and 0 when the settlement is not found.
                if (strHandle == "cancelpaysettle")
                {
                    if (ValidateUserRecvSettleAuthority() != 1)
                    {
                        Response.Write("-1");
                    }
                    else if (strPaySettleGID != null)
                    {
                        Response.Write(CacelPaySettle(strPaySettleGID));
                    }
                }
                #endregion
                // Writes 1, 0, -1 or -2 from IsFeeRecvApplicationSettled for the bill number in
                // the query string.
                if (strHandle == "issettled")
                {
                    Response.Write(IsFeeRecvApplicationSettled(strBillNO));
                }
            }
            
        }

        #region 获取收费申请列表
        /// <summary>
        /// Builds and runs one page of the receipt-application query and returns it as
        /// {rows:[{id:"GID",data:["0",...]}]}. The WHERE clause joins three parts: a default
        /// exclusion of status 4, the user's visible-range condition and the parsed search
        /// conditions. Paging uses a TOP / NOT IN pair of queries ordered by BILLNO descending, and
        /// invalid paging values give an empty result.
        /// </summary>
        public string GetRecvApplicationList()
        {
            FeePaySettleApplicationDA feePaySettleApplicationDA = new FeePaySettleApplicationDA();
            DataTable dtTable;
            string strEndRows = "";
            string strTopRows = "";
            string strSearchSQL = "";
            // Status 4, which getStatusNameTableBillStatus labels as settled, is hidden by
            // default. The filter is cleared further down whenever a search parameter is present,
            // even a blank one.
            string nocheckSQL = " AND BILLSTATUS <> 4 ";
            string strSQL;
            //搜索
            string strGetSearch;

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    strGetSearch = strSearch;
                    // Removing braces and brackets turns {"cus":"abc","no":"12"} into
                    // "cus":"abc","no":"12", which the splits below read as key:value pairs.
                    strGetSearch = strGetSearch.Replace("{", "");
                    strGetSearch = strGetSearch.Replace("}", "");
                    strGetSearch = strGetSearch.Replace("[", "");
                    strGetSearch = strGetSearch.Replace("]", "");
                    // Splitting on commas and then on colons cuts any value that holds one of
                    // them. For example "etime":"10:30" yields "10" as the value, because text
                    // after the second colon is ignored. A piece with no colon at all, such as the
                    // tail of a value holding a comma, makes strSingleValue[1] throw
                    // IndexOutOfRangeException.
                    String[] strArraySearch = strGetSearch.Split(',');
                    String[] strSingleValue;
                    for (int k = 0; k < strArraySearch.Length; k++)
                    {
                        strSingleValue = strArraySearch[k].Split(':');
                        // Pairs whose value is blank once quotes are removed add no condition, so
                        // an empty field in the search form does not narrow the list.
                        if (!strSingleValue[1].Replace("\"", "").Trim().Equals(""))
                        {
                            // Keys are matched after their quotes are stripped. Unknown keys are
                            // ignored, and a repeated key adds its condition twice.
                            switch (strSingleValue[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // Convert style 20 yields yyyy-mm-dd hh:mi:ss and char(10)
                                    // keeps only the date part. A yyyy-mm-dd value therefore
                                    // compares correctly as a string, and both bounds include the
                                    // whole day.
                                    strSearchSQL += string.Format(" AND convert(char(10),A.APPLYTIME,20) >= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strSearchSQL += string.Format(" AND convert(char(10),A.APPLYTIME,20) <= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    // The customer name matches anywhere in the text, because the
                                    // LIKE pattern has wildcards on both sides.
                                    strSearchSQL += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    strSearchSQL += string.Format(" AND A.BILLNO LIKE '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "blno":
                                    // Keeps applications whose ch_fee_do rows carry a bsno of a
                                    // VW_Settlement row whose CUSTNO, MBLNO, HBLNO, CUSTOMNO or
                                    // CUSTOMNO2 contains the text.
                                    strSearchSQL += string.Format(" AND (A.BILLNO in (select BILLNO from ch_fee_do where bsno in (select bsno from VW_Settlement where (CUSTNO LIKE '%{0}%' or MBLNO LIKE '%{0}%' or HBLNO LIKE '%{0}%' or CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%'))))", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "billstatus":
                                    String strStatusValue = strSingleValue[1].Replace("\"", "");
                                    int iStatusValue;
                                    // A value of 7 adds no status condition, so all statuses,
                                    // including 4, are listed. Any other value adds a condition
                                    // only if it parses as an integer, and the condition uses the
                                    // parsed number, so 3x adds nothing.
                                    if (strStatusValue.Trim() != "7")
                                    {
                                        if (int.TryParse(strStatusValue.Trim(), out iStatusValue))
                                        {
                                            strSearchSQL += string.Format(" AND A.billstatus={0} ", iStatusValue);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    //解析搜索关键词
                }
                // This runs whenever a search parameter exists, so even a blank search removes the
                // status-4 default.
                nocheckSQL = "";
            }
            // Visible-range fragment from UserAuthorityManage for module modRecvSettleAppList.
            // When OperateType is NULL it stays empty and no range condition is added.
            String strSQLSearchVisRange = "";
            UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleAppList");
            if (userAuthorityManage.OperateType != AuthorityType.NULL)
            {
                strSQLSearchVisRange = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.PAYSETTLEAPPLIST, strShowName, strCompanyID, strDeptName, strUserID);
            }
            // Both the page number and the page size must be positive; otherwise the WHERE 1<0
            // query below runs and returns no rows.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // Page 1 only needs TOP pageSize. The APPLICANT subquery turns the applicant
                    // GID into a display name, F_JSDH is selected without an alias, and REMARK has
                    // carriage returns replaced by | and line feeds removed. Column positions
                    // matter, because the output loop reads them by index.
                    strSQL = string.Format(" SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,A.CUSTOMERNAME,A.AMOUNTUSD,A.AMOUNTRMB,(select top 1 SHOWNAME from [user] where gid=a.APPLICANT) AS APPLICANT,A.APPLYTIME,dbo.F_JSDH(A.billno),replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK,(select top 1 OPLB from VW_Settlement where bsno in (select bsno from ch_fee_do where billno=a.billno)) AS OPLB FROM ch_fee_recvapplication as A  WHERE 1>0 {1} {2} {3}  ORDER BY A.BILLNO DESC ", "top " + iShowPage.ToString(), nocheckSQL, strSQLSearchVisRange, strSearchSQL);
                }
                else
                {
                    // Later pages exclude the GIDs of all earlier rows with an inner query and
                    // take the next TOP pageSize. For 20 rows per page on page 3, the inner TOP 40
                    // GIDs are skipped and the outer TOP 20 returns rows 41 to 60. Inner and outer
                    // queries share the same filters and ORDER BY, so the skipped set is exactly
                    // the earlier pages.
                    strEndRows = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTopRows = "top " + iShowPage.ToString();
                    strSQL = string.Format(" SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,A.CUSTOMERNAME,A.AMOUNTUSD,A.AMOUNTRMB,(select top 1 SHOWNAME from [user] where gid=a.APPLICANT) AS APPLICANT,A.APPLYTIME,dbo.F_JSDH(A.billno),replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK,(select top 1 OPLB from VW_Settlement where bsno in (select bsno from ch_fee_do where billno=a.billno)) AS OPLB FROM ch_fee_recvapplication as A  WHERE 1>0 {2} AND A.GID NOT IN  (SELECT {1} GID FROM ch_fee_recvapplication A WHERE  1>0  {2} {3} {4} ORDER BY BILLNO DESC ) {3} {4}  ORDER BY A.BILLNO DESC ", strTopRows, strEndRows, nocheckSQL, strSQLSearchVisRange, strSearchSQL);
                }
            }
            else
            {
                // Keeps the same column list as the paged queries, but the 1<0 condition means no
                // row comes back.
                strSQL = " SELECT A.GID,A.BILLNO,A.BILLSTATUS,A.CUSTOMERNAME,A.AMOUNTUSD,A.AMOUNTRMB,(select top 1 SHOWNAME from [user] where gid=a.APPLICANT) AS APPLICANT,A.APPLYTIME,dbo.F_JSDH(A.billno),replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK,(select top 1 OPLB from VW_Settlement where bsno in (select bsno from ch_fee_do where billno=a.billno)) AS OPLB FROM ch_fee_recvapplication as A WHERE  1<0";
            }

            // Converts BILLSTATUS codes to labels while keeping the column order, so the
            // index-based loop below still lines up.
            dtTable = getStatusNameTableBillStatus(feePaySettleApplicationDA.GetDataSetBySql(strSQL).Tables[0]);

            // The output is a JavaScript object literal with unquoted keys rather than strict
            // JSON.
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("rows:[");

            // Column 0 (GID) becomes the row id and is not repeated in data. Data starts with a
            // constant "0", followed by columns 1 onward.
            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                str.Append("{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                str.Append("data:[");
                str.Append("\"0\",");
                for (int j = 1; j < dtTable.Columns.Count; j++)
                {
                    string strValue = dtTable.Rows[i][j].ToString();
                    // Line breaks become two spaces, and backslashes are escaped before double
                    // quotes. The reverse order would double the backslash added in front of each
                    // quote. For example a"b\c becomes a\"b\\c.
                    strValue = strValue.Replace("\r\n", "  ");
                    strValue = strValue.Replace("\n", "  ");
                    strValue = strValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    // The last value and the last row omit the trailing comma so the literal stays
                    // well formed. An empty table yields {rows:[]}.
                    if (j == dtTable.Columns.Count - 1)
                    {
                        str.Append("\"" + strValue + "\"");

                    }
                    else
                    {
                        str.Append("\"" + strValue + "\",");
                    }
                }
                if (i == dtTable.Rows.Count - 1)
                {
                    str.Append("]}");
                }
                else
                {
                    str.Append("]},");
                }
            }
            str.Append("]");
            str.Append("}");
            return str.ToString();
        }
        #endregion

        #region 获取收费申请列表的记录数
        /// <summary>
        /// Counts the rows the receipt-application list would show across all pages, using the same
        /// visible range and search keys. Two details differ from GetRecvApplicationList: this
        /// count always requires BILLNO to contain AC, and it clears the status-4 exclusion only
        /// when the search text is non-blank, while the list clears it whenever a search parameter
        /// exists.
        /// </summary>
        private int GetRecvApplicationListPageCount()
        {
            FeePaySettleApplicationDA feePaySettleApplicationDA = new FeePaySettleApplicationDA();
            // The base WHERE clause holds only the AC condition, and every later fragment is
            // appended directly after it.
            string strSQL = "SELECT COUNT(*) FROM ch_fee_recvapplication as A WHERE BILLNO LIKE '%AC%' ";
            string strSearchSQL = "";
            string strSQLSearchVisRange = "";
            string nocheckSQL = " AND A.BILLSTATUS <> 4 ";

            UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleAppList");
            if (userAuthorityManage.OperateType != AuthorityType.NULL)
            {
                strSQLSearchVisRange = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.PAYSETTLEAPPLIST, strShowName, strCompanyID, strDeptName, strUserID);
                // The range fragment is added to the SQL text at once, and the status and search
                // parts follow at the end.
                strSQL += strSQLSearchVisRange;
            }
            string strGetSearch;
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    strGetSearch = strSearch;
                    strGetSearch = strGetSearch.Replace("{", "");
                    strGetSearch = strGetSearch.Replace("}", "");
                    strGetSearch = strGetSearch.Replace("[", "");
                    strGetSearch = strGetSearch.Replace("]", "");
                    String[] strArraySearch = strGetSearch.Split(',');
                    String[] strSingleValue;
                    for (int k = 0; k < strArraySearch.Length; k++)
                    {
                        strSingleValue = strArraySearch[k].Split(':');
                        if (!strSingleValue[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strSingleValue[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strSearchSQL += string.Format(" AND convert(char(10),A.APPLYTIME,20) >= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strSearchSQL += string.Format(" AND convert(char(10),A.APPLYTIME,20) <= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strSearchSQL += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    strSearchSQL += string.Format(" AND A.BILLNO LIKE '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "blno":
                                    strSearchSQL += string.Format(" AND (A.BILLNO in (select BILLNO from ch_fee_do where bsno in (select bsno from VW_Settlement where (CUSTNO LIKE '%{0}%' or MBLNO LIKE '%{0}%' or HBLNO LIKE '%{0}%' or CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%'))))", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "billstatus":
                                    String strStatusValue = strSingleValue[1].Replace("\"", "");
                                    int iStatusValue;
                                    if (strStatusValue.Trim() != "7")
                                    {
                                        if (int.TryParse(strStatusValue.Trim(), out iStatusValue))
                                        {
                                            strSearchSQL += string.Format(" AND A.billstatus={0} ", iStatusValue);
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    // Clearing the status default inside the non-blank branch means a blank search
                    // still counts without status-4 rows.
                    nocheckSQL = "";
                }
            }
            // The final SQL is base plus range plus status default plus search conditions.
            strSQL = strSQL + nocheckSQL + strSearchSQL;
            int iPageCount;
            // Reads row 0, column 0 of the first table. int.Parse throws if that cell is not an
            // integer.
            iPageCount = int.Parse(feePaySettleApplicationDA.GetDataSetBySql(strSQL).Tables[0].Rows[0][0].ToString());
            return iPageCount;
        }
        #endregion

        #region 验证是否用户在收费申请有操作权限
        /// <summary>
        /// Returns 1 when the user's operate type on module modRecvSettleAppList is neither NULL
        /// nor NONE, otherwise -1. The initial 0 is always replaced.
        /// </summary>
        private int ValidateUserRecvSettleApplicationAuthority()
        {
            int iValidate = 0;
            UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleAppList");
            if (userAuthorityManage.OperateType != AuthorityType.NULL && userAuthorityManage.OperateType != AuthorityType.NONE)
            {
                iValidate = 1;//有权限
            }
            else
            {
                //没有权限
                iValidate = -1;
            }
            return iValidate;
        }
        #endregion

        #region 审核驳回
        /// <summary>
        /// Loads the ch_fee_do lines of the bill number and passes them, with the bill number and
        /// the session company, to ChFeeRecvApplicationDA for the reject. Its int result is
        /// returned unchanged and written by Page_Load.
        /// </summary>
        private int FeeRecvApplicationAuditReject(string tempBillNO)
        {
            FeeDoDA feeDoDA = new FeeDoDA();
            IList<FeeDoEntity> feeDoList = new List<FeeDoEntity>();
            feeDoList = feeDoDA.GetFeeDoByBillNO(tempBillNO);
            ChFeeRecvApplicationDA chFeeRecvApplicationDA = new ChFeeRecvApplicationDA();
            int result = chFeeRecvApplicationDA.FeeRecvApplicationAuditReject(feeDoList, tempBillNO, strCompanyID);
            return result;
        }
        #endregion

        #region 获取可收费审核的总记录数
        /// <summary>
        /// Counts applications whose BILLNO appears in workflow_do rows for a step whose AUDITOR is
        /// the current user; no visible-range condition is applied. With no search or a blank one,
        /// only status 3 is counted. With search text, status is limited only when billstatus is
        /// given.
        /// </summary>
        public int GetPayApplyAuditListPageCount()
        {
            FeePaySettleApplicationDA feePaySettleApplicationDA = new FeePaySettleApplicationDA();
            string nopageSQL;
            // The session user id is placed inside a quoted literal for the auditor match.
            nopageSQL = string.Format(" SELECT COUNT(*) FROM ch_fee_recvapplication as A  WHERE BILLNO IN ( SELECT B.BILLNO FROM workflow_do as B INNER JOIN workflow_step as C ON B.STEPID = C.GID  WHERE C.AUDITOR = '{0}') ", strUserID);

            string strSearchSQL = "";
            string strGetSearch;
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    strGetSearch = strSearch;
                    strGetSearch = strGetSearch.Replace("{", "");
                    strGetSearch = strGetSearch.Replace("}", "");
                    strGetSearch = strGetSearch.Replace("[", "");
                    strGetSearch = strGetSearch.Replace("]", "");
                    String[] strArraySearch = strGetSearch.Split(',');
                    String[] strSingleValue;
                    for (int k = 0; k < strArraySearch.Length; k++)
                    {
                        strSingleValue = strArraySearch[k].Split(':');
                        if (!strSingleValue[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strSingleValue[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // Style 120 gives the same yyyy-mm-dd prefix as style 20, so
                                    // these date bounds behave like those of the
                                    // receipt-application list.
                                    strSearchSQL += string.Format(" AND convert(char(10),APPLYTIME,120) >= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strSearchSQL += string.Format(" AND convert(char(10),APPLYTIME,120) <= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strSearchSQL += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    // Here no matches only the bill number, while
                                    // GetPayApplyAuditList also searches MBLNO.
                                    strSearchSQL += string.Format(" AND BILLNO LIKE '%{0}%'", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "billstatus":
                                    String strStatusValue = strSingleValue[1].Replace("\"", "");
                                    int iStatusValue;
                                    if (strStatusValue.Trim() != "7")
                                    {
                                        if (int.TryParse(strStatusValue.Trim(), out iStatusValue))
                                        {
                                            strSearchSQL += string.Format(" AND A.billstatus={0} ", iStatusValue);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // A blank search keeps the status-3 default, the same as no search at all,
                    // because the default is set in both else branches.
                    strSearchSQL += " AND A.billstatus=3 ";
                }
            }
            else
            {
                strSearchSQL += " AND A.billstatus=3 ";
            }

            // Search or status conditions are appended after the closing parenthesis of the
            // auditor subquery, so they filter the outer applications.
            nopageSQL = nopageSQL + strSearchSQL;
            int iPageCount;
            iPageCount = int.Parse(feePaySettleApplicationDA.GetDataSetBySql(nopageSQL).Tables[0].Rows[0][0].ToString());
            return iPageCount;
        }
        #endregion

        #region 验证是否用户在收费结算有操作权限
        /// <summary>
        /// Same check as ValidateUserRecvSettleApplicationAuthority, but for module
        /// modRecvSettleList. Delete and cancel of settlements depend on it.
        /// </summary>
        private int ValidateUserRecvSettleAuthority()
        {
            int iValidate = 0;
            UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleList");
            if (userAuthorityManage.OperateType != AuthorityType.NULL && userAuthorityManage.OperateType != AuthorityType.NONE)
            {
                iValidate = 1;//有权限
            }
            else
            {
                //没有权限
                iValidate = -1;
            }
            return iValidate;
        }
        #endregion

        #region 获取发票结算列表的记录数
        /// <summary>
        /// Counts settlement rows with CR in BILLNO and ISDELETE not 1, narrowed by the
        /// settlement-module visible range and by the same search keys GetPaySettlementList parses.
        /// </summary>
        private int GetPaySettlementPageCount()
        {
            FeePaySettleApplicationDA feePaySettleApplicationDA = new FeePaySettleApplicationDA();
            string nopageSQL;
            // ISNULL treats a missing ISDELETE as 0, so rows without the flag are counted.
            nopageSQL = "SELECT COUNT(*) FROM ch_fee_settlement as A WHERE BILLNO LIKE '%CR%' AND ISNULL(ISDELETE,0) <> 1 ";

            string amount1 = "";
            string amount2 = "";
            string strEndRows = "";
            String strSQLSearchVisRange = "";
            UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleList");
            if (userAuthorityManage.OperateType != AuthorityType.NULL)
            {
                strSQLSearchVisRange = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.PAYSETTLELIST, strShowName, strCompanyID, strDeptName, strUserID);
                nopageSQL += strSQLSearchVisRange;
            }
            //搜索
            string strGetSearch;
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    strGetSearch = strSearch;
                    strGetSearch = strGetSearch.Replace("{", "");
                    strGetSearch = strGetSearch.Replace("}", "");
                    strGetSearch = strGetSearch.Replace("[", "");
                    strGetSearch = strGetSearch.Replace("]", "");
                    String[] strArraySearch = strGetSearch.Split(',');
                    String[] strSingleValue;
                    for (int k = 0; k < strArraySearch.Length; k++)
                    {
                        strSingleValue = strArraySearch[k].Split(':');
                        if (!strSingleValue[1].Replace("\"", "").Trim().Equals(""))
                        {

                            switch (strSingleValue[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // In this method strEndRows collects search conditions; it is
                                    // not a skip count as in the paged lists.
                                    strEndRows += string.Format(" AND convert(char(10),SETTLETIME,120) >= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strEndRows += string.Format(" AND convert(char(10),SETTLETIME,120) <= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strEndRows += string.Format(" AND CUSTOMERNAME LIKE  '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    // Matches the text against the settlement bill number, against
                                    // cheque numbers of fees linked through CR bills in ch_fee_do,
                                    // or against MBLNO of the VW_Settlement rows whose bsno those
                                    // fees carry.
                                    strEndRows += string.Format(" AND (A.BILLNO LIKE '%{0}%' or A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where CHEQUENUM LIKE '%{0}%') and BILLNO LIKE '%CR%') or A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where bsno in (select bsno from VW_Settlement where MBLNO LIKE '%{0}%')) and BILLNO LIKE '%CR%')) ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                // Amount bounds are only collected inside the loop and applied
                                // after it, so their order in the search text does not matter.
                                case "amount1":
                                    amount1 = strSingleValue[1].Replace("\"", "");
                                    break;
                                case "amount2":
                                    amount2 = strSingleValue[1].Replace("\"", "");
                                    break;

                            }
                        }
                    }
                    //解析搜索关键词
                    if (amount1.Trim() != "" && amount2.Trim() != "")
                    {
                        // With both bounds, a row matches if either its RMB or its USD amount lies
                        // inside the range. For amount1 100 and amount2 500, a row with AMOUNTRMB
                        // 300 and AMOUNTUSD 0 is kept. The quoted bounds rely on SQL Server
                        // converting the text to the amount column type, so non-numeric text makes
                        // the query fail.
                        strEndRows += string.Format(" AND ((A.AMOUNTRMB >= '{0}' and A.AMOUNTRMB <= '{1}') or (A.AMOUNTUSD >= '{0}' and A.AMOUNTUSD <= '{1}'))", amount1.Trim(), amount2.Trim());
                    }
                    else if (amount1.Trim() != "" && amount2.Trim() == "")
                    {
                        // With only a lower bound, a row matches when either currency amount is at
                        // or above it.
                        strEndRows += string.Format(" AND (A.AMOUNTRMB >= '{0}' or A.AMOUNTUSD >= '{0}')", amount1.Trim());
                    }
                    else if (amount1.Trim() == "" && amount2.Trim() != "")
                    {
                        // With only an upper bound, a row matches when either currency amount is
                        // at or below it. A 0 amount in the unused currency therefore satisfies
                        // any non-negative bound.
                        strEndRows += string.Format(" AND (A.AMOUNTRMB <= '{0}' or A.AMOUNTUSD <= '{0}')", amount2.Trim());
                    }
                }
            }
            nopageSQL = nopageSQL + strEndRows;
            int iPageCount;
            // The single COUNT cell is parsed as the total that the pager uses.
            iPageCount = int.Parse(feePaySettleApplicationDA.GetDataSetBySql(nopageSQL).Tables[0].Rows[0][0].ToString());
            return iPageCount;
        }
        #endregion

        #region 获得查看 申请 的添加订单使用的列表
        /// <summary>
        /// Lists applications that can still be picked for settlement, without paging: status is
        /// not 3, 4 or 6, and at least one ch_fee_do line points to a fee not yet covered by CR and
        /// DR lines. Amounts shown are what remains after SETTLEUSD and SETTLERMB. The rows go
        /// through the same status mapping and object-literal output as the other lists.
        /// </summary>
        public string GetRecvApplicationSettleList()
        {
            DataTable dtTable;
            //搜索
            string strGetSearch;
            string strEndRows = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    strGetSearch = strSearch;
                    strGetSearch = strGetSearch.Replace("{", "");
                    strGetSearch = strGetSearch.Replace("}", "");
                    strGetSearch = strGetSearch.Replace("[", "");
                    strGetSearch = strGetSearch.Replace("]", "");
                    String[] strArraySearch = strGetSearch.Split(',');
                    String[] strSingleValue;
                    for (int k = 0; k < strArraySearch.Length; k++)
                    {
                        strSingleValue = strArraySearch[k].Split(':');
                        if (!strSingleValue[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strSingleValue[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strEndRows += string.Format(" AND convert(char(10),A.APPLYTIME,120) >= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strEndRows += string.Format(" AND convert(char(10),A.APPLYTIME,120) <= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strEndRows += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    // no matches the bill number, the cheque numbers of the
                                    // application's fees, or MBLNO of the VW_Settlement rows
                                    // behind those fees.
                                    strEndRows += string.Format(" AND (A.BILLNO LIKE '%{0}%' or A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where CHEQUENUM LIKE '%{0}%')) or A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where bsno in (select bsno from VW_Settlement where MBLNO LIKE '%{0}%')))) ", strSingleValue[1].Replace("\"", ""));
                                    break;

                            }
                        }
                    }
                }
            }

            // EXISTS keeps an application when some line d1 has no fee f whose AMOUNT equals the
            // summed AMOUNT of that fee's non-deleted CR or DR lines where AMOUNT equals DOAMOUNT.
            // A fee of 1000 with CR lines of 600 and 400 is covered and does not qualify, while
            // with only the 600 line it still qualifies. Remaining amounts treat a NULL settled
            // amount as 0, so 1000 with a NULL SETTLERMB shows 1000. OPLB comes from a TOP 1
            // without ORDER BY, so with several business numbers the server picks which one.
            string strSQL = " SELECT  A.GID,A.BILLNO,A.BILLSTATUS,A.CUSTOMERNAME,A.SETTLETYPE,A.AMOUNTUSD-isnull(A.SETTLEUSD,0) as AMOUNTUSD,(A.AMOUNTRMB-isnull(A.SETTLERMB,0)) as AMOUNTRMB,B.SHOWNAME as APPLICANT,A.APPLYTIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK ,OPLB=(SELECT top 1 OPLB FROM VW_Settlement WHERE BSNO=(SELECT top 1 C.BSNO FROM ch_fee_recvapplication as AA INNER JOIN ch_fee_do as B ON AA.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON B.FEEID = C.GID WHERE AA.BILLNO =A.BILLNO)) FROM ch_fee_recvapplication as A LEFT JOIN [user] as B ON A.APPLICANT = B.GID WHERE A.BILLSTATUS <> 3 AND A.BILLSTATUS <> 6 AND A.BILLSTATUS <> 4  AND (EXISTS (select gid from ch_fee_do d1 where  NOT EXISTS (select f.gid from (select feeid,sum(AMOUNT) as AMOUNT from (select feeid,AMOUNT from ch_fee_do where (billno like '%CR%' or billno like '%DR%') and (ISDELETED is null or ISDELETED=0) and AMOUNT=DOAMOUNT) as a group by a.feeid) as d LEFT OUTER JOIN ch_fee as f on f.gid=d.feeid where f.AMOUNT=d.AMOUNT and d1.FEEID=f.gid) and A.BILLNO=d1.BILLNO)) " + strEndRows + " ORDER BY A.APPLYTIME DESC ";

            T_ALL_DA taDA = new T_ALL_DA();
            // Runs through T_ALL_DA.GetExcuteSql, and only the first returned table is used.
            // SETTLETYPE is among the selected columns, so it is labelled as well.
            dtTable = getStatusNameTableBillStatus(taDA.GetExcuteSql(strSQL).Tables[0]);
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("rows:[");

            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                str.Append("{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                str.Append("data:[");
                str.Append("\"0\",");
                for (int j = 1; j < dtTable.Columns.Count; j++)
                {
                    string strValue = dtTable.Rows[i][j].ToString();
                    strValue = strValue.Replace("\r\n", "  ");
                    strValue = strValue.Replace("\n", "  ");
                    strValue = strValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    if (j == dtTable.Columns.Count - 1)
                    {
                        str.Append("\"" + strValue + "\"");

                    }
                    else
                    {
                        str.Append("\"" + strValue + "\",");
                    }
                }
                if (i == dtTable.Rows.Count - 1)
                {
                    str.Append("]}");
                }
                else
                {
                    str.Append("]},");
                }
            }
            str.Append("]");
            str.Append("}");
            return str.ToString();
        }
        #endregion

        #region 获得查看 收费申请列表
        /// <summary>
        /// Returns applications assigned to the current user as a workflow auditor, newest
        /// APPLYTIME first. It uses the same TOP / NOT IN paging and object-literal format as
        /// GetRecvApplicationList. The applicant name comes from an inner join on [user], so an
        /// application whose applicant has no user row is not listed.
        /// </summary>
        public string GetPayApplyAuditList()
        {
            FeePaySettleApplicationDA feePaySettleApplicationDA = new FeePaySettleApplicationDA();
            DataTable dtTable;
            //搜索
            string strGetSearch;
            string strEndRows = "";
            string strTopRows = "";
            string strSkipRows = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    strGetSearch = strSearch;
                    strGetSearch = strGetSearch.Replace("{", "");
                    strGetSearch = strGetSearch.Replace("}", "");
                    strGetSearch = strGetSearch.Replace("[", "");
                    strGetSearch = strGetSearch.Replace("]", "");
                    String[] strArraySearch = strGetSearch.Split(',');
                    String[] strSingleValue;
                    for (int k = 0; k < strArraySearch.Length; k++)
                    {
                        strSingleValue = strArraySearch[k].Split(':');
                        if (!strSingleValue[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strSingleValue[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strEndRows += string.Format(" AND convert(char(10),A.APPLYTIME,120) >= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strEndRows += string.Format(" AND convert(char(10),A.APPLYTIME,120) <= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strEndRows += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    // no matches the bill number, or MBLNO of the VW_Settlement
                                    // rows linked through the application's fee lines.
                                    strEndRows += string.Format(" AND (A.BILLNO LIKE '%{0}%' or A.BILLNO in (SELECT AA.BILLNO FROM ch_fee_recvapplication as AA INNER JOIN ch_fee_do as B ON AA.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON B.FEEID = C.GID where C.bsno in (SELECT bsno FROM VW_Settlement where mblno like '%{0}%')))", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "billstatus":
                                    String strStatusValue = strSingleValue[1].Replace("\"", "");
                                    int iStatusValue;
                                    if (strStatusValue.Trim() != "7")
                                    {
                                        if (int.TryParse(strStatusValue.Trim(), out iStatusValue))
                                        {
                                            strEndRows += string.Format(" AND A.billstatus={0} ", iStatusValue);
                                        }
                                    }
                                    break;

                            }
                        }
                    }
                }
                else
                {
                    // A blank search falls back to status 3 only, as in the matching count method.
                    strEndRows += " AND A.billstatus=3 ";
                }
            }
            else
            {
                strEndRows += " AND A.billstatus=3 ";
            }

            string strSQL = "";
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // Page 1 takes TOP pageSize. OPLB comes from any linked business number,
                    // because its TOP 1 has no ORDER BY.
                    strSQL = string.Format(" SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,A.CUSTOMERNAME,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME as APPLICANT,A.APPLYTIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK ,OPLB=(SELECT top 1 OPLB FROM VW_Settlement WHERE BSNO IN (SELECT C.BSNO FROM ch_fee_recvapplication as AA INNER JOIN ch_fee_do as B ON AA.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON B.FEEID = C.GID WHERE AA.BILLNO =A.BILLNO)) FROM ch_fee_recvapplication A inner JOIN [user] B ON A.APPLICANT = B.GID where A.BILLNO in  ( select A.BILLNO from workflow_do A inner join workflow_step B on A.STEPID=B.GID where B.AUDITOR='{1}') {2} ORDER BY APPLYTIME DESC","top "+iShowPage.ToString(),strUserID,strEndRows);
                }
                else
                {
                    // For page n above 1, the inner query takes TOP pageSize*(n-1) GIDs with the
                    // same auditor and search conditions, and the outer query excludes them. On
                    // page 2 with 15 rows per page, the first 15 GIDs are skipped and the next 15
                    // returned.
                    strSkipRows = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTopRows = "top " + iShowPage.ToString();

                    strSQL = string.Format(" SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,A.CUSTOMERNAME,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME as APPLICANT,A.APPLYTIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK ,OPLB=(SELECT top 1 OPLB FROM VW_Settlement WHERE BSNO IN (SELECT C.BSNO FROM ch_fee_recvapplication as AA INNER JOIN ch_fee_do as B ON AA.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON B.FEEID = C.GID WHERE AA.BILLNO =A.BILLNO)) FROM ch_fee_recvapplication A inner JOIN [user] B ON A.APPLICANT = B.GID where A.gid NOT IN  (SELECT {2} A.GID FROM ch_fee_recvapplication A  inner JOIN [user] B ON A.APPLICANT = B.GID where A.BILLNO in   ( select A.BILLNO from workflow_do A inner join workflow_step B on A.STEPID=B.GID where B.AUDITOR='{1}') {3}  ORDER BY APPLYTIME DESC) {3}  ORDER BY APPLYTIME DESC", strTopRows, strUserID, strSkipRows, strEndRows);
                }
            }
            else
            {
                // With invalid paging values every matching row is returned, unlike
                // GetRecvApplicationList, which returns none in that case.
                strSQL = string.Format(" SELECT A.GID,A.BILLNO,A.BILLSTATUS,A.CUSTOMERNAME,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME as APPLICANT,A.APPLYTIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK ,OPLB=(SELECT top 1 OPLB FROM VW_Settlement WHERE BSNO IN (SELECT C.BSNO FROM ch_fee_recvapplication as AA INNER JOIN ch_fee_do as B ON AA.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON B.FEEID = C.GID WHERE AA.BILLNO =A.BILLNO)) FROM ch_fee_recvapplication A inner JOIN [user] B ON A.APPLICANT = B.GID where A.BILLNO in  ( select A.BILLNO from workflow_do A inner join workflow_step B on A.STEPID=B.GID where B.AUDITOR='{0}') {1} ORDER BY APPLYTIME DESC", strUserID, strEndRows);
            }
            // Statuses are labelled before output, and the loop below writes the same shape as the
            // other lists.
            dtTable = getStatusNameTableBillStatus(feePaySettleApplicationDA.GetDataSetBySql(strSQL).Tables[0]);
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("rows:[");

            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                str.Append("{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                str.Append("data:[");
                str.Append("\"0\",");
                for (int j = 1; j < dtTable.Columns.Count; j++)
                {
                    string strValue = dtTable.Rows[i][j].ToString();
                    strValue = strValue.Replace("\r\n", "  ");
                    strValue = strValue.Replace("\n", "  ");
                    strValue = strValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    if (j == dtTable.Columns.Count - 1)
                    {
                        str.Append("\"" + strValue + "\"");

                    }
                    else
                    {
                        str.Append("\"" + strValue + "\",");
                    }
                }
                if (i == dtTable.Rows.Count - 1)
                {
                    str.Append("]}");
                }
                else
                {
                    str.Append("]},");
                }
            }
            str.Append("]");
            str.Append("}");
            return str.ToString();
        }
        #endregion

        #region 获得收费申请列表
        /// <summary>
        /// Returns every ch_fee_payapplication row in BILLNO descending order, with no search,
        /// paging or visible range. Unlike the other lists, line breaks are not replaced and only
        /// backslashes and double quotes are escaped. APPLICANT is the stored column value, not a
        /// looked-up name.
        /// </summary>
        public String GetPaySettleApplicationList()
        {
            FeePaySettleApplicationDA feePaySettleApplicationDA = new FeePaySettleApplicationDA();
            DataTable dtTable;
            string strSQL     = "SELECT GID,BILLNO,BILLSTATUS,CUSTOMERNAME,AMOUNTUSD,AMOUNTRMB,APPLICANT,APPLYTIME,REMARK FROM ch_fee_payapplication ORDER BY BILLNO DESC ";
            dtTable = getStatusNameTableBillStatus(feePaySettleApplicationDA.GetDataSetBySql(strSQL).Tables[0]);
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("rows:[");

            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                str.Append("{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                str.Append("data:[");
                str.Append("\"0\",");
                for (int j = 1; j < dtTable.Columns.Count; j++)
                {
                    // The last column is written without a trailing comma. The same escape order
                    // as elsewhere (backslash first) keeps added backslashes single.
                    if (j == dtTable.Columns.Count - 1)
                    {
                        str.Append("\"" + dtTable.Rows[i][j].ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
                    }
                    else
                    {
                        str.Append("\"" + dtTable.Rows[i][j].ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",");
                    }
                }
                if (i == dtTable.Rows.Count - 1)
                {
                    str.Append("]}");
                }
                else
                {
                    str.Append("]},");
                }
            }
            str.Append("]");
            str.Append("}");
            return str.ToString();
        }
        #endregion

        #region 获得发票结算
        /// <summary>
        /// Returns one page of settlements that have CR in BILLNO and ISDELETE not 1, filtered by
        /// search text and by the settlement-module visible range. getFeeSettlementBillStatus turns
        /// the BILLSTATUS, SETTLEMODE and SETTLETYPE codes into labels. Cheque numbers are looked
        /// up separately for RMB and non-RMB fees of each bill.
        /// </summary>
        public String GetPaySettlementList()
        {
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            DataTable dtTable;
            string strEndRows = "";
            string strTopRows = "";
            string strSecTopRows = "";
            string strSQL;

            //搜索
            string strGetSearch;
            string amount1 = "";
            string amount2 = "";

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    strGetSearch = strSearch;
                    strGetSearch = strGetSearch.Replace("{", "");
                    strGetSearch = strGetSearch.Replace("}", "");
                    strGetSearch = strGetSearch.Replace("[", "");
                    strGetSearch = strGetSearch.Replace("]", "");
                    String[] strArraySearch = strGetSearch.Split(',');
                    String[] strSingleValue;
                    for (int k = 0; k < strArraySearch.Length; k++)
                    {
                        strSingleValue = strArraySearch[k].Split(':');
                        if (!strSingleValue[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strSingleValue[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strEndRows += string.Format(" AND convert(char(10),A.SETTLETIME,120) >= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strEndRows += string.Format(" AND convert(char(10),A.SETTLETIME,120) <= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strEndRows += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    // no matches the bill number, the cheque numbers of fees on CR
                                    // lines, or MBLNO of those fees' business numbers; the pager
                                    // count parses the same condition.
                                    strEndRows += string.Format(" AND (A.BILLNO LIKE '%{0}%' or A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where CHEQUENUM LIKE '%{0}%') and BILLNO LIKE '%CR%') or A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where bsno in (select bsno from VW_Settlement where MBLNO LIKE '%{0}%')) and BILLNO LIKE '%CR%')) ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "amount1":
                                    amount1 = strSingleValue[1].Replace("\"", "");
                                    break;
                                case "amount2":
                                    amount2 = strSingleValue[1].Replace("\"", "");
                                    break;
                            }
                        }
                    }
                    //解析搜索关键词
                    if (amount1.Trim() != "" && amount2.Trim() != "")
                    {
                        // Same amount range rule as the count method: either currency inside the
                        // bounds keeps the row.
                        strEndRows += string.Format(" AND ((A.AMOUNTRMB >= '{0}' and A.AMOUNTRMB <= '{1}') or (A.AMOUNTUSD >= '{0}' and A.AMOUNTUSD <= '{1}'))", amount1.Trim(), amount2.Trim());
                    }
                    else if (amount1.Trim() != "" && amount2.Trim() == "")
                    {
                        strEndRows += string.Format(" AND (A.AMOUNTRMB >= '{0}' or A.AMOUNTUSD >= '{0}')", amount1.Trim());
                    }
                    else if (amount1.Trim() == "" && amount2.Trim() != "")
                    {
                        strEndRows += string.Format(" AND (A.AMOUNTRMB <= '{0}' or A.AMOUNTUSD <= '{0}')", amount2.Trim());
                    }
                }
            }

            // Both skip and take fragments are reset here and set only in the later-page branch.
            strTopRows = "";
            strSecTopRows = "";
            String strSQLSearchVisRange = "";
            UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleList");
            if (userAuthorityManage.OperateType != AuthorityType.NULL)
            {
                // Uses module PAYSETTLELIST, the same as the count and export, so all three see
                // the same visible rows.
                strSQLSearchVisRange = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.PAYSETTLELIST, strShowName, strCompanyID, strDeptName, strUserID);
            }
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // CHEQUENUM takes a cheque number from an RMB fee of the bill, and
                    // CHEQUENUMUSD takes one from any non-RMB fee. ISNULL shows an empty string
                    // when none exists. Range and search conditions are concatenated into the
                    // text, so only {0} is substituted by string.Format.
                    strSQL = string.Format(" SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE, CHEQUENUM=isnull((select top 1 CHEQUENUM from ch_fee where CURRENCY='RMB' and gid in (select feeid from ch_fee_do where billno=A.billno)),''), CHEQUENUMUSD=isnull((select top 1 CHEQUENUM from ch_fee where CURRENCY<>'RMB' and gid in (select feeid from ch_fee_do where billno=A.billno)),''),A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK "
                            + " FROM ch_fee_settlement as A LEFT JOIN [user] as B ON A.SETTLEUSER = B.GID "
                            + " WHERE BILLNO LIKE '%CR%' AND ISNULL(A.ISDELETE,0) <> 1 " + strSQLSearchVisRange + strEndRows + " ORDER BY BILLNO DESC ", "top " + iShowPage.ToString());
                }
                else
                {
                    // The inner query repeats the range and search conditions so that the excluded
                    // GIDs are exactly those of the earlier pages. On page 4 with 10 rows per
                    // page, 30 GIDs are excluded and rows 31 to 40 are returned.
                    strSecTopRows = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTopRows = "top " + iShowPage.ToString();
                    strSQL = string.Format(" SELECT {0} A.GID,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE, CHEQUENUM=isnull((select top 1 CHEQUENUM from ch_fee where CURRENCY='RMB' and gid in (select feeid from ch_fee_do where billno=A.billno)),''), CHEQUENUMUSD=isnull((select top 1 CHEQUENUM from ch_fee where CURRENCY<>'RMB' and gid in (select feeid from ch_fee_do where billno=A.billno)),''),A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK "
                            + " FROM ch_fee_settlement as A LEFT JOIN [user] as B ON A.SETTLEUSER = B.GID "
                            + " WHERE BILLNO LIKE '%CR%' AND ISNULL(A.ISDELETE,0) <> 1 AND A.GID NOT IN "
                            + " (SELECT {1} A.GID FROM ch_fee_settlement A WHERE A.BILLNO LIKE '%CR%' AND ISNULL(A.ISDELETE,0) <> 1 " + strSQLSearchVisRange + strEndRows + " ORDER BY A.BILLNO DESC ) " + strSQLSearchVisRange + strEndRows + " ORDER BY BILLNO DESC ", strTopRows, strSecTopRows);
                }
            }
            else
            {
                // Without valid paging values all matching settlements are returned.
                strSQL = "  SELECT A.GID,A.BILLNO,A.BILLSTATUS,A.SETTLEMODE,A.CUSTOMERNAME,A.SETTLETYPE, CHEQUENUM=isnull((select top 1 CHEQUENUM from ch_fee where CURRENCY='RMB' and gid in (select feeid from ch_fee_do where billno=A.billno)),''), CHEQUENUMUSD=isnull((select top 1 CHEQUENUM from ch_fee where CURRENCY<>'RMB' and gid in (select feeid from ch_fee_do where billno=A.billno)),''),A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK "
                      + " FROM ch_fee_settlement as A LEFT JOIN [user] as B ON A.SETTLEUSER = B.GID "
                      + " WHERE BILLNO LIKE '%CR%' AND ISNULL(A.ISDELETE,0) <> 1 " + strSQLSearchVisRange + strEndRows + " ORDER BY A.BILLNO DESC ";
            }

            // Uses FeeSettlementDA and the settlement label mapping, whose BILLSTATUS labels
            // differ from those used for applications.
            dtTable = getFeeSettlementBillStatus(feeSettlementDA.GetExcuteSql(strSQL).Tables[0]);
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("rows:[");

            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                str.Append("{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                str.Append("data:[");
                str.Append("\"0\",");
                for (int j = 1; j < dtTable.Columns.Count; j++)
                {
                    string strValue = dtTable.Rows[i][j].ToString();
                    strValue = strValue.Replace("\r\n", "  ");
                    strValue = strValue.Replace("\n", "  ");
                    strValue = strValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    if (j == dtTable.Columns.Count - 1)
                    {
                        str.Append("\"" + strValue + "\"");

                    }
                    else
                    {
                        str.Append("\"" + strValue + "\",");
                    }
                }
                if (i == dtTable.Rows.Count - 1)
                {
                    str.Append("]}");
                }
                else
                {
                    str.Append("]},");
                }
            }
            str.Append("]");
            str.Append("}");
            return str.ToString();
        }
        #endregion

        #region 获得发票结算 Excel
        /// <summary>
        /// Builds the settlement export query without running it and returns its text. Search and
        /// visible range are applied as in GetPaySettlementList, except that no matches only the
        /// bill number. CASE expressions in the SQL label the code columns the way
        /// getFeeSettlementBillStatus does, and the GID and cheque columns are left out.
        /// </summary>
        public String GetPaySettlementListExcel()
        {
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            string strEndRows = "";
            string amount1 = "";
            string amount2 = "";
            //搜索
            string strGetSearch;

            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    strGetSearch = strSearch;
                    strGetSearch = strGetSearch.Replace("{", "");
                    strGetSearch = strGetSearch.Replace("}", "");
                    strGetSearch = strGetSearch.Replace("[", "");
                    strGetSearch = strGetSearch.Replace("]", "");
                    String[] strArraySearch = strGetSearch.Split(',');
                    String[] strSingleValue;
                    for (int k = 0; k < strArraySearch.Length; k++)
                    {
                        strSingleValue = strArraySearch[k].Split(':');
                        if (!strSingleValue[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strSingleValue[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strEndRows += string.Format(" AND convert(char(10),A.SETTLETIME,120) >= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "etime":
                                    strEndRows += string.Format(" AND convert(char(10),A.SETTLETIME,120) <= '{0}' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "cus":
                                    strEndRows += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "no":
                                    // Here no is a plain bill number match, without the cheque and
                                    // MBLNO alternatives.
                                    strEndRows += string.Format(" AND A.BILLNO LIKE '%{0}%'", strSingleValue[1].Replace("\"", ""));
                                    break;
                                case "amount1":
                                    amount1 = strSingleValue[1].Replace("\"", "");
                                    break;
                                case "amount2":
                                    amount2 = strSingleValue[1].Replace("\"", "");
                                    break;
                            }
                        }
                    }
                    //解析搜索关键词
                    if (amount1.Trim() != "" && amount2.Trim() != "")
                    {
                        // Amount bounds behave as in the paged list: either currency inside the
                        // range.
                        strEndRows += string.Format(" AND ((A.AMOUNTRMB >= '{0}' and A.AMOUNTRMB <= '{1}') or (A.AMOUNTUSD >= '{0}' and A.AMOUNTUSD <= '{1}'))", amount1.Trim(), amount2.Trim());
                    }
                    else if (amount1.Trim() != "" && amount2.Trim() == "")
                    {
                        strEndRows += string.Format(" AND (A.AMOUNTRMB >= '{0}' or A.AMOUNTUSD >= '{0}')", amount1.Trim());
                    }
                    else if (amount1.Trim() == "" && amount2.Trim() != "")
                    {
                        strEndRows += string.Format(" AND (A.AMOUNTRMB <= '{0}' or A.AMOUNTUSD <= '{0}')", amount2.Trim());
                    }
                }
            }
            String strSQL = "";
            String strSQLSearchVisRange = "";
            UserAuthorityManage userAuthorityManage = new UserAuthorityManage(strUserID, "modRecvSettleList");
            if (userAuthorityManage.OperateType != AuthorityType.NULL)
            {
                // Same module and visible-range fragment as the paged list and its count.
                strSQLSearchVisRange = userAuthorityManage.GetVisibleRangeSql(userAuthorityManage.VisibleType, ModuleType.PAYSETTLELIST, strShowName, strCompanyID, strDeptName, strUserID);
            }
            // The CASE branches give the same labels as getFeeSettlementBillStatus for BILLSTATUS
            // 1 to 3, SETTLEMODE 1 to 4 and SETTLETYPE 1 to 5, and an empty string for any other
            // code.
            strSQL = " SELECT  A.BILLNO,case A.BILLSTATUS when 1 then '锁定' when 2 then '未锁定' when 3 then '结算撤销' else '' end as BILLSTATUS,case A.SETTLEMODE when 1 then '申请' when 2 then '自由' when 3 then '发票' when 4 then '流程' else '' end as SETTLEMODE,A.CUSTOMERNAME,case A.SETTLETYPE when 1 then '现金' when 2 then '发票' when 3 then '电汇' when 4 then '转账' when 5 then '承兑汇票' else '' end as SETTLETYPE,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK "
                   + " FROM ch_fee_settlement as A LEFT JOIN [user] as B ON A.SETTLEUSER = B.GID "
                   + " WHERE BILLNO LIKE '%CR%' AND ISNULL(A.ISDELETE,0) <> 1 " + strSQLSearchVisRange + strEndRows + " ORDER BY BILLNO DESC ";
            // Trim removes the leading space of the statement.
            return strSQL.Trim();
        }
        #endregion

        #region 获取搜索订单结果
        /// <summary>
        /// Searches VW_Settlement for business numbers that have at least one fee with no ch_fee_do
        /// line and FEESTATUS 0 or 8, narrowed by the keys bno, bt, et, ves and voy. It doubles
        /// single quotes itself in the raw text it is given. The result uses the rows/data shape
        /// with BSNO as id and CUSTOMERNAME, MBLNO and HBLNO as data.
        /// </summary>
        public String GetSeaeOrderBySearch(string tempSearch)
        {
            // Quotes are doubled before the brackets are removed, and the pieces then go into SQL
            // string literals.
            tempSearch = tempSearch.Replace("'", "''");
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string strGetSearch = tempSearch;
            String[] strArraySearch = strGetSearch.Split(',');
            String[] strSingleValue;
            string searchSQL = "";
            for (int k = 0; k < strArraySearch.Length; k++)
            {
                strSingleValue = strArraySearch[k].Split(':');
                // A blank value adds nothing, and a piece without a colon throws
                // IndexOutOfRangeException, as in the other parsers.
                if (!strSingleValue[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (strSingleValue[0].Replace("\"", ""))
                    {
                        case "bno":
                            // bno matches any of five reference columns of the view row.
                            searchSQL += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%' or CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%')", strSingleValue[1].Replace("\"", ""));
                            break;
                        case "bt":
                            // bt and et give an inclusive ETD range, and the value is placed as a
                            // quoted literal.
                            searchSQL += string.Format(" AND ETD >= '{0}' ", strSingleValue[1].Replace("\"", ""));
                            break;
                        case "et":
                            searchSQL += string.Format(" AND ETD <= '{0}' ", strSingleValue[1].Replace("\"", ""));
                            break;
                        case "ves":
                            // Vessel and voyage are matched as substrings anywhere in the text.
                            searchSQL += string.Format(" AND VESSEL LIKE '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                            break;
                        case "voy":
                            searchSQL += string.Format(" AND VOYNO LIKE '%{0}%' ", strSingleValue[1].Replace("\"", ""));
                            break;
                    }
                }
            }

            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            DataTable dtTable;
            // The LEFT JOIN with FEEID IS NULL keeps fees that no ch_fee_do row refers to, and the
            // fee status condition applies to those same fee rows. The search fragment is appended
            // at the end of the outer WHERE on VW_Settlement.
            string strSQL = "SELECT BSNO, CUSTOMERNAME,MBLNO,HBLNO FROM VW_Settlement WHERE 1 > 0 AND BSNO IN ( SELECT BSNO FROM ch_fee WHERE GID IN(SELECT A.GID FROM ch_fee as A LEFT JOIN ch_fee_do as B ON A.GID = B.FEEID WHERE FEEID IS NULL) AND (FEESTATUS = 8 OR FEESTATUS = 0))" + searchSQL;
            // The raw table is used with no status mapping, because none of the selected columns
            // is a code.
            dtTable = feeSettlementDA.GetExcuteSql(strSQL).Tables[0];
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("rows:[");

            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                str.Append("{id:\"" + dtTable.Rows[i][0].ToString() + "\",");
                str.Append("data:[");
                str.Append("\"0\",");
                for (int j = 1; j < dtTable.Columns.Count; j++)
                {

                    if (j == dtTable.Columns.Count - 1)
                    {
                        // Values are written as they are, without the line-break replacement and
                        // escaping of the other lists.
                        str.Append("\"" + dtTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        str.Append("\"" + dtTable.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dtTable.Rows.Count - 1)
                {
                    str.Append("]}");
                }
                else
                {
                    str.Append("]},");
                }
            }
            str.Append("]");
            str.Append("}");
            return str.ToString();
        }
        #endregion

        #region 获取发票结算列表的状态
        /// <summary>
        /// Copies a settlement table into a new one in which BILLSTATUS, SETTLEMODE and SETTLETYPE
        /// become string columns holding labels, while other columns keep their type and value.
        /// Columns are created while the first row is handled, so an empty input gives a table with
        /// no columns. Column order is unchanged, which the index-based output depends on.
        /// </summary>
        private DataTable getFeeSettlementBillStatus(DataTable tempTable)
        {
            DataTable sourceTable = tempTable;
            DataTable dTable = new DataTable();
            int icount = 0;
            for (int i = 0; i < sourceTable.Rows.Count; i++)
            {
                // icount makes the column set be built only once, on the first row.
                if (icount == 0)
                {
                    for (int m = 0; m < sourceTable.Columns.Count; m++)
                    {
                        if (sourceTable.Columns[m].ColumnName.Equals("BILLSTATUS"))
                        {
                            DataColumn dColumn = new DataColumn();
                            dColumn.ColumnName = sourceTable.Columns[m].ColumnName;
                            // Label columns are created as strings because they receive text
                            // instead of the numeric code.
                            dColumn.DataType = System.Type.GetType("System.String");
                            dTable.Columns.Add(dColumn);
                        }
                        else if (sourceTable.Columns[m].ColumnName.Equals("SETTLEMODE"))
                        {
                            DataColumn dColumn = new DataColumn();
                            dColumn.ColumnName = sourceTable.Columns[m].ColumnName;
                            dColumn.DataType = System.Type.GetType("System.String");
                            dTable.Columns.Add(dColumn);
                        }
                        else if (sourceTable.Columns[m].ColumnName.Equals("SETTLETYPE"))
                        {
                            DataColumn dColumn = new DataColumn();
                            dColumn.ColumnName = sourceTable.Columns[m].ColumnName;
                            dColumn.DataType = System.Type.GetType("System.String");
                            dTable.Columns.Add(dColumn);
                        }
                        else
                        {
                            DataColumn dColumn = new DataColumn();
                            dColumn.ColumnName = sourceTable.Columns[m].ColumnName;
                            dColumn.DataType = sourceTable.Columns[m].DataType;
                            dTable.Columns.Add(dColumn);
                        }

                    }
                    icount = 1;
                }
                DataRow dRow = dTable.NewRow();
                for (int k = 0; k < sourceTable.Columns.Count; k++)
                {
                    if (sourceTable.Columns[k].ColumnName.Equals("BILLSTATUS"))
                    {
                        // int.Parse on the cell text throws FormatException for DBNull, whose text
                        // is empty, so these columns must hold numbers. Codes without a case keep
                        // the empty label.
                        int iStatus = int.Parse(sourceTable.Rows[i][k].ToString());
                        String strStatus = "";
                        switch (iStatus)
                        {
                            case 1:
                                strStatus = "锁定";
                                break;
                            case 2:
                                strStatus = "未锁定";
                                break;
                            case 3:
                                strStatus = "结算撤销";
                                break;
                        }
                        dRow[sourceTable.Columns[k].ColumnName] = strStatus;
                    }
                    else if (sourceTable.Columns[k].ColumnName.Equals("SETTLEMODE"))
                    {
                        // SETTLEMODE codes 1 to 4 map to labels, and other codes give an empty
                        // string.
                        int iStatus = int.Parse(sourceTable.Rows[i][k].ToString());
                        String strStatus = "";
                        switch (iStatus)
                        {
                            case 1:
                                strStatus = "申请";
                                break;
                            case 2:
                                strStatus = "自由";
                                break;
                            case 3:
                                strStatus = "发票";
                                break;
                            case 4:
                                strStatus = "流程";
                                break;
                        }
                        dRow[sourceTable.Columns[k].ColumnName] = strStatus;
                    }
                    else if (sourceTable.Columns[k].ColumnName.Equals("SETTLETYPE"))
                    {
                        // SETTLETYPE codes 1 to 5 map to labels, and other codes give an empty
                        // string.
                        int iStatus = int.Parse(sourceTable.Rows[i][k].ToString());
                        String strStatus = "";
                        switch (iStatus)
                        {
                            case 1:
                                strStatus = "现金";
                                break;
                            case 2:
                                strStatus = "发票";
                                break;
                            case 3:
                                strStatus = "电汇";
                                break;
                            case 4:
                                strStatus = "转账";
                                break;
                            case 5:
                                strStatus = "承兑汇票";
                                break;
                        }
                        dRow[sourceTable.Columns[k].ColumnName] = strStatus;
                    }
                    else
                    {
                        // Other cells are copied as objects, so DBNull stays DBNull and prints as
                        // an empty string later.
                        dRow[sourceTable.Columns[k].ColumnName] = sourceTable.Rows[i][k];
                    }
                }
                // Rows keep the source order, so the ORDER BY of the query still holds.
                dTable.Rows.Add(dRow);
            }
            return dTable;
        }
        #endregion

        #region 获取收费申请列表的状态
        /// <summary>
        /// Reshapes a table the same way as getFeeSettlementBillStatus, but BILLSTATUS uses the
        /// application labels for codes 0 to 6. The SETTLEMODE and SETTLETYPE branches take effect
        /// only for queries that select those columns, such as GetRecvApplicationSettleList with
        /// SETTLETYPE.
        /// </summary>
        private DataTable getStatusNameTableBillStatus(DataTable tempTable)
        {
            DataTable sourceTable = tempTable;
            DataTable dTable = new DataTable();
            int icount = 0;
            for (int i = 0; i < sourceTable.Rows.Count; i++)
            {
                // Columns are built on the first row only, so zero input rows give a table with no
                // columns and an empty rows array.
                if (icount == 0)
                {
                    for (int m = 0; m < sourceTable.Columns.Count; m++)
                    {
                        if (sourceTable.Columns[m].ColumnName.Equals("BILLSTATUS"))
                        {
                            DataColumn dColumn = new DataColumn();
                            dColumn.ColumnName = sourceTable.Columns[m].ColumnName;
                            dColumn.DataType = System.Type.GetType("System.String");
                            dTable.Columns.Add(dColumn);
                        }
                        else if (sourceTable.Columns[m].ColumnName.Equals("SETTLEMODE"))
                        {
                            DataColumn dColumn = new DataColumn();
                            dColumn.ColumnName = sourceTable.Columns[m].ColumnName;
                            dColumn.DataType = System.Type.GetType("System.String");
                            dTable.Columns.Add(dColumn);
                        }
                        else if (sourceTable.Columns[m].ColumnName.Equals("SETTLETYPE"))
                        {
                            DataColumn dColumn = new DataColumn();
                            dColumn.ColumnName = sourceTable.Columns[m].ColumnName;
                            dColumn.DataType = System.Type.GetType("System.String");
                            dTable.Columns.Add(dColumn);
                        }
                        else
                        {
                            DataColumn dColumn = new DataColumn();
                            dColumn.ColumnName = sourceTable.Columns[m].ColumnName;
                            dColumn.DataType = sourceTable.Columns[m].DataType;
                            dTable.Columns.Add(dColumn);
                        }
                    }
                    icount = 1;
                }
                DataRow dRow = dTable.NewRow();
                for (int k = 0; k < sourceTable.Columns.Count; k++)
                {
                    if (sourceTable.Columns[k].ColumnName.Equals("BILLSTATUS"))
                    {
                        // These codes match the numbers used elsewhere in this page: 3 is set when
                        // a workflow starts, 4 is hidden by default and reported as settled, and 6
                        // is required for a resubmission.
                        int iStatus = int.Parse(sourceTable.Rows[i][k].ToString());
                        String strStatus = "";
                        switch (iStatus)
                        {
                            case 0:
                                strStatus = "已审批";
                                break;
                            case 1:
                                strStatus = "未提交";
                                break;
                            case 2:
                                strStatus = "已提交";
                                break;
                            case 3:
                                strStatus = "审批中";
                                break;
                            case 4:
                                strStatus = "已结算";
                                break;
                            case 5:
                                strStatus = "部分结算";
                                break;
                            case 6:
                                strStatus = "审核驳回";
                                break;
                        }
                        // An unknown code such as 7 leaves the label empty.
                        dRow[sourceTable.Columns[k].ColumnName] = strStatus;
                    }
                    else if (sourceTable.Columns[k].ColumnName.Equals("SETTLEMODE"))
                    {
                        int iStatus = int.Parse(sourceTable.Rows[i][k].ToString());
                        String strStatus = "";
                        switch (iStatus)
                        {
                            case 1:
                                strStatus = "申请";
                                break;
                            case 2:
                                strStatus = "自由";
                                break;
                            case 3:
                                strStatus = "发票";
                                break;
                            case 4:
                                strStatus = "流程";
                                break;
                        }
                        dRow[sourceTable.Columns[k].ColumnName] = strStatus;
                    }
                    else if (sourceTable.Columns[k].ColumnName.Equals("SETTLETYPE"))
                    {
                        int iStatus = int.Parse(sourceTable.Rows[i][k].ToString());
                        String strStatus = "";
                        switch (iStatus)
                        {
                            case 1:
                                strStatus = "现金";
                                break;
                            case 2:
                                strStatus = "发票";
                                break;
                            case 3:
                                strStatus = "电汇";
                                break;
                            case 4:
                                strStatus = "转账";
                                break;
                            case 5:
                                strStatus = "承兑汇票";
                                break;
                        }
                        dRow[sourceTable.Columns[k].ColumnName] = strStatus;
                    }
                    else
                    {
                        // Non-code cells are copied unchanged.
                        dRow[sourceTable.Columns[k].ColumnName] = sourceTable.Rows[i][k];
                    }
                }
                dTable.Rows.Add(dRow);
            }
            return dTable;
        }
        #endregion

        #region 覆盖保存的申请
        /// <summary>
        /// Turns a saved run settlement into an application, then starts the approval workflow
        /// chosen from stroplb and from whether the run's lines span more than one OPLBNAME. It
        /// returns the data layer's submit result. The workflow, status and message steps run only
        /// after a result of 1 and report nothing back. A log entry follows every successful
        /// submit, even when no workflow is found.
        /// </summary>
        private int PostSavedPaySettleApplication(string tempRunSettleGID)
        {
            int iResult = 0;
            T_ALL_DA all = new T_ALL_DA();
            int j = 0;
            FeePaySettleApplicationDA feePaySettleApplicationDA = new FeePaySettleApplicationDA();
            //查是否有不一样的业务类型
            DataSet oplbSet = all.GetAllSQL("select gid,OPLBNAME=(select top 1 OPLBNAME from VW_Settlement where bsno=run_fee_do.bsno),bsno,mblno from [run_fee_do] where runsettleid='" + tempRunSettleGID.Trim().Replace("'", "''") + "'");
            // j counts the lines whose OPLBNAME differs from the first line's, not the distinct
            // names. Names X, Y, Y give j = 2, and any j above 0 selects the combined workflow
            // where one exists. With one line or none, j stays 0.
            if (oplbSet != null && oplbSet.Tables[0].Rows.Count > 1)
            {
                string oplbName = oplbSet.Tables[0].Rows[0]["OPLBNAME"].ToString().Trim();
                for (int i = 1; i < oplbSet.Tables[0].Rows.Count; i++)
                {
                    if (oplbName != oplbSet.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim())
                    {
                        j++;
                    }
                }
            }
            // A fresh GUID becomes the application id, so the bill number generated by the data
            // layer can be read back with it.
            String paySettleAppID = System.Guid.NewGuid().ToString();
            iResult = feePaySettleApplicationDA.PostSavedPaySettleRequest(paySettleAppID, tempRunSettleGID, strUserID, "", strCompanyID);
            if (iResult == 1)
            {
                // The bill number goes into the shared field, and the workflow rows, messages and
                // log below read it from there.
                strBillNO = feePaySettleApplicationDA.GetBillNoByPaySettleAppID(paySettleAppID);
                // stroplb may be absent from the query string, and the empty string matches none
                // of the branches below.
                stroplb = stroplb ?? "";
                WorkFlowHelper workFlowHelper = new WorkFlowHelper();
                // If no branch matches, workFlowEntity stays this empty entity, which is not null.
                WorkFlowEntity workFlowEntity = new WorkFlowEntity();

                // op_seae, op_zenmerio, op_apply and op_bulk each have their own workflow when j
                // is 0 and use FeeSeaAllPaySettleAudit otherwise. The tmswl, wms and import_main
                // types ignore j.
                if (stroplb.ToLower() == "op_seae")
                {
                    if (j == 0)
                    {
                        workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.PAYSETTLEAUDIT, strCompanyID);
                    }
                    else
                    {
                        workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                else if (stroplb.ToLower() == "op_zenmerio")
                {
                    if (j == 0)
                    {
                        workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.ZenmerioPAYSETTLEAUDIT, strCompanyID);
                    }
                    else
                    {
                        workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead")
                {
                    // Both tmswlbshead and tmswlpchead share one workflow type.
                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.tValreRelPAYSETTLEAUDIT, strCompanyID);
                }
                else if (stroplb.ToLower() == "wms_fee" || stroplb.ToLower() == "wms" || stroplb.ToLower() == "wms_out")
                {
                    // The three wms variants share one workflow type.
                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.PritevikPAYSETTLEAUDIT, strCompanyID);
                }
                else if (stroplb.ToLower() == "import_main")
                {
                    // import_main always uses FeeSeaAllPaySettleAudit, whatever j is.
                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                }
                else if (stroplb.ToLower() == "op_apply")
                {
                    if (j == 0)
                    {
                        workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.APPLYPAYSETTLEAUDIT, strCompanyID);
                    }
                    else
                    {
                        workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                else if (stroplb.ToLower() == "op_bulk")
                {
                    if (j == 0)
                    {
                        workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.BULKPAYSETTLEAUDIT, strCompanyID);
                    }
                    else
                    {
                        workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                    }
                }
                // Collects the step-1 workflow rows so they are inserted in one call.
                IList<WorkFlowDoEntity> workFlowDoEntities = new List<WorkFlowDoEntity>();
                if (workFlowEntity != null)
                {
                    IList<MessageEntity> messageEntities = new List<MessageEntity>();
                    MessageDA messageDA = new MessageDA();
                    WorkFlowDoEntity workFlowDoEntity = null;

                    WorkFlowDoDA workFlowDoDA = new WorkFlowDoDA();
                    // Looks up an existing instance of this workflow for the bill number.
                    workFlowDoEntity = workFlowDoDA.GetSigleWorkFlowDoByBillNO(workFlowEntity.GID, strBillNO);
                    if (workFlowDoEntity == null)
                    {
                        if (workFlowDoEntity.GID == null)
                        {
                            foreach (WorkFlowStepEntity step in workFlowEntity.WorkFlowSteps)
                            {
                                if (step.StepNO == 1)
                                {
                                    #region 工作流创建
                                    WorkFlowDoEntity workFlowDo = new WorkFlowDoEntity();
                                    workFlowDo.GID = System.Guid.NewGuid().ToString();
                                    workFlowDo.WorkFlowID = workFlowEntity.GID;
                                    workFlowDo.StepID = step.GID;
                                    workFlowDo.StepNO = step.StepNO;
                                    workFlowDo.Auditor = step.Auditor;
                                    workFlowDo.BillNO = strBillNO;
                                    workFlowDo.IsFinish = false;
                                    workFlowDo.Applicant = strUserID;
                                    workFlowDoEntities.Add(workFlowDo);
                                    #endregion

                                    #region 创建消息
                                    MessageEntity messageEntity = new MessageEntity();
                                    messageEntity.GID = System.Guid.NewGuid().ToString();
                                    if (j == 0)
                                    {
                                        messageEntity.Name = @"FeePayAudit";
                                    }
                                    else
                                    {
                                        messageEntity.Name = @"FeeSeaAllPaySettleAudit";
                                    }
                                    messageEntity.Description = "收费申请审核";
                                    messageEntity.IsRead = false;
                                    messageEntity.ReadCount = 0;
                                    messageEntity.MessageContent = strShowName + " 业务编号：" + strBillNO + " 提交待审核 [收费申请] ";
                                    messageEntity.TaskID = strBillNO;
                                    messageEntity.Receiver = step.Auditor;
                                    messageEntity.TaskUrl = @"settlements/feepayaudit.aspx";
                                    messageEntity.Type = messageDA.GetMessageType(MessageType.FEEPAYAPP);
                                    messageEntity.RecvType = 2;
                                    messageEntities.Add(messageEntity);
                                    #endregion
                                }
                            }
                            workFlowDoDA.InsertWorkFlowDo(workFlowDoEntities);
                            feePaySettleApplicationDA.UpdatePayApplicationStatus(strBillNO, 3, strCompanyID);
                            if (messageEntities.Count > 0)
                            {
                                messageDA.CreateMessage(MessageType.FEEPAYAPP, messageEntities);
                            }
                        }
                    }
                    else
                    {
                        // A returned entity with a null GID means no instance exists yet. Only
                        // steps with StepNO 1 get a workflow_do row and a message. If no step is
                        // numbered 1, nothing is inserted, but the status is still set to 3.
                        if (workFlowDoEntity.GID == null)
                        {
                            foreach (WorkFlowStepEntity step in workFlowEntity.WorkFlowSteps)
                            {
                                if (step.StepNO == 1)
                                {
                                    #region 工作流创建
                                    WorkFlowDoEntity workFlowDo = new WorkFlowDoEntity();
                                    workFlowDo.GID = System.Guid.NewGuid().ToString();
                                    workFlowDo.WorkFlowID = workFlowEntity.GID;
                                    workFlowDo.StepID = step.GID;
                                    workFlowDo.StepNO = step.StepNO;
                                    // Falls back to DefaultAuditor when the step has no fixed
                                    // auditor.
                                    workFlowDo.Auditor = (step.Auditor == null) ? step.DefaultAuditor : step.Auditor;
                                    // Fee, business number and query fields are set to empty
                                    // values because the row is tied to the whole bill.
                                    workFlowDo.FeeID = "";
                                    workFlowDo.BSNO = "";
                                    workFlowDo.FeeStatus = 0;
                                    workFlowDo.DoQuerySql = "";
                                    workFlowDo.BillNO = strBillNO;
                                    workFlowDo.IsFinish = false;
                                    workFlowDo.Applicant = strUserID;
                                    workFlowDoEntities.Add(workFlowDo);
                                    #endregion

                                    #region 创建消息
                                    MessageEntity messageEntity = new MessageEntity();
                                    messageEntity.GID = System.Guid.NewGuid().ToString();
                                    // The message name follows j the same way the workflow choice
                                    // does: FeePayAudit when all lines share one OPLBNAME.
                                    if (j == 0)
                                    {
                                        messageEntity.Name = @"FeePayAudit";
                                    }
                                    else
                                    {
                                        messageEntity.Name = @"FeeSeaAllPaySettleAudit";
                                    }
                                    messageEntity.Description = "收费申请审核";
                                    messageEntity.IsRead = false;
                                    messageEntity.ReadCount = 0;
                                    // The message text names the submitter and the bill number,
                                    // and TaskID carries the bill number.
                                    messageEntity.MessageContent = strShowName + " 业务编号：" + strBillNO + " 提交待审核 [收费申请] ";
                                    messageEntity.TaskID = strBillNO;
                                    messageEntity.Receiver = step.Auditor;
                                    messageEntity.TaskUrl = @"settlements/feepayaudit.aspx";
                                    // The message type is looked up for FEEPAYAPP, the same type
                                    // CreateMessage receives below.
                                    messageEntity.Type = messageDA.GetMessageType(MessageType.FEEPAYAPP);
                                    messageEntity.RecvType = 2;
                                    messageEntities.Add(messageEntity);
                                    #endregion
                                }
                            }
                            // Workflow rows are inserted first, then the application status is set
                            // to 3, then the messages are created. Messages are skipped when no
                            // step 1 exists.
                            workFlowDoDA.InsertWorkFlowDo(workFlowDoEntities);
                            feePaySettleApplicationDA.UpdatePayApplicationStatus(strBillNO, 3, strCompanyID);
                            if (messageEntities.Count > 0)
                            {
                                messageDA.CreateMessage(MessageType.FEEPAYAPP, messageEntities);
                            }
                        }
                    }
                }

                #region 填写日志
                LogEntity logEntity = new LogEntity();
                logEntity.GID = System.Guid.NewGuid().ToString();
                logEntity.Name = "添加收费申请信息";
                logEntity.LogType = "INSERT 插入操作";
                logEntity.CreateUserID = strUserID;
                // The log text is the display name followed by the insert template filled with the
                // module label and the bill number.
                logEntity.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.INSERT), "收费申请", "申请编号:" + strBillNO);
                Logger.Instance.WriteLog(logEntity);
                #endregion
            }
            // Only the submit result is returned, so a missing workflow does not change the value
            // written to the response.
            return iResult;
        }
        #endregion

        #region 重新发起审批

        /// <summary>
        /// Resubmits an application in status 6. It returns -4 when no application with the GID
        /// exists, -5 when its status is any other value, and otherwise the result of
        /// PostRejectPaySettleApplication. On 1 it repeats the workflow choice, step-1 creation,
        /// status update and messaging of PostSavedPaySettleApplication. Its mixed-type count j
        /// comes from the application's fees instead of run_fee_do.
        /// </summary>
        private int RePostRejectPaySettleApplication(string tempPaySettleAppGID)
        {
            int iResult = 0;
            FeePaySettleApplicationDA feePaySettleApplicationDA = new FeePaySettleApplicationDA();
            T_ALL_DA all = new T_ALL_DA();
            int j = 0;
            FeePayApplicationEntity feePayApplicationEntity = feePaySettleApplicationDA.GetFeePayApplicationByGID(tempPaySettleAppGID);
            if (feePayApplicationEntity != null)
            {
                // Both a null entity and an entity without a GID lead to -4.
                if (feePayApplicationEntity.GID != null)
                {
                    // Any status other than 6 returns -5 before any change is made.
                    if (feePayApplicationEntity.BillStatus == 6)
                    {
                        iResult = feePaySettleApplicationDA.PostRejectPaySettleApplication(tempPaySettleAppGID);
                        if (iResult == 1)
                        {
                            // Reads the bill number by application GID into the shared field used
                            // by the records below.
                            strBillNO = feePaySettleApplicationDA.GetBillNoByPaySettleAppID(tempPaySettleAppGID);
                            stroplb = stroplb ?? "";
                            //查是否销售海运进口有不一样的业务类型
                            DataSet aatestset = all.GetAllSQL("SELECT BSNO,OPLBNAME,CUSTOMERNAME,MBLNO FROM VW_Settlement WHERE BSNO IN (SELECT C.BSNO FROM ch_fee_recvapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON B.FEEID = C.GID WHERE A.BILLNO ='" + strBillNO.Trim().Replace("'", "''") + "')");
                            if (aatestset != null && aatestset.Tables[0].Rows.Count > 1)
                            {
                                string containerNO = aatestset.Tables[0].Rows[0]["OPLBNAME"].ToString().Trim();
                                for (int i = 1; i < aatestset.Tables[0].Rows.Count; i++)
                                {
                                    if (containerNO != aatestset.Tables[0].Rows[i]["OPLBNAME"].ToString().Trim())
                                    {
                                        j++;
                                    }
                                }
                            }

                            WorkFlowHelper workFlowHelper = new WorkFlowHelper();
                            // If stroplb matches no branch, this empty non-null entity is used for
                            // the lookup below.
                            WorkFlowEntity workFlowEntity = new WorkFlowEntity();

                            if (stroplb.ToLower() == "op_seae")
                            {
                                if (j == 0)
                                {
                                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.PAYSETTLEAUDIT, strCompanyID);
                                }
                                else
                                {
                                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                                }
                            }
                            else if (stroplb.ToLower() == "op_zenmerio")
                            {
                                if (j == 0)
                                {
                                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.ZenmerioPAYSETTLEAUDIT, strCompanyID);
                                }
                                else
                                {
                                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                                }
                            }
                            else if (stroplb.ToLower() == "tmswlbshead" || stroplb.ToLower() == "tmswlpchead")
                            {
                                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.tValreRelPAYSETTLEAUDIT, strCompanyID);
                            }
                            else if (stroplb.ToLower() == "wms_fee" || stroplb.ToLower() == "wms" || stroplb.ToLower() == "wms_out")
                            {
                                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.PritevikPAYSETTLEAUDIT, strCompanyID);
                            }
                            else if (stroplb.ToLower() == "import_main")
                            {
                                workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                            }
                            else if (stroplb.ToLower() == "op_apply")
                            {
                                if (j == 0)
                                {
                                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.APPLYPAYSETTLEAUDIT, strCompanyID);
                                }
                                else
                                {
                                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                                }
                            }
                            else if (stroplb.ToLower() == "op_bulk")
                            {
                                if (j == 0)
                                {
                                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.BULKPAYSETTLEAUDIT, strCompanyID);
                                }
                                else
                                {
                                    workFlowEntity = workFlowHelper.FindWorkFlow(WorkFlowType.FeeSeaAllPaySettleAudit, strCompanyID);
                                }
                            }


                            IList<WorkFlowDoEntity> workFlowDoEntities = new List<WorkFlowDoEntity>();
                            if (workFlowEntity != null)
                            {
                                IList<MessageEntity> messageEntities = new List<MessageEntity>();
                                MessageDA messageDA = new MessageDA();
                                WorkFlowDoEntity workFlowDoEntity = null;

                                WorkFlowDoDA workFlowDoDA = new WorkFlowDoDA();
                                // Looks up an existing instance of the chosen workflow for this
                                // bill.
                                workFlowDoEntity = workFlowDoDA.GetSigleWorkFlowDoByBillNO(workFlowEntity.GID, strBillNO);

                                if (workFlowDoEntity == null)
                                {
                                    if (workFlowDoEntity.GID == null)
                                    {
                                        foreach (WorkFlowStepEntity step in workFlowEntity.WorkFlowSteps)
                                        {
                                            if (step.StepNO == 1)
                                            {
                                                #region 工作流创建
                                                WorkFlowDoEntity workFlowDo = new WorkFlowDoEntity();
                                                workFlowDo.GID = System.Guid.NewGuid().ToString();
                                                workFlowDo.WorkFlowID = workFlowEntity.GID;
                                                workFlowDo.StepID = step.GID;
                                                workFlowDo.StepNO = step.StepNO;
                                                workFlowDo.Auditor = step.Auditor;
                                                workFlowDo.BillNO = strBillNO;
                                                workFlowDo.IsFinish = false;
                                                workFlowDo.Applicant = strUserID;
                                                workFlowDoEntities.Add(workFlowDo);
                                                #endregion
                                                #region 创建消息
                                                MessageEntity messageEntity = new MessageEntity();
                                                messageEntity.GID = System.Guid.NewGuid().ToString();
                                                if (j == 0)
                                                {
                                                    messageEntity.Name = @"FeePayAudit";
                                                }
                                                else
                                                {
                                                    messageEntity.Name = @"FeeSeaAllPaySettleAudit";
                                                }
                                                messageEntity.Description = "收费申请审核";
                                                messageEntity.IsRead = false;
                                                messageEntity.ReadCount = 0;
                                                messageEntity.MessageContent = strShowName + " 业务编号：" + strBillNO + " 提交待审核 [收费申请] ";
                                                messageEntity.TaskID = strBillNO;
                                                messageEntity.Receiver = step.Auditor;
                                                messageEntity.TaskUrl = @"settlements/feepayaudit.aspx";
                                                messageEntity.Type = messageDA.GetMessageType(MessageType.FEEPAYAPP);
                                                messageEntity.RecvType = 2;
                                                messageEntities.Add(messageEntity);
                                                #endregion
                                            }
                                        }
                                        workFlowDoDA.InsertWorkFlowDo(workFlowDoEntities);
                                        feePaySettleApplicationDA.UpdatePayApplicationStatus(strBillNO, 3, strCompanyID);
                                        if (messageEntities.Count > 0)
                                        {
                                            messageDA.CreateMessage(MessageType.FEEPAYAPP, messageEntities);
                                        }
                                    }
                                }
                                else
                                {
                                    // An existing instance with a GID is left untouched, and the
                                    // status is not changed here in that case.
                                    if (workFlowDoEntity.GID == null)
                                    {
                                        foreach (WorkFlowStepEntity step in workFlowEntity.WorkFlowSteps)
                                        {
                                            if (step.StepNO == 1)
                                            {
                                                #region 工作流创建
                                                WorkFlowDoEntity workFlowDo = new WorkFlowDoEntity();
                                                workFlowDo.GID = System.Guid.NewGuid().ToString();
                                                workFlowDo.WorkFlowID = workFlowEntity.GID;
                                                workFlowDo.StepID = step.GID;
                                                workFlowDo.StepNO = step.StepNO;
                                                // Uses the step's fixed auditor, or DefaultAuditor
                                                // when there is none.
                                                workFlowDo.Auditor = (step.Auditor == null) ? step.DefaultAuditor : step.Auditor;
                                                workFlowDo.FeeID = "";
                                                workFlowDo.BSNO = "";
                                                workFlowDo.FeeStatus = 0;
                                                workFlowDo.DoQuerySql = "";
                                                workFlowDo.BillNO = strBillNO;
                                                workFlowDo.IsFinish = false;
                                                workFlowDo.Applicant = strUserID;
                                                workFlowDoEntities.Add(workFlowDo);
                                                #endregion
                                                #region 创建消息
                                                MessageEntity messageEntity = new MessageEntity();
                                                messageEntity.GID = System.Guid.NewGuid().ToString();
                                                // The message name depends on j, as in the first
                                                // submission.
                                                if (j == 0)
                                                {
                                                    messageEntity.Name = @"FeePayAudit";
                                                }
                                                else
                                                {
                                                    messageEntity.Name = @"FeeSeaAllPaySettleAudit";
                                                }
                                                messageEntity.Description = "收费申请审核";
                                                messageEntity.IsRead = false;
                                                messageEntity.ReadCount = 0;
                                                messageEntity.MessageContent = strShowName + " 业务编号：" + strBillNO + " 提交待审核 [收费申请] ";
                                                messageEntity.TaskID = strBillNO;
                                                messageEntity.Receiver = step.Auditor;
                                                messageEntity.TaskUrl = @"settlements/feepayaudit.aspx";
                                                messageEntity.Type = messageDA.GetMessageType(MessageType.FEEPAYAPP);
                                                messageEntity.RecvType = 2;
                                                messageEntities.Add(messageEntity);
                                                #endregion
                                            }
                                        }
                                        // Insert, then status 3, then messages: the same order as
                                        // in PostSavedPaySettleApplication.
                                        workFlowDoDA.InsertWorkFlowDo(workFlowDoEntities);
                                        feePaySettleApplicationDA.UpdatePayApplicationStatus(strBillNO, 3, strCompanyID);
                                        if (messageEntities.Count > 0)
                                        {
                                            messageDA.CreateMessage(MessageType.FEEPAYAPP, messageEntities);
                                        }
                                    }
                                }
                            }
                            #region 填写日志
                            // The log uses the same name and template as a first submission.
                            LogEntity logEntity = new LogEntity();
                            logEntity.GID = System.Guid.NewGuid().ToString();
                            logEntity.Name = "添加收费申请信息";
                            logEntity.LogType = "INSERT 插入操作";
                            logEntity.CreateUserID = strUserID;
                            logEntity.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.INSERT), "收费申请", "申请编号:" + strBillNO);
                            Logger.Instance.WriteLog(logEntity);
                            #endregion
                        }
                    }
                    else
                    {
                        // -5: the application exists but is not in status 6.
                        iResult = -5;
                    }
                }
                else
                {
                    // -4: the application entity has no GID.
                    iResult = -4;
                }
            }
            else
            {
                iResult = -4;
            }
            return iResult;
        }
        #endregion

        #region 删除保存的支付申请
        /// <summary>
        /// Deletes a run settlement by GID and logs only when the data layer returns 1. The delete
        /// handle in Page_Load calls DeleteSavedUnSettlePay instead.
        /// </summary>
        private int DeleteSavedPaySettleApplication(string tempRunFeeSettleID)
        {
            int iResult = 0;
            RunFeeSettlementDA runFeeSettlementDA = new RunFeeSettlementDA();
            iResult = runFeeSettlementDA.DeleteRunFeeSettlementByGID(tempRunFeeSettleID);
            if (iResult == 1)
            {
                LogEntity logEntity = new LogEntity();
                logEntity.GID = System.Guid.NewGuid().ToString();
                logEntity.Name = "删除收费申请保存信息";
                logEntity.LogType = "DELETE 删除操作";
                logEntity.CreateUserID = strUserID;
                logEntity.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.DELETE), "收费申请保存信息", "");
                Logger.Instance.WriteLog(logEntity);
            }
            return iResult;
        }
        #endregion

        #region 删除未确认发票
        /// <summary>
        /// Loads the run settlement first and returns -3 when it is missing or has no GID.
        /// Otherwise it returns the delete result and logs when that result is 1.
        /// </summary>
        private int DeleteSavedUnSettlePay(string tempRunSettlementID)
        {
            int iResult = 0;
            RunFeeSettlementDA runFeeSettlementDA = new RunFeeSettlementDA();
            // The existence check runs before the delete, so a missing id gives -3 instead of a
            // data-layer result.
            RunFeeSettlementEntity runFeeSettlementEntity = runFeeSettlementDA.GetRunFeeSettlementByGID(tempRunSettlementID);
            if (runFeeSettlementEntity != null)
            {
                if (runFeeSettlementEntity.GID != null)
                {
                    iResult = runFeeSettlementDA.DeleteRunFeeSettlementByGID(tempRunSettlementID);
                    if (iResult == 1)
                    {
                        LogEntity logEntity = new LogEntity();
                        logEntity.GID = System.Guid.NewGuid().ToString();
                        logEntity.Name = "删除已保存未结算收费信息";
                        logEntity.LogType = "DELETE 删除操作";
                        logEntity.CreateUserID = strUserID;
                        logEntity.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.DELETE), "已保存未结算收费", "");
                        Logger.Instance.WriteLog(logEntity);
                    }
                }
                else
                {
                    iResult = -3;
                }
            }
            else
            {
                iResult = -3;
            }
            return iResult;
        }
        #endregion

        #region 保存未确认保存的发票
        /// <summary>
        /// Confirms a saved run settlement under a new settlement GUID and returns the data-layer
        /// result. On 1 it reads the generated bill number back by that GUID for the log. The local
        /// strBillNO hides the field of the same name, so the field keeps its query-string value.
        /// </summary>
        private int PostSavePaySettle(string tempRunSettleID)
        {
            int iResult = 0;

            String strBillNO = "";
            String paySettleID = System.Guid.NewGuid().ToString();

            FeePaySettleDA feePaySettleDA = new FeePaySettleDA();
            // The empty string argument sits in the same position as in PostSavedPaySettleRequest.
            iResult = feePaySettleDA.PostSavePaySettle(paySettleID, tempRunSettleID, strUserID, "", strCompanyID);
            if (iResult == 1)
            {
                strBillNO = feePaySettleDA.GetBillNoByPaySettleID(paySettleID);
                #region 添加日志
                LogEntity logEntity = new LogEntity();
                logEntity.GID = System.Guid.NewGuid().ToString();
                logEntity.Name = "添加收费结算信息";
                logEntity.LogType = "INSERT 插入操作";
                logEntity.CreateUserID = strUserID;
                logEntity.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.INSERT), "收费结算", "结算单号:" + strBillNO);
                Logger.Instance.WriteLog(logEntity);
                #endregion
            }
            return iResult;
        }
        #endregion

        #region 结算单撤销

        /// <summary>
        /// Cancels a settlement. It returns 0 when no settlement with the GID is found, -3 when
        /// non-deleted advance-payment detail rows still reference its bill number, and otherwise
        /// the data layer's cancel result, with a log entry on 1. The cancel call passes the
        /// strPaySettleGID field, which Page_Load fills from the same paysettleid value it passes
        /// in as the parameter.
        /// </summary>
        private int CacelPaySettle(string strPaySettleID)
        {
            int iResult = 0;
            FeePaySettleDA feePaySettleDA = new FeePaySettleDA();
            FeeSettlementDA feeSettlementDA = new FeeSettlementDA();
            FeeSettlementEntity feeSettlementEntity = new FeeSettlementEntity();
            feeSettlementEntity = feeSettlementDA.GetFeeSettlementByGID(strPaySettleID);
            if (feeSettlementEntity != null)
            {
                if (feeSettlementEntity.GID != null)
                {
                    T_ALL_DA allda = new T_ALL_DA();
                    // Counts the advance-payment detail rows of the bill whose ISDELETE is 0 or
                    // NULL. The bill number is quote-doubled for the SQL literal.
                    string strsql = "select count(*) as nums from ch_fee_advance_payment_detail where BILLNO='" + feeSettlementEntity.BillNO.ToString().Replace("'", "''") + "' and (ISDELETE=0 or ISDELETE is null)";
                    // GetStrSQL returns the nums column as text, and int.Parse throws if that text
                    // is empty or not a number.
                    int ap_num = int.Parse(allda.GetStrSQL("nums", strsql));
                    if (ap_num != 0)
                    {
                        // Returning here leaves the settlement unchanged while any such row
                        // exists.
                        return -3;
                    }
                    // The company id comes from the settlement record, not from the session.
                    iResult = feePaySettleDA.CacelPaySettle(strPaySettleGID, feeSettlementEntity.BillNO, strUserID, feeSettlementEntity.CompanyID);
                    if (iResult == 1)
                    {
                        LogEntity logEntity = new LogEntity();
                        logEntity.GID = System.Guid.NewGuid().ToString();
                        logEntity.Name = "撤销收费结算信息";
                        logEntity.LogType = "CANCEL 撤销操作";
                        logEntity.CreateUserID = strUserID;
                        logEntity.LogContent = strShowName + string.Format(Logger.Instance.GetLogContentTemplate(Logger.LogTypes.CANCEL), "收费结算", "结算单号:" + feeSettlementEntity.BillNO);
                        Logger.Instance.WriteLog(logEntity);
                    }
                }
            }
            return iResult;
        }
        #endregion

        #region 判断是否被结算
        /// <summary>
        /// Maps an application's status to a code: 1 for status 4, -2 for status 3, and 0 for
        /// status 0 or any other status. It returns -1 when GetModel returns an entity without a
        /// GID. For example status 5 returns 0, the same as status 0.
        /// </summary>
        private int IsFeeRecvApplicationSettled(string tempBillNO)
        {
            int ifeeRecvSettled = 0;
            ChFeeRecvApplicationEntity chFeeRecvApplicationEntity = new ChFeeRecvApplicationEntity();
            ChFeeRecvApplicationDA chFeeRecvApplicationDA = new ChFeeRecvApplicationDA();
            // Looks up the application by bill number within the session company.
            chFeeRecvApplicationEntity = chFeeRecvApplicationDA.GetModel(tempBillNO, strCompanyID);
            if (chFeeRecvApplicationEntity.GID != null)
            {
                // Only status 4 counts as settled.
                if (chFeeRecvApplicationEntity.BILLSTATUS == 4)
                {
                    ifeeRecvSettled = 1; //已被结算
                }
                else if (chFeeRecvApplicationEntity.BILLSTATUS == 0)
                {
                    ifeeRecvSettled = 0; //没被结算
                }
                else if (chFeeRecvApplicationEntity.BILLSTATUS == 3)
                {
                    ifeeRecvSettled = -2;
                }
            }
            else
            {
                // -1 means no application with this bill number was found for the company.
                ifeeRecvSettled = -1;
            }
            return ifeeRecvSettled;
        }
        #endregion

    }
}
