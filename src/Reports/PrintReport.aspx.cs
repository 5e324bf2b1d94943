/*
 * Builds the SQL queries that a print report needs for one shipping letter, saves them in a
 * per-user report data-source row, and returns a result string built from the keys of that row.
 * Each method first resolves the user's company, then looks up a saved row by user and a fixed
 * type string. It rewrites all eight query slots with text filtered on the given letter ID, then
 * updates the existing row or inserts a new one. The page fields strUserID and strCompanyID are
 * shared: strCompanyID is written here and then read by the company query and by the result call.
 * The two methods differ only in the type string, the child letter table they join (op_letter_sur
 * or op_letter_yard) and whether slot 4 holds a query.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Reports
{
    /// <summary>
    /// 打印预览类
    /// </summary>
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// 打印出货指示(订舱)
        /// </summary>
        private string PrintSeaeBusinessSurReport(string tempUserID, string tempBSNO)
        {
            // Every path below assigns this exactly once from GetJosonResult before the return, so
            // the caller always receives that method's output and never this empty default.
            string strJoson = "";
            // A null letter ID becomes an empty string, and each single quote is doubled so the
            // value stays inside the quoted SQL literals below. For example, an ID of A'1 becomes
            // A''1, which the database reads back as A'1. All the letter-filtered queries embed
            // this already-escaped value, so it must not be escaped a second time.
            tempBSNO = (tempBSNO ?? "").Replace("'", "''");
            // The new entity is only a placeholder; the lookup two lines down replaces it.
            CompanyEntity tempCompanyEntity = new CompanyEntity();
            CompanyDA tempCompanyDA = new CompanyDA();
            // The company is found from the tempUserID parameter, while the report row lookup and
            // the user query use the strUserID field. Both must name the same user, or the stored
            // queries mix two users' data.
            tempCompanyEntity = tempCompanyDA.GetCompanyByUserID(tempUserID);
            // When no company is found, strCompanyID is left as it was, and that earlier value
            // flows into the company query and the result call.
            if (tempCompanyEntity.GID != null)
            {
                // This must happen before the SqlString_8 text is built, because that query reads
                // strCompanyID at the moment the string is concatenated.
                strCompanyID = tempCompanyEntity.GID;
            }

            //根据Type模糊查找ReportDBSourceSql
            ReportDBSourceDA tempReportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity tempReportDBSourceEntity = new ReportDBSourceEntity();
            // The lookup is keyed on the user and the literal SEAEBUSINESSSUR. The insert branch
            // writes the same literal into Type, so a later call for this user finds the row and
            // takes the update branch.
            tempReportDBSourceEntity = tempReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "SEAEBUSINESSSUR");
            // Holds the count returned by the update or insert; only the value 1 counts as success
            // below.
            int tempInt;
            //更新或者增加ReportDBSourceSql到表ReportDBSource
            if (tempReportDBSourceEntity.GID != null)
            {
                //op_seae
                tempReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_seae where BSNO=(SELECT op_letter.BSNO FROM op_letter INNER JOIN op_letter_sur ON op_letter.LE_ID = op_letter_sur.LE_ID and op_letter_sur.LE_ID = '" + tempBSNO + "')";
                //op_letter,op_letter_sur
                tempReportDBSourceEntity.SqlString_2 = "SELECT * FROM op_letter INNER JOIN op_letter_sur ON op_letter.LE_ID = op_letter_sur.LE_ID and op_letter_sur.LE_ID = '" + tempBSNO + "'";
                //业务员
                tempReportDBSourceEntity.SqlString_3 = "SELECT L.LE_ID, L.BSNO, L.HEAD_TO, L.HEAD_ATTN, L.LETTERNAME, L.INPUTBY, L.INPUTTIME, L.UpdateTime, L.HEAD_ATTNTEL, L.HEAD_ATTNFAX,L.HEAD_FMTEL, L.HEAD_FMFAX, L.HEAD_FMEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter AS L INNER JOIN [user] AS U ON L.INPUTBY = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where L.LE_ID = '" + tempBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                // The queries above all filter on the same letter ID. Slot 1 reaches op_seae
                // through the letter's BSNO, and its inner select must yield at most one BSNO for
                // the equality to run. Slot 2 returns the letter joined with its op_letter_sur
                // row. Slot 3 matches the letter's INPUTBY to a user's SHOWNAME and skips deleted
                // or disabled users. Slots 4 and 5 are written as empty strings rather than left
                // alone, so an update overwrites whatever text a previous save stored there.
                tempReportDBSourceEntity.SqlString_4 = "";
                tempReportDBSourceEntity.SqlString_5 = "";
                //客户
                tempReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_letter AS L INNER JOIN info_client AS C ON L.HEAD_TO = C.SHORTNAME WHERE (C.ISSTOP = 0 and L.LE_ID = '" + tempBSNO + "')";
                //用户
                tempReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + (strUserID ?? "").Replace("'", "''") + "'";
                //company
                tempReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + (strCompanyID ?? "").Replace("'", "''") + "'";
                // The existing row, identified by its GID, receives the rebuilt text. Slot 6
                // selects the client whose SHORTNAME equals the letter's HEAD_TO and whose ISSTOP
                // is 0. Slots 7 and 8 do not depend on the letter: they filter on strUserID and
                // strCompanyID, whose quotes are doubled at the point of concatenation.
                tempInt = tempReportDBSourceDA.UpdateReportSql(tempReportDBSourceEntity);
                // A count of exactly 1 is success; 0, a negative value or a count above 1 all take
                // the else branch.
                if (tempInt == 1)
                {
                    // The company ID, the row GID and the user ID are passed on, so the returned
                    // string carries the keys under which the queries were just stored.
                    strJoson = GetJosonResult(strCompanyID, tempReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    // On failure all three arguments are empty, so the result refers to no
                    // company, row or user.
                    strJoson = GetJosonResult("", "", "");
                }
            }
            else
            {
                // A fresh GUID string becomes the row key. The success call below passes this same
                // value, so the caller can locate the inserted row by it.
                tempReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                // ReportID, Name and Description start as empty strings for a new row.
                tempReportDBSourceEntity.ReportID = "";
                tempReportDBSourceEntity.Name = "";
                tempReportDBSourceEntity.Description = "";
                // This must match the literal used in the lookup; if the two differ, every call
                // misses the saved row and inserts another one.
                tempReportDBSourceEntity.Type = "SEAEBUSINESSSUR";
                // The creator and owner are both the strUserID field, the same value the lookup
                // filters on.
                tempReportDBSourceEntity.CreateUser = strUserID;
                tempReportDBSourceEntity.UserID = strUserID;


                //op_seae
                tempReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_seae where BSNO=(SELECT op_letter.BSNO FROM op_letter INNER JOIN op_letter_sur ON op_letter.LE_ID = op_letter_sur.LE_ID and op_letter_sur.LE_ID = '" + tempBSNO + "')";
                //op_letter,op_letter_sur
                tempReportDBSourceEntity.SqlString_2 = "SELECT * FROM op_letter INNER JOIN op_letter_sur ON op_letter.LE_ID = op_letter_sur.LE_ID and op_letter_sur.LE_ID = '" + tempBSNO + "'";
                //业务员
                tempReportDBSourceEntity.SqlString_3 = "SELECT L.LE_ID, L.BSNO, L.HEAD_TO, L.HEAD_ATTN, L.LETTERNAME, L.INPUTBY, L.INPUTTIME, L.UpdateTime, L.HEAD_ATTNTEL, L.HEAD_ATTNFAX,L.HEAD_FMTEL, L.HEAD_FMFAX, L.HEAD_FMEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter AS L INNER JOIN [user] AS U ON L.INPUTBY = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where L.LE_ID = '" + tempBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                // The insert branch builds exactly the same query text as the update branch. A
                // change to any query has to be made in both places, or updated rows and newly
                // inserted rows will hold different SQL.
                tempReportDBSourceEntity.SqlString_4 = "";
                tempReportDBSourceEntity.SqlString_5 = "";
                //客户
                tempReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_letter AS L INNER JOIN info_client AS C ON L.HEAD_TO = C.SHORTNAME WHERE (C.ISSTOP = 0 and L.LE_ID = '" + tempBSNO + "')";
                //用户
                tempReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + (strUserID ?? "").Replace("'", "''") + "'";
                //company
                tempReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + (strCompanyID ?? "").Replace("'", "''") + "'";
                // The new row is inserted with its key, type, owner and all eight slots set. Its
                // return value is judged the same way as the update: only 1 is success.
                tempInt = tempReportDBSourceDA.InsertReportDBSource(tempReportDBSourceEntity);
                if (tempInt == 1)
                {
                    // The GID here is the one generated above, so a successful insert and a
                    // successful update produce results of the same shape.
                    strJoson = GetJosonResult(strCompanyID, tempReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    // An insert that does not report exactly one row yields the same empty result
                    // as a failed update.
                    strJoson = GetJosonResult("", "", "");
                }
            }
            // Exactly one of the four GetJosonResult calls has run by this point.
            return strJoson;
        }

        /// <summary>
        /// 打印海运杂货纸质提单(积载图)
        /// </summary>
        private string PrintSeaeBusinessIntoGoodsReport(string tempUserID, string tempBSNO)
        {
            // Filled only by one of the four GetJosonResult calls below, just as in the
            // shipping-instruction method.
            string strJoson = "";
            // The letter ID is escaped the same way as in the other method. The five
            // letter-filtered queries below, including the slot 4 yard query, embed this value.
            tempBSNO = (tempBSNO ?? "").Replace("'", "''");
            CompanyEntity tempCompanyEntity = new CompanyEntity();
            CompanyDA tempCompanyDA = new CompanyDA();
            // The company is again resolved from the parameter, while the report row and user
            // query use the strUserID field.
            tempCompanyEntity = tempCompanyDA.GetCompanyByUserID(tempUserID);
            // If the user has no company, strCompanyID keeps its earlier value and is used as-is
            // in slot 8 and in the result.
            if (tempCompanyEntity.GID != null)
            {
                // This is assigned before the slot 8 text is concatenated, which reads the field
                // at that moment.
                strCompanyID = tempCompanyEntity.GID;
            }

            //根据Type模糊查找ReportDBSourceSql
            ReportDBSourceDA tempReportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity tempReportDBSourceEntity = new ReportDBSourceEntity();
            // The key type SEAEBUSINESSINTOGOODS keeps this report's saved row separate from the
            // SEAEBUSINESSSUR row of the same user. Each report type has at most one row that this
            // code updates.
            tempReportDBSourceEntity = tempReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "SEAEBUSINESSINTOGOODS");
            // Receives the count from the update or insert, and only 1 is treated as success.
            int tempInt;
            //更新或者增加ReportDBSourceSql到表ReportDBSource
            if (tempReportDBSourceEntity.GID != null)
            {
                //op_seae
                tempReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_seae where BSNO=(SELECT op_letter.BSNO FROM op_letter INNER JOIN op_letter_yard ON op_letter.LE_ID = op_letter_yard.LE_ID and op_letter_yard.LE_ID = '" + tempBSNO + "')";
                //op_letter,op_letter_yard
                tempReportDBSourceEntity.SqlString_2 = "SELECT * FROM op_letter INNER JOIN op_letter_yard ON op_letter.LE_ID = op_letter_yard.LE_ID and op_letter_yard.LE_ID = '" + tempBSNO + "'";
                //业务员
                tempReportDBSourceEntity.SqlString_3 = "SELECT L.LE_ID, L.BSNO, L.HEAD_TO, L.HEAD_ATTN, L.LETTERNAME, L.INPUTBY, L.INPUTTIME, L.UpdateTime, L.HEAD_ATTNTEL, L.HEAD_ATTNFAX,L.HEAD_FMTEL, L.HEAD_FMFAX, L.HEAD_FMEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter AS L INNER JOIN [user] AS U ON L.INPUTBY = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where L.LE_ID = '" + tempBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                //载舱室
                tempReportDBSourceEntity.SqlString_4 = "SELECT Y.LE_ID, Y.MBLNO, Y.PORTDISCHARGE, Y.VESSELVOYNO, Y.ETD, Y.PKC, Y.CNTR, Y.DESCRIPTION, Y.YARD, Y.Address, Y.Tel, Y.YARD2,Y.Address2, Y.Tel2, Y.DRQ, Y.CLOSEDOCDATE, Y.ExportCustoms, Y.CustomsCode, Y.DeclarationCode, Y.REMARK, Y.CLOSINGDATE, Y.DOC, Y.CHIEF, Y.CHIEF2, Y.DOCTEL, Y.DOCFAX, Y.DOCEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS Expr1, B.USERID, B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK AS Expr2, B.CREATEUSER AS Expr3, B.CREATETIME, B.MODIFIEDUSER AS Expr4, B.MODIFIEDTIME AS Expr5, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter_yard AS Y INNER JOIN [user] AS U ON Y.DOC = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where Y.LE_ID = '" + tempBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                //通用件杂货
                tempReportDBSourceEntity.SqlString_5 = "";
                //客户
                tempReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_letter AS L INNER JOIN info_client AS C ON L.HEAD_TO = C.SHORTNAME WHERE (C.ISSTOP = 0 and L.LE_ID = '" + tempBSNO + "')";
                //用户
                tempReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + (strUserID ?? "").Replace("'", "''") + "'";
                //company
                tempReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + (strCompanyID ?? "").Replace("'", "''") + "'";
                // Slots 1 and 2 here join op_letter_yard instead of op_letter_sur. Slot 4 selects
                // the yard letter's fields together with the user whose SHOWNAME equals Y.DOC,
                // skipping deleted or disabled users. That query renames the user_baseinfo columns
                // GID, REMARK, CREATEUSER, MODIFIEDUSER and MODIFIEDTIME to Expr1 to Expr5,
                // because the same names already appear from the user table. Slot 5 is cleared to
                // an empty string so an update replaces any earlier text.
                tempInt = tempReportDBSourceDA.UpdateReportSql(tempReportDBSourceEntity);
                // Any count other than exactly 1 falls to the empty-argument result.
                if (tempInt == 1)
                {
                    // The result is built from the same three keys as in the other method, so both
                    // report types return results of one shape.
                    strJoson = GetJosonResult(strCompanyID, tempReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    // A failed update yields a result built from three empty strings.
                    strJoson = GetJosonResult("", "", "");
                }
            }
            else
            {
                // A new GUID string keys the inserted row and is also passed to the result call on
                // success.
                tempReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                tempReportDBSourceEntity.ReportID = "";
                tempReportDBSourceEntity.Name = "";
                tempReportDBSourceEntity.Description = "";
                // This must equal the lookup literal above, or each call will insert a new row
                // instead of updating the saved one.
                tempReportDBSourceEntity.Type = "SEAEBUSINESSINTOGOODS";
                tempReportDBSourceEntity.CreateUser = strUserID;
                // The row is owned by the strUserID field, which is also the lookup key for the
                // next call.
                tempReportDBSourceEntity.UserID = strUserID;


                //op_seae
                tempReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_seae where BSNO=(SELECT op_letter.BSNO FROM op_letter INNER JOIN op_letter_yard ON op_letter.LE_ID = op_letter_yard.LE_ID and op_letter_yard.LE_ID = '" + tempBSNO + "')";
                //op_letter,op_letter_yard
                tempReportDBSourceEntity.SqlString_2 = "SELECT * FROM op_letter INNER JOIN op_letter_yard ON op_letter.LE_ID = op_letter_yard.LE_ID and op_letter_yard.LE_ID = '" + tempBSNO + "'";
                //业务员
                tempReportDBSourceEntity.SqlString_3 = "SELECT L.LE_ID, L.BSNO, L.HEAD_TO, L.HEAD_ATTN, L.LETTERNAME, L.INPUTBY, L.INPUTTIME, L.UpdateTime, L.HEAD_ATTNTEL, L.HEAD_ATTNFAX,L.HEAD_FMTEL, L.HEAD_FMFAX, L.HEAD_FMEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS b_GID, B.USERID,B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK, B.CREATEUSER AS B_CREATEUSER, B.CREATETIME, B.MODIFIEDUSER AS B_MODIFIEDUSER, B.MODIFIEDTIME AS B_MODIFIEDTIME, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter AS L INNER JOIN [user] AS U ON L.INPUTBY = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where L.LE_ID = '" + tempBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                //载舱室
                tempReportDBSourceEntity.SqlString_4 = "SELECT Y.LE_ID, Y.MBLNO, Y.PORTDISCHARGE, Y.VESSELVOYNO, Y.ETD, Y.PKC, Y.CNTR, Y.DESCRIPTION, Y.YARD, Y.Address, Y.Tel, Y.YARD2,Y.Address2, Y.Tel2, Y.DRQ, Y.CLOSEDOCDATE, Y.ExportCustoms, Y.CustomsCode, Y.DeclarationCode, Y.REMARK, Y.CLOSINGDATE, Y.DOC, Y.CHIEF, Y.CHIEF2, Y.DOCTEL, Y.DOCFAX, Y.DOCEMAIL, U.GID, U.USERNAME, U.CODENAME, U.PASSWORD, U.SHOWNAME, U.ENROLLTIME, U.CREATEUSER, U.MODIFIEDUSER, U.MODIFIEDTIME, U.ISDELETED, U.ISDISABLE, U.DELETEUSER, U.DELETETIME, B.GID AS Expr1, B.USERID, B.COMPANYNAME, B.DEPTNAME, B.OFFICEPHONE, B.HOMEPHONE, B.MOBILE, B.FAX, B.EMAIL1, B.EMAIL2, B.HOMEADDRESS, B.REMARK AS Expr2, B.CREATEUSER AS Expr3, B.CREATETIME, B.MODIFIEDUSER AS Expr4, B.MODIFIEDTIME AS Expr5, B.EMERGUSER, B.EMERGPHONE, B.EMERGEMAIL, B.POSTCODE, B.QQ, B.MSN,B.FINANCESOFTCODE, B.SIGNATURE FROM op_letter_yard AS Y INNER JOIN [user] AS U ON Y.DOC = U.SHOWNAME INNER JOIN user_baseinfo AS B ON U.GID = B.USERID where Y.LE_ID = '" + tempBSNO + "' and U.ISDELETED=0 and U.ISDISABLE=0";
                //通用件杂货
                tempReportDBSourceEntity.SqlString_5 = "";
                //客户
                tempReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_letter AS L INNER JOIN info_client AS C ON L.HEAD_TO = C.SHORTNAME WHERE (C.ISSTOP = 0 and L.LE_ID = '" + tempBSNO + "')";
                //用户
                tempReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + (strUserID ?? "").Replace("'", "''") + "'";
                //company
                tempReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + (strCompanyID ?? "").Replace("'", "''") + "'";
                // The query text here duplicates the update branch line for line, including the
                // slot 4 yard query and its Expr aliases. Edits must be applied to both copies.
                tempInt = tempReportDBSourceDA.InsertReportDBSource(tempReportDBSourceEntity);
                // Only exactly 1 inserted row counts as success.
                if (tempInt == 1)
                {
                    // Passes the freshly generated GID, so the caller receives the key of the row
                    // just inserted.
                    strJoson = GetJosonResult(strCompanyID, tempReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    // A failed insert returns the same empty result as a failed update.
                    strJoson = GetJosonResult("", "", "");
                }
            }
            // Returns the string from whichever branch ran. The stored row is left as the update
            // or insert wrote it, and a failed insert leaves no row.
            return strJoson;
        }

    }
}
