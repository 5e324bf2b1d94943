/*
 * Builds and saves the SQL query set for one of three printable reports, then hands the saved
 * record's identifiers to GetJosonResult for the caller. Each method first resolves the company
 * for the given user into the shared field strCompanyID. It then loads the report data-source
 * record stored under the user in strUserID and a type key. If that record exists, its SqlString_1
 * to SqlString_8 slots are overwritten and updated; otherwise a new record is filled and inserted.
 * Only a database result of exactly 1 yields a populated result; any other count yields one built
 * from three empty strings.
 */
using System;

namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// Fills the "SEAOP" data source with a VW_WMS_IN query keyed by ASSOCIATEDNO, plus user
        /// and company queries, and returns GetJosonResult for the saved record.
        /// </summary>
        private string PrintPriteVikInReport(string tempUserID,string tempBSNO)
        {
            String reStr = "";
            CalbeRo.Models.CompanyEntity currentCompanye = new CalbeRo.Models.CompanyEntity();
            CalbeRo.EntityDA.CompanyDA m_CompanyEntity = new CalbeRo.EntityDA.CompanyDA();
            // The company is looked up from the tempUserID argument, while the report record below
            // is looked up and owned by the strUserID field, so the two ids can differ.
            currentCompanye = m_CompanyEntity.GetCompanyByUserID(tempUserID);
            // When no company is found, strCompanyID keeps whatever value it already held, and
            // that value feeds SqlString_8 and the result.
            if (currentCompanye.GID != null)
            {
                strCompanyID = currentCompanye.GID;
            }

            CalbeRo.EntityDA.ReportDBSourceDA m_ReportDBSourceEntity = new CalbeRo.EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity currentReportDBSourceEntity = new CalbeRo.Models.ReportDBSourceEntity();
            // The lookup is keyed by user and type. A non-null GID means a stored record exists
            // and will be updated in place; a null GID sends control to the insert branch.
            currentReportDBSourceEntity = m_ReportDBSourceEntity.GetReportDBSourceByUserIDAndType(strUserID, "SEAOP");
            if (currentReportDBSourceEntity.GID != null)
            {
                // SqlString_1 is the main report query. SET LANGUAGE runs in the same batch so
                // date and month text comes back in US English.
                currentReportDBSourceEntity.SqlString_1 = "SET LANGUAGE 'us_english' SELECT * FROM VW_WMS_IN WHERE ASSOCIATEDNO = '" + EscapeSqlLiteral(tempBSNO) + "'";
                // Slots 2 to 6 are blanked because PrintZenmerioFeeReport saves under the same
                // "SEAOP" type and fills SqlString_6. Without this, its client query would stay in
                // the record.
                currentReportDBSourceEntity.SqlString_2 = "";
                currentReportDBSourceEntity.SqlString_3 = "";
                currentReportDBSourceEntity.SqlString_4 = "";
                currentReportDBSourceEntity.SqlString_5 = "";
                currentReportDBSourceEntity.SqlString_6 = "";
                // SqlString_7 joins [user] to user_baseinfo on the user's GID and returns one row
                // per matching base-info record for strUserID.
                currentReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlLiteral(strUserID) + "'";
                // SqlString_8 reads the single company row for strCompanyID. If no company was
                // ever resolved, it matches on whatever that field holds.
                currentReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSqlLiteral(strCompanyID) + "'";
                // Only a return of exactly 1 counts as success. Zero, or a count above 1, falls to
                // the empty result.
                int reInt = m_ReportDBSourceEntity.UpdateReportSql(currentReportDBSourceEntity);
                if (reInt == 1)
                {
                    // Success returns the company id, this record's GID and the user id, so the
                    // caller can locate the record that was just written.
                    reStr = GetJosonResult(strCompanyID, currentReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    // The failure path still returns a result, built from three empty strings,
                    // rather than throwing.
                    reStr = GetJosonResult("", "", "");
                }
            }
            else
            {
                // A fresh GUID is assigned before insert, because the lookup left GID null and the
                // same GID is passed to GetJosonResult afterwards.
                currentReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                currentReportDBSourceEntity.ReportID = "";
                currentReportDBSourceEntity.Name = "";
                currentReportDBSourceEntity.Description = "";
                // Type "SEAOP" and UserID strUserID are what GetReportDBSourceByUserIDAndType
                // matches on, so later calls for this user take the update branch.
                currentReportDBSourceEntity.Type = "SEAOP";
                currentReportDBSourceEntity.CreateUser = strUserID;
                currentReportDBSourceEntity.UserID = strUserID;
                currentReportDBSourceEntity.SqlString_1 = "SET LANGUAGE 'us_english' SELECT * FROM VW_WMS_IN WHERE ASSOCIATEDNO = '" + EscapeSqlLiteral(tempBSNO) + "'";
                currentReportDBSourceEntity.SqlString_2 = "";
                currentReportDBSourceEntity.SqlString_3 = "";
                currentReportDBSourceEntity.SqlString_4 = "";
                currentReportDBSourceEntity.SqlString_5 = "";
                currentReportDBSourceEntity.SqlString_6 = "";
                currentReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlLiteral(strUserID) + "'";
                currentReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSqlLiteral(strCompanyID) + "'";
                // The insert writes the same query set as the update branch, so both paths leave
                // an identical record apart from the identity fields.
                int reInt = m_ReportDBSourceEntity.InsertReportDBSource(currentReportDBSourceEntity);
                if (reInt == 1)
                {
                    reStr = GetJosonResult(strCompanyID, currentReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    reStr = GetJosonResult("", "", "");
                }
            }

            // reStr is assigned on every branch, so the initial empty string is never returned.
            return reStr;
        }

        /// <summary>
        /// Saves the fee-report queries under the same "SEAOP" record that PrintPriteVikInReport
        /// uses. Whichever of the two ran last defines that user's stored queries.
        /// </summary>
        private string PrintZenmerioFeeReport(string tempUserID, string tempBSNO)
        {
            String reStr = "";
            CalbeRo.Models.CompanyEntity currentCompanye = new CalbeRo.Models.CompanyEntity();
            CalbeRo.EntityDA.CompanyDA m_CompanyEntity = new CalbeRo.EntityDA.CompanyDA();
            // As in PrintPriteVikInReport, a missing company leaves strCompanyID unchanged.
            currentCompanye = m_CompanyEntity.GetCompanyByUserID(tempUserID);
            if (currentCompanye.GID != null)
            {
                strCompanyID = currentCompanye.GID;
            }

            CalbeRo.EntityDA.ReportDBSourceDA m_ReportDBSourceEntity = new CalbeRo.EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity currentReportDBSourceEntity = new CalbeRo.Models.ReportDBSourceEntity();
            // The lookup key is identical to PrintPriteVikInReport's, so both methods read and
            // overwrite one shared record per user.
            currentReportDBSourceEntity = m_ReportDBSourceEntity.GetReportDBSourceByUserIDAndType(strUserID, "SEAOP");
            if (currentReportDBSourceEntity.GID != null)
            {
                // Rows come from op_seae and op_zenmerio for the same BSNO, and tempBSNO fills
                // both {0} placeholders. ISSUEDATE_EN uses CONVERT style 107, which gives text
                // like "Jan 05, 2024" in US English. BLTYPE_CL maps one specific BLTYPE value to
                // 'FCL' and every other value, NULL included, to 'LCL'.
                currentReportDBSourceEntity.SqlString_1 = string.Format(@"SET LANGUAGE 'us_english' SELECT *,CONVERT(varchar(100), ISSUEDATE, 107) as ISSUEDATE_EN,(case BLTYPE when '整箱' then 'FCL' else 'LCL' end) as BLTYPE_CL FROM op_seae WHERE BSNO = {0} union all SET LANGUAGE 'us_english' SELECT *,CONVERT(varchar(100), ISSUEDATE, 107) as ISSUEDATE_EN,(case BLTYPE when '整箱' then 'FCL' else 'LCL' end) as BLTYPE_CL FROM op_zenmerio WHERE BSNO = {0}", tempBSNO);
                // Slots 2 to 5 are blanked so queries from another report on the shared record do
                // not remain.
                currentReportDBSourceEntity.SqlString_2 = "";
                currentReportDBSourceEntity.SqlString_3 = "";
                currentReportDBSourceEntity.SqlString_4 = "";
                currentReportDBSourceEntity.SqlString_5 = "";

                // SqlString_6 returns client details by joining each order's CUSTOMERNAME to
                // info_client.SHORTNAME, from both op tables. Only clients with ISSTOP = 0 are
                // kept, so an order whose client is stopped or unmatched contributes no row. UNION
                // ALL keeps duplicates, so a client linked from both tables appears twice.
                currentReportDBSourceEntity.SqlString_6 = string.Format(@"SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_seae AS S INNER JOIN info_client AS C ON S.CUSTOMERNAME = C.SHORTNAME WHERE (C.ISSTOP = 0 and S.BSNO = {0}) union all SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_zenmerio AS S INNER JOIN info_client AS C ON S.CUSTOMERNAME = C.SHORTNAME WHERE (C.ISSTOP = 0 and S.BSNO = {0})", tempBSNO);
                                
                // SqlString_7 is the same user and base-info query as in the other report methods.
                currentReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlLiteral(strUserID) + "'";
                // SqlString_8 reads the company row for strCompanyID as resolved at the top of the
                // method.
                currentReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSqlLiteral(strCompanyID) + "'";
                // Success is again exactly one affected row. Any other count gives the empty
                // result.
                int reInt = m_ReportDBSourceEntity.UpdateReportSql(currentReportDBSourceEntity);
                if (reInt == 1)
                {
                    reStr = GetJosonResult(strCompanyID, currentReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    reStr = GetJosonResult("", "", "");
                }
            }
            else
            {
                // Insert branch: identity fields are filled first, and the new GID is reused in
                // the returned result.
                currentReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                currentReportDBSourceEntity.ReportID = "";
                currentReportDBSourceEntity.Name = "";
                currentReportDBSourceEntity.Description = "";
                // Storing type "SEAOP" makes this record the one both PrintZenmerioFeeReport and
                // PrintPriteVikInReport find on their next call.
                currentReportDBSourceEntity.Type = "SEAOP";
                currentReportDBSourceEntity.CreateUser = strUserID;
                currentReportDBSourceEntity.UserID = strUserID;
                // The queries match the update branch so that a new record and an updated record
                // hold the same text.
                currentReportDBSourceEntity.SqlString_1 = string.Format(@"SET LANGUAGE 'us_english' SELECT *,CONVERT(varchar(100), ISSUEDATE, 107) as ISSUEDATE_EN,(case BLTYPE when '整箱' then 'FCL' else 'LCL' end) as BLTYPE_CL FROM op_seae WHERE BSNO = {0} union all SET LANGUAGE 'us_english' SELECT *,CONVERT(varchar(100), ISSUEDATE, 107) as ISSUEDATE_EN,(case BLTYPE when '整箱' then 'FCL' else 'LCL' end) as BLTYPE_CL FROM op_zenmerio WHERE BSNO = {0}", tempBSNO);
                currentReportDBSourceEntity.SqlString_2 = "";
                currentReportDBSourceEntity.SqlString_3 = "";
                currentReportDBSourceEntity.SqlString_4 = "";
                currentReportDBSourceEntity.SqlString_5 = "";

                // Same client query as the update branch, with tempBSNO in both {0} placeholders.
                currentReportDBSourceEntity.SqlString_6 = string.Format(@"SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_seae AS S INNER JOIN info_client AS C ON S.CUSTOMERNAME = C.SHORTNAME WHERE (C.ISSTOP = 0 and S.BSNO = {0}) union all SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_zenmerio AS S INNER JOIN info_client AS C ON S.CUSTOMERNAME = C.SHORTNAME WHERE (C.ISSTOP = 0 and S.BSNO = {0})", tempBSNO);
                
                currentReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlLiteral(strUserID) + "'";
                currentReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSqlLiteral(strCompanyID) + "'";
                // A count other than 1 falls through to the empty result.
                int reInt = m_ReportDBSourceEntity.InsertReportDBSource(currentReportDBSourceEntity);
                if (reInt == 1)
                {
                    reStr = GetJosonResult(strCompanyID, currentReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    reStr = GetJosonResult("", "", "");
                }
            }

            // Returns the result built in whichever branch ran.
            return reStr;
        }

        /// <summary>
        /// Saves a fee-report record under "SEAOPFEEDR" when tempFeeType is 1, or under
        /// "SEAOPFEECR" for any other value. It fills the order query, the fee query selected by
        /// tempFeeGids and the shared field strSearch, the user query, and a company-with-bank
        /// query.
        /// </summary>
        private string PrintSeaOpFeeReport(string tempUserID, string tempBSNO, int tempFeeType, string tempFeeGids)
        {
            String reStr = "";
            CalbeRo.Models.CompanyEntity currentCompanye = new CalbeRo.Models.CompanyEntity();
            CalbeRo.EntityDA.CompanyDA m_CompanyEntity = new CalbeRo.EntityDA.CompanyDA();
            currentCompanye = m_CompanyEntity.GetCompanyByUserID(tempUserID);
            if (currentCompanye.GID != null)
            {
                // A missing company leaves strCompanyID as it was, and that value is reused in
                // SqlString_8.
                strCompanyID = currentCompanye.GID;
            }

            CalbeRo.EntityDA.ReportDBSourceDA m_ReportDBSourceEntity = new CalbeRo.EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity currentReportDBSourceEntity = new CalbeRo.Models.ReportDBSourceEntity();
            // Only the value 1 selects the DR type. For example, 0, 2 or -1 all select
            // "SEAOPFEECR" and, further down, FEETYPE = 2.
            if (tempFeeType == 1)
            {
                currentReportDBSourceEntity = m_ReportDBSourceEntity.GetReportDBSourceByUserIDAndType(strUserID, "SEAOPFEEDR");
            }
            else
            {
                currentReportDBSourceEntity = m_ReportDBSourceEntity.GetReportDBSourceByUserIDAndType(strUserID, "SEAOPFEECR");
            }
            // A non-null GID means a record of the chosen type already exists for strUserID and is
            // updated. Otherwise a new one is inserted.
            if (currentReportDBSourceEntity.GID != null)
            {
                // The shared field stroplb picks the order table by exact, case-sensitive match.
                // With any other value SqlString_1 is not assigned, so the update keeps the
                // previously stored query.
                if (stroplb == "op_Seae")
                {
                    currentReportDBSourceEntity.SqlString_1 = string.Format(@"SELECT * FROM op_seae WHERE BSNO = '{0}'", EscapeSqlLiteral(tempBSNO));
                }
                else if (stroplb == "op_Zenmerio")
                {
                    currentReportDBSourceEntity.SqlString_1 = string.Format(@"SELECT * FROM op_zenmerio WHERE BSNO = '{0}'", EscapeSqlLiteral(tempBSNO));
                }

                // The FEETYPE number written into SqlString_2 follows the same rule as the type
                // key: 1 stays 1, and anything else becomes 2.
                if (tempFeeType == 1)
                {
                    // A non-blank strSearch adds a CUSTOMERNAME filter. Calling Trim means
                    // strSearch must not be null, or a NullReferenceException is thrown. strSearch
                    // and tempFeeGids are placed inside IN (...) as given, so each must already be
                    // SQL list text. For example, "'A','B'" and "'g1','g2'" produce CUSTOMERNAME
                    // IN ('A','B') AND gid IN ('g1','g2').
                    if (!strSearch.Trim().Equals(""))
                    {
                        // Rows come back ordered by BSNO, then LINENUM, then ENTERDATE, which sets
                        // the line order of the printed fees.
                        currentReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + EscapeSqlLiteral(tempBSNO) + "' AND FEETYPE = 1 AND CUSTOMERNAME IN (" + strSearch + ") AND gid IN (" + tempFeeGids + ") order by BSNO,LINENUM,ENTERDATE ASC ";
                    }
                    else
                    {
                        // Without a customer filter, every fee of type 1 on the order whose gid is
                        // listed in tempFeeGids is included.
                        currentReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + EscapeSqlLiteral(tempBSNO) + "' AND FEETYPE = 1 AND gid IN (" + tempFeeGids + ") order by BSNO,LINENUM,ENTERDATE ASC";
                    }
                }
                else
                {
                    // The credit side mirrors the debit side, with FEETYPE = 2, and uses the same
                    // strSearch rule.
                    if (!strSearch.Trim().Equals(""))
                    {
                        currentReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + EscapeSqlLiteral(tempBSNO) + "' AND FEETYPE = 2 AND CUSTOMERNAME IN (" + strSearch + ") AND gid IN (" + tempFeeGids + ") order by BSNO,LINENUM,ENTERDATE ASC";
                    }
                    else
                    {
                        // With a blank strSearch, only BSNO, FEETYPE and tempFeeGids restrict the
                        // rows.
                        currentReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + EscapeSqlLiteral(tempBSNO) + "' AND FEETYPE = 2 AND gid IN (" + tempFeeGids + ") order by BSNO,LINENUM,ENTERDATE ASC";
                    }                    
                }

                // Slots 3 to 6 are blanked so queries from an earlier save of this record do not
                // remain.
                currentReportDBSourceEntity.SqlString_3 = "";
                currentReportDBSourceEntity.SqlString_4 = "";
                currentReportDBSourceEntity.SqlString_5 = "";
                currentReportDBSourceEntity.SqlString_6 = "";
                // SqlString_7 is the same user query used by the other report methods.
                currentReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlLiteral(strUserID) + "'";
                // SqlString_8 inner-joins company with sys_bank, giving one row per bank account
                // linked to strCompanyID. If the company has no sys_bank rows, this query returns
                // nothing, including the company fields.
                currentReportDBSourceEntity.SqlString_8 = "SELECT b.BANKNAME, c.CODENAME, c.NAME, c.FULLNAME, c.ENNAME, c.ADDRESS, c.ENADDRESS, c.POSTCODE, c.OFFICEPHONE, c.FAX, c.EMAIL, c.WEBSITEURL, c.LICENSECODE, c.TAXCODE, c.LOGO, c.CREATEUSER, c.CREATETIME, c.MODIFIEDUSER, c.MODIFIEDTIME, c.ISDELETED, c.ISDISABLE, c.PARENTID, c.BILLRISES, c.CHEQUEPAYABLE, c.PRTHEADXML1, c.PRTHEADXML2, c.PRTHEADXML3, c.PRTHEADXML4, c.PRTHEADXML5, c.BANKSHEAD, b.GID, b.LINKID, b.CURRENCY, b.ACCOUNT, b.SUBJECTCODE, b.REMARK, b.FINANCESOFTCODE FROM        company AS c INNER JOIN sys_bank AS b ON c.GID = b.LINKID WHERE b.LINKID = '" + EscapeSqlLiteral(strCompanyID) + "'";
                // Exactly one updated row is needed for a populated result.
                int reInt = m_ReportDBSourceEntity.UpdateReportSql(currentReportDBSourceEntity);
                if (reInt == 1)
                {
                    // Returns the company, the DR or CR record GID and the user, matching the
                    // other methods.
                    reStr = GetJosonResult(strCompanyID, currentReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    // The failure result uses empty strings for all three values.
                    reStr = GetJosonResult("", "", "");
                }
            }
            else
            {
                // Insert branch: a new GUID becomes the record id and is returned on success.
                currentReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                currentReportDBSourceEntity.ReportID = "";
                currentReportDBSourceEntity.Name = "";
                currentReportDBSourceEntity.Description = "";
                currentReportDBSourceEntity.CreateUser = strUserID;
                currentReportDBSourceEntity.UserID = strUserID;

                // If stroplb matches neither table name, SqlString_1 keeps whatever value the
                // object returned by the lookup held.
                if (stroplb == "op_Seae")
                {
                    currentReportDBSourceEntity.SqlString_1 = string.Format(@"SELECT * FROM op_seae WHERE BSNO = '{0}'",EscapeSqlLiteral(tempBSNO));
                }
                else if(stroplb=="op_Zenmerio")
                {
                    currentReportDBSourceEntity.SqlString_1 = string.Format(@"SELECT * FROM op_zenmerio WHERE BSNO = '{0}'", EscapeSqlLiteral(tempBSNO));
                }

                // Type is set inside the fee-type branch so that the inserted record carries the
                // same key the lookup used, "SEAOPFEEDR" for 1.
                if (tempFeeType == 1)
                {
                    currentReportDBSourceEntity.Type = "SEAOPFEEDR";
                    if (!strSearch.Trim().Equals(""))
                    {
                        // Same debit query as in the update branch, so an inserted record and an
                        // updated record hold the same text.
                        currentReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + EscapeSqlLiteral(tempBSNO) + "' AND FEETYPE = 1 AND CUSTOMERNAME IN (" + strSearch + ") AND gid IN (" + tempFeeGids + ") order by BSNO,LINENUM,ENTERDATE ASC";
                    }
                    else
                    {
                        currentReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + EscapeSqlLiteral(tempBSNO) + "' AND FEETYPE = 1 AND gid IN (" + tempFeeGids + ") order by BSNO,LINENUM,ENTERDATE ASC";
                    }                    
                }
                else
                {
                    // Any tempFeeType other than 1 stores "SEAOPFEECR", keeping insert and lookup
                    // keys aligned.
                    currentReportDBSourceEntity.Type = "SEAOPFEECR";
                    if (!strSearch.Trim().Equals(""))
                    {
                        // Same credit query as in the update branch.
                        currentReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + EscapeSqlLiteral(tempBSNO) + "' AND FEETYPE = 2 AND CUSTOMERNAME IN (" + strSearch + ") AND gid IN (" + tempFeeGids + ") order by BSNO,LINENUM,ENTERDATE ASC";
                    }
                    else
                    {
                        currentReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + EscapeSqlLiteral(tempBSNO) + "' AND FEETYPE = 2 AND gid IN (" + tempFeeGids + ")  order by BSNO,LINENUM,ENTERDATE ASC";
                    }                    
                }

                // Slots 3 to 6 are saved empty.
                currentReportDBSourceEntity.SqlString_3 = "";
                currentReportDBSourceEntity.SqlString_4 = "";
                currentReportDBSourceEntity.SqlString_5 = "";
                currentReportDBSourceEntity.SqlString_6 = "";
                currentReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSqlLiteral(strUserID) + "'";
                // The company-with-bank query matches the update branch, so one row is produced
                // per linked bank account.
                currentReportDBSourceEntity.SqlString_8 = "SELECT b.BANKNAME, c.CODENAME, c.NAME, c.FULLNAME, c.ENNAME, c.ADDRESS, c.ENADDRESS, c.POSTCODE, c.OFFICEPHONE, c.FAX, c.EMAIL, c.WEBSITEURL, c.LICENSECODE, c.TAXCODE, c.LOGO, c.CREATEUSER, c.CREATETIME, c.MODIFIEDUSER, c.MODIFIEDTIME, c.ISDELETED, c.ISDISABLE, c.PARENTID, c.BILLRISES, c.CHEQUEPAYABLE, c.PRTHEADXML1, c.PRTHEADXML2, c.PRTHEADXML3, c.PRTHEADXML4, c.PRTHEADXML5, c.BANKSHEAD, b.GID, b.LINKID, b.CURRENCY, b.ACCOUNT, b.SUBJECTCODE, b.REMARK, b.FINANCESOFTCODE FROM        company AS c INNER JOIN sys_bank AS b ON c.GID = b.LINKID WHERE b.LINKID = '" + EscapeSqlLiteral(strCompanyID) + "'";
                // The insert must report exactly 1 for GetJosonResult to receive the new record's
                // identifiers.
                int reInt = m_ReportDBSourceEntity.InsertReportDBSource(currentReportDBSourceEntity);
                if (reInt == 1)
                {
                    reStr = GetJosonResult(strCompanyID, currentReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    reStr = GetJosonResult("", "", "");
                }
            }

            // Returns the result from whichever branch ran. No path returns the initial empty
            // string.
            return reStr;
        }
    }
}
