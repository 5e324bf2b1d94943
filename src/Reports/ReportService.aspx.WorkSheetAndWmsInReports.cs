/*
 * Saves, per user, a set of SQL query strings that drive a printable report, then returns a JSON
 * result that points at the saved set. Each print method first resolves the caller's company into
 * the shared strCompanyID field, then looks up the user's report-source record of type SEAOP. An
 * existing record gets its query slots overwritten and updated; otherwise a new record is built
 * and inserted. Both methods write to that same SEAOP record, so whichever runs last decides which
 * queries it holds. GetJosonResult receives the company, record GID and user only when the save
 * reports exactly one affected row.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using WebSqlHelper;
using JsonHelper;
using Newtonsoft.Json;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        #region 工作单打印

        /// <summary>
        /// Prepares the work-sheet print for one business number. It writes the business row, its
        /// client, the user and the company queries into the user's SEAOP report source and returns
        /// the JSON from GetJosonResult. On a failed save it returns the JSON built from three
        /// empty strings.
        /// </summary>
        private String PrintZenmerioReport(String tempUserID, String tempBSNO)
        {
            string jsonresult = "";
            // Turns null into an empty string and doubles each single quote so the value can sit
            // inside the quoted SQL literals below. For example, AB'C becomes AB''C, which SQL
            // Server reads back as AB'C.
            tempBSNO = (tempBSNO ?? "").Replace("'", "''");

            Models.CompanyEntity companyModel = new Models.CompanyEntity();
            EntityDA.CompanyDA companyDA = new EntityDA.CompanyDA();
            companyModel = companyDA.GetCompanyByUserID(tempUserID);
            // strCompanyID is a page field, not a local. When the lookup yields no GID, it keeps
            // whatever value it already had, and that value still goes into SqlString_8 and the
            // returned JSON.
            if (companyModel.GID != null)
            {
                strCompanyID = companyModel.GID;
            }


            // One report-source record per user and type is expected. The GID of the returned
            // entity decides between updating that record and creating a new one.
            EntityDA.ReportDBSourceDA ReportDBSourceDA = new EntityDA.ReportDBSourceDA();
            Models.ReportDBSourceEntity ReportDBSourceEntity = new Models.ReportDBSourceEntity();
            // The lookup key is the page field strUserID, and the same field is used for
            // CreateUser, UserID, the user query and the JSON. The tempUserID parameter only feeds
            // the company lookup.
            ReportDBSourceEntity = ReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "SEAOP");

            int intResult = 0;

            if (ReportDBSourceEntity.GID != null)
            {
                // SET LANGUAGE runs in the same batch as the SELECT, so date names and the
                // language-dependent date handling of this query use English settings whatever the
                // login's default language is.
                ReportDBSourceEntity.SqlString_1 = "SET LANGUAGE 'us_english' SELECT * FROM op_zenmerio WHERE BSNO = '" + tempBSNO + "'";
                // Slots 2 to 5 are written as empty strings. This way, queries that the WMS print
                // left in this shared SEAOP record are not kept for the work sheet.
                ReportDBSourceEntity.SqlString_2 = "";
                ReportDBSourceEntity.SqlString_3 = "";
                ReportDBSourceEntity.SqlString_4 = "";
                ReportDBSourceEntity.SqlString_5 = "";
                // Selects the client row whose SHORTNAME equals the business's CUSTOMERNAME.
                // Clients with ISSTOP other than 0 are dropped, so a stopped client yields no rows
                // rather than an error.
                ReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_zenmerio AS S INNER JOIN info_client AS C ON S.CUSTOMERNAME = C.SHORTNAME WHERE (C.ISSTOP = 0 and S.BSNO = '" + tempBSNO + "')";
                // Builds the login user's account and profile row by joining [user] to
                // user_baseinfo on the user GID. The user ID is quoted through QuoteSqlValue
                // because it is embedded as a literal.
                ReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + QuoteSqlValue(strUserID) + "'";
                // Uses the company GID resolved above. If that lookup failed, this is the earlier
                // strCompanyID value.
                ReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + QuoteSqlValue(strCompanyID) + "'";
                // The whole entity, including the cleared slots, is written back. Only a return of
                // exactly 1 counts as success. Zero, or any other count, falls through to the
                // empty result.
                intResult = ReportDBSourceDA.UpdateReportSql(ReportDBSourceEntity);
                if (intResult == 1)
                {
                    jsonresult = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    // Signals failure to the caller with blank company, source and user values
                    // instead of throwing.
                    jsonresult = GetJosonResult("", "", "");
                }
            }
            else
            {
                // A fresh GUID becomes the key of the new record, and the same value is later
                // passed to GetJosonResult as the source ID.
                ReportDBSourceEntity.GID = System.Guid.NewGuid().ToString();
                ReportDBSourceEntity.ReportID = "";
                ReportDBSourceEntity.Name = "";
                ReportDBSourceEntity.Description = "";
                // Type SEAOP matches the lookup above, so the next call for this user finds this
                // record and takes the update branch instead of inserting again.
                ReportDBSourceEntity.Type = "SEAOP";
                // Creator and owner are both strUserID, the same key the lookup uses.
                ReportDBSourceEntity.CreateUser = strUserID;
                ReportDBSourceEntity.UserID = strUserID;
                ReportDBSourceEntity.SqlString_1 = "SET LANGUAGE 'us_english' SELECT * FROM op_zenmerio WHERE BSNO = '" + tempBSNO + "'";
                ReportDBSourceEntity.SqlString_2 = "";
                ReportDBSourceEntity.SqlString_3 = "";
                ReportDBSourceEntity.SqlString_4 = "";
                ReportDBSourceEntity.SqlString_5 = "";
                ReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM op_zenmerio AS S INNER JOIN info_client AS C ON S.CUSTOMERNAME = C.SHORTNAME WHERE (C.ISSTOP = 0 and S.BSNO = '" + tempBSNO + "')";
                ReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + QuoteSqlValue(strUserID) + "'";
                ReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + QuoteSqlValue(strCompanyID) + "'";
                // The insert uses the same success rule as the update. Only a result of 1 produces
                // a populated JSON result.
                intResult = ReportDBSourceDA.InsertReportDBSource(ReportDBSourceEntity);
                if (intResult == 1)
                {
                    jsonresult = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    jsonresult = GetJosonResult("", "", "");
                }

            }

            return jsonresult;

        }

        #endregion

        #region WMS入库预约打印

        /// <summary>
        /// Prepares the WMS inbound print. Here the tempBSNO value is matched against wms_in.GID,
        /// not against a business number, and every query below is keyed off that one wms_in row.
        /// The company resolution, the shared SEAOP record, the update-or-insert choice and the
        /// result JSON work exactly as in PrintZenmerioReport.
        /// </summary>
        private String PrintWmsInReport(String tempUserID, String tempBSNO)
        {
            string jsonresult = "";
            // Same quoting as the work-sheet print: null becomes empty and single quotes are
            // doubled before the value is spliced into the literals.
            tempBSNO = (tempBSNO ?? "").Replace("'", "''");

            Models.CompanyEntity companyModel = new Models.CompanyEntity();
            EntityDA.CompanyDA companyDA = new EntityDA.CompanyDA();
            companyModel = companyDA.GetCompanyByUserID(tempUserID);
            if (companyModel.GID != null)
            {
                strCompanyID = companyModel.GID;
            }


            EntityDA.ReportDBSourceDA ReportDBSourceDA = new EntityDA.ReportDBSourceDA();
            Models.ReportDBSourceEntity ReportDBSourceEntity = new Models.ReportDBSourceEntity();
            // The lookup uses the same SEAOP type as the work-sheet print. Saving here therefore
            // replaces the work-sheet queries in that record, and a later work-sheet print
            // replaces these.
            ReportDBSourceEntity = ReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "SEAOP");

            int intResult = 0;

            if (ReportDBSourceEntity.GID != null)
            {
                // Reads the wms_in row itself. convert(char(10), DODATE, 20) keeps only the first
                // ten characters of style 20, which is the yyyy-mm-dd date part without the time.
                ReportDBSourceEntity.SqlString_1 = "SET LANGUAGE 'us_english' SELECT GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,convert(char(10),DODATE,20) AS DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,GOODSPACKSTOCK,GOODSKGS,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,FREESTORAGEPERIOD,ISLOCK,LOCKTIME,LOCKUSER,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,CLIENTCODEOLD,CLIENTNAMEOLD FROM wms_in WHERE GID = '" + tempBSNO + "'";
                // Fetches the business linked to the inbound row through wms_in.ASSOCIATEDNO. Its
                // date columns are cut to yyyy-mm-dd the same way. If ASSOCIATEDNO matches no
                // BSNO, the slot returns no rows.
                ReportDBSourceEntity.SqlString_2 = "select BSNO,ORDERTYPE,MASTERNO,CUSTNO,MBLNO,HBLNO,BSSTATUS,FEESTATUS,convert(char(10),BSDATE,20) AS BSDATE,ACCDATE,CUSTOMERNAME,BSSOURCE,BSSOURCEDETAIL,INPUTBY,OP,CUSTSERVICE,SALE,CORPID,SALEDEPT,CREATETIME,VESSEL,VOYNO,convert(char(10),ETD,20) AS ETD,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,CNTRNO,CNTR1,CNTR2,CNTR3,CNTR4,CNTR5,CNTR6,CNTR7,CNTR8,CNTR9,CNTR10,OTCNTR,TEU,CNTRTOTAL,GOODSNAME,COUNTRYOFORIGIN,NUMBERPLATE,CONTRACTNO,UNITS,BALES,KGS,NETWEIGHT,CUSTOMSER,CUSTOMNO,convert(char(10),CUSTOMDATE,20) AS CUSTOMDATE,INSPECTION,INSPECTIONNO,convert(char(10),INSPECTIONDATE,20) AS INSPECTIONDATE,FBP,convert(char(10),BMDDATE,20) AS BMDDATE,convert(char(10),MDTDATE,20) AS MDTDATE,UNITOFWEIGHT,PKGS,ISVOU,VOUNO from op_zenmerio WHERE BSNO in(Select ASSOCIATEDNO FROM wms_in WHERE GID = '" + tempBSNO + "')";
                // Keeps only the containers of the linked business whose CNTRNO equals the inbound
                // row's CNTRNO. A business with several containers therefore contributes just the
                // one on this inbound row.
                ReportDBSourceEntity.SqlString_3 = "select CTN_ID,BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT from op_ctn WHERE BSNO in(Select ASSOCIATEDNO FROM wms_in WHERE GID = '" + tempBSNO + "') and CNTRNO in(Select CNTRNO FROM wms_in WHERE GID = '" + tempBSNO + "')";
                // Slot 4 is cleared, so it holds no query for this report.
                ReportDBSourceEntity.SqlString_4 = "";
                // Returns at most one contact of the warehouse client. The warehouse client is the
                // non-stopped client whose SHORTNAME equals wms_in.STORAGENAME, and the contact
                // must not be deleted. Contact columns whose names clash with client columns are
                // renamed with an _S suffix.
                ReportDBSourceEntity.SqlString_5 = "SELECT TOP (1) C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE, C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE,C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT, S.GID AS GID_S, S.LINKID, S.CODENAME AS CODENAME_S, S.SHOWNAME, S.ADDR AS ADDR_S, S.EMAIL AS EMAIL_S, S.TEL AS TEL_S, S.FAX AS FAX_S, S.MOBILE, S.ISFINANCIALSTAFF, S.ISOPERATOR, S.ISSALEMAN, S.ISOTHER, S.CONTACTTYPE1, S.CONTACTTYPE2, S.CONTACTTYPE3, S.CONTACTTYPE4, S.CONTACTTYPE5, S.CONTACTTYPE6, S.CONTACTTYPE7, S.CREATEUSER, S.CREATETIME, S.ISDELETED FROM info_client_contact AS S INNER JOIN info_client AS C ON S.LINKID = C.GID WHERE (C.ISSTOP = 0) AND (S.ISDELETED = 0) AND (C.SHORTNAME IN (SELECT STORAGENAME FROM wms_in WHERE (GID = '" + tempBSNO + "')))";
                // Finds the owning client through wms_in.CLIENTNAME against info_client.SHORTNAME,
                // again skipping stopped clients.
                ReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM wms_in AS S INNER JOIN info_client AS C ON S.CLIENTNAME = C.SHORTNAME WHERE (C.ISSTOP = 0 and S.gid = '" + tempBSNO + "')";
                ReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + QuoteSqlValue(strUserID) + "'";
                ReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + QuoteSqlValue(strCompanyID) + "'";
                // The update sends every slot. If it does not report exactly one row, the caller
                // gets the empty result.
                intResult = ReportDBSourceDA.UpdateReportSql(ReportDBSourceEntity);
                if (intResult == 1)
                {
                    jsonresult = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    jsonresult = GetJosonResult("", "", "");
                }
            }
            else
            {
                // New-record path for the WMS print. The record fields are set the same way as in
                // the work-sheet insert, so the next call finds the record by user and SEAOP.
                ReportDBSourceEntity.GID = System.Guid.NewGuid().ToString();
                ReportDBSourceEntity.ReportID = "";
                ReportDBSourceEntity.Name = "";
                ReportDBSourceEntity.Description = "";
                ReportDBSourceEntity.Type = "SEAOP";
                ReportDBSourceEntity.CreateUser = strUserID;
                ReportDBSourceEntity.UserID = strUserID;
                ReportDBSourceEntity.SqlString_1 = "SET LANGUAGE 'us_english' SELECT GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,convert(char(10),DODATE,20) AS DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,GOODSPACKSTOCK,GOODSKGS,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,FREESTORAGEPERIOD,ISLOCK,LOCKTIME,LOCKUSER,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,CLIENTCODEOLD,CLIENTNAMEOLD FROM wms_in WHERE GID = '" + tempBSNO + "'";
                ReportDBSourceEntity.SqlString_2 = "select BSNO,ORDERTYPE,MASTERNO,CUSTNO,MBLNO,HBLNO,BSSTATUS,FEESTATUS,convert(char(10),BSDATE,20) AS BSDATE,ACCDATE,CUSTOMERNAME,BSSOURCE,BSSOURCEDETAIL,INPUTBY,OP,CUSTSERVICE,SALE,CORPID,SALEDEPT,CREATETIME,VESSEL,VOYNO,convert(char(10),ETD,20) AS ETD,PORTLOADID,PORTLOAD,PORTDISCHARGEID,PORTDISCHARGE,CNTRNO,CNTR1,CNTR2,CNTR3,CNTR4,CNTR5,CNTR6,CNTR7,CNTR8,CNTR9,CNTR10,OTCNTR,TEU,CNTRTOTAL,GOODSNAME,COUNTRYOFORIGIN,NUMBERPLATE,CONTRACTNO,UNITS,BALES,KGS,NETWEIGHT,CUSTOMSER,CUSTOMNO,convert(char(10),CUSTOMDATE,20) AS CUSTOMDATE,INSPECTION,INSPECTIONNO,convert(char(10),INSPECTIONDATE,20) AS INSPECTIONDATE,FBP,convert(char(10),BMDDATE,20) AS BMDDATE,convert(char(10),MDTDATE,20) AS MDTDATE,UNITOFWEIGHT,PKGS,ISVOU,VOUNO from op_zenmerio WHERE BSNO in(Select ASSOCIATEDNO FROM wms_in WHERE GID = '" + tempBSNO + "')";
                ReportDBSourceEntity.SqlString_3 = "select CTN_ID,BSNO,CTNCODE,[SIZE],CTN,CTNNUM,TEU,CTNALL,CNTRNO,SEALNO,PKGS,KGS,CBM,REMARK,KINDPKGS,TAREWEIGHT from op_ctn WHERE BSNO in(Select ASSOCIATEDNO FROM wms_in WHERE GID = '" + tempBSNO + "') and CNTRNO in(Select CNTRNO FROM wms_in WHERE GID = '" + tempBSNO + "')";
                ReportDBSourceEntity.SqlString_4 = "";
                ReportDBSourceEntity.SqlString_5 = "SELECT TOP (1) C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE, C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE,C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT, S.GID AS GID_S, S.LINKID, S.CODENAME AS CODENAME_S, S.SHOWNAME, S.ADDR AS ADDR_S, S.EMAIL AS EMAIL_S, S.TEL AS TEL_S, S.FAX AS FAX_S, S.MOBILE, S.ISFINANCIALSTAFF, S.ISOPERATOR, S.ISSALEMAN, S.ISOTHER, S.CONTACTTYPE1, S.CONTACTTYPE2, S.CONTACTTYPE3, S.CONTACTTYPE4, S.CONTACTTYPE5, S.CONTACTTYPE6, S.CONTACTTYPE7, S.CREATEUSER, S.CREATETIME, S.ISDELETED FROM info_client_contact AS S INNER JOIN info_client AS C ON S.LINKID = C.GID WHERE (C.ISSTOP = 0) AND (S.ISDELETED = 0) AND (C.SHORTNAME IN (SELECT STORAGENAME FROM wms_in WHERE (GID = '" + tempBSNO + "')))";
                ReportDBSourceEntity.SqlString_6 = "SELECT C.GID, C.CODENAME, C.SHORTNAME, C.DESCRIPTION, C.NAME, C.EnFullName, C.STATUS, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF, C.SALE, C.OP, C.DOC, C.ISCARRIER, C.ISBOOKING, C.ISYARD, C.ISTRUCK, C.ISCONTROLLER, C.ISCUSTOM, C.ISAGENT, C.ISAGENTCN, C.ISEXPRESS,C.ISAIRLINES, C.ISSHIPPER, C.ISCONSIGNEE, C.ISNOTIFYPARTY, C.ISWAREHOUSE, C.COUNTRY, C.PROVINCE, C.CITY, C.CORPID, C.BLCONTENT, C.ISSTOP, C.BillRises1, C.BillRises2, C.USDBillRises, C.RMBBillRises, C.RMBBank, C.RMBAccount, C.RMBOnlineNO, C.USDBank, C.USDAccount, C.USDOnlineNO, C.CustomAttributes1, C.CustomAttributes2, C.FARCODE,C.FAPCODE, C.USDMaxAmountCredit, C.RMBMaxAmountCredit, C.MaxAmountCredit, C.STLNAME, C.OPNAME, C.OPTIME, C.REMARK, C.USDExchangeRate, C.STLDATE, C.STLFIRSTHALFDATE, C.STLMIDDLEDATE, C.STLDATEPJ, C.[LEVEL], C.LOGINNAME, C.LOGINPASSWORD, C.QQ, C.MSN, C.MODIFIEDUSER, C.MODIFIEDTIME, C.ISWHARF, C.ISSHIPPINGAGENT FROM wms_in AS S INNER JOIN info_client AS C ON S.CLIENTNAME = C.SHORTNAME WHERE (C.ISSTOP = 0 and S.gid = '" + tempBSNO + "')";
                ReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + QuoteSqlValue(strUserID) + "'";
                ReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + QuoteSqlValue(strCompanyID) + "'";
                // Only an insert result of 1 yields a result that carries the new GID.
                intResult = ReportDBSourceDA.InsertReportDBSource(ReportDBSourceEntity);
                if (intResult == 1)
                {
                    jsonresult = GetJosonResult(strCompanyID, ReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    jsonresult = GetJosonResult("", "", "");
                }

            }

            return jsonresult;

        }



        #endregion

        /// <summary>
        /// Makes a value usable inside a single-quoted SQL literal. Null becomes an empty string
        /// and each quote is doubled, so a value of X'Y is embedded as X''Y.
        /// </summary>
        private static String QuoteSqlValue(String value)
        {
            return (value ?? "").Replace("'", "''");
        }

    }
}
