/*
 * Builds print data sources for two warehouse reports: a stock detail list filtered from a
 * JSON-like search string, and an inbound slip filtered by a prepared WHERE fragment. Both methods
 * follow the same path: resolve the user's company into the shared strCompanyID field, look up the
 * user's stored report source for a fixed type, then either overwrite its SQL strings or insert a
 * new record with a fresh GUID. The data source carries the main query in SqlString_1, the user
 * query in SqlString_7 and the company query in SqlString_8, with slots 2 to 6 cleared. The answer
 * always comes from GetJosonResult, fed the company ID, source GID and user ID on success, or
 * three empty strings when the save does not affect exactly one row.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// 打印仓储库存明细
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="strSearch"></param>
        /// <returns></returns>
        private string PrintWmsDetailStock(string userid, string strSearch)
        {
            // Turns strSearch into SQL filter clauses on VW_WMS_DETAIL, saves the resulting query
            // for this user under type WMSDETAILSTOCK, and returns GetJosonResult's output for the
            // saved source.
            string result = "";
            string strWhere = "";
            // A null or blank search adds no filter, so the query covers the whole view.
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // Removing braces and brackets flattens an object, or an array holding one
                    // object, into comma-separated "key":"value" pairs; for example
                    // [{"cus":"ab","no":""}] becomes "cus":"ab" and "no":"" after the split below.
                    string strSearch1 = strSearch;
                    strSearch1 = strSearch1.Replace("{", "");
                    strSearch1 = strSearch1.Replace("}", "");
                    strSearch1 = strSearch1.Replace("[", "");
                    strSearch1 = strSearch1.Replace("]", "");
                    string[] strMsgs = strSearch1.Split(',');
                    foreach (string msg in strMsgs)
                    {
                        // Each pair is split at colons and only the second piece is used as its
                        // value; pairs without a colon or with a blank value add no filter, so
                        // "no":"" above is dropped.
                        string[] submsgs = msg.Split(':');
                        if (submsgs.Length > 1 && !submsgs[1].Replace("\"", "").Trim().Equals(""))
                        {
                            // Double quotes are stripped and single quotes doubled, so a value
                            // such as o'k reaches the SQL literal as o''k.
                            string value = submsgs[1].Replace("\"", "").Replace("'", "''");
                            // Keys must match exactly once quotes are removed; any other key is
                            // ignored and adds nothing.
                            switch (submsgs[0].Replace("\"", ""))
                            {
                                // btime/etime bound DODATE and btime2/etime2 bound DODATE_OUT,
                                // both inclusive, and each bound may be given alone.
                                case "btime":
                                    strWhere += string.Format(" AND DODATE >= '{0}' ", value);
                                    break;
                                case "etime":
                                    strWhere += string.Format(" AND DODATE <= '{0}' ", value);
                                    break;
                                case "btime2":
                                    strWhere += string.Format(" AND DODATE_OUT >= '{0}' ", value);
                                    break;
                                case "etime2":
                                    strWhere += string.Format(" AND DODATE_OUT <= '{0}' ", value);
                                    break;
                                case "cus":
                                    // A customer text matches when it occurs anywhere in either
                                    // the inbound or the outbound customer name, so "ab" yields
                                    // CUSTOMERNAME LIKE '%ab%' or CUSTOMERNAME_OUT LIKE '%ab%'.
                                    strWhere += string.Format(" AND (CUSTOMERNAME LIKE  '%{0}%' or CUSTOMERNAME_OUT LIKE  '%{0}%')", value);
                                    break;
                                case "no":
                                    // One number text is tested as a substring against nine
                                    // document, truck, contract and model columns, and any single
                                    // hit keeps the row.
                                    strWhere += string.Format(" AND (BLNO LIKE '%{0}%' OR BSNO_OUT LIKE '%{0}%' OR CONTRACTNO LIKE '%{0}%' OR GOODSMODEL LIKE '%{0}%' OR TRUCKNO_OUT LIKE '%{0}%' OR WMSNO LIKE '%{0}%' OR OUTBSNO_OUT LIKE '%{0}%' OR CUSTOMNO LIKE '%{0}%' OR CUSTNO LIKE '%{0}%')", value);
                                    break;
                            }

                        }
                    }
                }
            }

            // strCompanyID is a class field also used by SqlString_8 and the result; when no
            // company is found for the user it keeps whatever value it already held.
            CalbeRo.Models.CompanyEntity companymodel = new CalbeRo.Models.CompanyEntity();
            CalbeRo.EntityDA.CompanyDA companyDA = new CalbeRo.EntityDA.CompanyDA();
            companymodel = companyDA.GetCompanyByUserID(userid);
            if (companymodel.GID != null)
            {
                strCompanyID = companymodel.GID;
            }
            CalbeRo.EntityDA.ReportDBSourceDA reportDBSourceDA = new CalbeRo.EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity reportDBSourceEntity = new CalbeRo.Models.ReportDBSourceEntity();
            // An existing source is recognised by a non-null GID; otherwise the entity is filled
            // and inserted below.
            reportDBSourceEntity = reportDBSourceDA.GetReportDBSourceByUserIDAndType(userid, "WMSDETAILSTOCK");
            if (reportDBSourceEntity.GID != null)
            {
                // WHERE 1>0 lets every filter begin with AND, and Trim is safe because a space
                // follows 1>0. WMSSTOREDAYS counts both end days: stored on day 1 and shipped on
                // day 3 gives DATEDIFF 2 plus 1, i.e. 3, and same-day handling gives 1.
                reportDBSourceEntity.SqlString_1 = "SELECT NID,BLNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSSTANDARD,GOODSMODEL,WMSNO,OUTBSNO_OUT,BSNO_OUT,WMSDATE,DODATE_OUT,GOODSRKSL,GOODSPFSL_OUT,GOODSSTOCK,GOODSOUTFEE_OUT, GOODSOUTFEEAP_OUT,CHARGEUNIT,ARFEE, APFEE,ARFEE_OUT,APFEE_OUT,FREESTORAGEPERIOD,CONTRACTNO,GOODSPACK,TRUCKNO_OUT,REMARK_OUT,MODIFIEDUSER,MODIFIEDTIME,CREATEUSER_OUT,CREATETIME_OUT,DATEDIFF(DAY,WMSDATE,DODATE_OUT)+1 AS WMSSTOREDAYS FROM VW_WMS_DETAIL WHERE 1>0 " + strWhere.Trim() + " ORDER BY CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL,BLNO,DODATE_OUT DESC,OUTBSNO_OUT,BSNO_OUT ";
                // Unused query slots are overwritten with empty strings so SQL saved by an earlier
                // report does not remain.
                reportDBSourceEntity.SqlString_2 = "";
                reportDBSourceEntity.SqlString_3 = "";
                reportDBSourceEntity.SqlString_4 = "";
                reportDBSourceEntity.SqlString_5 = "";
                reportDBSourceEntity.SqlString_6 = "";
                // The user ID is trimmed and its single quotes doubled before it is placed in the
                // literal.
                reportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + userid.Trim().Replace("'", "''") + "'";
                reportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Only a return value of exactly 1 counts as success; any other count produces the
                // empty result.
                int isSuccess = reportDBSourceDA.UpdateReportSql(reportDBSourceEntity);
                if (isSuccess == 1)
                {
                    result = GetJosonResult(strCompanyID, reportDBSourceEntity.GID, userid);
                }
                else
                {
                    // Empty company, source and user IDs tell the caller that nothing usable was
                    // saved.
                    result = GetJosonResult("", "", "");
                }
            }
            else
            {
                // A new GUID becomes the key that GetJosonResult receives after a successful
                // insert.
                reportDBSourceEntity.GID = System.Guid.NewGuid().ToString();
                reportDBSourceEntity.ReportID = "";
                reportDBSourceEntity.Name = "";
                reportDBSourceEntity.Description = "";
                reportDBSourceEntity.CreateUser = userid;
                reportDBSourceEntity.Type = "";
                reportDBSourceEntity.UserID = userid;
                // Same query as the update branch, so both paths store identical SQL for the same
                // search.
                reportDBSourceEntity.SqlString_1 = "SELECT NID,BLNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSSTANDARD,GOODSMODEL,WMSNO,OUTBSNO_OUT,BSNO_OUT,WMSDATE,DODATE_OUT,GOODSRKSL,GOODSPFSL_OUT,GOODSSTOCK,GOODSOUTFEE_OUT, GOODSOUTFEEAP_OUT,CHARGEUNIT,ARFEE, APFEE,ARFEE_OUT,APFEE_OUT,FREESTORAGEPERIOD,CONTRACTNO,GOODSPACK,TRUCKNO_OUT,REMARK_OUT,MODIFIEDUSER,MODIFIEDTIME,CREATEUSER_OUT,CREATETIME_OUT,DATEDIFF(DAY,WMSDATE,DODATE_OUT)+1 AS WMSSTOREDAYS FROM VW_WMS_DETAIL WHERE 1>0 " + strWhere.Trim() + " ORDER BY CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL,BLNO,DODATE_OUT DESC,OUTBSNO_OUT,BSNO_OUT";
                reportDBSourceEntity.SqlString_2 = "";
                reportDBSourceEntity.SqlString_3 = "";
                reportDBSourceEntity.SqlString_4 = "";
                reportDBSourceEntity.SqlString_5 = "";
                reportDBSourceEntity.SqlString_6 = "";
                reportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + userid.Trim().Replace("'", "''") + "'";
                reportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // As with the update, success requires a return value of exactly 1.
                int isSuccess = reportDBSourceDA.InsertReportDBSource(reportDBSourceEntity);
                if (isSuccess == 1)
                {
                    result = GetJosonResult(strCompanyID, reportDBSourceEntity.GID, userid);
                }
                else
                {
                    result = GetJosonResult("", "", "");
                }
            }
            return result;
        }

        //入库单
        protected string PrintWMSInputInfo()
        {
            // Builds the inbound-slip query from the strSearch and strUserID fields instead of
            // parameters, saves it under type WMSInputInfoPrint, and returns GetJosonResult's
            // output.
            string result = "";
            // The field is appended verbatim after "1>0 ", so it must be empty or start with AND;
            // it must not be null, since Trim is called on it below.
            string strWhere = strSearch;
            CalbeRo.Models.CompanyEntity companymodel = new CalbeRo.Models.CompanyEntity();
            CalbeRo.EntityDA.CompanyDA companyDA = new CalbeRo.EntityDA.CompanyDA();
            // Same company resolution as above, keyed by the strUserID field.
            companymodel = companyDA.GetCompanyByUserID(strUserID);
            if (companymodel.GID != null)
            {
                strCompanyID = companymodel.GID;
            }
            CalbeRo.EntityDA.ReportDBSourceDA reportDBSourceDA = new CalbeRo.EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity reportDBSourceEntity = new CalbeRo.Models.ReportDBSourceEntity();
            // The type string here must equal the Type stored on insert, or each call would fail
            // to find the earlier record and insert another one.
            reportDBSourceEntity = reportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "WMSInputInfoPrint");
            if (reportDBSourceEntity.GID != null)
            {
                // The inner join keeps only wms rows that have a wms_in row whose ASSOCIATEDNO
                // equals their gid. Style 20 with char(10) leaves just the yyyy-mm-dd part of each
                // date, and isnull turns missing pack, quantity, stock and fee values into 0 for
                // printing.
                reportDBSourceEntity.SqlString_1 = "select a.WMSNO,a.CUSTOMERNAME,a.WMSOP,convert(char(10),a.WMSDATE,20) AS WMSDATE,a.ARCLIENT,TRUCKNAME,a.GOODSNAME,a.GOODSMODEL,a.CHARGEUNIT,isnull(a.GOODSPACK,0) GOODSPACK,isnull(a.GOODSPACKSTOCK,0) GOODSPACKSTOCK,isnull(a.GOODSRKSL,0) GOODSRKSL,isnull(a.GOODSSTOCK,0) GOODSSTOCK,isnull(a.ARFEE,0) ARFEE,isnull(a.APFEE,0) APFEE,a.FREESTORAGEPERIOD,a.BLNO,a.CONTRACTNO,a.STORAGENAME,convert(char(10),STARTBILLINGDATE,20) AS STARTBILLINGDATE,CUSTOMNO,CUSTNO,b.GOODSSTANDARD,CTNALL,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSGRADE,STACKLOCATION,DODATE,REMARK,a.GOODSPACKACTUAL,a.GOODSRKSLACTUAL from wms as a inner join wms_in as b on a.gid=b.ASSOCIATEDNO where 1>0 " + strWhere.Trim() + "";
                reportDBSourceEntity.SqlString_2 = "";
                reportDBSourceEntity.SqlString_3 = "";
                reportDBSourceEntity.SqlString_4 = "";
                reportDBSourceEntity.SqlString_5 = "";
                reportDBSourceEntity.SqlString_6 = "";
                reportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID.Trim().Replace("'", "''") + "'";
                reportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                int isSuccess = reportDBSourceDA.UpdateReportSql(reportDBSourceEntity);
                if (isSuccess == 1)
                {
                    result = GetJosonResult(strCompanyID, reportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    result = GetJosonResult("", "", "");
                }
            }
            else
            {
                // Type is stored as WMSInputInfoPrint so the lookup above finds this record on the
                // next call.
                reportDBSourceEntity.GID = System.Guid.NewGuid().ToString();
                reportDBSourceEntity.ReportID = "";
                reportDBSourceEntity.Name = "";
                reportDBSourceEntity.Description = "";
                reportDBSourceEntity.CreateUser = strUserID;
                reportDBSourceEntity.Type = "WMSInputInfoPrint";
                reportDBSourceEntity.UserID = strUserID;
                // Identical to the update query, so the insert and update paths print the same
                // slip.
                reportDBSourceEntity.SqlString_1 = "select a.WMSNO,a.CUSTOMERNAME,a.WMSOP,convert(char(10),a.WMSDATE,20) AS WMSDATE,a.ARCLIENT,TRUCKNAME,a.GOODSNAME,a.GOODSMODEL,a.CHARGEUNIT,isnull(a.GOODSPACK,0) GOODSPACK,isnull(a.GOODSPACKSTOCK,0) GOODSPACKSTOCK,isnull(a.GOODSRKSL,0) GOODSRKSL,isnull(a.GOODSSTOCK,0) GOODSSTOCK,isnull(a.ARFEE,0) ARFEE,isnull(a.APFEE,0) APFEE,a.FREESTORAGEPERIOD,a.BLNO,a.CONTRACTNO,a.STORAGENAME,convert(char(10),STARTBILLINGDATE,20) AS STARTBILLINGDATE,CUSTOMNO,CUSTNO,b.GOODSSTANDARD,CTNALL,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSGRADE,STACKLOCATION,DODATE,REMARK,a.GOODSPACKACTUAL,a.GOODSRKSLACTUAL from wms as a inner join wms_in as b on a.gid=b.ASSOCIATEDNO where 1>0 " + strWhere.Trim() + "";
                reportDBSourceEntity.SqlString_2 = "";
                reportDBSourceEntity.SqlString_3 = "";
                reportDBSourceEntity.SqlString_4 = "";
                reportDBSourceEntity.SqlString_5 = "";
                reportDBSourceEntity.SqlString_6 = "";
                reportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID.Trim().Replace("'", "''") + "'";
                reportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // The same exactly-one-row rule decides between a filled and an empty result.
                int isSuccess = reportDBSourceDA.InsertReportDBSource(reportDBSourceEntity);
                if (isSuccess == 1)
                {
                    result = GetJosonResult(strCompanyID, reportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    result = GetJosonResult("", "", "");
                }
            }
            return result;
        }
    }
}
