/*
 * Builds and stores the SQL behind four warehouse print reports, then returns a result string
 * built by GetJosonResult. Each Print method reads the page's shared strUserID, strCompanyID and
 * strBSNO fields and, in most cases, turns search input into a WHERE fragment. It then looks up
 * the per-user report-source row for a fixed type key. If that row exists, its eight SqlString
 * slots are overwritten and the row is updated; otherwise a new row with a fresh GUID is inserted
 * holding the same queries. The result of the save decides whether GetJosonResult gets the
 * company, the row GID and the user, or three empty strings.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System;


namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// Doubles every single quote, as a T-SQL string literal requires, so a'b becomes a''b. A
        /// null value passes through as null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Saves the queries for the inbound warehouse document named by strBSNO under type
        /// "WmsInfoReport" for strUserID. It takes no parameters and does no company lookup, so
        /// strCompanyID is used as it already stands on the page.
        /// </summary>
        private string PrintWmsInfoReport()
        {
            string strResult = "";
            ReportDBSourceDA rdd = new ReportDBSourceDA();
            ReportDBSourceEntity rde = new ReportDBSourceEntity();
            // A null GID on the returned entity is treated as meaning no saved row exists for this
            // user and type, which selects the insert branch below.
            rde = rdd.GetReportDBSourceByUserIDAndType(strUserID, "WmsInfoReport");
            if (rde.GID != null)
            {
                // Main detail rows from VW_WMS_IN for the document. Each row gets the client's
                // DESCRIPTION from info_client and the goods' ARRATE and APRATE from code_goods,
                // taking the first matching row in each case. If there is no match, those columns
                // are NULL.
                rde.SqlString_1 = string.Format("SELECT *,FULLNAME=(select top 1 [DESCRIPTION] from info_client where SHORTNAME=VW_WMS_IN.CUSTOMERNAME),ARRATE=(select top 1 [ARRATE] from code_goods where GOODNAME=VW_WMS_IN.GOODSNAME),APRATE=(select top 1 [APRATE] from code_goods where GOODNAME=VW_WMS_IN.GOODSNAME),GOODSPACKACTUAL,GOODSRKSLACTUAL FROM VW_WMS_IN WHERE ASSOCIATEDNO='{0}' order by GOODSGRADE,GOODSLENGTH,GOODSSTANDARD,CREATETIME,LINENUM", SqlEscape(strBSNO));
                // Unlike the other slots, this one matches strBSNO against wms.GID. It then uses
                // that wms row's ASSOCIATEDNO to find the op_zenmerio rows.
                rde.SqlString_2 = string.Format("select * from op_zenmerio where bsno=(select top 1 ASSOCIATEDNO FROM wms WHERE GID='{0}')", SqlEscape(strBSNO));
                // Returns one row per distinct ctnall value, with the number of inbound rows
                // carrying it, for the same document.
                rde.SqlString_3 = string.Format("SELECT ctnall as 箱型,count(ctnall) as 箱量 FROM VW_WMS_IN WHERE ASSOCIATEDNO='{0}' group by ctnall", SqlEscape(strBSNO));
                // Slot 4 is written as empty, so any query left in it from an earlier save is
                // cleared.
                rde.SqlString_4 = string.Format("");
                // A correlated subquery keeps the info_client rows whose SHORTNAME equals a
                // CUSTOMERNAME found in this document's inbound rows. Slot 6 does the same with
                // STORAGENAME.
                rde.SqlString_5 = string.Format("SELECT * FROM [info_client] WHERE SHORTNAME =(SELECT top 1 CUSTOMERNAME FROM VW_WMS_IN WHERE CUSTOMERNAME=info_client.SHORTNAME and  ASSOCIATEDNO='{0}')", SqlEscape(strBSNO));
                rde.SqlString_6 = string.Format("SELECT * FROM [info_client] WHERE SHORTNAME =(SELECT top 1 STORAGENAME FROM VW_WMS_IN WHERE STORAGENAME=info_client.SHORTNAME and  ASSOCIATEDNO='{0}')", SqlEscape(strBSNO));
                // Profile of the current user, joining [user] to user_baseinfo on the user's GID.
                // Every method here writes this same text into slot 7.
                rde.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + SqlEscape(strUserID) + "'";
                // The company row for strCompanyID as it stands now. The leading space is stored
                // as part of the text.
                rde.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + SqlEscape(strCompanyID) + "'";
                // Only a return of exactly 1 counts as success; any other value produces the empty
                // result below.
                int result = rdd.UpdateReportSql(rde);
                if (result == 1)
                {
                    // On success the caller receives the company, the GID of the saved row and the
                    // user.
                    strResult = GetJosonResult(strCompanyID, rde.GID, strUserID);
                }
                else
                {
                    // Three empty strings signal that the report source was not saved.
                    strResult = GetJosonResult("", "", "");
                }
            }
            else//如果没有，则新增一条
            {
                // The new GUID is the key handed back through GetJosonResult when the insert
                // succeeds.
                rde.GID = System.Guid.NewGuid().ToString();
                // ReportID, Name, Description and Type are stored as empty strings; only
                // CreateUser and UserID carry the user.
                rde.ReportID = "";
                rde.Name = "";
                rde.Description = "";
                rde.CreateUser = strUserID;
                rde.Type = "";
                rde.UserID = strUserID;
                // Same query as in the update branch, except that LINENUM is not in the ORDER BY.
                // Rows of a newly inserted source therefore sort only down to CREATETIME.
                rde.SqlString_1 = string.Format("SELECT *,FULLNAME=(select top 1 [DESCRIPTION] from info_client where SHORTNAME=VW_WMS_IN.CUSTOMERNAME),ARRATE=(select top 1 [ARRATE] from code_goods where GOODNAME=VW_WMS_IN.GOODSNAME),APRATE=(select top 1 [APRATE] from code_goods where GOODNAME=VW_WMS_IN.GOODSNAME),GOODSPACKACTUAL,GOODSRKSLACTUAL FROM VW_WMS_IN WHERE ASSOCIATEDNO='{0}' order by GOODSGRADE,GOODSLENGTH,GOODSSTANDARD,CREATETIME", SqlEscape(strBSNO));
                rde.SqlString_2 = string.Format("select * from op_zenmerio where bsno=(select top 1 ASSOCIATEDNO FROM wms WHERE GID='{0}')", SqlEscape(strBSNO));
                rde.SqlString_3 = string.Format("SELECT ctnall as 箱型,count(ctnall) as 箱量 FROM VW_WMS_IN WHERE ASSOCIATEDNO='{0}' group by ctnall", SqlEscape(strBSNO));

                rde.SqlString_4 = string.Format("");
                rde.SqlString_5 = string.Format("SELECT * FROM [info_client] WHERE SHORTNAME =(SELECT top 1 CUSTOMERNAME FROM VW_WMS_IN WHERE CUSTOMERNAME=info_client.SHORTNAME and  ASSOCIATEDNO='{0}')", SqlEscape(strBSNO));
                rde.SqlString_6 = string.Format("SELECT * FROM [info_client] WHERE SHORTNAME =(SELECT top 1 STORAGENAME FROM VW_WMS_IN WHERE STORAGENAME=info_client.SHORTNAME and  ASSOCIATEDNO='{0}')", SqlEscape(strBSNO));
                rde.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + SqlEscape(strUserID) + "'";
                rde.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + SqlEscape(strCompanyID) + "'";
                // The insert is judged the same way as the update: a return of 1 means success.
                int result = rdd.InsertReportDBSource(rde);
                if (result == 1)
                {

                    strResult = GetJosonResult(strCompanyID, rde.GID, strUserID);
                }
                else
                {
                    strResult = GetJosonResult("", "", "");
                }
            }
            return strResult;
        }

        /// <summary>
        /// Saves the warehouse fee queries under type "printwmsfeequery". Both data slots share one
        /// WHERE fragment with three parts: filters from a loose JSON object of search fields, an
        /// optional comma list of GIDs from strBSNO, and a fixed filter on the current user and
        /// company.
        /// </summary>
        private string PrintWmsFeeQuery(string tempUserID, string strSearch)
        {
            string strWhere = "";
            // Null or blank search text adds no field filters; the user and company filter below
            // is still appended.
            if (strSearch != null && !strSearch.Trim().Equals(""))
            {
                // This is not a JSON parser. Braces and brackets are stripped, the text is split
                // into pairs on commas, and each pair is split on colons. For
                // {"cus":"ABC","isout":"1"} the pieces are "cus":"ABC" and "isout":"1", which give
                // W.CUSTOMERNAME like '%ABC%' and W.ISWMSOUT = '1'.
                string Json = strSearch;
                Json = Json.Replace("{", "");
                Json = Json.Replace("}", "");
                Json = Json.Replace("[", "");
                Json = Json.Replace("]", "");
                string[] ss = Json.Split(',');
                for (int i = 0; i < ss.Length; i++)
                {
                    // Only ll[0] and ll[1] are read. A value containing a colon keeps only the
                    // part before it, and a value containing a comma is cut into separate pieces.
                    // Pieces without a colon are skipped.
                    string[] ll = ss[i].Split(':');
                    // Pairs whose value is empty once double quotes are removed add nothing, so
                    // blank form fields do not filter.
                    if (ll.Length > 1 && !ll[1].Replace("\"", "").Trim().Equals(""))
                    {
                        // Keys outside these cases are ignored. The text keys use LIKE with % on
                        // both sides; outdate and isout compare for equality.
                        switch (ll[0].Replace("\"", ""))
                        {
                            case "cus":
                                strWhere += string.Format(" and W.CUSTOMERNAME like '%{0}%' ", SqlEscape(ll[1].Replace("\"", "")));
                                break;
                            case "blno":
                                strWhere += string.Format(" AND W.BLNO like '%{0}%' ", SqlEscape(ll[1].Replace("\"", "")));
                                break;
                            case "customno":
                                strWhere += string.Format(" AND W.CUSTOMNO like '%{0}%' ", SqlEscape(ll[1].Replace("\"", "")));
                                break;
                            case "outdate":
                                strWhere += string.Format(" AND W.outdate = '{0}' ", SqlEscape(ll[1].Replace("\"", "")));
                                break;
                            case "isout":
                                strWhere += string.Format(" AND W.ISWMSOUT = '{0}' ", SqlEscape(ll[1].Replace("\"", "")));
                                break;

                        }
                    }
                }
            }
            // strBSNO holds comma-separated W.GID values. For a,b it becomes 'a','b', giving the
            // clause AND W.GID in ('a','b').
            if (strBSNO != "" && strBSNO != null)
            {
                // The shared field itself is overwritten with the quoted list, so any later use of
                // strBSNO in the same request sees the quoted form.
                strBSNO = "'" + SqlEscape(strBSNO).Replace(",", "','") + "'";
                strWhere += string.Format(" AND W.GID in ({0}) ", strBSNO);
            }
            // This filter is always appended. It limits rows to those created by strUserID for
            // strCompanyID as it stands at this point, before the company lookup below may change
            // it.
            strWhere += " AND W.CREATEUSER='" + SqlEscape(strUserID) + "' and W.CORPID2='" + SqlEscape(strCompanyID) + "' ";

            string resultJosn = "";
            //获取用用户的所属公司信息
            CompanyEntity ce = new CompanyEntity();
            CompanyDA cd = new CompanyDA();
            // The company is looked up by tempUserID, while the report-source row is keyed by
            // strUserID.
            ce = cd.GetCompanyByUserID(tempUserID);
            if (ce.GID != null)
            {
                // When a company is found, it replaces the page's strCompanyID, which SqlString_8
                // and the result then use. strWhere was already built with the earlier value, and
                // if no company is found the earlier value stays.
                strCompanyID = ce.GID;
            }
            ReportDBSourceDA rsd = new ReportDBSourceDA();
            ReportDBSourceEntity rse = new ReportDBSourceEntity();
            rse = rsd.GetReportDBSourceByUserIDAndType(strUserID, "printwmsfeequery");
            if (rse.GID != null)
            {
                // Every appended clause begins with AND, and WHERE 1=1 gives them something to
                // follow even when the fragment is empty.
                rse.SqlString_1 = string.Format("SELECT * FROM VW_WmsFeeQuery_Print W WHERE 1=1 {0} order by CUSTOMERNAME,INDATE,WMSNO", strWhere);
                // Fee lines per warehouse record. The LEFT OUTER JOIN keeps records that have no
                // rows in wms_rate_detail, with the R columns NULL. FEETYPE 1 maps to one label
                // and any other value to the other. convert(char(10),…,20) cuts the billing dates
                // to yyyy-mm-dd, and MODIFIEDUSER is replaced by that user's SHOWNAME.
                rse.SqlString_2 = string.Format("SELECT W.CUSTOMERNAME,W.BLNO,W.CUSTOMNO,W.WMSNO,W.STORAGENAME,W.GOODSGRADE,W.GOODSNAME,W.GOODSMODEL,W.GOODSSTANDARD,W.GOODSSLICE,R.FEEGRADE,(case R.FEETYPE when 1 then '收' else '付' end) as FEETYPE,convert(char(10),R.STARTBILLINGDATE,20) AS STARTBILLINGDATE,convert(char(10),R.ENDBILLINGDATE,20) AS ENDBILLINGDATE,R.FEESCALE,R.FEEUNIT,R.FEEPRICE,R.GOODSPFSL,R.OUTFEE,MODIFIEDUSER=(select top 1 SHOWNAME from [user] where gid=R.MODIFIEDUSER),R.MODIFIEDTIME FROM VW_WmsFeeQuery_Print as W LEFT OUTER JOIN wms_rate_detail AS R on R.ASSOCIATEDNO=W.GID where 1=1 {0}  ORDER BY W.CUSTOMERNAME,W.BLNO,R.ASSOCIATEDNO,R.FEETYPE,R.FEEGRADE,R.MODIFIEDTIME", strWhere);
                // Slots 3 to 6 are emptied so that queries from a previous save of this row do not
                // remain.
                rse.SqlString_3 = "";
                rse.SqlString_4 = "";
                rse.SqlString_5 = "";
                rse.SqlString_6 = "";
                rse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + SqlEscape(strUserID) + "'";
                rse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + SqlEscape(strCompanyID) + "'";
                // Same success rule as the other saves: only a return of 1 counts.
                int result = rsd.UpdateReportSql(rse);
                if (result == 1)
                {
                    resultJosn = GetJosonResult(strCompanyID, rse.GID, strUserID);
                }
                else
                {
                    resultJosn = GetJosonResult("", "", "");
                }
            }
            else//如果没有，则新增一条
            {
                // The insert branch stores the same fee queries as the update branch, under a new
                // GUID.
                rse.GID = System.Guid.NewGuid().ToString();
                rse.ReportID = "";
                rse.Name = "";
                rse.Description = "";
                rse.CreateUser = strUserID;
                rse.Type = "";
                rse.UserID = strUserID;
                rse.SqlString_1 = string.Format("SELECT * FROM VW_WmsFeeQuery_Print W WHERE 1=1 {0} order by CUSTOMERNAME,INDATE,WMSNO", strWhere);
                rse.SqlString_2 = string.Format("SELECT W.CUSTOMERNAME,W.BLNO,W.CUSTOMNO,W.WMSNO,W.STORAGENAME,W.GOODSGRADE,W.GOODSNAME,W.GOODSMODEL,W.GOODSSTANDARD,W.GOODSSLICE,R.FEEGRADE,(case R.FEETYPE when 1 then '收' else '付' end) as FEETYPE,convert(char(10),R.STARTBILLINGDATE,20) AS STARTBILLINGDATE,convert(char(10),R.ENDBILLINGDATE,20) AS ENDBILLINGDATE,R.FEESCALE,R.FEEUNIT,R.FEEPRICE,R.GOODSPFSL,R.OUTFEE,MODIFIEDUSER=(select top 1 SHOWNAME from [user] where gid=R.MODIFIEDUSER),R.MODIFIEDTIME FROM VW_WmsFeeQuery_Print as W LEFT OUTER JOIN wms_rate_detail AS R on R.ASSOCIATEDNO=W.GID where 1=1 {0}  ORDER BY W.CUSTOMERNAME,W.BLNO,R.ASSOCIATEDNO,R.FEETYPE,R.FEEGRADE,R.MODIFIEDTIME", strWhere);

                rse.SqlString_3 = "";
                rse.SqlString_4 = "";
                rse.SqlString_5 = "";
                rse.SqlString_6 = "";
                rse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + SqlEscape(strUserID) + "'";
                rse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + SqlEscape(strCompanyID) + "'";
                int result = rsd.InsertReportDBSource(rse);
                if (result == 1)
                {
                    resultJosn = GetJosonResult(strCompanyID, rse.GID, strUserID);
                }
                else
                {
                    resultJosn = GetJosonResult("", "", "");
                }
            }
            return resultJosn;
        }
        /// <summary>
        /// Saves the stock-take query under type "WMSSTOCKPORT". strSearch is used unchanged as the
        /// WHERE fragment, so the caller must pass text that reads correctly after WHERE 1=1, such
        /// as clauses that start with AND. Null or empty adds no filter, and strBSNO is not used.
        /// </summary>
        private string PrintWmsStock(string tempUserID, string strSearch)
        {
            string strWhere = strSearch;
            string resultJosn = "";
            //获取用用户的所属公司信息
            CompanyEntity ce = new CompanyEntity();
            CompanyDA cd = new CompanyDA();
            // The company lookup works as in PrintWmsFeeQuery: a found company replaces
            // strCompanyID before slot 8 is built.
            ce = cd.GetCompanyByUserID(tempUserID);
            if (ce.GID != null)
            {
                strCompanyID = ce.GID;
            }
            ReportDBSourceDA rsd = new ReportDBSourceDA();
            ReportDBSourceEntity rse = new ReportDBSourceEntity();
            // The type key is passed exactly as written, in upper case.
            rse = rsd.GetReportDBSourceByUserIDAndType(strUserID, "WMSSTOCKPORT");
            if (rse.GID != null)
            {
                // Stock rows from VW_WMS_STOCKTAKE, with full customer and storage descriptions
                // taken from the first matching info_client row. A short name with no match gives
                // NULL.
                rse.SqlString_1 = string.Format("SELECT NID,CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,CONTRACTNO,CUSTOMNO,GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSSLICE,hj_GOODSPACK,hj_GOODSPACKPFSL,hj_GOODSPACKSTOCK,hj_GOODSRKSL,hj_GOODSPFSL_OUT,hj_GOODSSTOCK,CHARGEUNIT,REMARK,CUSTOMERNAME_FULL=(select top 1 DESCRIPTION from info_client where SHORTNAME=VW_WMS_STOCKTAKE.CUSTOMERNAME),STORAGENAME_FULL=(select top 1 DESCRIPTION from info_client where SHORTNAME=VW_WMS_STOCKTAKE.STORAGENAME) FROM VW_WMS_STOCKTAKE WHERE 1=1 {0} ORDER BY CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,GOODSNAME,GOODSMODEL", strWhere);
                // Only slots 1, 7 and 8 carry queries for this report; the other slots are
                // emptied.
                rse.SqlString_2 = "";
                rse.SqlString_3 = "";
                rse.SqlString_4 = "";
                rse.SqlString_5 = "";
                rse.SqlString_6 = "";
                rse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + SqlEscape(strUserID) + "'";
                rse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + SqlEscape(strCompanyID) + "'";
                int result = rsd.UpdateReportSql(rse);
                if (result == 1)
                {
                    resultJosn = GetJosonResult(strCompanyID, rse.GID, strUserID);
                }
                else
                {
                    resultJosn = GetJosonResult("", "", "");
                }
            }
            else//如果没有，则新增一条
            {
                rse.GID = System.Guid.NewGuid().ToString();
                rse.ReportID = "";
                rse.Name = "";
                rse.Description = "";
                rse.CreateUser = strUserID;
                rse.Type = "";
                rse.UserID = strUserID;
                // The insert branch stores the same stock query as the update branch.
                rse.SqlString_1 = string.Format("SELECT NID,CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,CONTRACTNO,CUSTOMNO,GOODSGRADE,GOODSNAME,GOODSMODEL,GOODSSTANDARD,GOODSSLICE,hj_GOODSPACK,hj_GOODSPACKPFSL,hj_GOODSPACKSTOCK,hj_GOODSRKSL,hj_GOODSPFSL_OUT,hj_GOODSSTOCK,CHARGEUNIT,REMARK,CUSTOMERNAME_FULL=(select top 1 DESCRIPTION from info_client where SHORTNAME=VW_WMS_STOCKTAKE.CUSTOMERNAME),STORAGENAME_FULL=(select top 1 DESCRIPTION from info_client where SHORTNAME=VW_WMS_STOCKTAKE.STORAGENAME) FROM VW_WMS_STOCKTAKE WHERE 1=1 {0} ORDER BY CUSTOMERNAME,STORAGENAME,WMSDATE,BLNO,GOODSNAME,GOODSMODEL", strWhere);
                rse.SqlString_2 = "";
                rse.SqlString_3 = "";
                rse.SqlString_4 = "";
                rse.SqlString_5 = "";
                rse.SqlString_6 = "";
                rse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + SqlEscape(strUserID) + "'";
                rse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + SqlEscape(strCompanyID) + "'";
                int result = rsd.InsertReportDBSource(rse);
                if (result == 1)
                {
                    resultJosn = GetJosonResult(strCompanyID, rse.GID, strUserID);
                }
                else
                {
                    resultJosn = GetJosonResult("", "", "");
                }
            }
            return resultJosn;
        }
        /// <summary>
        /// Saves the inbound and outbound detail queries under type "printwmsdetail". Search pairs
        /// are parsed the same way as in PrintWmsFeeQuery but with date-range and text keys. No
        /// user or company filter is appended here.
        /// </summary>
        private string PrintWmsDetail(string tempUserID, string strSearch)
        {
            string strWhere = "";
            if (strSearch != null && !strSearch.Trim().Equals(""))
            {
                string Json = strSearch;
                Json = Json.Replace("{", "");
                Json = Json.Replace("}", "");
                Json = Json.Replace("[", "");
                Json = Json.Replace("]", "");
                string[] ss = Json.Split(',');
                for (int i = 0; i < ss.Length; i++)
                {
                    string[] ll = ss[i].Split(':');
                    if (ll.Length > 1 && !ll[1].Replace("\"", "").Trim().Equals(""))
                    {

                        // btime and etime bound DODATE inclusively, and btime2 and etime2 bound
                        // DODATE_OUT, all compared against quoted values. cus matches either
                        // CLIENTNAME or CUSTOMERNAME_OUT. no searches several number columns at
                        // once, so ABC matches a row where any of them contains ABC.
                        switch (ll[0].Replace("\"", ""))
                        {
                            case "btime":
                                strWhere += string.Format(" AND DODATE >= '{0}' ", SqlEscape(ll[1].Replace("\"", "")));
                                break;
                            case "etime":
                                strWhere += string.Format(" AND DODATE <= '{0}' ", SqlEscape(ll[1].Replace("\"", "")));
                                break;
                            case "btime2":
                                strWhere += string.Format(" AND DODATE_OUT >= '{0}' ", SqlEscape(ll[1].Replace("\"", "")));
                                break;
                            case "etime2":
                                strWhere += string.Format(" AND DODATE_OUT <= '{0}' ", SqlEscape(ll[1].Replace("\"", "")));
                                break;
                            case "cus":
                                strWhere += string.Format(" AND (CLIENTNAME LIKE  '%{0}%' or CUSTOMERNAME_OUT LIKE  '%{0}%')", SqlEscape(ll[1].Replace("\"", "")));
                                break;
                            case "no":
                                strWhere += string.Format(" AND (BLNO LIKE '%{0}%' OR BSNO_OUT LIKE '%{0}%' OR CONTRACTNO LIKE '%{0}%' OR GOODSMODEL LIKE '%{0}%' OR TRUCKNO_OUT LIKE '%{0}%' OR WMSNO LIKE '%{0}%' OR OUTBSNO_OUT LIKE '%{0}%' OR BSNO_OUT LIKE '%{0}%')", SqlEscape(ll[1].Replace("\"", "")));
                                break;

                        }
                    }
                }
            }
            // Here the comma list filters NID rather than GID, and the field is rewritten in place
            // as in PrintWmsFeeQuery.
            if (strBSNO != "" && strBSNO != null)
            {
                strBSNO = "'" + SqlEscape(strBSNO).Replace(",", "','") + "'";
                strWhere += string.Format(" AND NID in ({0}) ", strBSNO);
            }

            string resultJosn = "";
            //获取用用户的所属公司信息
            CompanyEntity ce = new CompanyEntity();
            CompanyDA cd = new CompanyDA();
            // A found company replaces strCompanyID; strWhere does not depend on it in this
            // method.
            ce = cd.GetCompanyByUserID(tempUserID);
            if (ce.GID != null)
            {
                strCompanyID = ce.GID;
            }
            ReportDBSourceDA rsd = new ReportDBSourceDA();
            ReportDBSourceEntity rse = new ReportDBSourceEntity();
            rse = rsd.GetReportDBSourceByUserIDAndType(strUserID, "printwmsdetail");
            if (rse.GID != null)
            {
                // Within each customer, storage, goods and BLNO group, DODATE_OUT sorts newest
                // first.
                rse.SqlString_1 = string.Format("SELECT * FROM VW_WMS_DETAIL where 1=1 {0} ORDER BY CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL,BLNO,DODATE_OUT DESC,OUTBSNO_OUT,BSNO_OUT", strWhere);
                // Rate rows for the inbound records behind the filtered detail rows. strWhere is
                // reused inside the subquery on VW_WMS_DETAIL, and its INBSNO_OUT values pick the
                // wms GIDs. wmsno comes from the matching wms row, or '' when there is none.
                rse.SqlString_2 = string.Format("select *,wmsno=isnull((select top 1 wmsno from wms where gid=wms_rate.bsno),'') from wms_rate where bsno in (select gid from wms where gid in (SELECT INBSNO_OUT FROM VW_WMS_DETAIL where 1=1 {0})) order by bsno", strWhere);
                rse.SqlString_3 = "";
                rse.SqlString_4 = "";
                rse.SqlString_5 = "";
                rse.SqlString_6 = "";
                rse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + SqlEscape(strUserID) + "'";
                rse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + SqlEscape(strCompanyID) + "'";
                int result = rsd.UpdateReportSql(rse);
                if (result == 1)
                {
                    resultJosn = GetJosonResult(strCompanyID, rse.GID, strUserID);
                }
                else
                {
                    resultJosn = GetJosonResult("", "", "");
                }
            }
            else//如果没有，则新增一条
            {
                // The insert branch repeats the update branch's queries under a new GUID.
                rse.GID = System.Guid.NewGuid().ToString();
                rse.ReportID = "";
                rse.Name = "";
                rse.Description = "";
                rse.CreateUser = strUserID;
                rse.Type = "";
                rse.UserID = strUserID;
                rse.SqlString_1 = string.Format("SELECT * FROM VW_WMS_DETAIL where 1=1 {0} ORDER BY CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSMODEL,BLNO,DODATE_OUT DESC,OUTBSNO_OUT,BSNO_OUT", strWhere);
                rse.SqlString_2 = string.Format("select *,wmsno=isnull((select top 1 wmsno from wms where gid=wms_rate.bsno),'') from wms_rate where bsno in (select gid from wms where gid in (SELECT INBSNO_OUT FROM VW_WMS_DETAIL where 1=1 {0})) order by bsno", strWhere);
                rse.SqlString_3 = "";
                rse.SqlString_4 = "";
                rse.SqlString_5 = "";
                rse.SqlString_6 = "";
                rse.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + SqlEscape(strUserID) + "'";
                rse.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + SqlEscape(strCompanyID) + "'";
                int result = rsd.InsertReportDBSource(rse);
                if (result == 1)
                {
                    resultJosn = GetJosonResult(strCompanyID, rse.GID, strUserID);
                }
                else
                {
                    resultJosn = GetJosonResult("", "", "");
                }
            }
            return resultJosn;
        }

    }
}
