/*
 * Builds the SQL behind three fee-audit print reports and stores it as the current user's report
 * data source, one stored record per user and report type. Each method turns the page's request
 * fields into quote-doubled SQL text and fetches the record through ReportDBSourceDA. It updates
 * the record's query slots when the record exists, inserts a new record when it does not, and
 * answers through GetJosonResult. Success passes company, record GID and user; anything other than
 * exactly one affected row passes three empty strings. Slots 7 and 8 always hold the user profile
 * and company queries.
 */
using System;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Reports
{
    public partial class ReportService : System.Web.UI.Page
    {
        /// <summary>
        /// 应收费用审核列表打印查询语句
        /// </summary>
        /// <returns></returns>
        private string PrintRecvFeeAuditList()
        {
            // User and company ids are embedded as string literals in the stored SQL, so their
            // single quotes are doubled first; null becomes empty text.
            string strSqlUserID = (strUserID ?? "").Replace("'", "''");
            string strSqlCompanyID = (strCompanyID ?? "").Replace("'", "''");
            string strSqlWhere = "";
            if ((strSearch != null) && (!strSearch.Trim().Equals("")))
            {
                // The search arrives as a JSON-like object: braces and brackets are stripped, and
                // pairs are split on commas and colons, so {"cus":"ABC","no":"R1"} yields key cus
                // with value ABC and key no with value R1. A value containing a colon is cut at
                // that colon, and a piece after a comma without a colon is dropped.
                string[] arrSearch = strSearch.Replace("{", "").Replace("}", "").Replace("[", "").Replace("]", "").Split(',');
                for (int i = 0; i < arrSearch.Length; i++)
                {
                    string[] arr = arrSearch[i].Split(':');
                    // Pairs with no value or a blank value add no filter, and unknown keys fall to
                    // the default branch and are ignored.
                    if (arr.Length > 1 && !arr[1].Replace("\"", "").Trim().Equals(""))
                    {
                        switch (arr[0].Replace("\"", ""))
                        {
                            case "btime":
                                // APPLYTIME is cut to its yyyy-mm-dd text (style 120) and compared
                                // as a string, so btime and etime are inclusive day bounds and
                                // must be given in that format.
                                strSqlWhere += string.Format(" AND convert(char(10),A.APPLYTIME,120) >= '{0}' ", arr[1].Replace("\"", "").Replace("'", "''"));
                                break;
                            case "etime":
                                strSqlWhere += string.Format(" AND convert(char(10),A.APPLYTIME,120) <= '{0}' ", arr[1].Replace("\"", "").Replace("'", "''"));
                                break;
                            case "cus":
                                // Customer name and bill number match anywhere in the text through
                                // LIKE '%value%'.
                                strSqlWhere += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", arr[1].Replace("\"", "").Replace("'", "''"));
                                break;
                            case "no":
                                strSqlWhere += string.Format(" AND A.BILLNO LIKE '%{0}%' ", arr[1].Replace("\"", "").Replace("'", "''"));
                                break;
                            case "blno":
                                // blno searches five reference numbers in VW_Settlement, maps the
                                // matching bsno values to bill numbers through ch_fee_do, and
                                // keeps applications with those bill numbers.
                                strSqlWhere += string.Format(" AND (A.BILLNO in (select BILLNO from ch_fee_do where bsno in (select bsno from VW_Settlement where (CUSTNO LIKE '%{0}%' or MBLNO LIKE '%{0}%' or HBLNO LIKE '%{0}%' or CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%'))))", arr[1].Replace("\"", "").Replace("'", "''"));
                                break;
                            case "billstatus":
                                // The value is compared as text, so "2" adds A.billstatus='2'.
                                string strValue = arr[1].Replace("\"", "").Replace("'", "''");
                                //当当前状态不为结算完成才查询
                                if ((strValue.Trim() != "7") && (strValue.Trim() != ""))
                                {
                                    strSqlWhere += string.Format(" AND A.billstatus='{0}' ", strValue);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            CalbeRo.EntityDA.ReportDBSourceDA entDA = new CalbeRo.EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity entity = new CalbeRo.Models.ReportDBSourceEntity();

            // Looks up the stored data source for this user and the RecvFeeAuditList type; a null
            // GID is taken to mean no record exists yet and selects the insert branch.
            entity = entDA.GetReportDBSourceByUserIDAndType(strUserID, "RecvFeeAuditList");
            // The main query in slot 1 lists receivable applications whose bill has a workflow_do
            // row on a step this user audits. It maps status codes to names, with codes outside 0
            // to 6 giving NULL, turns carriage returns in REMARK into '|' and drops line feeds.
            // Search filters follow the audit subquery, and the newest applications come first.
            if (entity.GID != null)
            {
                //更新报表源
                entity.SqlString_1 = string.Format(@" SELECT A.GID,A.BILLNO,(case A.BILLSTATUS when '1' then '未提交' when '2' then '已提交' when '3' then '审批中' when '4' then '已结算' when '5' then '部分结算' when '6' then '审核驳回' when '0' then '已审批' end) as BILLSTATUS,A.CUSTOMERNAME,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME as APPLICANT,A.APPLYTIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK 
 FROM ch_fee_recvapplication A 
 inner JOIN [user] B ON A.APPLICANT = B.GID 
 where A.BILLNO in 
 ( select A.BILLNO from workflow_do A inner join workflow_step B on A.STEPID=B.GID where B.AUDITOR='{0}') {1} 
 ORDER BY APPLYTIME DESC"
                        , strSqlUserID, strSqlWhere);
                // Slots 2 to 6 are cleared so a reused record keeps no queries from an earlier
                // print.
                entity.SqlString_2 = "";
                entity.SqlString_3 = "";
                entity.SqlString_4 = "";
                entity.SqlString_5 = "";
                entity.SqlString_6 = "";
                // Slot 7 reads the current user's account and profile row, and slot 8 reads the
                // company row, both selected by id.
                entity.SqlString_7 = @" SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, 
 user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,
user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strSqlUserID + "'";
                entity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strSqlCompanyID + "'";

                // Only exactly one updated row counts as success; zero or several rows return the
                // empty result.
                int r = entDA.UpdateReportSql(entity);
                if (r == 1)
                {
                    // The raw ids are passed back here, not the quote-doubled copies built for the
                    // SQL.
                    return GetJosonResult(strCompanyID, entity.GID, strUserID);
                }
                else
                {
                    return GetJosonResult("", "", "");
                }
            }
            else
            {
                //没有权限申请报表连接

                //保存当前申请报表源
                entity.GID = Guid.NewGuid().ToString();
                // A new record gets a fresh GID, an empty ReportID, Name, Description and Type,
                // and the current user as both creator and owner.
                entity.ReportID = "";
                entity.Name = "";
                entity.Description = "";
                entity.CreateUser = strUserID;
                entity.Type = "";
                entity.UserID = strUserID;
                // Same main query as the update branch; the two copies must change together.
                entity.SqlString_1 = string.Format(@" SELECT A.GID,A.BILLNO,(case A.BILLSTATUS when '1' then '未提交' when '2' then '已提交' when '3' then '审批中' when '4' then '已结算' when '5' then '部分结算' when '6' then '审核驳回' when '0' then '已审批' end) as BILLSTATUS,A.CUSTOMERNAME,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME as APPLICANT,A.APPLYTIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK 
 FROM ch_fee_recvapplication A 
 inner JOIN [user] B ON A.APPLICANT = B.GID 
 where A.BILLNO in 
 ( select A.BILLNO from workflow_do A inner join workflow_step B on A.STEPID=B.GID where B.AUDITOR='{0}') {1} 
 ORDER BY APPLYTIME DESC"
                        , strSqlUserID, strSqlWhere);
                entity.SqlString_2 = "";
                entity.SqlString_3 = "";
                entity.SqlString_4 = "";
                entity.SqlString_5 = "";
                entity.SqlString_6 = "";
                entity.SqlString_7 = @" SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, 
 user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,
user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strSqlUserID + "'";
                entity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strSqlCompanyID + "'";

                // An insert also succeeds only with exactly one affected row.
                int r = entDA.InsertReportDBSource(entity);
                if (r == 1)
                {
                    return GetJosonResult(strCompanyID, entity.GID, strUserID);
                }
                else
                {
                    return GetJosonResult("", "", "");
                }
            }
        }
        /// <summary>
        /// 应付费用审核列表打印查询语句
        /// </summary>
        /// <returns></returns>
        private string PrintPayFeeAuditList()
        {
            // Mirrors the receivable list but reads ch_fee_payapplication under report type
            // PayFeeAuditList.
            string strSqlUserID = (strUserID ?? "").Replace("'", "''");
            string strSqlCompanyID = (strCompanyID ?? "").Replace("'", "''");
            string strSqlWhere = "";
            if ((strSearch != null) && (!strSearch.Trim().Equals("")))
            {
                string[] arrSearch = strSearch.Replace("{", "").Replace("}", "").Replace("[", "").Replace("]", "").Split(',');
                for (int i = 0; i < arrSearch.Length; i++)
                {
                    string[] arr = arrSearch[i].Split(':');
                    if (arr.Length > 1 && !arr[1].Replace("\"", "").Trim().Equals(""))
                    {
                        // The search keys and the filters they build match those of the receivable
                        // list.
                        switch (arr[0].Replace("\"", ""))
                        {
                            case "btime":
                                strSqlWhere += string.Format(" AND convert(char(10),A.APPLYTIME,120) >= '{0}' ", arr[1].Replace("\"", "").Replace("'", "''"));
                                break;
                            case "etime":
                                strSqlWhere += string.Format(" AND convert(char(10),A.APPLYTIME,120) <= '{0}' ", arr[1].Replace("\"", "").Replace("'", "''"));
                                break;
                            case "cus":
                                strSqlWhere += string.Format(" AND A.CUSTOMERNAME LIKE  '%{0}%' ", arr[1].Replace("\"", "").Replace("'", "''"));
                                break;
                            case "no":
                                strSqlWhere += string.Format(" AND A.BILLNO LIKE '%{0}%' ", arr[1].Replace("\"", "").Replace("'", "''"));
                                break;
                            case "blno":
                                strSqlWhere += string.Format(" AND (A.BILLNO in (select BILLNO from ch_fee_do where bsno in (select bsno from VW_Settlement where (CUSTNO LIKE '%{0}%' or MBLNO LIKE '%{0}%' or HBLNO LIKE '%{0}%' or CUSTOMNO LIKE '%{0}%' OR CUSTOMNO2 LIKE '%{0}%'))))", arr[1].Replace("\"", "").Replace("'", "''"));
                                break;
                            case "billstatus":
                                string strValue = arr[1].Replace("\"", "").Replace("'", "''");
                                //当当前状态不为结算完成才查询
                                if ((strValue.Trim() != "7") && (strValue.Trim() != ""))
                                {
                                    strSqlWhere += string.Format(" AND A.billstatus='{0}' ", strValue);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            //判断是否为选择几条数据进行打印，如果是，则重新设置WHERE条件
            if (strGIDS.Trim() != "")
            {
                // Selected rows add a further filter alongside any search filters. Quotes are
                // doubled first and commas then become quote-comma-quote, so "g1,g2" gives " and
                // A.GID in ('g1','g2')".
                string strnewGIDS = strGIDS.Trim().Replace("'", "''").Replace(",", "','");
                strSqlWhere += " and A.GID in ('" + strnewGIDS + "')";
            }

            CalbeRo.EntityDA.ReportDBSourceDA entDA = new CalbeRo.EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity entity = new CalbeRo.Models.ReportDBSourceEntity();

            // The different type key keeps this record apart from the receivable list's record for
            // the same user.
            entity = entDA.GetReportDBSourceByUserIDAndType(strUserID, "PayFeeAuditList");
            // Slot 1 applies the same audit-step filter and status mapping as the receivable list,
            // but to payable applications.
            if (entity.GID != null)
            {
                //更新报表源
                entity.SqlString_1 = string.Format(@" SELECT A.GID,A.BILLNO,(case A.BILLSTATUS when '1' then '未提交' when '2' then '已提交' when '3' then '审批中' when '4' then '已结算' when '5' then '部分结算' when '6' then '审核驳回' when '0' then '已审批' end) as BILLSTATUS,A.CUSTOMERNAME,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME as APPLICANT,A.APPLYTIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK 
 FROM ch_fee_payapplication A 
 inner JOIN [user] B ON A.APPLICANT = B.GID 
 where A.BILLNO in 
 ( select A.BILLNO from workflow_do A inner join workflow_step B on A.STEPID=B.GID where B.AUDITOR='{0}') {1} 
 ORDER BY APPLYTIME DESC"
                        , strSqlUserID, strSqlWhere);
                // Slots 2 to 6 are blanked for the same reason as in the receivable list.
                entity.SqlString_2 = "";
                entity.SqlString_3 = "";
                entity.SqlString_4 = "";
                entity.SqlString_5 = "";
                entity.SqlString_6 = "";
                entity.SqlString_7 = @" SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, 
 user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,
user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strSqlUserID + "'";
                entity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strSqlCompanyID + "'";

                // The answer again depends on exactly one updated row.
                int r = entDA.UpdateReportSql(entity);
                if (r == 1)
                {
                    return GetJosonResult(strCompanyID, entity.GID, strUserID);
                }
                else
                {
                    return GetJosonResult("", "", "");
                }
            }
            else
            {
                //没有权限申请报表连接

                //保存当前申请报表源
                entity.GID = Guid.NewGuid().ToString();
                entity.ReportID = "";
                entity.Name = "";
                entity.Description = "";
                entity.CreateUser = strUserID;
                entity.Type = "";
                entity.UserID = strUserID;
                // The insert branch stores the same payable query as the update branch, so both
                // must change together.
                entity.SqlString_1 = string.Format(@" SELECT A.GID,A.BILLNO,(case A.BILLSTATUS when '1' then '未提交' when '2' then '已提交' when '3' then '审批中' when '4' then '已结算' when '5' then '部分结算' when '6' then '审核驳回' when '0' then '已审批' end) as BILLSTATUS,A.CUSTOMERNAME,A.AMOUNTUSD,A.AMOUNTRMB,B.SHOWNAME as APPLICANT,A.APPLYTIME,replace(replace(A.REMARK,char(13),'|'),char(10),'') REMARK 
 FROM ch_fee_payapplication A 
 inner JOIN [user] B ON A.APPLICANT = B.GID 
 where A.BILLNO in 
 ( select A.BILLNO from workflow_do A inner join workflow_step B on A.STEPID=B.GID where B.AUDITOR='{0}') {1} 
 ORDER BY APPLYTIME DESC"
                        , strSqlUserID, strSqlWhere);
                entity.SqlString_2 = "";
                entity.SqlString_3 = "";
                entity.SqlString_4 = "";
                entity.SqlString_5 = "";
                entity.SqlString_6 = "";
                entity.SqlString_7 = @" SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, 
 user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,
user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strSqlUserID + "'";
                entity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strSqlCompanyID + "'";

                // A new record counts as saved only when exactly one row is inserted.
                int r = entDA.InsertReportDBSource(entity);
                if (r == 1)
                {
                    return GetJosonResult(strCompanyID, entity.GID, strUserID);
                }
                else
                {
                    return GetJosonResult("", "", "");
                }
            }
        }


        /// <summary>
        /// 应付结算单 根据BSNO打印记录
        /// </summary>
        /// <returns></returns>
        private string PrintPayFeeAuditReport()
        {
            string strSqlUserID = (strUserID ?? "").Replace("'", "''");
            string strSqlCompanyID = (strCompanyID ?? "").Replace("'", "''");
            // BSNO is quote-doubled like the ids and later compared with GID_A of the view.
            string strSqlBSNO = (strBSNO ?? "").Replace("'", "''");
            CalbeRo.EntityDA.ReportDBSourceDA entDA = new CalbeRo.EntityDA.ReportDBSourceDA();
            CalbeRo.Models.ReportDBSourceEntity entity = new CalbeRo.Models.ReportDBSourceEntity();

            // Report type PayFeeAuditReport keeps this printout's record apart from both lists.
            entity = entDA.GetReportDBSourceByUserIDAndType(strUserID, "PayFeeAuditReport");
            if (entity.GID != null)
            {
                //更新报表源
                entity.SqlString_1 = "";
                // Only slot 3 carries report data here; slots 1, 2 and 4 to 6 stay blank.
                entity.SqlString_2 = "";
                // Reads the rows of one settlement from VW_PrintPayFeeAuditReport2, ordered by
                // MBLNO.
                entity.SqlString_3 = string.Format("SELECT * FROM VW_PrintPayFeeAuditReport2 WHERE GID_A='{0}' order by MBLNO", strSqlBSNO);
                entity.SqlString_4 = "";
                entity.SqlString_5 = "";
                entity.SqlString_6 = "";
                entity.SqlString_7 = @" SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, 
 user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,
user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strSqlUserID + "'";
                // The company query sits in slot 8 in this report too, so every report in this
                // class carries the same user and company slots.
                entity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strSqlCompanyID + "'";

                // The updated record is reported back only when exactly one row changed.
                int r = entDA.UpdateReportSql(entity);
                if (r == 1)
                {
                    return GetJosonResult(strCompanyID, entity.GID, strUserID);
                }
                else
                {
                    return GetJosonResult("", "", "");
                }
            }
            else
            {
                //没有权限申请报表连接

                //保存当前申请报表源
                entity.GID = Guid.NewGuid().ToString();
                entity.ReportID = "";
                entity.Name = "";
                entity.Description = "";
                entity.CreateUser = strUserID;
                entity.Type = "";
                entity.UserID = strUserID;
                entity.SqlString_1 = "";
                entity.SqlString_2 = "";
                // The insert branch stores the same slot 3 query as the update branch.
                entity.SqlString_3 = string.Format("SELECT * FROM VW_PrintPayFeeAuditReport2 WHERE GID_A='{0}' order by MBLNO", strSqlBSNO);
                entity.SqlString_4 = "";
                entity.SqlString_5 = "";
                entity.SqlString_6 = "";
                entity.SqlString_7 = @" SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, 
 user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,
user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strSqlUserID + "'";
                entity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strSqlCompanyID + "'";

                // Returns the record details on a single inserted row, and the empty result
                // otherwise.
                int r = entDA.InsertReportDBSource(entity);
                if (r == 1)
                {
                    return GetJosonResult(strCompanyID, entity.GID, strUserID);
                }
                else
                {
                    return GetJosonResult("", "", "");
                }
            }
        }
    }
}
