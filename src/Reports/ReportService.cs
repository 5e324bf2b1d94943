/*
 * Builds and stores print queries for four settlement reports, one query record per user and
 * report type, then hands back the result of GetJosonResult for that record. Every method follows
 * the same path: look up the company of tempUserID into the shared field strCompanyID, fetch the
 * stored record for strUserID and a fixed type string, fill its eight SqlString slots, then update
 * the record if it exists or insert a new one. Only the list report builds a filter from a search
 * string plus the user's visibility range. Success passes strCompanyID, the record GID and
 * strUserID to GetJosonResult; any other outcome passes three empty strings.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.Zip;
using System.Web.Script.Serialization;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using CalbeRo.Authority;

namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        #region 租船报表方法集合
        
        /// <summary>
        /// Builds the PAYSETTLE query record. SqlString_1 joins the settlement header, its fee
        /// lines and VW_Settlement for one bill number; slots 7 and 8 hold the current user's
        /// profile and company rows.
        /// </summary>
        private string PrintPaySettleReport(String tempUserID, String tempBillNO)
        {
            String result = "";

            // Each single quote is doubled so it stays one character inside the quoted literal
            // below. A null bill number is left null, and string.Format then inserts it as empty
            // text, so the WHERE clause compares BILLNO with an empty literal.
            if (tempBillNO != null)
            {
                tempBillNO = tempBillNO.Replace("'", "''");
            }

            CalbeRo.Models.CompanyEntity entity = new Models.CompanyEntity();
            CalbeRo.EntityDA.CompanyDA entityDa = new EntityDA.CompanyDA();
            // The company is found from the tempUserID argument, but the report record below is
            // keyed on the strUserID field.
            entity = entityDa.GetCompanyByUserID(tempUserID);
            // If no company is found, strCompanyID keeps whatever value it already had.
            // SqlString_8 and the returned result may then refer to an earlier company.
            if (entity.GID != null)
            {
                strCompanyID = entity.GID;
            }

            CalbeRo.EntityDA.ReportDBSourceDA reportDa = new EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity entityReport = new Models.ReportDBSourceEntity();
            // At most one record is used per user and type. A result whose GID is null is treated
            // as "not stored yet" and is filled in as a new record below.
            entityReport = reportDa.GetReportDBSourceByUserIDAndType(strUserID, "PAYSETTLE");

            // Update path: the stored GID, Type and names are kept, and only the SQL strings are
            // replaced.
            if (entityReport.GID != null)
            {
                //已经存在此模板，返回打印SQL
                entityReport.SqlString_1 = string.Format("SELECT * FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN VW_Settlement as C ON B.BSNO = C.BSNO WHERE A.BILLNO = '{0}' ", tempBillNO);
                // Unused slots are set to empty rather than left alone, so text stored by an
                // earlier save for this type is cleared.
                entityReport.SqlString_2 = "";
                entityReport.SqlString_3 = "";
                entityReport.SqlString_4 = "";
                entityReport.SqlString_5 = "";
                entityReport.SqlString_6 = "";
                // Profile query for the current user; the id is placed between quotes as given,
                // without quote doubling.
                entityReport.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                // Company row for strCompanyID as it stands after the lookup above.
                entityReport.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Success is exactly one affected row; 0 or any other count goes to the
                // empty-argument branch.
                int intResult = reportDa.UpdateReportSql(entityReport);
                if (intResult == 1)
                {
                    result = GetJosonResult(strCompanyID, entityReport.GID, strUserID);
                }
                else
                {

                    // Failure still returns a result, built from three empty strings, so callers
                    // must check its contents rather than expect an exception.
                    result = GetJosonResult("", "", "");
                }
            }
            else
            {
                // Insert path: a fresh GUID becomes the record key. ReportID, Name and Description
                // start empty, and the user is recorded as both creator and owner.
                entityReport.GID = Guid.NewGuid().ToString();
                entityReport.ReportID = "";
                entityReport.Name = "";
                entityReport.Description = "";
                entityReport.Type = "PAYSETTLE";
                entityReport.CreateUser = strUserID;
                entityReport.UserID = strUserID;
                entityReport.SqlString_1 = string.Format("SELECT * FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN VW_Settlement as C ON B.BSNO = C.BSNO WHERE A.BILLNO = '{0}'", tempBillNO);
                entityReport.SqlString_2 = "";
                entityReport.SqlString_3 = "";
                entityReport.SqlString_4 = "";
                entityReport.SqlString_5 = "";
                entityReport.SqlString_6 = "";
                entityReport.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                entityReport.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";

                // Same one-row rule as the update path; the new GID is returned only when the
                // insert reports 1.
                int intResult = reportDa.InsertReportDBSource(entityReport);
                if (intResult == 1)
                {
                    result = GetJosonResult(strCompanyID, entityReport.GID, strUserID);
                }
                else
                {

                    result = GetJosonResult("", "", "");
                }
            }


            return result;
        }

        #endregion


        #region 物流相关报表方法集合

        
        /// <summary>
        /// Builds the RECVAPPSETTLE query record. SqlString_1 adds an applicantname column taken
        /// from the first non-deleted user whose GID matches the applicant. Slot 2 lists fee lines
        /// of fee type 1 joined to import_main by contract number, and slot 3 sums doamount for the
        /// bill.
        /// </summary>
        private string PrintRecvApplicationSettleReport(String tempUserID, String tempBillNO)
        {
            String result = "";

            if (tempBillNO != null)
            {
                // The doubled quotes also protect slots 2 and 3, which concatenate tempBillNO
                // directly instead of using string.Format. For a null bill number, concatenation
                // inserts empty text there as well.
                tempBillNO = tempBillNO.Replace("'", "''");
            }

            CalbeRo.Models.CompanyEntity entity = new Models.CompanyEntity();
            CalbeRo.EntityDA.CompanyDA entityDa = new EntityDA.CompanyDA();
            entity = entityDa.GetCompanyByUserID(tempUserID);
            if (entity.GID != null)
            {
                // Same shared-field rule as the other methods: a missing company leaves
                // strCompanyID unchanged.
                strCompanyID = entity.GID;
            }

            CalbeRo.EntityDA.ReportDBSourceDA reportDa = new EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity entityReport = new Models.ReportDBSourceEntity();
            // The record key is strUserID plus "RECVAPPSETTLE", separate from the records of the
            // other report types.
            entityReport = reportDa.GetReportDBSourceByUserIDAndType(strUserID, "RECVAPPSETTLE");

            if (entityReport.GID != null)
            {
                //已经存在此模板，返回打印SQL
                entityReport.SqlString_1 = string.Format("SELECT *,applicantname=(select top 1 SHOWNAME from [user] where GID=a.applicant and ISDELETED=0) FROM ch_fee_recvapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN VW_Settlement as C ON B.BSNO = C.BSNO WHERE A.BILLNO = '{0}' ", tempBillNO);
                //客户箱单列表
                entityReport.SqlString_2 = "select M.HTH,M.billno,cd.feename,cd.amount,cd.doamount,c.currency from ch_fee_recvapplication cp inner join ch_fee_do cd on cd.billno=cp.billno inner join import_main m on M.contractno=cd.bsno inner join ch_fee c on c.gid=cd.feeid where c.feetype=1 and cp.billno='" +tempBillNO+ "' order by m.hth,cd.feename";
                //客户箱单总计
                entityReport.SqlString_3 = "select sum(cd.doamount) ZJ from ch_fee_do cd where billno='" +tempBillNO+ "'";
                // Slots 4 to 6 are cleared, so only 1, 2, 3, 7 and 8 carry queries for this
                // report.
                entityReport.SqlString_4 = "";
                entityReport.SqlString_5 = "";
                entityReport.SqlString_6 = "";
                entityReport.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                entityReport.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                int intResult = reportDa.UpdateReportSql(entityReport);
                if (intResult == 1)
                {
                    // Only one affected row counts as success.
                    result = GetJosonResult(strCompanyID, entityReport.GID, strUserID);
                }
                else
                {

                    result = GetJosonResult("", "", "");
                }
            }
            else
            {
                // The new record gets the same SQL as the update path; only the identity fields
                // differ.
                entityReport.GID = Guid.NewGuid().ToString();
                entityReport.ReportID = "";
                entityReport.Name = "";
                entityReport.Description = "";
                entityReport.Type = "RECVAPPSETTLE";
                entityReport.CreateUser = strUserID;
                entityReport.UserID = strUserID;
                entityReport.SqlString_1 = string.Format("SELECT *,applicantname=(select top 1 SHOWNAME from [user] where GID=a.applicant and ISDELETED=0) FROM ch_fee_recvapplication as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN VW_Settlement as C ON B.BSNO = C.BSNO WHERE A.BILLNO = '{0}' ", tempBillNO);
                //客户箱单列表
                entityReport.SqlString_2 = "select M.HTH,M.billno,cd.feename,cd.amount,cd.doamount,c.currency from ch_fee_recvapplication cp inner join ch_fee_do cd on cd.billno=cp.billno inner join import_main m on M.contractno=cd.bsno inner join ch_fee c on c.gid=cd.feeid where c.feetype=1 and cp.billno='" +tempBillNO+ "' order by m.hth,cd.feename";
                //客户箱单总计
                entityReport.SqlString_3 = "select sum(cd.doamount) ZJ from ch_fee_do cd where billno='" +tempBillNO+ "'";
                entityReport.SqlString_4 = "";
                entityReport.SqlString_5 = "";
                entityReport.SqlString_6 = "";
                entityReport.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                entityReport.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";

                // A result other than 1 yields the empty-argument result below.
                int intResult = reportDa.InsertReportDBSource(entityReport);
                if (intResult == 1)
                {
                    result = GetJosonResult(strCompanyID, entityReport.GID, strUserID);
                }
                else
                {

                    result = GetJosonResult("", "", "");
                }
            }


            return result;
        }

        #endregion


        #region 收款通知书相关报表方法集合
        
        /// <summary>
        /// Builds the RECVSETTLE query record. It has the same shape as the PAYSETTLE method, with
        /// its own type key: header, fee lines and VW_Settlement for one bill, plus user and
        /// company rows.
        /// </summary>
        private string PrintRecvSettleReport(String tempUserID, String tempBillNO)
        {
            String result = "";

            if (tempBillNO != null)
            {
                // Quotes are doubled before the bill number is formatted into SqlString_1 on both
                // paths.
                tempBillNO = tempBillNO.Replace("'", "''");
            }

            CalbeRo.Models.CompanyEntity entity = new Models.CompanyEntity();
            CalbeRo.EntityDA.CompanyDA entityDa = new EntityDA.CompanyDA();
            entity = entityDa.GetCompanyByUserID(tempUserID);
            if (entity.GID != null)
            {
                // strCompanyID is refreshed only when a company is found.
                strCompanyID = entity.GID;
            }

            CalbeRo.EntityDA.ReportDBSourceDA reportDa = new EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity entityReport = new Models.ReportDBSourceEntity();
            // The lookup and the type written on insert both use "RECVSETTLE"; they must match, or
            // a new record would be inserted on every call.
            entityReport = reportDa.GetReportDBSourceByUserIDAndType(strUserID, "RECVSETTLE");

            if (entityReport.GID != null)
            {
                //已经存在此模板，返回打印SQL
                entityReport.SqlString_1 = string.Format("SELECT * FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN VW_Settlement as C ON B.BSNO = C.BSNO WHERE A.BILLNO = '{0}'", tempBillNO);
                // Slots 2 to 6 are emptied so only slots 1, 7 and 8 drive this report.
                entityReport.SqlString_2 = "";
                entityReport.SqlString_3 = "";
                entityReport.SqlString_4 = "";
                entityReport.SqlString_5 = "";
                entityReport.SqlString_6 = "";
                entityReport.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                entityReport.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // Overwrites the SQL of the existing record in place.
                int intResult = reportDa.UpdateReportSql(entityReport);
                if (intResult == 1)
                {
                    result = GetJosonResult(strCompanyID, entityReport.GID, strUserID);
                }
                else
                {

                    result = GetJosonResult("", "", "");
                }
            }
            else
            {
                // First save for this user and type: the record is created with a new GUID.
                entityReport.GID = Guid.NewGuid().ToString();
                entityReport.ReportID = "";
                entityReport.Name = "";
                entityReport.Description = "";
                entityReport.Type = "RECVSETTLE";
                entityReport.CreateUser = strUserID;
                entityReport.UserID = strUserID;
                entityReport.SqlString_1 = string.Format("SELECT * FROM ch_fee_settlement as A INNER JOIN ch_fee_do as B ON A.BILLNO = B.BILLNO INNER JOIN VW_Settlement as C ON B.BSNO = C.BSNO WHERE A.BILLNO = '{0}' ", tempBillNO);
                entityReport.SqlString_2 = "";
                entityReport.SqlString_3 = "";
                entityReport.SqlString_4 = "";
                entityReport.SqlString_5 = "";
                entityReport.SqlString_6 = "";
                entityReport.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                entityReport.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";

                // Insert result of 1 means the record was stored and its GID is returned.
                int intResult = reportDa.InsertReportDBSource(entityReport);
                if (intResult == 1)
                {
                    result = GetJosonResult(strCompanyID, entityReport.GID, strUserID);
                }
                else
                {

                    result = GetJosonResult("", "", "");
                }
            }


            return result;
        }

        
        /// <summary>
        /// Builds the RECVSETTLELIST query record, a filtered list of settlement headers whose
        /// BILLNO contains DR, excluding rows with ISDELETE set to 1, newest bill number first. The
        /// filter comes from three sources joined by AND: the parsed search text, a comma list of
        /// ids in tempBillNO, and the visibility fragment for the user. tempSearch and tempBillNO
        /// must not be null, since Trim is called on both.
        /// </summary>
        private string PrintRecvSettleListReport(String tempUserID, String tempBillNO, String tempSearch)//说明tempSearch是一个Json字符串
        {
            String result = "";

            //根据Search条件，组合成SQL中的where筛选条件
            String strWhere = "";
            // tempSearch is parsed by hand, not by a JSON reader. An empty or blank search adds no
            // conditions.
            if (!tempSearch.Trim().Equals(""))
            {
                // Braces and brackets are stripped everywhere, so search values cannot contain
                // these characters.
                tempSearch = tempSearch.Replace("{", "");
                tempSearch = tempSearch.Replace("}", "");
                tempSearch = tempSearch.Replace("[", "");
                tempSearch = tempSearch.Replace("]", "");
                // Splitting on commas also splits values that contain a comma; the loop below
                // rejoins them.
                String[] strSearch = tempSearch.Split(',');
                String amount1 = "";
                String amount2 = "";
                for (int i = 0; i < strSearch.Length; i++)
                {
                    String strPiece = strSearch[i];
                    // A piece with no colon is treated as the continuation of the previous value.
                    // Example: "cus":"a,b" splits into "cus":"a and b", and the second piece is
                    // appended back to give "cus":"a,b".
                    while (i + 1 < strSearch.Length && strSearch[i + 1].IndexOf(':') < 0)
                    {
                        strPiece += "," + strSearch[++i];
                    }
                    // Only the text between the first and second colon is kept as the value, so
                    // anything after a second colon in a value is dropped. Pieces with no colon at
                    // all are skipped.
                    String[] strSearchContent = strPiece.Split(':');
                    if (strSearchContent.Length < 2)
                    {
                        continue;
                    }
                    // Quotes in the value are doubled before it is placed inside a quoted SQL
                    // literal.
                    strSearchContent[1] = strSearchContent[1].Replace("'", "''");
                    // A value that is empty once double quotes are removed adds no condition; for
                    // example "cus":"" is ignored.
                    if (!strSearchContent[1].Replace("\"", "").Trim().Equals(""))
                    {

                        // The key is matched after removing double quotes but without trimming, so
                        // a key with surrounding spaces falls to default and is ignored.
                        switch (strSearchContent[0].Replace("\"", ""))
                        {
                            // convert with style 120 into char(10) keeps the yyyy-mm-dd part of
                            // SETTLETIME, so the bounds are compared as text and must use that
                            // same layout.
                            case "btime":
                                strWhere += string.Format( " AND convert(char(10),A.SETTLETIME,120) >= '{0}' " ,strSearchContent[1].Replace("\"", ""));
                                
                                break;
                            // Upper bound is inclusive, matching the lower bound.
                            case "etime":
                                strWhere += string.Format(" AND convert(char(10),A.SETTLETIME,120) <= '{0}' ", strSearchContent[1].Replace("\"", ""));
                                break;
                            // Substring match on the customer name; the value is wrapped in % on
                            // both sides.
                            case "cus":
                                strWhere += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", strSearchContent[1].Replace("\"", ""));
                                break;
                            // Substring match on the settlement bill number itself.
                            case "no":
                                strWhere += string.Format(" AND A.BILLNO LIKE '%{0}%'", strSearchContent[1].Replace("\"", ""));
                                break;
                            // Selects settlements whose DR fee lines point to fees of a business
                            // row in VW_Settlement with a matching MBLNO.
                            case "blno":
                                strWhere += string.Format(" AND A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where bsno in (select bsno from VW_Settlement where MBLNO LIKE '%{0}%')) and BILLNO LIKE '%DR%')", strSearchContent[1].Replace("\"", ""));
                                break;
                            // Same chain as blno, but matches INVOICENUM on the fee rows instead.
                            case "other":
                                strWhere += string.Format(" AND A.BILLNO in (select BILLNO from ch_fee_do where feeid in (select gid from ch_fee where INVOICENUM LIKE '%{0}%') and BILLNO LIKE '%DR%')", strSearchContent[1].Replace("\"", ""));
                                break;
                            // Amount bounds are only collected here and turned into one combined
                            // condition after the loop, so their order in the search text does not
                            // matter.
                            case "amount1":
                                amount1 = strSearchContent[1].Replace("\"", "");
                                break;
                            case "amount2":
                                amount2 = strSearchContent[1].Replace("\"", "");
                                break;
                            default:
                                break;
                        }
                    }
                }
                // With both bounds, a row passes if either the RMB or the USD amount lies in the
                // range. With one bound, only that side is checked against either currency. The
                // bounds are written as quoted literals.
                if (amount1.Trim() != "" && amount2.Trim() != "")
                {
                    strWhere += string.Format(" AND ((A.AMOUNTRMB >= '{0}' and A.AMOUNTRMB <= '{1}') or (A.AMOUNTUSD >= '{0}' and A.AMOUNTUSD <= '{1}'))", amount1.Trim(), amount2.Trim());
                }
                else
                {
                    if (amount1.Trim() != "")
                    {
                        strWhere += string.Format(" AND (A.AMOUNTRMB >= '{0}' or A.AMOUNTUSD >= '{0}')", amount1.Trim());
                    }
                    else if (amount2.Trim() != "")
                    {
                        strWhere += string.Format(" AND (A.AMOUNTRMB <= '{0}' or A.AMOUNTUSD <= '{0}')", amount2.Trim());
                    }
                }

            }


            //以下为Search未定义的条件
            if (tempBillNO.Trim() != "")
            {
                // tempBillNO is a comma-separated list of settlement GIDs. For example g1,g2
                // becomes 'g1','g2' and adds "and A.gid in ('g1','g2')". Quotes inside an id are
                // doubled first.
                tempBillNO = "'" + tempBillNO.Replace("'", "''").Replace(",","','") + "'";
                strWhere = strWhere + " and A.gid in (" + tempBillNO.Trim() + ")";
            }

            //加上权限范围
            String strAuthority = "";
            // The visibility fragment is added only when the user has some right on
            // modRecvSettleList; otherwise no range limit is applied.
            UserAuthorityManage oParams = new UserAuthorityManage(strUserID, "modRecvSettleList");
            if (oParams.OperateType != AuthorityType.NULL)
                strAuthority = oParams.GetVisibleRangeSql(oParams.VisibleType, ModuleType.RECVSETTLELIST, strShowName, strCompanyID, strDeptName, strUserID);


            // Company lookup by tempUserID; it updates strCompanyID for SqlString_8 and the
            // result.
            CalbeRo.Models.CompanyEntity entity = new Models.CompanyEntity();
            CalbeRo.EntityDA.CompanyDA entityDa = new EntityDA.CompanyDA();
            entity = entityDa.GetCompanyByUserID(tempUserID);
            if (entity.GID != null)
            {
                strCompanyID = entity.GID;
            }

            CalbeRo.EntityDA.ReportDBSourceDA reportDa = new EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity entityReport = new Models.ReportDBSourceEntity();
            // The record type "RECVSETTLELIST" keys this report apart from the single-bill
            // RECVSETTLE record.
            entityReport = reportDa.GetReportDBSourceByUserIDAndType(strUserID, "RECVSETTLELIST");

            // The list query places strAuthority and then strWhere right after the BILLNO LIKE
            // '%DR%' condition and before the ISDELETE check. Each fragment therefore has to start
            // with its own AND to chain correctly.
            if (entityReport.GID != null)
            {
                //已经存在此模板，返回打印SQL
                entityReport.SqlString_1 = " SELECT A.GID as 惟一编号,A.BILLNO as 结算编号,A.BILLDATE as 单据日期,(case A.SETTLEMODE when '1' then '申请' when '2' then '自由' when '3' then '发票' when '4' then '流程' else '' end) as 结算类别,A.CUSTOMERNAME as 结算客户,(case A.SETTLETYPE when '1' then '现金' when '2' then '支票' when '3' then '电汇' when '4' then '转账' when '5' then '承兑汇票' else '' end) as 结算方式,A.AMOUNTRMB as 人民币金额,A.ACCOUNTRMB as 人民币账户,A.RATE as 汇率,A.AMOUNTUSD as 美元金额,A.ACCOUNTUSD as 美元账户,(case A.BILLSTATUS when '1' then '锁定' else '未锁定' end) as 单据用途,A.VOUCHERNO as 凭证号,(select top 1 [SHOWNAME] from [user] where A.SETTLEUSER = [user].GID) as 结算人,A.SETTLETIME as 结算时间,(select top 1 [SHOWNAME] from [user] where A.AUDITUSER = [user].GID) as 审核人,A.AUDITTIME as 审核时间,A.ISEXPORT as 是否进行财务凭证导出,A.FINANCIALVOUCHER as 财务凭证,A.BILLSTATUS as 单据状态,A.REMARK as 备注,A.VOUNO as 财务生成的凭证号,A.ACCOUNTS_CURRENCY as 记账资料_币别,A.ACCOUNTS_RATE as 记账资料_汇率,A.ACCOUNTS_MONEY as 记账资料_金额,A.PREPAY_CURRENCY as 预付支资料_币别,A.PREPAY_RATE as 预付支资料_汇率,A.PREPAY_MONEY as 预付支资料_金额,A.AHSR_CURRENCY as 实付支资料_币别,A.AHSR_RATE as 实付支资料_汇率,A.AHSR_MONEY as 实付支资料_金额,A.FINANCIAL_CURRENCY as 财务费用_币别,A.FINANCIAL_RATE as 财务费用_汇率,A.FINANCIAL_MONEY as 财务费用_金额,A.ADVANCE_CURRENCY as 预付支取用资料_币别,A.ADVANCE_RATE as 预付支取用资料_汇率,A.ADVANCE_MONEY as 预付支取用资料_金额,发票号=(select top 1 INVOICENUM from ch_fee where gid in (select top 1 feeid from ch_fee_do where billno=A.billno)) FROM ch_fee_settlement as A WHERE BILLNO LIKE '%DR%' "+ strAuthority+strWhere+ " AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ";
                // Only slot 1 varies with the filter; slots 2 to 6 are cleared.
                entityReport.SqlString_2 = "";
                entityReport.SqlString_3 = "";
                entityReport.SqlString_4 = "";
                entityReport.SqlString_5 = "";
                entityReport.SqlString_6 = "";
                entityReport.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                entityReport.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                // The rebuilt filter replaces the stored query, so each call saves only the latest
                // search.
                int intResult = reportDa.UpdateReportSql(entityReport);
                if (intResult == 1)
                {
                    result = GetJosonResult(strCompanyID, entityReport.GID, strUserID);
                }
                else
                {

                    result = GetJosonResult("", "", "");
                }
            }
            else
            {
                // Insert path with a new GUID; the filtered list SQL is identical to the update
                // path.
                entityReport.GID = Guid.NewGuid().ToString();
                entityReport.ReportID = "";
                entityReport.Name = "";
                entityReport.Description = "";
                entityReport.Type = "RECVSETTLELIST";
                entityReport.CreateUser = strUserID;
                entityReport.UserID = strUserID;
                entityReport.SqlString_1 = " SELECT A.GID as 惟一编号,A.BILLNO as 结算编号,A.BILLDATE as 单据日期,(case A.SETTLEMODE when '1' then '申请' when '2' then '自由' when '3' then '发票' when '4' then '流程' else '' end) as 结算类别,A.CUSTOMERNAME as 结算客户,(case A.SETTLETYPE when '1' then '现金' when '2' then '支票' when '3' then '电汇' when '4' then '转账' when '5' then '承兑汇票' else '' end) as 结算方式,A.AMOUNTRMB as 人民币金额,A.ACCOUNTRMB as 人民币账户,A.RATE as 汇率,A.AMOUNTUSD as 美元金额,A.ACCOUNTUSD as 美元账户,(case A.BILLSTATUS when '1' then '锁定' else '未锁定' end) as 单据用途,A.VOUCHERNO as 凭证号,(select top 1 [SHOWNAME] from [user] where A.SETTLEUSER = [user].GID) as 结算人,A.SETTLETIME as 结算时间,(select top 1 [SHOWNAME] from [user] where A.AUDITUSER = [user].GID) as 审核人,A.AUDITTIME as 审核时间,A.ISEXPORT as 是否进行财务凭证导出,A.FINANCIALVOUCHER as 财务凭证,A.BILLSTATUS as 单据状态,A.REMARK as 备注,A.VOUNO as 财务生成的凭证号,A.ACCOUNTS_CURRENCY as 记账资料_币别,A.ACCOUNTS_RATE as 记账资料_汇率,A.ACCOUNTS_MONEY as 记账资料_金额,A.PREPAY_CURRENCY as 预付支资料_币别,A.PREPAY_RATE as 预付支资料_汇率,A.PREPAY_MONEY as 预付支资料_金额,A.AHSR_CURRENCY as 实付支资料_币别,A.AHSR_RATE as 实付支资料_汇率,A.AHSR_MONEY as 实付支资料_金额,A.FINANCIAL_CURRENCY as 财务费用_币别,A.FINANCIAL_RATE as 财务费用_汇率,A.FINANCIAL_MONEY as 财务费用_金额,A.ADVANCE_CURRENCY as 预付支取用资料_币别,A.ADVANCE_RATE as 预付支取用资料_汇率,A.ADVANCE_MONEY as 预付支取用资料_金额,发票号=(select top 1 INVOICENUM from ch_fee where gid in (select top 1 feeid from ch_fee_do where billno=A.billno)) FROM ch_fee_settlement as A WHERE BILLNO LIKE '%DR%' " + strAuthority + strWhere + " AND ISNULL(ISDELETE,0) <> 1 ORDER BY BILLNO DESC ";
                entityReport.SqlString_2 = "";
                entityReport.SqlString_3 = "";
                entityReport.SqlString_4 = "";
                entityReport.SqlString_5 = "";
                entityReport.SqlString_6 = "";
                entityReport.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                entityReport.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";

                // A result of 1 returns the new record; anything else returns the empty-argument
                // result.
                int intResult = reportDa.InsertReportDBSource(entityReport);
                if (intResult == 1)
                {
                    result = GetJosonResult(strCompanyID, entityReport.GID, strUserID);
                }
                else
                {

                    result = GetJosonResult("", "", "");
                }
            }


            // Both paths assign result, so the returned value is never the initial empty string.
            return result;
        }

        
        #endregion
    }

}
