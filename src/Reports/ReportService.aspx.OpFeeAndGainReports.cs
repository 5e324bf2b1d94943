/*
 * Builds the SQL text for three operation-fee reports and saves it in a per-user report record,
 * keyed by user and report type, for later report rendering. Each Print method resolves the user's
 * company into the shared strCompanyID field and loads the record for its type. It then fills the
 * eight SQL slots with queries bound to one business number, and either updates that record or
 * inserts a new one under a fresh GUID. Page fields set before the call steer the queries:
 * strUserID, strGainType, stroplb, strShowName and strSearch. EscapeSql and BuildSqlInList prepare
 * values that are pasted into quoted SQL literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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
        #region 获取连接信息
        /// <summary>
        /// 操作费用统计报表-生成报表SQL语句
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <param name="tempBSNO">业务单号</param>
        /// <returns>Json格式的结果集</returns>
        private string PrintSeaOpFeeGainReport(string tempUserID, string tempBSNO)
        {
            // Record type SEAOPGAIN. The business number is quote-escaped once here, and every
            // later slot that filters on BSNO uses this escaped copy.
            string strResult = "";
            tempBSNO = EscapeSql(tempBSNO);
            CompanyEntity mCompanyEntity = new CompanyEntity();
            CompanyDA mCompanyDA = new CompanyDA();
            mCompanyEntity = mCompanyDA.GetCompanyByUserID(tempUserID);
            // strCompanyID changes only when the lookup yields a company with a GID. Otherwise it
            // keeps the value the page field already held, and slot 8 and the JSON result use that
            // value.
            if (mCompanyEntity.GID != null)
            {
                strCompanyID = mCompanyEntity.GID;
            }
           
            ReportDBSourceDA mReportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity mReportDBSourceEntity = new ReportDBSourceEntity();
            // The record is looked up by the page field strUserID, not by tempUserID, so both must
            // name the same user for the company and the saved SQL to belong together.
            mReportDBSourceEntity = mReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "SEAOPGAIN");
            // Default filter: fee rows on this business number whose FEENAME appears in code_fee
            // under the given FEETYPE literal, with no ISWMS restriction.
            string tempWhere = " and BSNO = '" + tempBSNO + "' and FEENAME in (select [name] from code_fee where FEETYPE='普通') ";
            // A trimmed, case-sensitive "sea" narrows the filter to ISWMS=0 and "wms" to ISWMS=1.
            // A null or any other value keeps the default filter.
            if (strGainType != null)
            {
                if (strGainType.ToString().Trim() == "sea")
                {
                    tempWhere = " and BSNO = '" + tempBSNO + "' and FEENAME in (select [name] from code_fee where FEETYPE='普通' and ISWMS=0) ";
                }else if (strGainType.ToString().Trim() == "wms")
                {
                    tempWhere = " and BSNO = '" + tempBSNO + "' and FEENAME in (select [name] from code_fee where FEETYPE='普通' and ISWMS=1) ";
                }
            }
            // A non-null GID means a stored record exists. Its slots are overwritten and saved
            // with UpdateReportSql; otherwise the else branch builds and inserts a new record.
            if (mReportDBSourceEntity.GID != null)
            {
                // Only "op_Seae" and "op_Zenmerio" set SqlString_1. For any other value it keeps what
                // was stored before, and a new record keeps the entity's initial value.
                if (stroplb == "op_Seae")
                {
                     mReportDBSourceEntity.SqlString_1 = string.Format("SELECT * FROM op_seae WHERE BSNO = '{0}' ", tempBSNO);
                }else if(stroplb == "op_Zenmerio")
                {
                    mReportDBSourceEntity.SqlString_1 = string.Format("SELECT * FROM op_zenmerio WHERE BSNO = '{0}' ", tempBSNO);
                }
                // Slots 2 and 3 list the FEETYPE 1 and FEETYPE 2 fee rows under the same filter,
                // ordered by LINENUM then SORT.
                mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE FEETYPE = 1 " + tempWhere + " order by LINENUM,SORT";
                mReportDBSourceEntity.SqlString_3 = "SELECT * FROM ch_fee WHERE FEETYPE = 2 " + tempWhere + " order by LINENUM,SORT";
                // The inner query sums per BSNO, currency, exchange rate and fee type, and the
                // outer query collapses those sums to one row per BSNO. Example: RMB type-1 fees
                // of 1000, USD type-1 fees of 100 at rate 7 and RMB type-2 fees of 1200 give DRTTL
                // 1700, CRTTL 1200 and TTLPROFIT 500. PROFITRATE is then ROUND(500/1200,4)*100 =
                // 41.67, shown as "41.67%". When CRTTL is 0 the rate is "100.00%" instead of a
                // division by zero.
                mReportDBSourceEntity.SqlString_4 = "SELECT BSNO,SUM(RMBDR) as RMBDR,SUM(RMBCR) as RMBCR,SUM(USDDR) as USDDR,SUM(USDCR) as USDCR,SUM(RMBDR+USDTORMBDR) as DRTTL,SUM(RMBCR+USDTORMBCR) as CRTTL,(SUM(RMBDR)-SUM(RMBCR)) AS RMBPROFIT,(SUM(USDDR)-SUM(USDCR)) AS USDPROFIT,SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT,(CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)-SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE,'" + EscapeSql(strShowName) + "' as CREATEUSER,GETDATE() as CREATETIME " +
                 " FROM (SELECT BSNO,CURRENCY,FEETYPE,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR," +
                 "SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR," +
                 "SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR," +
                 "SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR," +
                 "SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR," +
                 "SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR " +
                 " FROM ch_fee WHERE 1=1 " + tempWhere + " GROUP BY BSNO,CURRENCY,EXCHANGERATE,FEETYPE " +
                 " ) AS C GROUP BY BSNO ";
                // Slots 5 and 6 are blanked so an updated record keeps no queries from an earlier
                // save.
                mReportDBSourceEntity.SqlString_5 = "";
                mReportDBSourceEntity.SqlString_6 = "";
                // Slot 7 reads the user joined to its base info. Slot 8 reads the company joined
                // to its bank accounts, giving one row per bank account linked to strCompanyID.
                mReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSql(strUserID) + "'";
                mReportDBSourceEntity.SqlString_8 = "SELECT b.BANKNAME, c.CODENAME, c.NAME, c.FULLNAME, c.ENNAME, c.ADDRESS, c.ENADDRESS, c.POSTCODE, c.OFFICEPHONE, c.FAX, c.EMAIL, c.WEBSITEURL, c.LICENSECODE, c.TAXCODE, c.LOGO, c.CREATEUSER, c.CREATETIME, c.MODIFIEDUSER, c.MODIFIEDTIME, c.ISDELETED, c.ISDISABLE, c.PARENTID, c.BILLRISES, c.CHEQUEPAYABLE, c.PRTHEADXML1, c.PRTHEADXML2, c.PRTHEADXML3, c.PRTHEADXML4, c.PRTHEADXML5, c.BANKSHEAD, b.GID, b.LINKID, b.CURRENCY, b.ACCOUNT, b.SUBJECTCODE, b.REMARK, b.FINANCESOFTCODE FROM company AS c INNER JOIN sys_bank AS b ON c.GID = b.LINKID WHERE b.LINKID = '" + EscapeSql(strCompanyID) + "'";
                // Only an affected-row count of exactly 1 counts as success. Any other count
                // returns the JSON built from three empty strings.
                int Num = mReportDBSourceDA.UpdateReportSql(mReportDBSourceEntity);
                if (Num == 1)
                {
                    strResult = GetJosonResult(strCompanyID, mReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    strResult = GetJosonResult("", "", "");
                }
            }
            else
            {
                // The new GUID becomes the record key returned in the JSON. Type must be SEAOPGAIN
                // so that the lookup by type finds this record on the next call instead of
                // inserting another.
                mReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                mReportDBSourceEntity.ReportID = "";
                mReportDBSourceEntity.Name = "";
                mReportDBSourceEntity.Description = "";
                mReportDBSourceEntity.CreateUser = strUserID;
                mReportDBSourceEntity.UserID = strUserID;
                mReportDBSourceEntity.Type = "SEAOPGAIN";
                if (stroplb == "op_Seae")
                {
                    mReportDBSourceEntity.SqlString_1 = string.Format("SELECT * FROM op_seae WHERE BSNO = '{0}' ", tempBSNO);
                }
                else if (stroplb == "op_Zenmerio")
                {
                    mReportDBSourceEntity.SqlString_1 = string.Format("SELECT * FROM op_zenmerio WHERE BSNO = '{0}' ", tempBSNO);
                }
                mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE FEETYPE = 1 " + tempWhere + " order by LINENUM,SORT";
                mReportDBSourceEntity.SqlString_3 = "SELECT * FROM ch_fee WHERE FEETYPE = 2 " + tempWhere + " order by LINENUM,SORT";
                // This text matches the update branch, so a first-time record and an updated one
                // hold the same aggregate query; a change to one copy needs the same change in the
                // other.
                mReportDBSourceEntity.SqlString_4 = "SELECT BSNO,SUM(RMBDR) as RMBDR,SUM(RMBCR) as RMBCR,SUM(USDDR) as USDDR,SUM(USDCR) as USDCR,SUM(RMBDR+USDTORMBDR) as DRTTL,SUM(RMBCR+USDTORMBCR) as CRTTL,(SUM(RMBDR)-SUM(RMBCR)) AS RMBPROFIT,(SUM(USDDR)-SUM(USDCR)) AS USDPROFIT,SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT,(CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE (ROUND(((SUM(RMBDR+USDTORMBDR)-SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE,'" + EscapeSql(strShowName) + "' as CREATEUSER,GETDATE() as CREATETIME " +
                  " FROM (SELECT BSNO,CURRENCY,FEETYPE,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR," +
                 "SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR," +
                 "SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR," +
                 "SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR," +
                 "SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR," +
                 "SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR " +
                 " FROM ch_fee WHERE 1=1 " + tempWhere + " GROUP BY BSNO,CURRENCY,EXCHANGERATE,FEETYPE " +
                 " ) AS C GROUP BY BSNO ";
                mReportDBSourceEntity.SqlString_5 = "";
                mReportDBSourceEntity.SqlString_6 = "";
                // Slots 7 and 8 escape strUserID and strCompanyID themselves, because only
                // tempBSNO was escaped earlier.
                mReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSql(strUserID) + "'";
                mReportDBSourceEntity.SqlString_8 = "SELECT b.BANKNAME, c.CODENAME, c.NAME, c.FULLNAME, c.ENNAME, c.ADDRESS, c.ENADDRESS, c.POSTCODE, c.OFFICEPHONE, c.FAX, c.EMAIL, c.WEBSITEURL, c.LICENSECODE, c.TAXCODE, c.LOGO, c.CREATEUSER, c.CREATETIME, c.MODIFIEDUSER, c.MODIFIEDTIME, c.ISDELETED, c.ISDISABLE, c.PARENTID, c.BILLRISES, c.CHEQUEPAYABLE, c.PRTHEADXML1, c.PRTHEADXML2, c.PRTHEADXML3, c.PRTHEADXML4, c.PRTHEADXML5, c.BANKSHEAD, b.GID, b.LINKID, b.CURRENCY, b.ACCOUNT, b.SUBJECTCODE, b.REMARK, b.FINANCESOFTCODE FROM        company AS c INNER JOIN sys_bank AS b ON c.GID = b.LINKID WHERE b.LINKID = '" + EscapeSql(strCompanyID) + "'";
                int Num = mReportDBSourceDA.InsertReportDBSource(mReportDBSourceEntity);
                if (Num == 1)
                {
                    strResult = GetJosonResult(strCompanyID, mReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    strResult = GetJosonResult("", "", "");
                }
            }
            return strResult;
        }
        /// <summary>
        /// 操作费用统计报表-生成报表SQL语句
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <param name="tempBSNO">业务单号</param>
        /// <param name="tempFeeType">报表类型：1应收账单2应付账单</param>
        /// <returns>Json格式的结果集</returns>
        private string PrintZenmerioOpFeeReport(string tempUserID, string tempBSNO, int tempFeeType)
        {
            // The record type comes from tempFeeType: 1 selects SEAIOPFEEDR and every other value
            // selects SEAIOPFEECR. So 0 or 3 are handled like the FEETYPE 2 report.
            string strResult = "";
            tempBSNO = EscapeSql(tempBSNO);
            CompanyEntity mCompanyEntity = new CompanyEntity();
            CompanyDA mCompanyDA = new CompanyDA();
            mCompanyEntity = mCompanyDA.GetCompanyByUserID(tempUserID);
            if (mCompanyEntity.GID != null)
            {
                strCompanyID = mCompanyEntity.GID;
            }
            ReportDBSourceDA mReportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity mReportDBSourceEntity = new ReportDBSourceEntity();
            if (tempFeeType == 1)
            {
                mReportDBSourceEntity = mReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "SEAIOPFEEDR");
            }
            else
            {
                mReportDBSourceEntity = mReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "SEAIOPFEECR");
            }
            if (mReportDBSourceEntity.GID != null)
            {
                // Slot 1 always reads op_zenmerio here, whatever stroplb holds, and there is no
                // FEENAME filter against code_fee.
                mReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_zenmerio WHERE BSNO = '" + tempBSNO + "'";
                if (tempFeeType == 1)//应收账单
                {
                    // strSearch must not be null, since Trim is called on it. When it is
                    // non-blank, fee rows are limited to the listed customers. For example,
                    // "'A','B'" becomes IN ('A','B'), while a plain "A,B" becomes the single name
                    // 'A,B'.
                    if (!strSearch.Trim().Equals(""))
                    {
                        mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 1 AND CUSTOMERNAME IN ("+BuildSqlInList(strSearch)+")";
                    }
                    else {
                        mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 1";
                    }
                }
                else//应付账单
                {
                    if (!strSearch.Trim().Equals(""))
                    {
                        mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 2 AND CUSTOMERNAME IN (" + BuildSqlInList(strSearch) + ")";
                    }
                    else {
                        mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 2";
                    }
                }   
                // Only slots 1, 2, 7 and 8 carry queries for this report. Slots 3 to 6 are cleared
                // so an update leaves nothing from another use of the record.
                mReportDBSourceEntity.SqlString_3 = "";
                mReportDBSourceEntity.SqlString_4 = "";
                mReportDBSourceEntity.SqlString_5 = "";
                mReportDBSourceEntity.SqlString_6 = "";
                mReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSql(strUserID) + "'";
                // Slot 8 reads the company row alone here, without the bank-account join used by
                // the sea gain report.
                mReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSql(strCompanyID) + "'";
                // The same exactly-one-row rule decides between the filled and the empty JSON
                // result.
                int Num = mReportDBSourceDA.UpdateReportSql(mReportDBSourceEntity);
                if (Num == 1)
                {
                    strResult = GetJosonResult(strCompanyID, mReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    strResult = GetJosonResult("", "", "");
                }
            }
            else
            {
                mReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                mReportDBSourceEntity.ReportID = "";
                mReportDBSourceEntity.Name = "";
                mReportDBSourceEntity.Description = "";
                // Type starts empty and is set to SEAIOPFEEDR or SEAIOPFEECR below, matching the
                // type used for the lookup. A later call with the same fee type then finds and
                // updates this record.
                mReportDBSourceEntity.Type = "";
                mReportDBSourceEntity.CreateUser = strUserID;
                mReportDBSourceEntity.UserID = strUserID;
                mReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_zenmerio WHERE BSNO = '" + tempBSNO + "'";
                if (tempFeeType == 1)//应收账单
                {
                    mReportDBSourceEntity.Type = "SEAIOPFEEDR";
                    if (!strSearch.Trim().Equals(""))
                    {
                        mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 1 AND CUSTOMERNAME IN (" + BuildSqlInList(strSearch) + ")";
                    }
                    else {
                        // These queries match the update branch, so a new record gets the same SQL
                        // that an update would write.
                        mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 1";
                    }
                }
                else//应付账单
                {
                    mReportDBSourceEntity.Type = "SEAIOPFEECR";
                    if (!strSearch.Trim().Equals(""))
                    {
                        mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 2 AND CUSTOMERNAME IN (" + BuildSqlInList(strSearch) + ")";
                    }
                    else {
                        mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 2 ";
                    }
                }
                mReportDBSourceEntity.SqlString_3 = "";
                mReportDBSourceEntity.SqlString_4 = "";
                mReportDBSourceEntity.SqlString_5 = "";
                mReportDBSourceEntity.SqlString_6 = "";
                mReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSql(strUserID) + "'";
                mReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSql(strCompanyID) + "'";
                int Num = mReportDBSourceDA.InsertReportDBSource(mReportDBSourceEntity);
                if (Num == 1)
                {
                    strResult = GetJosonResult(strCompanyID, mReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    strResult = GetJosonResult("", "", "");
                }
            }
            return strResult;
        }
        /// <summary>
        /// 操作费用统计报表-生成报表SQL语句
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <param name="tempBSNO">业务单号</param>
        /// <returns>Json格式的结果集</returns>
        private string PrintZenmerioOpFeeGainReport(string tempUserID, string tempBSNO)
        {
            // Record type SEAIOPGAIN. Neither strGainType nor stroplb affects this report, and
            // every fee row on the business number is included.
            string strResult = "";
            tempBSNO = EscapeSql(tempBSNO);
            CompanyEntity mCompanyEntity = new CompanyEntity();
            CompanyDA mCompanyDA = new CompanyDA();
            mCompanyEntity = mCompanyDA.GetCompanyByUserID(tempUserID);
            if (mCompanyEntity.GID != null)
            {
                strCompanyID = mCompanyEntity.GID;
            }
            ReportDBSourceDA mReportDBSourceDA = new ReportDBSourceDA();
            ReportDBSourceEntity mReportDBSourceEntity = new ReportDBSourceEntity();
            mReportDBSourceEntity = mReportDBSourceDA.GetReportDBSourceByUserIDAndType(strUserID, "SEAIOPGAIN");
            if (mReportDBSourceEntity.GID != null)
            {
                mReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_zenmerio WHERE BSNO = '" + tempBSNO + "'";
                // Slots 2 and 3 split the fee rows by FEETYPE 1 and 2 without an ORDER BY, so row
                // order is left to the database.
                mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 1";
                mReportDBSourceEntity.SqlString_3 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 2";
                // Slot 4 reads stored rows from fee_gain for the business number instead of
                // aggregating ch_fee the way the sea gain report does.
                mReportDBSourceEntity.SqlString_4 = "SELECT * FROM fee_gain WHERE BSNO = '" + tempBSNO + "'";
                mReportDBSourceEntity.SqlString_5 = "";
                mReportDBSourceEntity.SqlString_6 = "";
                mReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSql(strUserID) + "'";
                mReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSql(strCompanyID) + "'";
                // An existing record is updated in place and keeps its GID, so the returned key
                // stays the same across calls.
                int Num = mReportDBSourceDA.UpdateReportSql(mReportDBSourceEntity);
                if (Num == 1)
                {
                    strResult = GetJosonResult(strCompanyID, mReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    strResult = GetJosonResult("", "", "");
                }
            }
            else
            {
                // A new record gets a fresh GUID and type SEAIOPGAIN, so the next call for this
                // user takes the update branch.
                mReportDBSourceEntity.GID = Guid.NewGuid().ToString();
                mReportDBSourceEntity.ReportID = "";
                mReportDBSourceEntity.Name = "";
                mReportDBSourceEntity.Description = "";
                mReportDBSourceEntity.CreateUser = strUserID;
                mReportDBSourceEntity.UserID = strUserID;
                mReportDBSourceEntity.Type = "SEAIOPGAIN";
                mReportDBSourceEntity.SqlString_1 = "SELECT * FROM op_zenmerio WHERE BSNO = '" + tempBSNO + "'";
                mReportDBSourceEntity.SqlString_2 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 1";
                mReportDBSourceEntity.SqlString_3 = "SELECT * FROM ch_fee WHERE BSNO = '" + tempBSNO + "' AND FEETYPE = 2";
                mReportDBSourceEntity.SqlString_4 = "SELECT * FROM fee_gain WHERE BSNO = '" + tempBSNO + "'";
                mReportDBSourceEntity.SqlString_5 = "";
                mReportDBSourceEntity.SqlString_6 = "";
                mReportDBSourceEntity.SqlString_7 = "SELECT [user].USERNAME,[user].CODENAME,[user].PASSWORD,[user].SHOWNAME,[user].ENROLLTIME,[user].CREATEUSER,[user].MODIFIEDUSER, [user].MODIFIEDTIME, [user].ISDELETED, [user].ISDISABLE, user_baseinfo.GID,user_baseinfo.USERID,user_baseinfo.COMPANYNAME, user_baseinfo.DEPTNAME, user_baseinfo.OFFICEPHONE, user_baseinfo.HOMEPHONE, user_baseinfo.MOBILE, user_baseinfo.FAX, user_baseinfo.EMAIL1, user_baseinfo.EMAIL2, user_baseinfo.HOMEADDRESS, user_baseinfo.REMARK, user_baseinfo.EMERGUSER, user_baseinfo.EMERGPHONE,user_baseinfo.EMERGEMAIL, user_baseinfo.POSTCODE, user_baseinfo.QQ, user_baseinfo.MSN, user_baseinfo.FINANCESOFTCODE FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + EscapeSql(strUserID) + "'";
                mReportDBSourceEntity.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + EscapeSql(strCompanyID) + "'";
                // Success again requires exactly one inserted row; otherwise the empty JSON result
                // is returned.
                int Num = mReportDBSourceDA.InsertReportDBSource(mReportDBSourceEntity);
                if (Num == 1)
                {
                    strResult = GetJosonResult(strCompanyID, mReportDBSourceEntity.GID, strUserID);
                }
                else
                {
                    strResult = GetJosonResult("", "", "");
                }
            }
            return strResult;
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal; for example
        /// O'Neil becomes O''Neil. A null input comes back as null, and concatenation then adds
        /// nothing between the quotes.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns the search text into the contents of an SQL IN list. Input made only of
        /// single-quoted items, separated by commas or whitespace, yields one escaped literal per
        /// item. Any other shape falls back to the whole trimmed input as one literal.
        /// </summary>
        private static string BuildSqlInList(string list)
        {
            // The fallback literal is computed up front so every early return can use it. For
            // example, "A, B" gives 'A, B'.
            string whole = "'" + EscapeSql(list.Trim()) + "'";
            List<string> items = new List<string>();
            int i = 0;
            while (i < list.Length)
            {
                char c = list[i];
                // Commas and whitespace between items are skipped, so "'A' , 'B'" and "'A''B'" are
                // both read as item lists.
                if (char.IsWhiteSpace(c) || c == ',') { i++; continue; }
                // Any character outside quotes other than a separator abandons the parse. So "'A'
                // x" returns the whole input as a single literal rather than a partial list.
                if (c != '\'') return whole;
                StringBuilder sb = new StringBuilder();
                bool closed = false;
                i++;
                while (i < list.Length)
                {
                    if (list[i] == '\'')
                    {
                        // Inside an item, two quotes in a row stand for one literal quote. For
                        // example, 'B''C' collects B'C and continues scanning.
                        if (i + 1 < list.Length && list[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
                        i++;
                        closed = true;
                        break;
                    }
                    sb.Append(list[i]);
                    i++;
                }
                // An item with no closing quote, such as "'A", makes the parse fail, and the whole
                // input is used instead.
                if (!closed) return whole;
                // Each unquoted item is escaped again, so B'C is written as 'B''C' and stays a
                // single SQL literal.
                items.Add("'" + EscapeSql(sb.ToString()) + "'");
            }
            // If only separators were present, no items were collected and the whole-input literal
            // is returned. Otherwise the items are joined with commas, for example 'A','B''C'.
            return items.Count == 0 ? whole : string.Join(",", items.ToArray());
        }
    }
}
