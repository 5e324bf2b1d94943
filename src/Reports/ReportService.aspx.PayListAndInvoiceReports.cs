/*
 * Builds saved report data sources for four printouts: a payment settlement list, an invoice, an
 * invoice application and a bill-of-lading issue form. Each method finds the company of the given
 * user and stores its GID in the shared page field strCompanyID. It then loads the report source
 * row for strUserID and a fixed type string, and fills the eight SqlString slots with query text.
 * The row is updated if one was found, or inserted under a new GUID if not. The method returns
 * whatever GetJosonResult builds from the company, row and user ids. Only the settlement list
 * builds extra WHERE clauses, from a loose JSON-like search string and a comma-separated id list.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using CalbeRo.Authority;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using Newtonsoft.Json;
using System.Web;
namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        #region esettlement起

        ///<summary>
        ///付款单列表报表
        /// </summary>
        /// <returns></returns>
        private string PrintPaySettleListReport(string tempUserID, string tempBillNO, string tempSearch)
        {
            #region 搜索条件
            // Collects every filter clause, each starting with " AND". It is spliced into
            // SqlString_1 after the visibility clause and before the deleted-row filter.
            string SearchStr = "";//搜索条件 

            // The two amount bounds are gathered during the loop and turned into a clause only
            // afterwards, because the clause differs when both bounds, one bound or none are
            // given.
            string amount1 = "";
            string amount2 = "";
            #region character 查询
            // An empty or all-blank search string skips all parsing, so only the bill-number and
            // visibility filters can apply. A null tempSearch is not checked and would throw here.
            if (!tempSearch.Trim().Equals(""))
            {
                // Strips the JSON braces and brackets so that the text can be cut on commas and
                // colons. For example, {"cus":"abc","amount1":"100"} becomes
                // "cus":"abc","amount1":"100".
                tempSearch = tempSearch.Replace("{", "");
                tempSearch = tempSearch.Replace("}", "");
                tempSearch = tempSearch.Replace("[", "");
                tempSearch = tempSearch.Replace("]", "");
                // Doubles every single quote before the values are placed inside quoted SQL
                // literals, so a quote in a value does not end the literal early.
                tempSearch = tempSearch.Replace("'", "''");
                // Each comma-separated piece is one key:value pair. A value that itself contains a
                // comma is split into separate pieces, and the piece without a colon is then
                // ignored.
                string[] strA = tempSearch.Split(',');
                string[] strB;
                for (int i = 0; i < strA.Length; i++)
                {
                    // Only strB[0] (key) and strB[1] (value) are read, so any text after a second
                    // colon in a value is dropped. Tracing "cus":"abc": strB is ["\"cus\"",
                    // "\"abc\""], and removing the double quotes gives key cus and value abc.
                    strB = strA[i].Split(':');

                    // Pairs with no colon, or whose value is blank once double quotes are removed,
                    // add no filter. Keys not listed below are ignored silently.
                    if (strB.Length > 1 && !strB[1].Replace("\"", "").Trim().Equals(""))
                    {
                        switch (strB[0].Replace("\"", ""))
                        {
                            case "btime":
                                // Compares the first ten characters of SETTLETIME in style 120
                                // (yyyy-mm-dd) as text. The bound therefore only works as expected
                                // when it uses that same zero-padded form.
                                SearchStr += string.Format(" AND convert(char(10),A.SETTLETIME,120) >= '{0}' ", strB[1].Replace("\"", ""));
                                break;
                            case "etime":
                                // Upper bound of the same text comparison. The whole end day is
                                // included, because only the date part of SETTLETIME is compared.
                                SearchStr += string.Format(" AND convert(char(10),A.SETTLETIME,120) <= '{0}' ", strB[1].Replace("\"", ""));
                                break;
                            case "cus":
                                // Substring match on the customer name; the value is wrapped in %
                                // on both sides.
                                SearchStr += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", strB[1].Replace("\"", ""));
                                break;
                            case "no":
                                SearchStr += string.Format(" AND A.BILLNO LIKE '%{0}%'", strB[1].Replace("\"", ""));
                                break;
                            case "mblno":
                                // Matches settlements whose bills are linked through ch_fee_do and
                                // ch_fee to business numbers in VW_Settlement whose MBLNO contains
                                // the value. Only BILLNOs containing CR are kept, the same rule
                                // the main query applies.
                                SearchStr += string.Format(" AND A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where bsno in (select bsno from VW_Settlement where MBLNO LIKE '%{0}%')) and BILLNO LIKE '%CR%') ", strB[1].Replace("\"", ""));
                                break;
                            case "other":
                                // Same chain as the mblno case, but matches the value against
                                // CHEQUENUM in ch_fee.
                                SearchStr += string.Format(" AND A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where CHEQUENUM LIKE '%{0}%') and BILLNO LIKE '%CR%') ", strB[1].Replace("\"", ""));
                                break;
                            case "amount1":
                                // Amount bounds are kept as text and placed in the SQL as quoted
                                // literals, so the database does the conversion when comparing
                                // them to the amount columns.
                                amount1 = strB[1].Replace("\"", "");
                                break;
                            case "amount2":
                                amount2 = strB[1].Replace("\"", "");
                                break;
                        }
                    }
                }

                // With both bounds, a row matches when either its RMB or its USD amount lies in
                // the range. Example: amount1=100 and amount2=500 keep a row with AMOUNTRMB 0 and
                // AMOUNTUSD 300.
                if (amount1.Trim() != "" && amount2.Trim() != "")
                {
                    SearchStr += string.Format(" AND ((A.AMOUNTRMB >= '{0}' and A.AMOUNTRMB <= '{1}') or (A.AMOUNTUSD >= '{0}' and A.AMOUNTUSD <= '{1}'))", amount1.Trim(), amount2.Trim());
                }
                else
                {
                    // With only a lower bound, a row matches when either currency amount is at
                    // least that value.
                    if (amount1.Trim() != "")
                    {
                        SearchStr += string.Format(" AND (A.AMOUNTRMB >= '{0}' or A.AMOUNTUSD >= '{0}')", amount1.Trim());
                    }
                    else if (amount2.Trim() != "")
                    {
                        // With only an upper bound, a row matches when either currency amount is
                        // at most that value. Rows with a zero amount in one currency will usually
                        // pass.
                        SearchStr += string.Format(" AND (A.AMOUNTRMB <= '{0}' or A.AMOUNTUSD <= '{0}')", amount2.Trim());
                    }
                }
            }
            #endregion

            #region 提单号匹配

            // tempBillNO is not checked for null, and a null value throws at this point. Despite
            // the name, the ids are matched against A.gid and not against BILLNO.
            if (tempBillNO.Trim() != "")
            {
                // Turns a comma list into a quoted SQL IN list after doubling its quotes. Example:
                // a,b becomes 'a','b', and the clause becomes and A.gid in ('a','b').
                tempBillNO = "'" + tempBillNO.Replace("'", "''").Replace(",", "','") + "'";
                SearchStr = SearchStr + " and A.gid in (" + tempBillNO.Trim() + ")";
            }
            #endregion
            #endregion

            #region 是不有共享权限
            // Stays empty when the user has no operation right on modPaySettlementList, so no
            // visibility restriction is added to the list query in that case.
            string AuthoritySQLStr = "";
            // The permission lookup uses the page field strUserID, not the tempUserID argument.
            // The two may refer to different users.
            UserAuthorityManage uam = new UserAuthorityManage(strUserID, "modPaySettlementList");
            if (uam.OperateType != AuthorityType.NULL)
            {
                // Asks the authority manager for a SQL fragment that limits rows to what the
                // user's visible type allows. It is given the shared page fields for display name,
                // company, department and user.
                AuthoritySQLStr = uam.GetVisibleRangeSql(uam.VisibleType, ModuleType.PAYSETTLELIST, strShowName, strCompanyID, strDeptName, strUserID);

            }
            #endregion

            #region 读取数据库
            string Result = "";


            // The company is found from tempUserID, while the report source and user queries below
            // use strUserID.
            CompanyEntity tce = new CompanyEntity();
            CompanyDA dab = new CompanyDA();
            tce = dab.GetCompanyByUserID(tempUserID);
            // strCompanyID is only replaced when a company is found. Otherwise the value already
            // in the page field is used in SqlString_8 and passed to GetJosonResult.
            if (tce.GID != null)
            {
                strCompanyID = tce.GID;
            }
            ReportDBSourceDA rdsda = new ReportDBSourceDA();
            ReportDBSourceEntity rdse = new ReportDBSourceEntity();
            // Looks up the single report source row for this user and the PAYSETTLELIST type. A
            // GID of null on the returned entity means no row exists yet.
            rdse = rdsda.GetReportDBSourceByUserIDAndType(strUserID, "PAYSETTLELIST");
            if ((rdse.GID) != null)///有记录 修改原File
            {
                // Main list query: settlements whose BILLNO contains CR, with status, mode and
                // type codes mapped to display labels through CASE. CHEQUENUM is taken from the
                // first fee of the first linked ch_fee_do row. REMARK has carriage returns
                // replaced by | and line feeds by spaces, so it stays on one line in the report.
                // Deleted rows are excluded, and the newest bill numbers sort first.
                rdse.SqlString_1 = " SELECT A.GID,A.BILLNO,(case A.BILLSTATUS when '1' then '锁定' when '2' then '未锁定' when '3' then '结算撤销' else '' end) as BILLSTATUS,(case A.SETTLEMODE when '1' then '申请' when '2' then '自由' when '3' then '发票' when '4' then '流程' else '' end) as SETTLEMODE,A.CUSTOMERNAME,(case A.SETTLETYPE when '1' then '现金' when '2' then '支票' when '3' then '电汇' when '4' then '转账' when '5' then '承兑汇票' else '' end) as SETTLETYPE,CHEQUENUM=(select top 1 CHEQUENUM from ch_fee where gid in (select top 1 feeid from ch_fee_do where billno=A.billno)),A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,replace(replace(A.REMARK,char(13),'|'),char(10),' ') REMARK  FROM ch_fee_settlement as A INNER JOIN [user] as B ON A.SETTLEUSER = B.GID WHERE BILLNO LIKE '%CR%' " + AuthoritySQLStr + SearchStr + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ";
                // The unused slots are set to empty strings so that text from earlier reports of
                // this user and type is overwritten when the row is saved.
                rdse.SqlString_2 = "";
                rdse.SqlString_3 = "";
                rdse.SqlString_4 = "";
                rdse.SqlString_5 = "";
                rdse.SqlString_6 = "";
                // User profile query for the report header, filtered by strUserID. It returns the
                // joined [user] and user_baseinfo columns.
                rdse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                // Company row for the header; it depends on strCompanyID as set above.
                rdse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Only a return of exactly 1 counts as success. Any other value makes the method
                // return the result built from three empty strings.
                int resultInt = rdsda.UpdateReportSql(rdse);
                if (resultInt == 1)
                {
                    Result = GetJosonResult(strCompanyID, rdse.GID, strUserID);//返回结果集JOSON
                }
                else
                {
                    Result = GetJosonResult("", "", "");//返回结果集JOSON
                }
            }
            else///无 创建新file
            {
                // A new row gets a fresh GUID, and its type is set to PAYSETTLELIST so that the
                // next call for this user finds it and takes the update path.
                rdse.GID = System.Guid.NewGuid().ToString();
                rdse.ReportID = "";
                rdse.Name = "";
                rdse.Description = "";
                rdse.Type = "PAYSETTLELIST";
                rdse.CreateUser = strUserID;
                rdse.UserID = strUserID;
                // Same query text as the update path, so the report reads the same data whether
                // the row was new or reused.
                rdse.SqlString_1 = " SELECT A.GID,A.BILLNO,(case A.BILLSTATUS when '1' then '锁定' when '2' then '未锁定' when '3' then '结算撤销' else '' end) as BILLSTATUS,(case A.SETTLEMODE when '1' then '申请' when '2' then '自由' when '3' then '发票' when '4' then '流程' else '' end) as SETTLEMODE,A.CUSTOMERNAME,(case A.SETTLETYPE when '1' then '现金' when '2' then '支票' when '3' then '电汇' when '4' then '转账' when '5' then '承兑汇票' else '' end) as SETTLETYPE,CHEQUENUM=(select top 1 CHEQUENUM from ch_fee where gid in (select top 1 feeid from ch_fee_do where billno=A.billno)),A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME,A.SETTLETIME,replace(replace(A.REMARK,char(13),'|'),char(10),' ') REMARK  FROM ch_fee_settlement as A INNER JOIN [user] as B ON A.SETTLEUSER = B.GID WHERE BILLNO LIKE '%CR%' " + AuthoritySQLStr + SearchStr + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ";
                rdse.SqlString_2 = "";
                rdse.SqlString_3 = "";
                rdse.SqlString_4 = "";
                rdse.SqlString_5 = "";
                rdse.SqlString_6 = "";
                rdse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                rdse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Insert counterpart of UpdateReportSql, with the same success rule: only 1 passes
                // the new GID on to GetJosonResult.
                int resultInt = rdsda.InsertReportDBSource(rdse);
                if (resultInt == 1)
                {
                    Result = GetJosonResult(strCompanyID, rdse.GID, strUserID);//返回结果集JOSON
                }
                else
                {
                    Result = GetJosonResult("", "", "");//返回结果集JOSON
                }
            }
            #endregion

            return Result;
        }
        #endregion

        #region 开始
        ///<summary>
        ///开发票报表
        /// </summary>
        /// <returns></returns>
        private string PrintInvoiceReport(string tempUserID, string tempInvoiceID)
        {
            string Result = "";
            // A null id becomes an empty string, and quotes are doubled. With an empty id every
            // query below compares GID to '' instead of throwing.
            tempInvoiceID = (tempInvoiceID ?? "").Replace("'", "''");

            CompanyEntity tce = new CompanyEntity();
            CompanyDA dab = new CompanyDA();
            tce = dab.GetCompanyByUserID(tempUserID);
            if (tce.GID != null)
            {
                strCompanyID = tce.GID;
            }
            ReportDBSourceDA rdsda = new ReportDBSourceDA();
            ReportDBSourceEntity rdse = new ReportDBSourceEntity();
            // The invoice report uses the fixed type QDSK, so each user has one saved row for it,
            // and each print overwrites the previous queries.
            rdse = rdsda.GetReportDBSourceByUserIDAndType(strUserID, "QDSK");
            if ((rdse.GID) != null)///有记录 修改原File
            {
                // Header data: the whole ch_fee_invoice row whose GID is the given id.
                rdse.SqlString_1 = "SELECT * FROM ch_fee_invoice WHERE GID = '" + tempInvoiceID + "'";
                // Fee lines: ch_fee_do rows of category 6 whose BILLNO matches an invoice
                // application with this GID, joined to their ch_fee rows. UNORDERINVOICE is AMOUNT
                // minus the amount already invoiced, with null counted as 0. For example, AMOUNT
                // 1000 and ORDERINVOICE 300 give 700.
                rdse.SqlString_2 = "SELECT C.GID,C.BSNO,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT, C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(C.ORDERINVOICE,0) as ORDERINVOICE,C.AMOUNT - ISNULL(C.ORDERINVOICE,0) as UNORDERINVOICE FROM ch_fee_do as A INNER JOIN ch_fee_invoiceapplication as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE B.GID = '" + tempInvoiceID + "' AND A.CATEGORY = 6";
                // Settlement view rows for every distinct business number linked to the same
                // application through ch_fee_do. A BSSTATUS of 1 gets the locked label, and every
                // other value gets the unlocked label.
                rdse.SqlString_3 = @" SELECT CASE WHEN BSSTATUS = 1 THEN '锁定' ELSE '未锁定' END as BSSTATUS_name,* FROM VW_Settlement WHERE BSNO IN (SELECT DISTINCT B.BSNO FROM ch_fee_invoiceapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO WHERE A.GID ='" + tempInvoiceID + "' )";
                rdse.SqlString_4 = "";
                rdse.SqlString_5 = "";
                rdse.SqlString_6 = "";
                rdse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                rdse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // An existing row keeps its GID; only the SQL slots change, and the result depends
                // on the update returning 1.
                int resultInt = rdsda.UpdateReportSql(rdse);
                if (resultInt == 1)
                {
                    Result = GetJosonResult(strCompanyID, rdse.GID, strUserID);//返回结果集JOSON
                }
                else
                {
                    Result = GetJosonResult("", "", "");//返回结果集JOSON
                }
            }
            else///无 创建新file
            {
                // New rows are created under type QDSK with the same three queries as the update
                // path.
                rdse.GID = System.Guid.NewGuid().ToString();
                rdse.ReportID = "";
                rdse.Name = "";
                rdse.Description = "";
                rdse.Type = "QDSK";
                rdse.CreateUser = strUserID;
                rdse.UserID = strUserID;
                // The same id is used here as a ch_fee_invoice GID and, in the next two queries,
                // as a ch_fee_invoiceapplication GID.
                rdse.SqlString_1 = "SELECT * FROM ch_fee_invoice WHERE GID = '" + tempInvoiceID + "'";
                rdse.SqlString_2 = "SELECT C.GID,C.BSNO,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT, C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(C.ORDERINVOICE,0) as ORDERINVOICE,C.AMOUNT - ISNULL(C.ORDERINVOICE,0) as UNORDERINVOICE FROM ch_fee_do as A INNER JOIN ch_fee_invoiceapplication as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE B.GID = '" + tempInvoiceID + "' AND A.CATEGORY = 6";
                rdse.SqlString_3 = @" SELECT CASE WHEN BSSTATUS = 1 THEN '锁定' ELSE '未锁定' END as BSSTATUS_name,* FROM VW_Settlement WHERE BSNO IN (SELECT DISTINCT B.BSNO FROM ch_fee_invoiceapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO WHERE A.GID ='" + tempInvoiceID + "' )";
                rdse.SqlString_4 = "";
                rdse.SqlString_5 = "";
                rdse.SqlString_6 = "";
                rdse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                rdse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Only a return of 1 from the insert gives a result that refers to the new row.
                int resultInt = rdsda.InsertReportDBSource(rdse);
                if (resultInt == 1)
                {
                    Result = GetJosonResult(strCompanyID, rdse.GID, strUserID);//返回结果集JOSON
                }
                else
                {
                    Result = GetJosonResult("", "", "");//返回结果集JOSON
                }
            }
            return Result;
        }
        /// <summary>
        /// 入账申请单报表
        /// </summary>
        /// <param name="tempUserID">user gid</param>
        /// <param name="tempInvoiceID">入账申请单 applicationGID</param>
        /// <returns></returns>
        private string PrintInvoiceApplicationReport(string tempUserID, string tempInvoiceID)
        {
            string Result = "";
            // Same null and quote handling as the invoice report; an empty id makes the queries
            // match on ''.
            tempInvoiceID = (tempInvoiceID ?? "").Replace("'", "''");

            CalbeRo.Models.CompanyEntity tce = new CalbeRo.Models.CompanyEntity();
            CalbeRo.EntityDA.CompanyDA dab = new CalbeRo.EntityDA.CompanyDA();
            tce = dab.GetCompanyByUserID(tempUserID);
            if (tce.GID != null)
            {
                strCompanyID = tce.GID;
            }
            ReportDBSourceDA rdsda = new ReportDBSourceDA();
            ReportDBSourceEntity rdse = new ReportDBSourceEntity();
            // Uses its own type string, so this report's saved queries are kept apart from the
            // QDSK invoice row of the same user.
            rdse = rdsda.GetReportDBSourceByUserIDAndType(strUserID, "PrintInvoiceApplicationReport");
            if ((rdse.GID) != null)///有记录 修改原File
            {
                // Unlike the invoice report, the header comes from the application row itself,
                // matched on its GID.
                rdse.SqlString_1 = "SELECT * FROM ch_fee_invoiceapplication WHERE GID = '" + tempInvoiceID + "'";
                // Fee lines of the application: category 6 ch_fee_do rows joined by BILLNO, with
                // the outstanding amount computed as AMOUNT minus ORDERINVOICE, with null taken as
                // 0.
                rdse.SqlString_2 = "SELECT C.GID,C.BSNO,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT, C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(C.ORDERINVOICE,0) as ORDERINVOICE,C.AMOUNT - ISNULL(C.ORDERINVOICE,0) as UNORDERINVOICE FROM ch_fee_do as A INNER JOIN ch_fee_invoiceapplication as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE B.GID = '" + tempInvoiceID + "' AND A.CATEGORY = 6";
                // Settlement view rows for the business numbers linked to this application, with
                // BSSTATUS 1 labelled locked and everything else unlocked.
                rdse.SqlString_3 = @" SELECT CASE WHEN BSSTATUS = 1 THEN '锁定' ELSE '未锁定' END as BSSTATUS_name,* FROM VW_Settlement WHERE BSNO IN (SELECT DISTINCT B.BSNO FROM ch_fee_invoiceapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO WHERE A.GID ='" + tempInvoiceID + "' )";
                rdse.SqlString_4 = "";
                rdse.SqlString_5 = "";
                rdse.SqlString_6 = "";
                rdse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                rdse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Reuses the existing row's GID; a return other than 1 gives the empty-argument
                // result.
                int resultInt = rdsda.UpdateReportSql(rdse);
                if (resultInt == 1)
                {
                    Result = GetJosonResult(strCompanyID, rdse.GID, strUserID);//返回结果集JOSON
                }
                else
                {
                    Result = GetJosonResult("", "", "");//返回结果集JOSON
                }
            }
            else///无 创建新file
            {
                // First print for this user and type: a new GUID row is inserted with the same
                // query set.
                rdse.GID = System.Guid.NewGuid().ToString();
                rdse.ReportID = "";
                rdse.Name = "";
                rdse.Description = "";
                rdse.Type = "PrintInvoiceApplicationReport";
                rdse.CreateUser = strUserID;
                rdse.UserID = strUserID;
                rdse.SqlString_1 = "SELECT * FROM ch_fee_invoiceapplication WHERE GID = '" + tempInvoiceID + "'";
                rdse.SqlString_2 = "SELECT C.GID,C.BSNO,CASE WHEN C.FEETYPE = 1 THEN '收' ELSE '付' END as FEETYPE,C.FEENAME,C.CUSTOMERNAME,C.UNIT, C.UNITPRICE,C.QUANTITY,C.AMOUNT,C.CURRENCY,C.EXCHANGERATE,ISNULL(C.ORDERINVOICE,0) as ORDERINVOICE,C.AMOUNT - ISNULL(C.ORDERINVOICE,0) as UNORDERINVOICE FROM ch_fee_do as A INNER JOIN ch_fee_invoiceapplication as B ON A.BILLNO = B.BILLNO INNER JOIN ch_fee as C ON A.FEEID = C.GID WHERE B.GID = '" + tempInvoiceID + "' AND A.CATEGORY = 6";
                rdse.SqlString_3 = @" SELECT CASE WHEN BSSTATUS = 1 THEN '锁定' ELSE '未锁定' END as BSSTATUS_name,* FROM VW_Settlement WHERE BSNO IN (SELECT DISTINCT B.BSNO FROM ch_fee_invoiceapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO WHERE A.GID ='" + tempInvoiceID + "' )";
                rdse.SqlString_4 = "";
                rdse.SqlString_5 = "";
                rdse.SqlString_6 = "";
                rdse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                rdse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Insert result is checked the same way as the update: only 1 counts as success.
                int resultInt = rdsda.InsertReportDBSource(rdse);
                if (resultInt == 1)
                {
                    Result = GetJosonResult(strCompanyID, rdse.GID, strUserID);//返回结果集JOSON
                }
                else
                {
                    Result = GetJosonResult("", "", "");//返回结果集JOSON
                }
            }
            return Result;
        }
        #endregion

        #region 开始
        ///<summary>
        ///提单签发报表
        /// </summary>
        /// <returns></returns>
        private string PrintSeaeblissueReport(string tempUserID, string tempBSNO)
        {
            string Result = "";
            // Null becomes an empty string and quotes are doubled. Leading and trailing spaces are
            // removed later, where the value is placed in each query.
            tempBSNO = (tempBSNO ?? "").Replace("'", "''");

            CompanyEntity tce = new CompanyEntity();
            CompanyDA dab = new CompanyDA();
            tce = dab.GetCompanyByUserID(tempUserID);
            if (tce.GID != null)
            {
                strCompanyID = tce.GID;
            }
            ReportDBSourceDA rdsda = new ReportDBSourceDA();
            ReportDBSourceEntity rdse = new ReportDBSourceEntity();
            // Looks up the row for type SEAEBLISSUE. Which SqlString_1 text is saved depends on
            // whether a row already exists.
            rdse = rdsda.GetReportDBSourceByUserIDAndType(strUserID, "SEAEBLISSUE");
            if ((rdse.GID) != null)///有记录 修改原File
            {
                // Update path: shipment rows joined to bill-issue rows on BSNO, kept only where
                // the issue record has this BSINKNO, is not deleted and has the applied status.
                rdse.SqlString_1 = "SELECT A.* FROM op_seae as A INNER JOIN op_blissue as B ON A.BSNO = B.BSNO WHERE BSINKNO='" + tempBSNO.Trim() + "' AND DELFLAG = 0 AND BLSTATUS = '申请提单'";
                // Bill-issue rows for the same BSINKNO, with the same deleted and status filters.
                rdse.SqlString_2 = "SELECT * FROM op_blissue where 1=1 and BSINKNO='" + tempBSNO.Trim() + "' and DElFLAG=0 and BLSTATUS='申请提单'";
                rdse.SqlString_3 = "";
                rdse.SqlString_4 = "";
                rdse.SqlString_5 = "";
                rdse.SqlString_6 = "";
                rdse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                // Company header query, which depends on strCompanyID as set above.
                rdse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Only a return of 1 passes the existing row's GID to GetJosonResult.
                int resultInt = rdsda.UpdateReportSql(rdse);
                if (resultInt == 1)
                {
                    Result = GetJosonResult(strCompanyID, rdse.GID, strUserID);//返回结果集JOSON
                }
                else
                {
                    Result = GetJosonResult("", "", "");//返回结果集JOSON
                }
            }
            else///无 创建新file
            {
                // New row under type SEAEBLISSUE; later calls for this user take the update path
                // and its join query.
                rdse.GID = System.Guid.NewGuid().ToString();
                rdse.ReportID = "";
                rdse.Name = "";
                rdse.Description = "";
                rdse.Type = "SEAEBLISSUE";
                rdse.CreateUser = strUserID;
                rdse.UserID = strUserID;
                // Insert path: the shipment is found through a scalar subquery with =. This needs
                // the bill-issue filter to match at most one row, and no row is returned when it
                // matches none.
                rdse.SqlString_1 = "SELECT * FROM op_seae where BSNO=(SELECT BSNO FROM op_blissue where 1=1 and BSINKNO='" + tempBSNO.Trim() + "' and DElFLAG=0 and BLSTATUS='申请提单')";
                // Same bill-issue query as the update path.
                rdse.SqlString_2 = "SELECT * FROM op_blissue where 1=1 and BSINKNO='" + tempBSNO.Trim() + "' and DElFLAG=0 and BLSTATUS='申请提单'";
                rdse.SqlString_3 = "";
                rdse.SqlString_4 = "";
                rdse.SqlString_5 = "";
                rdse.SqlString_6 = "";
                rdse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                rdse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Insert result is checked the same way; anything but 1 gives the empty-argument
                // result.
                int resultInt = rdsda.InsertReportDBSource(rdse);
                if (resultInt == 1)
                {
                    Result = GetJosonResult(strCompanyID, rdse.GID, strUserID);//返回结果集JOSON
                }
                else
                {
                    Result = GetJosonResult("", "", "");//返回结果集JOSON
                }
            }
            return Result;
        }
        #endregion
    }
}
