/*
 * Answers the cheque list page's background requests. Page_Load reads the session user and the
 * query-string parameters into fields, picks one handler by the lowercased "handle" value and
 * writes that handler's text straight into the response. Handlers build SQL text from those fields
 * and run it through the data-access classes. They turn each resulting DataTable into JSON-like
 * strings by hand, or return integer status codes. Fee rows picked on the client live in a session
 * DataTable named by "ordercachename": GetSelectedOrderFee marks the rows found there, and
 * PostChequeApplicationSession turns that table into a JSON string stored under the "postsession"
 * key.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Authority;
using System.Text.RegularExpressions;
using CalbeRo.Models;
namespace CalbeRo.Cheque
{
    /// <summary>
    /// Each request creates a new instance, so the fields are per-request state: Page_Load fills
    /// them once and the handlers read them afterwards.
    /// </summary>
    public class ChCheckListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Lowercased action name that selects the handler; when it is absent nothing is written to
        /// the response.
        /// </summary>
        string strHandle;
        string strSearch;
        string strBSNO;
        string strFeeSearch;
        string strApplicationGID;
        string strChequeGID;
        string strUserID;
        string strBillNO;
        string strCurrency;
        string strCustomerName;
        /// <summary>
        /// Page number from cur_page; it defaults to 0, and GetChCheckList pages only when both
        /// this and iShowPage are above zero.
        /// </summary>
        int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page; it also defaults to 0, which turns paging off.
        /// </summary>
        int iShowPage;
        /// <summary>
        /// Session key of the DataTable of fee rows already picked; both GetSelectedOrderFee and
        /// PostChequeApplicationSession read it.
        /// </summary>
        string strOrderCacheName;
        string strSelectedOrder;
        string strCheckType;
        string strFeeID;
        /// <summary>
        /// Session key under which PostChequeApplicationSession stores the JSON text it builds.
        /// </summary>
        string strPostSessionID;
        /// <summary>
        /// When set, PostChequeApplicationSession merges all cached fees into one summary line and
        /// uses this text as that line's fee name.
        /// </summary>
        string strRename;
        /// <summary>
        /// Rate that multiplies amounts whose currency differs from strCurrency; it stays 0 when
        /// "exchange" is absent, so every converted amount becomes 0.
        /// </summary>
        decimal dExchangeRate;
        decimal dCSTL;
        decimal dUSTL;
        string strChequeAppID;
        string strCompanyID;
        string strShowName;
        string strDeptName;
        string strDoTypeName;

        /// <summary>
        /// Works in a fixed order: session check first, then every query parameter is parsed into a
        /// field, then at most one handler runs. Parsing comes before dispatch because the handlers
        /// read the fields instead of taking every value as an argument.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 获取Session
            // Without USERID no handler may run, because each one relies on strUserID for
            // authority checks or queries.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                // Server.Transfer hands the request to the error page, and the return keeps the
                // rest of Page_Load from running if execution comes back here.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // SHOWNAME, COMPANYID and DEPTNAME are optional and stay null when missing.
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
            #endregion

            if (Request.QueryString["handle"] != null)
            {
                // Trimmed and lowercased, so "ChCheckList" with surrounding spaces dispatches the
                // same way as "chchecklist".
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["billno"] != null)
            {
                strBillNO = Request.QueryString["billno"].ToString().Trim().ToLower();
            }

            if (Request.QueryString["search"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                strSearch = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["search"].ToString())));
            }

            if (Request.QueryString["fsearch"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                strFeeSearch = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["fsearch"].ToString())));
            }

            if (Request.QueryString["customer"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                strCustomerName = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["customer"].ToString())));
            }

            if (Request.QueryString["bsno"] != null)
            {
                // Kept exactly as sent, because GetSelectedOrderFee splits it on "','" and escapes
                // each part itself.
                strBSNO = Request.QueryString["bsno"].ToString();
            }

            if (Request.QueryString["appid"] != null)
            {
                strApplicationGID = Request.QueryString["appid"].ToString().Trim();
            }

            if (Request.QueryString["Chequeid"] != null)
            {
                strChequeGID = Request.QueryString["Chequeid"].ToString();
            }

            if (Request.QueryString["currency"] != null)
            {
                // Uppercased because GetBankInfo compares it with the CURRENCY column and
                // PostChequeApplicationSession compares it with "RMB" and "USD".
                strCurrency = Request.QueryString["currency"].ToString().Trim().ToUpper();
            }

            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws on non-numeric text, so a malformed cur_page fails the whole
                // request before any handler runs.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }

            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }

            if (Request.QueryString["ordercachename"] != null)
            {
                strOrderCacheName = Request.QueryString["ordercachename"].ToString();
            }

            if (Request.QueryString["selectedorder"] != null)
            {
                strSelectedOrder = Request.QueryString["selectedorder"].ToString();
            }

            if (Request.QueryString["op"] != null)
            {
                strCheckType = Request.QueryString["op"].ToString();
            }

            if (Request.QueryString["feeid"] != null)
            {
                strFeeID = Request.QueryString["feeid"].ToString().Trim();
            }

            if (Request.QueryString["postsession"] != null)
            {
                strPostSessionID = Request.QueryString["postsession"].ToString();
            }

            if (Request.QueryString["rename"] != null)
            {
                UnicodeEncoding encoding = new UnicodeEncoding();
                strRename = encoding.GetString(encoding.GetBytes(Regex.Unescape(Request.QueryString["rename"].ToString())));
            }

            if (Request.QueryString["exchange"] != null)
            {
                // decimal.Parse uses the server's current culture, so the decimal separator sent
                // must match it; non-numeric text throws before dispatch.
                dExchangeRate = decimal.Parse(Request.QueryString["exchange"].ToString());
            }

            if (Request.QueryString["cstl"] != null)
            {
                dCSTL = decimal.Parse(Request.QueryString["cstl"].ToString());
            }

            if (Request.QueryString["ustl"] != null)
            {
                dUSTL = decimal.Parse(Request.QueryString["ustl"].ToString());
            }

            if (Request.QueryString["Chequeappid"] != null)
            {
                strChequeAppID = Request.QueryString["Chequeappid"].ToString();
            }

            if (Request.QueryString["do"] != null)
            {
                strDoTypeName = Request.QueryString["do"].ToString().ToLower();
            }
            // Each branch writes its handler's result and returns. A handle that matches no
            // branch, or whose required parameter is missing, writes nothing.
            if (strHandle != null)
            {
                // orderfee needs bsno; its filters come from fsearch and the checked marks from
                // ordercachename.
                if (strHandle == "orderfee" && strBSNO != null)
                {
                    Response.Write(GetSelectedOrderFee(strBSNO));
                    return;
                }
                else if (strHandle == "chchecklist")
                {
                    Response.Write(GetChCheckList());
                    return;
                }
                else if (strHandle == "voidcheque" && strChequeGID != null)
                {
                    // The void result is an integer written as text: -1 means no authority or a
                    // failed void, 0 means the cheque was not found.
                    Response.Write(VoidCheque(strChequeGID));
                    return;
                }
                else if (strHandle == "print" && strChequeGID != null)
                {
                    Response.Write(PrintCheque(strChequeGID));
                    return;
                }
                else if (strHandle == "bankinfo" && strCurrency != null)
                {
                    // The session user is passed along, so only accounts of that user's companies
                    // are listed.
                    Response.Write(GetBankInfo(strUserID, strCurrency));
                    return;
                }
                else if (strHandle == "cuspayable" && strCustomerName != null)
                {
                    Response.Write(GetCustomerPayable(strCustomerName));
                    return;
                }
                else if (strHandle == "postchequeapp" && strPostSessionID != null && strOrderCacheName != null)
                {
                    // Both session keys are required. The currency parameter must also be present
                    // when the cached table exists, since strCurrency is uppercased there.
                    Response.Write(PostChequeApplicationSession(strPostSessionID, strOrderCacheName));
                    return;
                }
                else if (strHandle == "validatechcheck")
                {
                    // The authority checks return 1 or -1, which the client receives as text.
                    Response.Write(ValidateUserChCheckAuthority().ToString());
                    return;
                }
                else if (strHandle == "validatechequeapp")
                {
                    Response.Write(ValidateUserChequeApplicationAuthority().ToString());
                    return;
                }
            }
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b; null passes through as null.
        /// </summary>
        private static string SafeSql(string tempValue)
        {
            return tempValue == null ? null : tempValue.Replace("'", "''");
        }

        /// <summary>
        /// Returns 1 when the user's OperateType on the module key "modChequeAppList" is neither
        /// NULL nor NONE, and -1 otherwise; it never returns 0.
        /// </summary>
        private int ValidateUserChequeApplicationAuthority()
        {
            int iResult = 0;
            UserAuthorityManage uam = new UserAuthorityManage(strUserID, "modChequeAppList");
            if (uam.OperateType != AuthorityType.NULL && uam.OperateType != AuthorityType.NONE)
            {
                iResult = 1;
            }
            else
            {
                iResult = -1;
            }
            return iResult;
        }

        /// <summary>
        /// Same rule for "modChequeManagement". VoidCheque also calls it, so the same right gates
        /// both the client-side check and the actual void.
        /// </summary>
        private int ValidateUserChCheckAuthority()
        {
            int iResult = 0;
            UserAuthorityManage uam = new UserAuthorityManage(strUserID, "modChequeManagement");
            if (uam.OperateType != AuthorityType.NULL && uam.OperateType != AuthorityType.NONE)
            {
                iResult = 1;
            }
            else
            {
                iResult = -1;
            }
            return iResult;
        }

        /// <summary>
        /// Looks up clients whose SHORTNAME equals the name exactly. It returns each row's GID,
        /// BILLRISES1 and BILLRISES2 as id, pay1 and pay2 under "clients". No match gives an empty
        /// array, and several matches give one object each.
        /// </summary>
        private string GetCustomerPayable(string tempCustomerName)
        {
            CRMClientDA crmDA = new CRMClientDA();
            string strSQL = string.Format("SELECT GID,BILLRISES1,BILLRISES2 FROM info_client WHERE SHORTNAME = '{0}'", SafeSql(tempCustomerName));
            // GetExcuteSql returns a DataSet, and only its first table is read.
            DataTable dt = crmDA.GetExcuteSql(strSQL).Tables[0];
            #region
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("clients:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The comma goes before every element after the first, so the array never ends
                // with a trailing comma.
                if (i > 0)
                {
                    sb.Append(",");
                }
                // The id key is written without quotes while the other keys are quoted, so the
                // client's parser has to accept that shape.
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sb.Append("\"pay1\":\"" + dt.Rows[i][1].ToString() + "\",");
                sb.Append("\"pay2\":\"" + dt.Rows[i][2].ToString() + "\"}");
            }
            sb.Append("]");
            sb.Append("}");
            #endregion
            return sb.ToString();
        }

        /// <summary>
        /// Lists bank accounts whose LINKID is a company the user belongs to through user_company,
        /// requiring a non-deleted user and a CURRENCY equal to the uppercased currency parameter.
        /// The parameters shadow the fields of the same name. Output is
        /// {banks:[{id,bank,account,currency}]}.
        /// </summary>
        private string GetBankInfo(string strUserID, string strCurrency)
        {
            CRMClientDA crmDA = new CRMClientDA();
            string strSQL = string.Format(" SELECT GID,BANKNAME,ACCOUNT,CURRENCY FROM sys_bank WHERE LINKID IN " +
                                          " (SELECT C.GID FROM [user] as A INNER JOIN user_company as B on A.GID = B.USERID " +
                                          " INNER JOIN [company] as C " +
                                          " ON B.COMPANYID = C.GID WHERE A.GID = '{0}' and A.ISDELETED=0) AND CURRENCY = '{1}'", SafeSql(strUserID), SafeSql(strCurrency));
            DataTable dt = crmDA.GetExcuteSql(strSQL).Tables[0];
            #region
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("banks:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(",");
                }
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sb.Append("\"bank\":\"" + dt.Rows[i][1].ToString() + "\",");
                sb.Append("\"account\":\"" + dt.Rows[i][2].ToString() + "\",");
                sb.Append("\"currency\":\"" + dt.Rows[i][3].ToString() + "\"}");
            }
            sb.Append("]");
            sb.Append("}");
            #endregion
            return sb.ToString();
        }

        /// <summary>
        /// Reads the cheque and changes nothing. It returns 0 when no cheque is found, -2 when the
        /// cheque is marked deleted and -1 otherwise, because iResult is still 0 when the inner
        /// test runs.
        /// </summary>
        private int PrintCheque(string tempChequeGID)
        {
            int iResult = 0;
            ChFeeChequeDA chequeDA = new ChFeeChequeDA();
            ChFeeChequeEntity cheque = new ChFeeChequeEntity();
            cheque = chequeDA.GetID(tempChequeGID);
            // A null GID on the returned entity is how a missing cheque is told apart.
            if (cheque.GID != null)
            {
                if (cheque.ISDELETE == false)
                {
                    if (iResult < 1)
                    {
                        iResult = -1;
                    }
                }
                else
                {
                    iResult = -2;
                }
            }
            return iResult;
        }

        /// <summary>
        /// Returns -1 when the user lacks cheque-management authority or RepealInfo reports failure
        /// (any result below 1). It returns 0 when the cheque is not found, and otherwise
        /// RepealInfo's own positive result.
        /// </summary>
        private int VoidCheque(string tempChequeGID)
        {
            int iResult = 0;
            if (ValidateUserChCheckAuthority() != 1)
            {
                return -1;
            }
            ChFeeChequeDA chequeDA = new ChFeeChequeDA();
            ChFeeChequeEntity cheque = new ChFeeChequeEntity();
            cheque = chequeDA.GetID(tempChequeGID);
            if (cheque.GID != null)
            {
                T_ALL_DA tall = new T_ALL_DA();
                // The cheque number is read with a separate query and passed to RepealInfo
                // together with the acting user.
                string chequeNO = tall.GetStrSQL("CHEQUENO", "select CHEQUENO from ch_fee_cheque where GID='" + SafeSql(tempChequeGID) + "'");
                iResult = chequeDA.RepealInfo(tempChequeGID, "", strUserID, chequeNO);
                if (iResult < 1)
                {
                    iResult = -1;
                }
            }
            return iResult;
        }

        /// <summary>
        /// Builds a filtered, optionally paged query over ch_fee_cheque, highest cheque number
        /// first. It writes the rows as {rows:[{id:GID,data:[...]}]} for a grid.
        /// </summary>
        private string GetChCheckList()
        {
            ChFeeChequeDA chequeDA = new ChFeeChequeDA();
            string strCondition = "";
            string strSql = "";
            // search arrives as JSON-like text. Braces and brackets are stripped, pairs are split
            // on commas, and each key is split from its value on a colon. Values therefore must
            // not contain either character, and every pair needs a colon because strRow[1] is read
            // without a check. Example: {"no":"12","cus":"x"} adds AND A.CHEQUENO LIKE '%12%' and
            // AND A.CHEQUECUSTNAME LIKE '%x%'.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {

                    strSearch = strSearch.Replace("{", "");
                    strSearch = strSearch.Replace("}", "");
                    strSearch = strSearch.Replace("[", "");
                    strSearch = strSearch.Replace("]", "");
                    string[] strCol = strSearch.Split(',');
                    for (int i = 0; i < strCol.Length; i++)
                    {
                        string[] strRow = strCol[i].Split(':');
                        // Empty values are skipped, and unknown keys fall through the switch
                        // without adding a filter.
                        if (!strRow[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strRow[0].Replace("\"", ""))
                            {
                                // PRINTTIME is converted with style 120 and cut to 10 characters
                                // (yyyy-mm-dd). btime and etime are therefore compared as text,
                                // must use that same format, and both bounds are inclusive.
                                case "btime":
                                    strCondition += string.Format(" AND convert(char(10),A.PRINTTIME,120) >= '{0}' ", SafeSql(strRow[1].Replace("\"", "")));
                                    break;

                                case "etime":
                                    strCondition += string.Format(" AND convert(char(10),A.PRINTTIME,120) <= '{0}' ", SafeSql(strRow[1].Replace("\"", "")));
                                    break;

                                case "cus":
                                    strCondition += string.Format(" AND A.CHEQUECUSTNAME LIKE  '%{0}%' ", SafeSql(strRow[1].Replace("\"", "")));
                                    break;

                                case "no":
                                    strCondition += string.Format(" AND A.CHEQUENO LIKE '%{0}%'", SafeSql(strRow[1].Replace("\"", "")));
                                    break;
                            }
                        }
                    }
                }
            }
            string strNewID = "";
            string newID = "";
            string oldRow = "";

            // Paging needs both values above zero; otherwise the whole filtered list is returned.
            if (iCurrentPage > 0 && iShowPage > 0)
            {
                if (iCurrentPage == 1)
                {
                    // Column order matters because the writer below emits columns 1 onward by
                    // position: type label, print flag, delete flag, number, customer, cheque
                    // customer, amount, currency, modifier name, modified time, printer name and
                    // print time. CHEQUETYPE 1 maps to one label and any other value to the other.
                    // The flags become 0 or 1, and null counts as 0.
                    strSql = string.Format(" SELECT {0} A.GID,CASE WHEN A.CHEQUETYPE = 1 THEN '现金支票' ELSE '转账支票' END," +
                                           " CASE WHEN A.ISPRINT = 1 THEN 1 ELSE 0 END,CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END," +
                                           " A.CHEQUENO,A.CUSTOMERNAME,A.CHEQUECUSTNAME,A.CHEQUEAMOUNT,A.CHEQUECURRENCY," +
                                           " MODIFIEDUSER=(select SHOWNAME from [user] where GID=A.MODIFIEDUSER),A.MODIFIEDTIME," +
                                           " PRINTUSER=(select SHOWNAME from [user] where GID=A.PRINTUSER),A.PRINTTIME " +
                                           " FROM ch_fee_cheque as A WHERE 1=1 {1} {2} ORDER BY CHEQUENO DESC ", "top " + iShowPage.ToString(), strNewID, strCondition);
                }
                else
                {
                    // Later pages skip earlier rows by excluding the GIDs of the first
                    // iShowPage*(iCurrentPage-1) rows in the same order. Example: 20 rows per page
                    // on page 3 give oldRow "top 40" and newID "top 20", which returns rows 41 to
                    // 60.
                    oldRow = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    newID = "top " + iShowPage.ToString();
                    // The filter is applied both inside the NOT IN subquery and in the outer
                    // query, so both work on the same filtered set; changing only one of them
                    // shifts the pages.
                    strSql = string.Format(" SELECT {0} A.GID,CASE WHEN A.CHEQUETYPE = 1 THEN '现金支票' ELSE '转账支票' END," +
                                           " CASE WHEN A.ISPRINT = 1 THEN 1 ELSE 0 END,CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END," +
                                           " A.CHEQUENO,A.CUSTOMERNAME,A.CHEQUECUSTNAME,A.CHEQUEAMOUNT,A.CHEQUECURRENCY," +
                                           " MODIFIEDUSER=(select SHOWNAME from [user] where GID=A.MODIFIEDUSER),A.MODIFIEDTIME," +
                                           " PRINTUSER=(select SHOWNAME from [user] where GID=A.PRINTUSER),A.PRINTTIME " +
                                           " FROM ch_fee_cheque as A WHERE A.GID NOT IN " +
                                           " (SELECT {1} A.GID FROM ch_fee_cheque as A " +
                                           " WHERE 1=1 {2} {3} ORDER BY CHEQUENO DESC ) {2} {3} ORDER BY CHEQUENO DESC ", newID, oldRow, strNewID, strCondition);
                }
            }
            else
            {
                strSql = " SELECT A.GID,CASE WHEN A.CHEQUETYPE = 1 THEN '现金支票' ELSE '转账支票' END,CASE WHEN A.ISPRINT = 1 THEN 1 ELSE 0 END,"
                       + " CASE WHEN A.ISDELETE = 1 THEN 1 ELSE 0 END,A.CHEQUENO,A.CUSTOMERNAME,A.CHEQUECUSTNAME,A.CHEQUEAMOUNT,"
                       + " A.CHEQUECURRENCY,MODIFIEDUSER=(select SHOWNAME from [user] where GID=A.MODIFIEDUSER),A.MODIFIEDTIME," +
                        "PRINTUSER=(select SHOWNAME from [user] where GID=A.PRINTUSER),A.PRINTTIME "
                       + " FROM ch_fee_cheque as A WHERE 1=1 " + strNewID + strCondition + " ORDER BY CHEQUENO DESC ";

            }
            // The finished SQL is passed to the data-access class as text, and only the first
            // table of the result is used.
            DataSet ds = chequeDA.GetSeaExportListByCondition(strSql);
            DataTable dt = ds.Tables[0];
            #region
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                // Every row starts with a constant "0" cell ahead of the query columns, while
                // column 0 (GID) goes into id instead of data.
                sb.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                // Each row object is closed with a separator except after the last one, so an
                // empty result gives {rows:[]}.
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            #endregion
            return sb.ToString();
        }

        /// <summary>
        /// Lists the open fees of the given business numbers and applies the fsearch filters. It
        /// turns FEETYPE into a label and marks each row "1" or "0" depending on whether its GID is
        /// already in the session cache table.
        /// </summary>
        private string GetSelectedOrderFee(string tempBSNO)
        {
            FeeSettlementDA feeDA = new FeeSettlementDA();
            string strCondition = "";

            if (strFeeSearch != null)
            {
                if (!strFeeSearch.Trim().Equals(""))
                {

                    // Parsed with the same rules as the cheque search: braces and brackets are
                    // stripped, pairs are split on commas and colons, and each pair needs a colon.
                    strFeeSearch = strFeeSearch.Replace("{", "");
                    strFeeSearch = strFeeSearch.Replace("}", "");
                    strFeeSearch = strFeeSearch.Replace("[", "");
                    strFeeSearch = strFeeSearch.Replace("]", "");
                    string[] strCol = strFeeSearch.Split(',');
                    for (int i = 0; i < strCol.Length; i++)
                    {
                        string[] strRow = strCol[i].Split(':');
                        if (!strRow[1].Replace("\"", "").Trim().Equals(""))
                        {
                            switch (strRow[0].Replace("\"", ""))
                            {
                                case "cus":
                                    strCondition += string.Format(" AND CUSTOMERNAME LIKE '%{0}%' ", SafeSql(strRow[1].Replace("\"", "")));
                                    break;

                                // A fee name that parses as an integer other than -1 adds no
                                // filter, since a failed int.Parse leaves iFeeIndex at -1. So
                                // "abc" filters FEENAME LIKE '%abc%', "12" adds nothing, and "-1"
                                // adds FEENAME LIKE '%-1%'.
                                case "fnm":
                                    if (!strRow[1].Replace("\"", "").Trim().Equals(""))
                                    {
                                        int iFeeIndex = -1;
                                        try
                                        {
                                            iFeeIndex = int.Parse(strRow[1].Replace("\"", "").Trim());
                                        }
                                        catch { }
                                        if (iFeeIndex == -1)
                                        {
                                            strCondition += string.Format(" AND FEENAME LIKE '%{0}%' ", SafeSql(strRow[1].Replace("\"", "")));
                                        }
                                    }
                                    break;

                                // fty must be numeric because int.Parse throws otherwise. A value
                                // of 0 or below means all fee types; a positive value filters
                                // FEETYPE exactly.
                                case "fty":
                                    int iFeeType = int.Parse(strRow[1].Replace("\"", "").Trim());
                                    if (iFeeType > 0)
                                    {
                                        strCondition += string.Format(" AND FEETYPE = {0}", iFeeType);
                                    }
                                    break;

                                // cur 1 filters RMB and cur 2 filters USD; any other number adds
                                // nothing, and non-numeric text throws.
                                case "cur":
                                    int iCurrency = int.Parse(strRow[1].Replace("\"", "").Trim());
                                    switch (iCurrency)
                                    {
                                        case 1:
                                            strCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                            break;

                                        case 2:
                                            strCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            // bsno carries several numbers joined by quote-comma-quote, as in A','B. Each part is
            // escaped and rejoined, so the IN ('{0}') clause receives 'A','B'.
            string strBSNOList = string.Join("','", tempBSNO.Split(new string[] { "','" }, StringSplitOptions.None).Select(b => SafeSql(b)).ToArray());
            // Both remainder columns use the same rule. When ISCheque is 1, the remainder is
            // AMOUNT minus the larger of ORDERCheque and Cheque, with nulls as 0; otherwise it is
            // AMOUNT minus ORDERCheque. Example: AMOUNT 100, Cheque 30, ORDERCheque 50 and
            // ISCheque 1 give 50. The WHERE clause keeps only fees whose relevant column does not
            // yet equal AMOUNT.
            string strSql = string.Format(" SELECT GID,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT," +
                                    " CASE WHEN ISCheque = 1 THEN CASE WHEN ISNULL(Cheque,0) <> AMOUNT THEN CASE WHEN ISNULL(ORDERCheque,0) >= ISNULL(Cheque,0) THEN AMOUNT - ISNULL(ORDERCheque,0) ELSE AMOUNT - ISNULL(Cheque,0) END " +
                                    " ELSE AMOUNT - ISNULL(Cheque,0) END ELSE AMOUNT - ISNULL(ORDERCheque,0) END, " +
                                    " CASE WHEN ISCheque = 1 THEN CASE WHEN ISNULL(Cheque,0) <> AMOUNT THEN CASE WHEN ISNULL(ORDERCheque,0) >= ISNULL(Cheque,0) THEN AMOUNT - ISNULL(ORDERCheque,0) ELSE AMOUNT - ISNULL(Cheque,0) END " +
                                    " ELSE AMOUNT - ISNULL(Cheque,0) END ELSE AMOUNT - ISNULL(ORDERCheque,0) END " +
                                    " FROM ch_fee " +
                                    " WHERE ((ISCheque = 1 AND ISNULL(Cheque,0) <> AMOUNT) OR (ISCheque = 0 AND ISNULL(ORDERCheque,0) <> AMOUNT)) AND BSNO IN ('{0}') " + strCondition, strBSNOList);


            // getStatusNameTable replaces the numeric FEETYPE with a text label before output.
            DataTable dt = getStatusNameTable(feeDA.GetExcuteSql(strSql).Tables[0]);
            DataTable cacheTable = null;
            // Without a cache name or a cached table, every row is marked "0".
            if (strOrderCacheName != null)
            {
                if (Session[strOrderCacheName] != null)
                {
                    cacheTable = (DataTable)Session[strOrderCacheName];
                }
            }
            #region
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("rows:[");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                sb.Append("data:[");
                if (cacheTable != null)
                {
                    int iTemp = 0;
                    // Linear search by trimmed GID, so the work grows with fee rows times cached
                    // rows. The first match marks the row "1", so duplicates in the cache still
                    // give a single mark.
                    for (int x = 0; x < cacheTable.Rows.Count; x++)
                    {
                        if (cacheTable.Rows[x]["GID"].ToString().Trim().Equals(dt.Rows[i][0].ToString()))
                        {
                            sb.Append("\"1\",");
                            iTemp++;
                            break;
                        }
                    }
                    if (iTemp == 0)
                    {
                        sb.Append("\"0\",");
                    }
                    iTemp = 0;
                }
                else
                {
                    sb.Append("\"0\",");
                }
                // The columns from index 1 follow: FEETYPE label, customer, fee name, currency,
                // amount and the two remainders.
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        sb.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        sb.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    sb.Append("]}");
                }
                else
                {
                    sb.Append("]},");
                }
            }
            sb.Append("]");
            sb.Append("}");
            #endregion
            return sb.ToString();
        }

        /// <summary>
        /// Copies a table, replacing the BILLSTATUS codes 1 to 3 and the ChequeTYPE codes 1 to 2
        /// with fixed text labels and retyping those two columns as string. Other columns keep
        /// their type and values. Unknown codes get no label text, and a DBNull or non-numeric code
        /// throws in int.Parse.
        /// </summary>
        private DataTable getBillStatusNameTable(DataTable tempTable)
        {
            DataTable importTable = tempTable;
            DataTable newTable = new DataTable();
            #region
            int countStatus = 0;
            for (int i = 0; i < importTable.Rows.Count; i++)
            {
                // Columns are created while handling the first row, so an input with no rows
                // yields a table with no columns at all.
                if (countStatus == 0)
                {
                    for (int j = 0; j < importTable.Columns.Count; j++)
                    {
                        // Column names are compared case-sensitively, so a column spelled any
                        // other way is copied with its original type and value.
                        if (importTable.Columns[j].ColumnName.Equals("BILLSTATUS"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = importTable.Columns[j].ColumnName;
                            dc.DataType = System.Type.GetType("System.String");
                            newTable.Columns.Add(dc);
                        }
                        else if (importTable.Columns[j].ColumnName.Equals("ChequeTYPE"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = importTable.Columns[j].ColumnName;
                            dc.DataType = System.Type.GetType("System.String");
                            newTable.Columns.Add(dc);
                        }
                        else
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = importTable.Columns[j].ColumnName;
                            dc.DataType = importTable.Columns[j].DataType;
                            newTable.Columns.Add(dc);
                        }
                    }
                    countStatus = 1;
                }
                DataRow dr = newTable.NewRow();
                for (int k = 0; k < importTable.Columns.Count; k++)
                {
                    if (importTable.Columns[k].ColumnName.Equals("BILLSTATUS"))
                    {
                        int state = int.Parse(importTable.Rows[i][k].ToString());
                        string strState = "";
                        switch (state)
                        {
                            case 1:
                                strState = "未提交";
                                break;

                            case 2:
                                strState = "已提交";
                                break;

                            case 3:
                                strState = "已开出";
                                break;
                        }
                        dr[importTable.Columns[k].ColumnName] = strState;
                    }
                    else if (importTable.Columns[k].ColumnName.Equals("ChequeTYPE"))
                    {
                        int state = int.Parse(importTable.Rows[i][k].ToString());
                        string strType = "";
                        switch (state)
                        {
                            case 1:
                                strType = "申请支票";
                                break;

                            case 2:
                                strType = "自由支票";
                                break;
                        }
                        dr[importTable.Columns[k].ColumnName] = strType;
                    }
                    else
                    {
                        dr[importTable.Columns[k].ColumnName] = importTable.Rows[i][k];
                    }
                }
                newTable.Rows.Add(dr);
            }
            #endregion
            return newTable;
        }

        /// <summary>
        /// The same copy as getBillStatusNameTable, but only FEETYPE is relabelled: 1 and 2 get the
        /// two fee-direction labels, and the column becomes string.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable importTable = tempTable;
            DataTable newTable = new DataTable();
            #region
            int countStatus = 0;
            for (int i = 0; i < importTable.Rows.Count; i++)
            {
                // As in the other copy, an empty input returns a table without columns; callers
                // that only loop over Rows are unaffected.
                if (countStatus == 0)
                {
                    for (int j = 0; j < importTable.Columns.Count; j++)
                    {
                        if (importTable.Columns[j].ColumnName.Equals("FEETYPE"))
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = importTable.Columns[j].ColumnName;
                            dc.DataType = System.Type.GetType("System.String");
                            newTable.Columns.Add(dc);
                        }
                        else
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = importTable.Columns[j].ColumnName;
                            dc.DataType = importTable.Columns[j].DataType;
                            newTable.Columns.Add(dc);
                        }
                    }
                    countStatus = 1;
                }
                DataRow dr = newTable.NewRow();
                for (int k = 0; k < importTable.Columns.Count; k++)
                {
                    if (importTable.Columns[k].ColumnName.Equals("FEETYPE"))
                    {
                        // DBNull becomes text that int.Parse rejects, so a null FEETYPE throws
                        // here.
                        int state = int.Parse(importTable.Rows[i][k].ToString());
                        string strStatus = "";
                        switch (state)
                        {
                            case 1:
                                strStatus = "收";
                                break;

                            case 2:
                                strStatus = "付";
                                break;

                        }
                        dr[importTable.Columns[k].ColumnName] = strStatus;
                    }
                    else
                    {
                        dr[importTable.Columns[k].ColumnName] = importTable.Rows[i][k];
                    }
                }
                newTable.Rows.Add(dr);
            }
            #endregion
            return newTable;
        }

        /// <summary>
        /// Sums the CTL column per fee type (1 or 2) and currency (RMB or USD) and writes
        /// {"totals":[{...}]}. The object holds the four sums, the net per currency (type 1 minus
        /// type 2) and the caller's state. Example: type 1 RMB 100 and type 2 RMB 30 give recvrmb
        /// 100, payrmb 30 and totalrmb 70. Other currencies or types are left out, and a null or
        /// empty table gives all zeros in the same shape.
        /// </summary>
        private string GetSumFeeJson(DataTable tempFeeTable, int tempState)
        {
            StringBuilder sbSumFee = new StringBuilder();
            decimal dTotalRecRMB = 0;
            decimal dTotalPayRMB = 0;
            decimal dTotalRecUSD = 0;
            decimal dTotalPayUSD = 0;
            decimal dTotalRMB = 0;
            decimal dTotalUSD = 0;
            if (tempFeeTable != null)
            {
                if (tempFeeTable.Rows.Count > 0)
                {
                    #region
                    for (int i = 0; i < tempFeeTable.Rows.Count; i++)
                    {
                        // Needs CURRENCY, CTL and FEETYPE columns, as GetSearchSql's query
                        // produces; the currency is trimmed and uppercased before the comparison.
                        string strCurrency1 = tempFeeTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                        decimal dCTL = decimal.Parse(tempFeeTable.Rows[i]["CTL"].ToString());
                        int iState = int.Parse(tempFeeTable.Rows[i]["FEETYPE"].ToString());
                        if (iState == 1 && strCurrency1 == "RMB" && dCTL != 0)
                        {
                            dTotalRecRMB += dCTL;
                        }
                        else if (iState == 1 && strCurrency1 == "USD" && dCTL != 0)
                        {
                            dTotalRecUSD += dCTL;
                        }
                        else if (iState == 2 && strCurrency1 == "RMB" && dCTL != 0)
                        {
                            dTotalPayRMB += dCTL;
                        }
                        else if (iState == 2 && strCurrency1 == "USD" && dCTL != 0)
                        {
                            dTotalPayUSD += dCTL;
                        }
                    }
                    dTotalRMB = dTotalRecRMB - dTotalPayRMB;
                    dTotalUSD = dTotalRecUSD - dTotalPayUSD;
                    sbSumFee.Append("{");
                    sbSumFee.Append("\"totals\":");
                    sbSumFee.Append("[");
                    sbSumFee.Append("{");
                    // Numbers are written unquoted with decimal.ToString in the current culture.
                    sbSumFee.Append("\"recvrmb\":" + dTotalRecRMB.ToString() + ",");
                    sbSumFee.Append("\"recvusd\":" + dTotalRecUSD.ToString() + ",");
                    sbSumFee.Append("\"payrmb\":" + dTotalPayRMB.ToString() + ",");
                    sbSumFee.Append("\"payusd\":" + dTotalPayUSD.ToString() + ",");
                    sbSumFee.Append("\"totalrmb\":" + dTotalRMB.ToString() + ",");
                    sbSumFee.Append("\"totalusd\":" + dTotalUSD.ToString() + ",");
                    sbSumFee.Append("\"state\":" + tempState.ToString());
                    sbSumFee.Append("}");
                    sbSumFee.Append("]");
                    sbSumFee.Append("}");
                    #endregion
                }
                else
                {
                    sbSumFee.Append("{");
                    sbSumFee.Append("\"totals\":");
                    sbSumFee.Append("[");
                    sbSumFee.Append("{");
                    sbSumFee.Append("\"recvrmb\":" + dTotalRecRMB.ToString() + ",");
                    sbSumFee.Append("\"recvusd\":" + dTotalRecUSD.ToString() + ",");
                    sbSumFee.Append("\"payrmb\":" + dTotalPayRMB.ToString() + ",");
                    sbSumFee.Append("\"payusd\":" + dTotalPayUSD.ToString() + ",");
                    sbSumFee.Append("\"totalrmb\":" + dTotalRMB.ToString() + ",");
                    sbSumFee.Append("\"totalusd\":" + dTotalUSD.ToString() + ",");
                    sbSumFee.Append("\"state\":" + tempState.ToString());
                    sbSumFee.Append("}");
                    sbSumFee.Append("]");
                    sbSumFee.Append("}");
                }
            }
            else
            {

                sbSumFee.Append("{");
                sbSumFee.Append("\"totals\":");
                sbSumFee.Append("[");
                sbSumFee.Append("{");
                sbSumFee.Append("\"recvrmb\":" + dTotalRecRMB.ToString() + ",");
                sbSumFee.Append("\"recvusd\":" + dTotalRecUSD.ToString() + ",");
                sbSumFee.Append("\"payrmb\":" + dTotalPayRMB.ToString() + ",");
                sbSumFee.Append("\"payusd\":" + dTotalPayUSD.ToString() + ",");
                sbSumFee.Append("\"totalrmb\":" + dTotalRMB.ToString() + ",");
                sbSumFee.Append("\"totalusd\":" + dTotalUSD.ToString() + ",");
                sbSumFee.Append("\"state\":" + tempState.ToString());
                sbSumFee.Append("}");
                sbSumFee.Append("]");
                sbSumFee.Append("}");
            }
            return sbSumFee.ToString();
        }

        /// <summary>
        /// Turns search text into a query over ch_fee using the same open-fee rule as
        /// GetSelectedOrderFee. It adds a BSNO column and names the remainders CTL and UCTL, which
        /// are the names GetSumFeeJson and PostChequeApplicationSession read.
        /// </summary>
        private string GetSearchSql(string tempSearch, string tempValidateOrder)
        {
            tempSearch = tempSearch.Replace("{", "");
            tempSearch = tempSearch.Replace("}", "");
            tempSearch = tempSearch.Replace("[", "");
            tempSearch = tempSearch.Replace("]", "");
            string[] strCol = tempSearch.Split(',');
            string strExtCondition = "";
            string strCondition = "";
            #region
            for (int i = 0; i < strCol.Length; i++)
            {
                string[] strRow = strCol[i].Split(':');
                if (!strRow[1].Replace("\"", "").Trim().Equals(""))
                {
                    switch (strRow[0].Replace("\"", ""))
                    {
                        // cus, fnm, fty and cur follow the same rules as in GetSelectedOrderFee,
                        // including the throw on non-numeric fty or cur.
                        case "cus":
                            strCondition += string.Format("AND CUSTOMERNAME LIKE '%{0}%' ", SafeSql(strRow[1].Replace("\"", "")));
                            break;

                        case "bno":
                            strExtCondition += string.Format(" AND (CUSTNO LIKE '%{0}%' OR MBLNO LIKE '%{0}%' OR HBLNO LIKE '%{0}%')", SafeSql(strRow[1].Replace("\"", "")));
                            break;

                        case "bt":
                            strExtCondition += string.Format(" AND ETD >= '{0}' ", SafeSql(strRow[1].Replace("\"", "")));
                            break;

                        case "et":
                            strExtCondition += string.Format(" AND ETD <= '{0}' ", SafeSql(strRow[1].Replace("\"", "")));
                            break;

                        case "ves":
                            strExtCondition += string.Format(" AND VESSEL LIKE '%{0}%' ", SafeSql(strRow[1].Replace("\"", "")));
                            break;

                        case "voy":
                            strExtCondition += string.Format(" AND VOYNO LIKE '%{0}%' ", SafeSql(strRow[1].Replace("\"", "")));
                            break;

                        case "fnm":
                            if (!strRow[1].Replace("\"", "").Trim().Equals(""))
                            {
                                int iFeeIndex = -1;
                                try
                                {
                                    iFeeIndex = int.Parse(strRow[1].Replace("\"", "").Trim());
                                }
                                catch { }
                                if (iFeeIndex == -1)
                                {
                                    strCondition += string.Format(" AND FEENAME LIKE '%{0}%' ", SafeSql(strRow[1].Replace("\"", "")));
                                }
                            }
                            break;

                        case "fty":
                            int iFeeType = int.Parse(strRow[1].Replace("\"", "").Trim());
                            if (iFeeType > 0)
                            {
                                strCondition += string.Format(" AND FEETYPE = {0}", iFeeType);
                            }
                            break;

                        case "cur":
                            int iCurrency = int.Parse(strRow[1].Replace("\"", "").Trim());
                            switch (iCurrency)
                            {
                                case 1:
                                    strCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "RMB");
                                    break;

                                case 2:
                                    strCondition += string.Format(" AND CURRENCY LIKE '%{0}%' ", "USD");
                                    break;
                            }
                            break;
                    }
                }
            }
            #endregion
            // tempValidateOrder is placed inside IN ( ) without added quotes, so the caller must
            // pass already quoted and escaped values such as 'A','B'.
            string strSql = string.Format(" SELECT GID,BSNO,FEETYPE,CUSTOMERNAME,FEENAME,CURRENCY,AMOUNT," +
                                          " CASE WHEN ISCheque = 1 THEN CASE WHEN ISNULL(Cheque,0) <> AMOUNT THEN CASE WHEN ISNULL(ORDERCheque,0) >= ISNULL(Cheque,0) THEN AMOUNT - ISNULL(ORDERCheque,0) ELSE AMOUNT - ISNULL(Cheque,0) END " +
                                          " ELSE AMOUNT - ISNULL(Cheque,0) END ELSE AMOUNT - ISNULL(ORDERCheque,0) END as CTL, " +
                                          " CASE WHEN ISCheque = 1 THEN CASE WHEN ISNULL(Cheque,0) <> AMOUNT THEN CASE WHEN ISNULL(ORDERCheque,0) >= ISNULL(Cheque,0) THEN AMOUNT - ISNULL(ORDERCheque,0) ELSE AMOUNT - ISNULL(Cheque,0) END " +
                                          " ELSE AMOUNT - ISNULL(Cheque,0) END ELSE AMOUNT - ISNULL(ORDERCheque,0) END as UCTL " +
                                          " FROM ch_fee " +
                                          " WHERE ((ISCheque = 1 AND ISNULL(Cheque,0) <> AMOUNT) OR (ISCheque = 0 AND ISNULL(ORDERCheque,0) <> AMOUNT)) AND BSNO IN ({0}) " + strCondition, tempValidateOrder);
            return strSql;
        }

        /// <summary>
        /// Packs four integer flags into
        /// {"validates":[{"diffcust","diffcurr","ismaxline","maxline"}]}, each written as a plain
        /// number.
        /// </summary>
        private string GetValidateResult(int tempIsDiffCust, int tempIsDiffCurr, int tempIsMaxLine, int tempMaxLine)
        {
            StringBuilder sbValidate = new StringBuilder();
            sbValidate.Append("{");
            sbValidate.Append("\"validates\":");
            sbValidate.Append("[");
            sbValidate.Append("{");
            sbValidate.Append("\"diffcust\":" + tempIsDiffCust.ToString() + ",");
            sbValidate.Append("\"diffcurr\":" + tempIsDiffCurr.ToString() + ",");
            sbValidate.Append("\"ismaxline\":" + tempIsMaxLine.ToString() + ",");
            sbValidate.Append("\"maxline\":" + tempMaxLine.ToString());
            sbValidate.Append("}");
            sbValidate.Append("]");
            sbValidate.Append("}");
            return sbValidate.ToString();
        }

        /// <summary>
        /// Turns the cached fee table into {"caches":[...]}, stores it in Session under
        /// tempPostSessionName and returns the success code "1". When no cache table exists,
        /// nothing is stored and no code is returned.
        /// </summary>
        private string PostChequeApplicationSession(string tempPostSessionName, string tempCacheName)
        {
            string strResult = "";

            StringBuilder sbCaches = new StringBuilder();
            StringBuilder sbCache = new StringBuilder();

            if (Session[tempCacheName] != null)
            {
                DataTable cacheTable = (DataTable)Session[tempCacheName];
                sbCaches.Append("{\"caches\":[");
                #region 同实重命名。
                // With a rename, one summary line comes first, followed by every cached fee
                // unchanged; without one, each fee is converted to strCurrency.
                if (strRename != null)
                {
                    decimal dTotalRecRMB = 0;
                    decimal dTotalPayRMB = 0;
                    decimal dTotalRecUSD = 0;
                    decimal dTotalPayUSD = 0;
                    decimal dTotalRMB = 0;
                    decimal dTotalUSD = 0;
                    decimal dTotalCNY = 0;
                    // Totals follow GetSumFeeJson: per currency, type 1 adds and type 2 subtracts,
                    // and other currencies are ignored.
                    for (int i = 0; i < cacheTable.Rows.Count; i++)
                    {
                        string strCurrency1 = cacheTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                        // decimal.Parse throws when CTL is DBNull or not numeric in the current
                        // culture.
                        decimal dCTL = decimal.Parse(cacheTable.Rows[i]["CTL"].ToString());
                        int iState = int.Parse(cacheTable.Rows[i]["FEETYPE"].ToString());
                        if (iState == 1 && strCurrency1 == "RMB" && dCTL != 0)
                        {
                            dTotalRecRMB += dCTL;
                        }
                        else if (iState == 1 && strCurrency1 == "USD" && dCTL != 0)
                        {
                            dTotalRecUSD += dCTL;
                        }
                        else if (iState == 2 && strCurrency1 == "RMB" && dCTL != 0)
                        {
                            dTotalPayRMB += dCTL;
                        }
                        else if (iState == 2 && strCurrency1 == "USD" && dCTL != 0)
                        {
                            dTotalPayUSD += dCTL;
                        }
                    }

                    dTotalRMB = dTotalRecRMB - dTotalPayRMB;
                    dTotalUSD = dTotalRecUSD - dTotalPayUSD;
                    // The net in the other currency is multiplied by the rate and added to the net
                    // in the target currency; any target other than RMB is treated like USD.
                    // Example: target RMB, RMB net 700, USD net 100 and rate 6.5 give 700 + 650 =
                    // 1350.
                    if (strCurrency.ToUpper().Equals("RMB"))
                    {
                        dTotalCNY = (dTotalRMB + dTotalUSD * dExchangeRate);
                    }
                    else
                    {
                        dTotalCNY = (dTotalUSD + dTotalRMB * dExchangeRate);
                    }

                    sbCache.Append("{");
                    // The summary line gets a new GUID id, type 0 and orig 3, and takes its
                    // customer from the first cached row, so an empty cache table throws here. Its
                    // stl, cstl and ocstl all carry the combined total, and ustl is 0.
                    sbCache.Append("\"id\":\"" + Guid.NewGuid().ToString() + "\",");
                    sbCache.Append("\"type\":0,");
                    sbCache.Append("\"bsno\":\"\",");
                    sbCache.Append("\"cus\":\"" + cacheTable.Rows[0]["CUSTOMERNAME"].ToString() + "\",");
                    sbCache.Append("\"fname\":\"" + strRename + "\",");
                    sbCache.Append("\"cur\":\"" + strCurrency + "\",");
                    sbCache.Append("\"stl\":" + dTotalCNY.ToString() + ",");
                    sbCache.Append("\"cstl\":" + dTotalCNY.ToString() + ",");
                    sbCache.Append("\"ustl\":" + 0 + ",");
                    sbCache.Append("\"orig\":3,");
                    sbCache.Append("\"oname\":\"" + strRename + "\",");
                    sbCache.Append("\"ocstl\":" + dTotalCNY.ToString());
                    sbCache.Append("},");

                    // Original rows follow with orig 1 and unconverted amounts, so the client
                    // receives both the summary and its parts.
                    for (int i = 0; i < cacheTable.Rows.Count; i++)
                    {
                        sbCache.Append("{");
                        sbCache.Append("\"id\":\"" + cacheTable.Rows[i]["GID"].ToString() + "\",");
                        sbCache.Append("\"type\":" + cacheTable.Rows[i]["FEETYPE"].ToString() + ",");
                        sbCache.Append("\"bsno\":\"" + cacheTable.Rows[i]["BSNO"].ToString() + "\",");
                        sbCache.Append("\"cus\":\"" + cacheTable.Rows[i]["CUSTOMERNAME"].ToString() + "\",");
                        sbCache.Append("\"fname\":\"" + cacheTable.Rows[i]["FEENAME"].ToString() + "\",");
                        sbCache.Append("\"cur\":\"" + cacheTable.Rows[i]["CURRENCY"].ToString() + "\",");
                        sbCache.Append("\"stl\":" + cacheTable.Rows[i]["AMOUNT"].ToString() + ",");
                        sbCache.Append("\"cstl\":" + cacheTable.Rows[i]["CTL"].ToString() + ",");
                        sbCache.Append("\"ustl\":" + cacheTable.Rows[i]["UCTL"].ToString() + ",");
                        sbCache.Append("\"orig\":1,");
                        sbCache.Append("\"oname\":\"" + cacheTable.Rows[i]["FEENAME"].ToString() + "\",");
                        sbCache.Append("\"ocstl\":" + cacheTable.Rows[i]["CTL"].ToString());
                        sbCache.Append("},");
                    }
                }
                #endregion
                #region  非同实重命名
                else
                {
                    // The decimal rate passes through its culture-formatted text into a double,
                    // and all the conversion below works in double.
                    double dExRate = double.Parse(dExchangeRate.ToString());
                    for (int i = 0; i < cacheTable.Rows.Count; i++)
                    {
                        double dTempCTL = 0;
                        double dTempUCTL = 0;
                        string strFeeCurrency = cacheTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper();
                        double dCTL = double.Parse(cacheTable.Rows[i]["CTL"].ToString());
                        double dUCTL = double.Parse(cacheTable.Rows[i]["UCTL"].ToString());
                        int iState = int.Parse(cacheTable.Rows[i]["FEETYPE"].ToString());
                        // Both mismatch branches multiply by the same rate, so the rate sent must
                        // already suit the target currency. Example: a USD fee with CTL 100,
                        // target RMB and rate 6.5 gives cstl 650. A fee already in the target
                        // currency, or in any other currency, keeps its amounts.
                        if (strFeeCurrency.ToUpper().Equals("RMB") && strCurrency.ToUpper().Equals("USD"))
                        {
                            dTempCTL = C1Round(dCTL * dExRate, 2);
                            dTempUCTL = C1Round(dUCTL * dExRate, 2);
                        }
                        else if (strFeeCurrency.ToUpper().Equals("USD") && strCurrency.ToUpper().Equals("RMB"))
                        {
                            dTempCTL = C1Round(dCTL * dExRate, 2);
                            dTempUCTL = C1Round(dUCTL * dExRate, 2);
                        }
                        else
                        {
                            dTempCTL = dCTL;
                            dTempUCTL = dUCTL;
                        }

                        sbCache.Append("{");
                        sbCache.Append("\"id\":\"" + cacheTable.Rows[i]["GID"].ToString() + "\",");
                        sbCache.Append("\"type\":" + cacheTable.Rows[i]["FEETYPE"].ToString() + ",");
                        sbCache.Append("\"bsno\":\"" + cacheTable.Rows[i]["BSNO"].ToString() + "\",");
                        sbCache.Append("\"cus\":\"" + cacheTable.Rows[i]["CUSTOMERNAME"].ToString() + "\",");
                        sbCache.Append("\"fname\":\"" + cacheTable.Rows[i]["FEENAME"].ToString() + "\",");
                        // Every line reports the target currency, while stl keeps the original
                        // AMOUNT and ocstl the original CTL, so the unconverted values still reach
                        // the client.
                        sbCache.Append("\"cur\":\"" + strCurrency.ToUpper() + "\",");
                        sbCache.Append("\"stl\":" + cacheTable.Rows[i]["AMOUNT"].ToString() + ",");
                        sbCache.Append("\"cstl\":" + dTempCTL.ToString() + ",");
                        sbCache.Append("\"ustl\":" + dTempUCTL.ToString() + ",");
                        sbCache.Append("\"orig\":1,");
                        sbCache.Append("\"oname\":\"" + cacheTable.Rows[i]["FEENAME"].ToString() + "\",");
                        sbCache.Append("\"ocstl\":" + cacheTable.Rows[i]["CTL"].ToString());
                        sbCache.Append("},");
                    }
                }
                #endregion
                // Each line ends with "},", so the final comma is cut before the array is closed.
                // The else branch covers a table with no rows in the unrenamed path, which gives
                // {"caches":[]}.
                if (sbCache.ToString().EndsWith(","))
                {
                    sbCaches.Append(sbCache.ToString().Substring(0, sbCache.Length - 1));
                    sbCaches.Append("]}");
                    // Stored as a string, not a DataTable, so anything reading this session key
                    // gets JSON text.
                    Session[tempPostSessionName] = sbCaches.ToString();
                    strResult = strResult = GetPostResult(PostNoticeType.POSTSUCCESS);
                }
                else
                {
                    sbCaches.Append(sbCache.ToString());
                    sbCaches.Append("]}");
                    Session[tempPostSessionName] = sbCaches.ToString();
                    strResult = strResult = GetPostResult(PostNoticeType.POSTSUCCESS);
                }

            }
            return strResult;
        }

        /// <summary>
        /// Maps each notice type to the code the client checks: -1 to -4 for the listed failures
        /// and 1 for success.
        /// </summary>
        private string GetPostResult(PostNoticeType tempPostNoticeType)
        {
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

        /// <summary>
        /// Returns -1 for an empty table, 1 if any row's trimmed CUSTOMERNAME differs from the
        /// first row's, and 0 when all match; the comparison is case-sensitive.
        /// </summary>
        private int IsDifferentCustomer(DataTable tempDataTable)
        {
            int iResult = 0;

            if (tempDataTable.Rows.Count > 0)
            {
                string strCustomer = tempDataTable.Rows[0]["CUSTOMERNAME"].ToString().Trim();
                int iTemp = 0;
                for (int i = 1; i < tempDataTable.Rows.Count; i++)
                {
                    if (!tempDataTable.Rows[i]["CUSTOMERNAME"].ToString().Trim().Equals(strCustomer))
                    {
                        iTemp++;
                        break;
                    }
                }
                if (iTemp > 0)
                {
                    iResult = 1;
                }
                else
                {
                    iResult = 0;
                }
            }
            else
            {
                iResult = -1;
            }
            return iResult;
        }

        /// <summary>
        /// Returns -1 for an empty table and 1 when the strCurrency field differs from
        /// tempCurrency. Otherwise it scans from the second row and returns 1 at the first
        /// uppercased currency that differs from the first row's trimmed value or from
        /// tempCurrency, else 0. Example: rows RMB then USD with tempCurrency RMB give 1, and a
        /// single-row table gives 0.
        /// </summary>
        private int IsDifferentCurrency(DataTable tempDataTable, string tempCurrency)
        {
            int iResult = 0;

            if (tempDataTable.Rows.Count > 0)
            {
                string strFeeCurrency = tempDataTable.Rows[0]["CURRENCY"].ToString().Trim();
                int iTemp = 0;
                if (strCurrency != tempCurrency)
                {
                    iTemp += 1;
                }
                else
                {
                    for (int i = 1; i < tempDataTable.Rows.Count; i++)
                    {
                        if (!tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals(strFeeCurrency))
                        {
                            iTemp++;
                            break;
                        }
                        if (!tempDataTable.Rows[i]["CURRENCY"].ToString().Trim().ToUpper().Equals(tempCurrency))
                        {
                            iTemp++;
                            break;
                        }
                    }
                }

                if (iTemp > 0)
                {
                    iResult = 1;
                }
                else
                {
                    iResult = 0;
                }
            }
            else
            {
                iResult = -1;
            }
            return iResult;
        }

        /// <summary>
        /// Rounds half toward positive infinity as floor(value*10^digit + 0.5)/10^digit. Example:
        /// 0.125 with 2 digits gives 12.5 + 0.5 = 13, so 0.13, while -0.125 gives -12, so -0.12.
        /// Results carry binary floating-point error, so a value whose scaled form lands just below
        /// .5 rounds down.
        /// </summary>
        public double C1Round(double value, int digit)
        {
            double pow = Math.Pow(10, (double)digit);
            double d1 = value * pow;
            d1 += .5;
            return Math.Floor(d1) / pow;
        }

    }
}
