/*
 * Builds the stored SQL query sets behind three sea-export printouts: a booking change letter, a
 * bill of lading and a booking order. Each Print method first escapes the incoming record ID. It
 * then resolves the user's company into the page's strCompanyID field and looks up the
 * ReportDBSource row stored for the page's strUserID and a fixed type string. If that row exists,
 * its eight SqlString slots are overwritten and saved with UpdateReportSql; otherwise a new row
 * with a fresh GUID is filled the same way and saved with InsertReportDBSource. The method returns
 * what GetJosonResult builds from the company ID, row GID and user ID, or from three empty strings
 * when the save does not report exactly one row.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;

using System;

namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles every single quote so the value can sit between the quotes of a T-SQL string
            // literal; for example a'b becomes a''b, and null becomes the empty string so callers
            // never concatenate null. Applying it twice would double the quotes again, so each
            // value must be escaped exactly once before it is spliced into a query.
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 打印订舱变更报表
        /// </summary>
        private string PrintSeaeBusinessChangeReport(string tempUserID, string tempBSNO)
        {
            // The parameter is replaced by its escaped form here, so every query built below
            // already uses the escaped record ID and none of them should escape it again.
            tempBSNO = EscapeSqlLiteral(tempBSNO);
            string jsonString = "";
            CompanyEntity CompanyEntity = new CompanyEntity();
            CompanyDA da = new CompanyDA();
            CompanyEntity = da.GetCompanyByUserID(tempUserID);
            // When no company is found for tempUserID, the page's strCompanyID keeps whatever
            // value it already held, and that value is what SqlString_8 and the returned result
            // use.
            if (CompanyEntity.GID != null)
            {
                strCompanyID = CompanyEntity.GID;
            }
            // The user and company IDs come from page fields rather than from the parameters, so
            // they are escaped separately for the two queries that embed them; the unescaped
            // strUserID is still what keys the row lookup, the new row's owner and the result.
            string sqlUserID = EscapeSqlLiteral(strUserID);
            string sqlCompanyID = EscapeSqlLiteral(strCompanyID);
            ReportDBSourceDA ReportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBSourceEntity = new ReportDBSourceEntity();
            // The row is found by user and type string; the same type string is written to Type in
            // the insert branch, so the next call for this user finds the row and updates it
            // instead of inserting another.
            ReportDBSourceEntity = ReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "SEAEBUSINESSCHANGE");
            int resultNumber;
            //存在
            if (ReportDBSourceEntity.GID != null)
            {
                //获取SQL语句。
                ReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_seae where BSNO=(SELECT op_letter.BSNO FROM op_letter INNER JOIN op_letter_change ON op_letter.LE_ID = op_letter_change.LE_ID and op_letter_change.LE_ID = '" + tempBSNO + "')";
                // Slot 1 selects the sea export record whose BSNO belongs to this change letter
                // through a scalar subquery; if no letter matches, the comparison finds nothing,
                // and SQL Server raises an error if the subquery yields more than one BSNO. Slot 2
                // returns the letter joined to its change rows for the same LE_ID.
                ReportDBSourceEntity.SqlString_2 = "SELECT * FROM op_letter INNER JOIN op_letter_change ON op_letter.LE_ID = op_letter_change.LE_ID and op_letter_change.LE_ID = '" + tempBSNO + "'";
                // Joins the letter's INPUTBY to the user's SHOWNAME, so author details appear only
                // when that display name matches an account that is neither deleted nor disabled.
                ReportDBSourceEntity.SqlString_3 = "SELECT L.LE_ID, L.BSNO, L.HEAD_TO, L.HEAD_ATTN, L.LETTERNAME, L.INPUTBY, L.INPUTTIME, L.UpdateTime, L.HEAD_ATTNTEL, L.HEAD_ATTNFAX,L.HEAD_FMTEL, L.HEAD_FMFAX, L.HEAD_FMEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter AS L INNER JOIN [user] AS U ON L.INPUTBY = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where L.LE_ID = '" + tempBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                // Slots 4 and 5 are set to empty strings rather than left alone, so any query
                // saved in them by an earlier call is cleared when the row is updated.
                ReportDBSourceEntity.SqlString_4 = "";
                ReportDBSourceEntity.SqlString_5 = "";
                // Matches the letter's HEAD_TO against a client's SHORTNAME; a stopped client, one
                // with ISSTOP not 0, gives no row for this slot.
                ReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_letter AS L INNER JOIN info_client AS C ON L.HEAD_TO = C.SHORTNAME WHERE (C.ISSTOP = 0 and L.LE_ID = '" + tempBSNO + "')";
                // Slot 7 returns the profile of the printing user and slot 8 that user's company
                // row; both embed the escaped copies made above, not the raw fields.
                ReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + sqlUserID + "'";
                ReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + sqlCompanyID + "'";
                // Only the eight SqlString slots change on an existing row; Type, UserID and the
                // other fields keep the values read from storage.
                resultNumber = ReportDBSourceDA.UpdateReportSql(ReportDBSourceEntity);
                // Only a return of exactly 1 counts as success; zero, a negative value or more
                // than one affected row all fall through to the empty result.
                if (resultNumber == 1)
                {
                    jsonString = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    // Calling GetJosonResult with three empty strings gives the caller a result
                    // that carries no company, row or user ID.
                    jsonString = GetJosonResult("", "", "");
                }
            }
            else
            {
                //插入
                ReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                // The new row gets a fresh GUID string, blank report ID, name and description, and
                // both its creator and owner are strUserID.
                ReportDBSourceEntity.ReportID = "";
                ReportDBSourceEntity.Name = "";
                ReportDBSourceEntity.Description = "";
                ReportDBSourceEntity.Type = "SEAEBUSINESSCHANGE";
                ReportDBSourceEntity.CreateUser = strUserID;
                ReportDBSourceEntity.UserID = strUserID;
                // These eight statements must stay identical to the update branch above; editing
                // only one branch makes the printout depend on whether the user has printed this
                // type before.
                ReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_seae where BSNO=(SELECT op_letter.BSNO FROM op_letter INNER JOIN op_letter_change ON op_letter.LE_ID = op_letter_change.LE_ID and op_letter_change.LE_ID = '" + tempBSNO + "')";
                ReportDBSourceEntity.SqlString_2 = "SELECT * FROM op_letter INNER JOIN op_letter_change ON op_letter.LE_ID = op_letter_change.LE_ID and op_letter_change.LE_ID = '" + tempBSNO + "'";
                ReportDBSourceEntity.SqlString_3 = "SELECT L.LE_ID, L.BSNO, L.HEAD_TO, L.HEAD_ATTN, L.LETTERNAME, L.INPUTBY, L.INPUTTIME, L.UpdateTime, L.HEAD_ATTNTEL, L.HEAD_ATTNFAX,L.HEAD_FMTEL, L.HEAD_FMFAX, L.HEAD_FMEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter AS L INNER JOIN [user] AS U ON L.INPUTBY = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where L.LE_ID = '" + tempBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                ReportDBSourceEntity.SqlString_4 = "";
                ReportDBSourceEntity.SqlString_5 = "";
                ReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_letter AS L INNER JOIN info_client AS C ON L.HEAD_TO = C.SHORTNAME WHERE (C.ISSTOP = 0 and L.LE_ID = '" + tempBSNO + "')";
                ReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + sqlUserID + "'";
                ReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + sqlCompanyID + "'";
                // Insert success is judged like the update, so the newly generated GID reaches the
                // caller only when exactly one row is reported.
                resultNumber = ReportDBSourceDA.InsertReportDBSource(ReportDBSourceEntity);
                if (resultNumber == 1)
                {
                    jsonString = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    jsonString = GetJosonResult("", "", "");
                }
            }
            // jsonString is assigned on every path before this point, so its initial empty string
            // is never returned unchanged.
            return jsonString;
        }
        /// <summary>
        /// 打印提单报表
        /// </summary>
        private string PrintSeaeBillOfLadingReport(string tempUserID, string tempBSNO)
        {
            // Follows the same flow as the change report, but the escaped ID is a bill management
            // AS_ID rather than a letter ID.
            tempBSNO = EscapeSqlLiteral(tempBSNO);
            string jsonString = "";
            CompanyEntity CompanyEntity = new CompanyEntity();
            CompanyDA da = new CompanyDA();
            CompanyEntity = da.GetCompanyByUserID(tempUserID);
            if (CompanyEntity.GID != null)
            {
                strCompanyID = CompanyEntity.GID;
            }
            string sqlUserID = EscapeSqlLiteral(strUserID);
            string sqlCompanyID = EscapeSqlLiteral(strCompanyID);
            ReportDBSourceDA ReportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBSourceEntity = new ReportDBSourceEntity();
            // The type string here must match the one written to Type in the insert branch, or
            // each call would add a new row instead of updating the existing one.
            ReportDBSourceEntity = ReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "SEAEBILLOFLADING");
            int resultNumber;
            //存在
            if (ReportDBSourceEntity.GID != null)
            {
                //获取SQL语句。
                ReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_seae where BSNO=(SELECT BSNO FROM op_seae_billmanage where AS_ID='" + tempBSNO + "')";
                // Slot 1 finds the sea export record through the BSNO of the bill management row,
                // and slot 2 returns that bill management row itself; an AS_ID with no row leaves
                // both empty.
                ReportDBSourceEntity.SqlString_2 = "SELECT * FROM op_seae_billmanage where AS_ID='" + tempBSNO + "'";
                // This printout uses no letter, author or client queries, so slots 3 to 6 are
                // cleared, which also removes any query saved there earlier.
                ReportDBSourceEntity.SqlString_3 = "";
                ReportDBSourceEntity.SqlString_4 = "";
                ReportDBSourceEntity.SqlString_5 = "";
                ReportDBSourceEntity.SqlString_6 = "";
                // Slots 7 and 8 are the same user profile and company queries the other two
                // printouts store.
                ReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + sqlUserID + "'";
                ReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + sqlCompanyID + "'";
                // Only a return of exactly 1 yields the populated result; any other count gives
                // the empty one.
                resultNumber = ReportDBSourceDA.UpdateReportSql(ReportDBSourceEntity);
                if (resultNumber == 1)
                {
                    jsonString = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    jsonString = GetJosonResult("", "", "");
                }
            }
            else
            {
                //插入
                ReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                ReportDBSourceEntity.ReportID = "";
                ReportDBSourceEntity.Name = "";
                ReportDBSourceEntity.Description = "";
                // Must equal the type passed to the lookup above, since that lookup is how later
                // calls find this row.
                ReportDBSourceEntity.Type = "SEAEBILLOFLADING";
                ReportDBSourceEntity.CreateUser = strUserID;
                ReportDBSourceEntity.UserID = strUserID;
                // Keep these statements identical to the update branch so both paths store the
                // same queries.
                ReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_seae where BSNO=(SELECT BSNO FROM op_seae_billmanage where AS_ID='" + tempBSNO + "')";
                ReportDBSourceEntity.SqlString_2 = "SELECT * FROM op_seae_billmanage where AS_ID='" + tempBSNO + "'";
                ReportDBSourceEntity.SqlString_3 = "";
                ReportDBSourceEntity.SqlString_4 = "";
                ReportDBSourceEntity.SqlString_5 = "";
                ReportDBSourceEntity.SqlString_6 = "";
                ReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + sqlUserID + "'";
                ReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + sqlCompanyID + "'";
                resultNumber = ReportDBSourceDA.InsertReportDBSource(ReportDBSourceEntity);
                if (resultNumber == 1)
                {
                    jsonString = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    jsonString = GetJosonResult("", "", "");
                }
            }
            // Returns the result built in whichever branch ran; both branches always assign it.
            return jsonString;
        }
        /// <summary>
        /// 订舱委托书
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <param name="tempBSNO">业务单号ID</param>
        private string PrintSeaOpReport(string tempUserID, string tempBSNO)
        {
            // Here tempBSNO is the business number itself, so every query below filters op_seae or
            // op_ctn directly by BSNO, with no lookup through a letter or bill row.
            tempBSNO = EscapeSqlLiteral(tempBSNO);
            string jsonString = "";
            CompanyEntity CompanyEntity = new CompanyEntity();
            CompanyDA da = new CompanyDA();
            CompanyEntity = da.GetCompanyByUserID(tempUserID);
            if (CompanyEntity.GID != null)
            {
                strCompanyID = CompanyEntity.GID;
            }
            string sqlUserID = EscapeSqlLiteral(strUserID);
            string sqlCompanyID = EscapeSqlLiteral(strCompanyID);
            ReportDBSourceDA ReportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBSourceEntity = new ReportDBSourceEntity();
            // The type string SEAOP must match the value written to Type in the insert branch
            // below.
            ReportDBSourceEntity = ReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "SEAOP");
            int resultNumber;
            //存在
            if (ReportDBSourceEntity.GID != null)
            {
                //获取SQL语句。
                ReportDBSourceEntity.SqlString_1 = "SET LANGUAGE 'us_english' SELECT *,CONVERT(varchar(100), ISSUEDATE, 107) as ISSUEDATE_EN,(case BLTYPE when '整箱' then 'FCL' else 'LCL' end) as BLTYPE_CL FROM op_seae WHERE BSNO = '" + tempBSNO + "'";
                // Returns every container of the booking with columns renamed to Chinese aliases;
                // the result set exposes only those names, so changing an alias changes the column
                // any consumer must read.
                ReportDBSourceEntity.SqlString_2 = "select CTN_ID,BSNO,CTNCODE as 箱型代码,SIZE as 尺寸,CTN as 箱型,CTNNUM as 箱量,TEU,CTNALL as 表现形式,CNTRNO as 箱号,SEALNO as 封号,PKGS as 件,KGS as 重,CBM as 尺,REMARK as 备注,KINDPKGS as 包装类型,TAREWEIGHT as 箱皮重,GOODSNAME as 品名 from [op_ctn] where BSNO = '" + tempBSNO + "'";
                ReportDBSourceEntity.SqlString_3 = "";
                ReportDBSourceEntity.SqlString_4 = "";
                ReportDBSourceEntity.SqlString_5 = "";
                // The client is found by matching the booking's CUSTOMERNAME to SHORTNAME, and
                // stopped clients are excluded, so this slot can be empty even when the booking
                // exists.
                ReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_seae AS S INNER JOIN info_client AS C ON S.CUSTOMERNAME = C.SHORTNAME WHERE (C.ISSTOP = 0 and S.BSNO = '" + tempBSNO + "')";
                ReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + sqlUserID + "'";
                ReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + sqlCompanyID + "'";
                resultNumber = ReportDBSourceDA.UpdateReportSql(ReportDBSourceEntity);
                if (resultNumber == 1)
                {
                    jsonString = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    jsonString = GetJosonResult("", "", "");
                }
            }
            else
            {
                //插入
                ReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                ReportDBSourceEntity.ReportID = "";
                ReportDBSourceEntity.Name = "";
                ReportDBSourceEntity.Description = "";
                // Same type string as the lookup above, so this user's next SEAOP print updates
                // this row.
                ReportDBSourceEntity.Type = "SEAOP";
                ReportDBSourceEntity.CreateUser = strUserID;
                ReportDBSourceEntity.UserID = strUserID;
                // SET LANGUAGE runs in the same batch before the SELECT so that CONVERT style 107
                // writes ISSUEDATE as Mon dd, yyyy with English month abbreviations into
                // ISSUEDATE_EN. BLTYPE_CL turns the value 整箱 into FCL and any other value, null
                // included, into LCL.
                ReportDBSourceEntity.SqlString_1 = "SET LANGUAGE 'us_english' SELECT *,CONVERT(varchar(100), ISSUEDATE, 107) as ISSUEDATE_EN,(case BLTYPE when '整箱' then 'FCL' else 'LCL' end) as BLTYPE_CL FROM op_seae WHERE BSNO = '" + tempBSNO + "'";
                // Same container query as the update branch, aliases included.
                ReportDBSourceEntity.SqlString_2 = "select CTN_ID,BSNO,CTNCODE as 箱型代码,SIZE as 尺寸,CTN as 箱型,CTNNUM as 箱量,TEU,CTNALL as 表现形式,CNTRNO as 箱号,SEALNO as 封号,PKGS as 件,KGS as 重,CBM as 尺,REMARK as 备注,KINDPKGS as 包装类型,TAREWEIGHT as 箱皮重,GOODSNAME as 品名 from [op_ctn] where BSNO = '" + tempBSNO + "'";
                ReportDBSourceEntity.SqlString_3 = "";
                ReportDBSourceEntity.SqlString_4 = "";
                ReportDBSourceEntity.SqlString_5 = "";
                // Same client query as the update branch; both branches must change together.
                ReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_seae AS S INNER JOIN info_client AS C ON S.CUSTOMERNAME = C.SHORTNAME WHERE (C.ISSTOP = 0 and S.BSNO = '" + tempBSNO + "')";
                ReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + sqlUserID + "'";
                ReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + sqlCompanyID + "'";
                // Insert success follows the same exactly-one-row rule as the update branch.
                resultNumber = ReportDBSourceDA.InsertReportDBSource(ReportDBSourceEntity);
                if (resultNumber == 1)
                {
                    jsonString = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    jsonString = GetJosonResult("", "", "");
                }
            }
            // Returns the result from whichever branch ran; both paths assign it.
            return jsonString;
        }
    }
}
