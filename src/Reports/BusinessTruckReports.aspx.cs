/*
 * Builds the set of SQL queries behind a truck report for one record and saves it as a per-user
 * report data source, then returns the string that GetJosonResult produces for the saved row. Each
 * method first resolves the caller's company into the shared strCompanyID field. It then escapes
 * the record ID, the user ID and the company ID and places them into eight SQL text slots on a
 * ReportDBSourceEntity. If a saved row already exists for the user and type, that row is updated
 * in place; otherwise a new row with a fresh GUID is inserted. The two methods differ in the first
 * query's source table and in the type strings they use.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// tempUserID is used only for the company lookup, and tempBSNO is the value every
        /// record-scoped query matches against. The saved queries and the GetJosonResult calls use
        /// the strUserID field instead, so that field is expected to hold the current user before
        /// this runs.
        /// </summary>
        private string PrintSeaeBusinessTruckReport(string tempUserID, string tempBSNO)
        {
            // Both branches below overwrite this through a GetJosonResult call, so the empty
            // initial value is never what gets returned.
            string BusinessTruckReportResult = "";

            CompanyEntity entityComp = new CompanyEntity();
            CompanyDA daComp = new CompanyDA();
            // The entity created above is replaced by whatever the lookup returns; a null GID on
            // it is read as no company found.
            entityComp = daComp.GetCompanyByUserID(tempUserID);
            // Only a found company overwrites strCompanyID. When none is found, the field keeps
            // whatever value it already held, and that value goes into the company query and into
            // GetJosonResult.
            if (entityComp.GID != null)
            {
                strCompanyID = entityComp.GID;
            }

            // Doubling each single quote writes the value as part of a quoted SQL literal, so an
            // ID such as AB'12 becomes AB''12. A null ID is turned into an empty string rather
            // than failing on Replace.
            string sqlBSNO = (tempBSNO ?? "").Replace("'", "''");
            // The user ID and company ID are read from the class fields and escaped only after the
            // company lookup. This order makes the company query carry an ID that the lookup just
            // set.
            string sqlUserID = (strUserID ?? "").Replace("'", "''");
            string sqlCompanyID = (strCompanyID ?? "").Replace("'", "''");

            ReportDBSourceDA daReportDBSource = new ReportDBSourceDA();
            ReportDBSourceEntity entityReportDBSource = new ReportDBSourceEntity();
            // Saved sources are keyed by user and by a type string, so this fetches the current
            // user's row for this report type. A null GID on the result means no row exists yet.
            entityReportDBSource = daReportDBSource.GetReportDBSourceByUserIDAndType(strUserID, "SEAEBUSINESSTRUCK");

            // For an existing row, only the query slots are rewritten, so its GID and other
            // metadata stay as they were. The same GID is then handed to GetJosonResult.
            if (entityReportDBSource.GID != null)
            {
                // Loads the main shipment row whose BSNO comes from the letter with this LE_ID;
                // note that tempBSNO is compared with LE_ID, not with BSNO. Because of the =
                // comparison, the inner select must yield no more than one row.
                entityReportDBSource.SqlString_1 = "SELECT * FROM op_seae where BSNO=(SELECT op_letter.BSNO FROM op_letter INNER JOIN op_letter_truck ON op_letter.LE_ID = op_letter_truck.LE_ID and op_letter_truck.LE_ID = '" + sqlBSNO + "')";
                // The letter header is joined with its truck lines for the same LE_ID, giving one
                // result row per truck line.
                entityReportDBSource.SqlString_2 = "SELECT * FROM op_letter INNER JOIN op_letter_truck ON op_letter.LE_ID = op_letter_truck.LE_ID and op_letter_truck.LE_ID = '" + sqlBSNO + "'";
                // Links the letter to the account that entered it by matching INPUTBY to SHOWNAME,
                // then adds that user's base info. The base-info columns that share names with
                // user columns are aliased (b_GID, B_CREATEUSER and so on) so the two sets stay
                // apart. Deleted or disabled users are filtered out.
                entityReportDBSource.SqlString_3 = "SELECT L.LE_ID, L.BSNO, L.HEAD_TO, L.HEAD_ATTN, L.LETTERNAME, L.INPUTBY, L.INPUTTIME, L.UpdateTime, L.HEAD_ATTNTEL, L.HEAD_ATTNFAX,L.HEAD_FMTEL, L.HEAD_FMFAX, L.HEAD_FMEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter AS L INNER JOIN [user] AS U ON L.INPUTBY = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where L.LE_ID = '" + sqlBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                // Slots 4 and 5 are set to empty strings on every save, so an update clears any
                // text stored there before.
                entityReportDBSource.SqlString_4 = "";
                entityReportDBSource.SqlString_5 = "";
                // Finds the letter's addressee by matching HEAD_TO to a client SHORTNAME, and
                // skips clients whose ISSTOP is set.
                entityReportDBSource.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_letter AS L INNER JOIN info_client AS C ON L.HEAD_TO = C.SHORTNAME WHERE (C.ISSTOP = 0 and L.LE_ID = '" + sqlBSNO + "')";
                // Selects the current user by USERID from strUserID, so this query does not depend
                // on the record. [user] is bracketed because USER is a reserved word in SQL
                // Server.
                entityReportDBSource.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + sqlUserID + "'";
                // Selects the company row for strCompanyID; when no company was found, this still
                // carries the field's earlier value.
                entityReportDBSource.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + sqlCompanyID + "'";

                // Writes the rewritten slots back. Only a result of exactly 1 is treated as
                // success below; any other value takes the failure branch.
                int resultCode = daReportDBSource.UpdateReportSql(entityReportDBSource);

                if (resultCode == 1)
                {
                    // On success, the result is built from the company ID, the GID of the row just
                    // saved, and the user ID.
                    BusinessTruckReportResult = GetJosonResult(strCompanyID, entityReportDBSource.GID, strUserID);
                }
                else
                {
                    // On failure, GetJosonResult is still called, but with three empty strings, so
                    // the caller gets its output without any IDs.
                    BusinessTruckReportResult = GetJosonResult("", "", "");
                }
            }
            else
            {
                // When no row exists yet, a new GUID string becomes the key, and GetJosonResult
                // receives this same GID after the insert.
                entityReportDBSource.GID = Guid.NewGuid().ToString();
                // ReportID, Name and Description are stored as empty strings, not null.
                entityReportDBSource.ReportID = "";
                entityReportDBSource.Name = "";
                entityReportDBSource.Description = "";
                // This type string is the same one the lookup above filters on, so the next call
                // for this user finds this row and takes the update path.
                entityReportDBSource.Type = "SEAEBUSINESSTRUCK";
                // The creator and the owner are both the strUserID field, which is the same value
                // the lookup filters on.
                entityReportDBSource.CreateUser = strUserID;
                entityReportDBSource.UserID = strUserID;
                // These eight slots repeat the update branch's queries exactly. A change to any
                // query has to be made in both branches to keep new and existing rows alike.
                entityReportDBSource.SqlString_1 = "SELECT * FROM op_seae where BSNO=(SELECT op_letter.BSNO FROM op_letter INNER JOIN op_letter_truck ON op_letter.LE_ID = op_letter_truck.LE_ID and op_letter_truck.LE_ID = '" + sqlBSNO + "')";
                entityReportDBSource.SqlString_2 = "SELECT * FROM op_letter INNER JOIN op_letter_truck ON op_letter.LE_ID = op_letter_truck.LE_ID and op_letter_truck.LE_ID = '" + sqlBSNO + "'";
                entityReportDBSource.SqlString_3 = "SELECT L.LE_ID, L.BSNO, L.HEAD_TO, L.HEAD_ATTN, L.LETTERNAME, L.INPUTBY, L.INPUTTIME, L.UpdateTime, L.HEAD_ATTNTEL, L.HEAD_ATTNFAX,L.HEAD_FMTEL, L.HEAD_FMFAX, L.HEAD_FMEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter AS L INNER JOIN [user] AS U ON L.INPUTBY = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where L.LE_ID = '" + sqlBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                entityReportDBSource.SqlString_4 = "";
                entityReportDBSource.SqlString_5 = "";
                entityReportDBSource.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_letter AS L INNER JOIN info_client AS C ON L.HEAD_TO = C.SHORTNAME WHERE (C.ISSTOP = 0 and L.LE_ID = '" + sqlBSNO + "')";
                entityReportDBSource.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + sqlUserID + "'";
                entityReportDBSource.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + sqlCompanyID + "'";

                // Inserts the whole entity under the same rule: only a result of 1 counts as
                // success. On failure, the caller gets the empty-ID result even though a GUID was
                // already assigned.
                int resultCode = daReportDBSource.InsertReportDBSource(entityReportDBSource);

                if (resultCode == 1)
                {
                    BusinessTruckReportResult = GetJosonResult(strCompanyID, entityReportDBSource.GID, strUserID);
                }
                else
                {
                    BusinessTruckReportResult = GetJosonResult("", "", "");
                }
            }

            return BusinessTruckReportResult;
        }


        /// <summary>
        /// Runs the same flow as the method above, except that its first query reads a different
        /// shipment table and it uses its own type strings. It is a separate copy, so changes to
        /// the shared queries must be applied to both methods.
        /// </summary>
        private string PrintZenmerioBusinessTruckReport(string tempUserID, string tempBSNO)
        {
            string BusinessTruckReportResult = "";


            CompanyEntity entityComp = new CompanyEntity();
            CompanyDA daComp = new CompanyDA();
            // The company lookup and the strCompanyID update behave exactly as in the first
            // method, including keeping the old field value when no company is found.
            entityComp = daComp.GetCompanyByUserID(tempUserID);
            if (entityComp.GID != null)
            {
                strCompanyID = entityComp.GID;
            }

            // Applies the same quote doubling, again after the company lookup, so the escaped
            // company ID reflects any update made there.
            string sqlBSNO = (tempBSNO ?? "").Replace("'", "''");
            string sqlUserID = (strUserID ?? "").Replace("'", "''");
            string sqlCompanyID = (strCompanyID ?? "").Replace("'", "''");

            ReportDBSourceDA daReportDBSource = new ReportDBSourceDA();
            ReportDBSourceEntity entityReportDBSource = new ReportDBSourceEntity();
            // Fetches this user's saved source row under this method's lookup type; a null GID
            // again means no row exists yet.
            entityReportDBSource = daReportDBSource.GetReportDBSourceByUserIDAndType(strUserID, "SEAIBUSINESSTRUCK");

            // As in the first method, an existing row keeps its GID and metadata, and only the
            // query slots change.
            if (entityReportDBSource.GID != null)
            {
                // Matches the first method's main-row query except for the shipment table it
                // reads. Slots 2 to 8 are the same as in the first method, word for word.
                entityReportDBSource.SqlString_1 = "SELECT * FROM op_zenmerio where BSNO=(SELECT op_letter.BSNO FROM op_letter INNER JOIN op_letter_truck ON op_letter.LE_ID = op_letter_truck.LE_ID and op_letter_truck.LE_ID = '" + sqlBSNO + "')";
                entityReportDBSource.SqlString_2 = "SELECT * FROM op_letter INNER JOIN op_letter_truck ON op_letter.LE_ID = op_letter_truck.LE_ID and op_letter_truck.LE_ID = '" + sqlBSNO + "'";
                entityReportDBSource.SqlString_3 = "SELECT L.LE_ID, L.BSNO, L.HEAD_TO, L.HEAD_ATTN, L.LETTERNAME, L.INPUTBY, L.INPUTTIME, L.UpdateTime, L.HEAD_ATTNTEL, L.HEAD_ATTNFAX,L.HEAD_FMTEL, L.HEAD_FMFAX, L.HEAD_FMEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter AS L INNER JOIN [user] AS U ON L.INPUTBY = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where L.LE_ID = '" + sqlBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                entityReportDBSource.SqlString_4 = "";
                entityReportDBSource.SqlString_5 = "";
                entityReportDBSource.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_letter AS L INNER JOIN info_client AS C ON L.HEAD_TO = C.SHORTNAME WHERE (C.ISSTOP = 0 and L.LE_ID = '" + sqlBSNO + "')";
                entityReportDBSource.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + sqlUserID + "'";
                entityReportDBSource.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + sqlCompanyID + "'";

                // Uses the same success rule: a result of 1 leads to GetJosonResult with the saved
                // GID, and anything else leads to the empty-ID call.
                int resultCode = daReportDBSource.UpdateReportSql(entityReportDBSource);

                if (resultCode == 1)
                {
                    BusinessTruckReportResult = GetJosonResult(strCompanyID, entityReportDBSource.GID, strUserID);
                }
                else
                {
                    BusinessTruckReportResult = GetJosonResult("", "", "");
                }
            }
            else
            {
                // A new row gets a fresh GUID, and it gets the same empty name fields and
                // strUserID owner as in the first method.
                entityReportDBSource.GID = Guid.NewGuid().ToString();
                entityReportDBSource.ReportID = "";
                entityReportDBSource.Name = "";
                entityReportDBSource.Description = "";
                entityReportDBSource.Type = "zenmerioBUSINESSTRUCK";
                entityReportDBSource.CreateUser = strUserID;
                entityReportDBSource.UserID = strUserID;
                // These slots must stay identical to the ones in the update branch above, or rows
                // created here would differ from rows that branch later rewrites.
                entityReportDBSource.SqlString_1 = "SELECT * FROM op_zenmerio where BSNO=(SELECT op_letter.BSNO FROM op_letter INNER JOIN op_letter_truck ON op_letter.LE_ID = op_letter_truck.LE_ID and op_letter_truck.LE_ID = '" + sqlBSNO + "')";
                entityReportDBSource.SqlString_2 = "SELECT * FROM op_letter INNER JOIN op_letter_truck ON op_letter.LE_ID = op_letter_truck.LE_ID and op_letter_truck.LE_ID = '" + sqlBSNO + "'";
                entityReportDBSource.SqlString_3 = "SELECT L.LE_ID, L.BSNO, L.HEAD_TO, L.HEAD_ATTN, L.LETTERNAME, L.INPUTBY, L.INPUTTIME, L.UpdateTime, L.HEAD_ATTNTEL, L.HEAD_ATTNFAX,L.HEAD_FMTEL, L.HEAD_FMFAX, L.HEAD_FMEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter AS L INNER JOIN [user] AS U ON L.INPUTBY = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where L.LE_ID = '" + sqlBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                entityReportDBSource.SqlString_4 = "";
                entityReportDBSource.SqlString_5 = "";
                entityReportDBSource.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_letter AS L INNER JOIN info_client AS C ON L.HEAD_TO = C.SHORTNAME WHERE (C.ISSTOP = 0 and L.LE_ID = '" + sqlBSNO + "')";
                entityReportDBSource.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + sqlUserID + "'";
                entityReportDBSource.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + sqlCompanyID + "'";

                // The insert outcome is judged the same way as in the first method, with 1 as the
                // only success value.
                int resultCode = daReportDBSource.InsertReportDBSource(entityReportDBSource);

                if (resultCode == 1)
                {
                    BusinessTruckReportResult = GetJosonResult(strCompanyID, entityReportDBSource.GID, strUserID);
                }
                else
                {
                    // On a failed insert, the caller receives the empty-ID result, just as on a
                    // failed update.
                    BusinessTruckReportResult = GetJosonResult("", "", "");
                }
            }

            return BusinessTruckReportResult;
        }
    }
}
