/*
 * Builds a general-ledger detail report widened with one extra column per sub-account or per
 * accounting-dimension value. GetDataListSQL does the work. It clamps the requested months to the
 * accounting-year start month. It refills the shared table cw_glDetail_rpt_temp with opening,
 * voucher, period-total and year-total rows tagged with the caller's user and company. It rewrites
 * their running balances in date order and returns a UNION query that reads those rows back with
 * the extra columns. GetDataList and GetDataListStr only append an ORDER BY to that text. The
 * other methods list currencies, dimension labels, matching accounts and grouped names, and check
 * whether an account can be split into columns.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using System.Data;


using System.Collections.Generic;

using System.Security.Cryptography;

using System.Text;
using CalbeRo.EntityDA;

using Microsoft.Practices.EnterpriseLibrary.Data;


using CalbeRo.MvcShipping.Models.RptCwGLDetailColumn;
using CalbeRo.Areas.CommMng.Models;
using System.Data.SqlClient;
using CalbeRo.Areas.CommMng.DAL;
using SqlHelper = CalbeRo.DataAccess.SqlHelper;
using DBResult = HcUtility.Comm.DBResult;
namespace CalbeRo.MvcShipping.DAL.RptCwGLDetailColumnDAL
{
    /// <summary>
    /// RptCwGLDetailColumnDAL
    /// </summary>
    public class RptCwGLDetailColumnDAL
    {
        /// <summary>
        /// Returns SQL text, not data. The call to GetDataListSQL changes the database: it deletes,
        /// inserts and updates this user's and company's rows in cw_glDetail_rpt_temp. The returned
        /// text only selects from that table, so it must run after this call and before another run
        /// for the same userid and companyid replaces the rows. The appended ORDER BY follows the
        /// last parenthesised SELECT of the union and therefore sorts the whole union result.
        /// </summary>
        public static string GetDataList(string strCondition, string ACCDATEbgn, string ACCDATEend,
                                    string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE, string strITEMNAME, 
                                    string strSubjectAccount, int acctype, string userid, string usercode, string companyid, string sort = null)
        {
            T_ALL_DA tall = new T_ALL_DA();
            StringBuilder strSql = new StringBuilder();
            string GetDataListSql = GetDataListSQL(strCondition, ACCDATEbgn, ACCDATEend, strCURRENCY, strACCID, strCustNAME, strDeptName, strSALE, strITEMNAME,
                                strSubjectAccount, acctype, userid, usercode, companyid);
            strSql.Append(GetDataListSql);
            // The string from DatasetSort.Getsortstring is pasted after "order by" unchanged. It
            // must therefore name columns of the union result: the temp-table columns plus the
            // generated per-column names.
            string sortStr = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(sortStr))
            {
                strSql.Append(" order by " + sortStr);
            }
            else
            {
                // Default order is VOUDATE first, then EXPLAN2, which the union sets to 1 for the
                // opening row, 2 for voucher lines, 3 for the period total and 4 for the year
                // total. Opening rows are dated the 1st and totals the last day of the month, so
                // each month reads opening, vouchers, totals. On the last day the voucher lines
                // still sort before the totals. GetDataListSQL uses this same order when it
                // rewrites BLC, so balances run top to bottom as shown.
                strSql.Append(" order by VOUDATE,EXPLAN2,VKNO,VOUNO,ITEMNO");
            }
            return strSql.ToString();
        }
        /// <summary>
        /// 得到查询字符串
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static string GetDataListStr(string strCondition, string ACCDATEbgn, string ACCDATEend,string strCURRENCY,string strACCID,string strCustNAME,string strDeptName,string strSALE,string strITEMNAME,string strSubjectAccount,int acctype,string userid, string usercode, string companyid)
        {
            // Gives the same result as GetDataList without a sort argument: always the default
            // VOUDATE, EXPLAN2, VKNO, VOUNO, ITEMNO order. It has the same side effects on
            // cw_glDetail_rpt_temp through GetDataListSQL.
            StringBuilder strSql=new StringBuilder();
            string GetDataListSql = GetDataListSQL(strCondition, ACCDATEbgn, ACCDATEend, strCURRENCY, strACCID, strCustNAME, strDeptName, strSALE, strITEMNAME,
                                strSubjectAccount, acctype, userid, usercode, companyid);
            strSql.Append(GetDataListSql);
            strSql.Append(" order by VOUDATE,EXPLAN2,VKNO,VOUNO,ITEMNO");
            return strSql.ToString();
        }
        /// <summary>
        /// 得到查询字符串
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static string GetDataListSQL(string strCondition, string ACCDATEbgn, string ACCDATEend, string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE, string strITEMNAME, string strSubjectAccount, int acctype, string userid, string usercode, string companyid)
        {
            // ACCDATEbgn and ACCDATEend arrive as SQL fragments shaped like " and
            // ACCDATE='2023-04'", not bare months. strCondition is a raw condition pasted after "
            // and " into the voucher part, every ledger part and the column subqueries. It may
            // only name columns present in all of them, such as ACCDATE. The method returns the
            // column query: one column per account when acctype is 1, otherwise one column per
            // value of the chosen dimension.
            T_ALL_DA tall = new T_ALL_DA();
            int retStatus = 0;
            int val = 0;
            // Only these six values go through QuoteLiteral, which doubles single quotes so they
            // can sit inside the '...' literals built below. A null value stays null.
            strCURRENCY = QuoteLiteral(strCURRENCY);
            strACCID = QuoteLiteral(strACCID);
            strCustNAME = QuoteLiteral(strCustNAME);
            strDeptName = QuoteLiteral(strDeptName);
            strSALE = QuoteLiteral(strSALE);
            strITEMNAME = QuoteLiteral(strITEMNAME);

            // Strips the fragment back to the month: " and ACCDATE='2023-04'" becomes "2023-04".
            // Appending "-01" gives a parseable date. A month not in yyyy-MM form makes
            // DateTime.Parse throw a FormatException before anything touches the database.
            string BeginACCDATE = ACCDATEbgn.Replace(" and ACCDATE='", "").Replace("'", "");
            // Every account lookup below filters cw_accitems_gl by this [YEAR], taken from the
            // begin month only. An end month in a later year does not change it.
            string year = DateTime.Parse(BeginACCDATE + "-01").Year.ToString();
            string STARTMONTH = BasicDataRefDAL.GetCwSTARTMONTH();
            // STARTMONTH is treated as a yyyy-MM month. When it belongs to another year and lies
            // before January of the query year, it is replaced by that January. For example, start
            // "2022-07" with year 2023 becomes "2023-01". A start month in a later year is kept as
            // it is.
            if (STARTMONTH.IndexOf(year) < 0)//不包含时
            {
                string xyear = year + "-01";
                if (DateTime.Parse(STARTMONTH + "-01") < DateTime.Parse(xyear + "-01"))
                {
                    STARTMONTH = xyear;
                }
            }
            // A range starting before the start month is moved up to it in three places that must
            // agree: ACCDATEbgn, strCondition and BeginACCDATE. For example, start "2023-04" with
            // a query from "2023-01" yields " and ACCDATE='2023-04'". String.Replace swaps every
            // occurrence of the month text in strCondition, not only the lower bound.
            if (DateTime.Parse(STARTMONTH + "-01") > DateTime.Parse(BeginACCDATE + "-01"))//如果会计年切换月份大于查询起始月
            {
                ACCDATEbgn = ACCDATEbgn.Replace(BeginACCDATE, STARTMONTH);//查询起始月修改为会计年切换月份
                strCondition = strCondition.Replace(BeginACCDATE, STARTMONTH);
                BeginACCDATE = STARTMONTH;
            }
            string EndACCDATE = ACCDATEend.Replace(" and ACCDATE='", "").Replace("'", "");
            // The end month gets the same clamp, so a range wholly before the start month
            // collapses to that single month. EndACCDATE must stay equal to the text inside
            // strCondition, because the year-to-date rewrites below search for "ACCDATE<='" +
            // EndACCDATE + "'".
            if (DateTime.Parse(STARTMONTH + "-01") > DateTime.Parse(EndACCDATE + "-01"))//如果会计年切换月份大于查询结束月
            {
                ACCDATEend = ACCDATEend.Replace(EndACCDATE, STARTMONTH);//查询结束月修改为会计年切换月份
                strCondition = strCondition.Replace(EndACCDATE, STARTMONTH);
                EndACCDATE = STARTMONTH;
            }
            //年 begin
            string lyear = "";
            //年 eng
            //客户 begin
            string wherecounname = strCustNAME;
            // This form names the voucher view's columns (CUSTOMERNAME, DEPTNAME, SALE, ITEMNAME).
            // With no filter the variable keeps the input, null or empty, and C# string
            // concatenation adds nothing for either.
            if (!string.IsNullOrEmpty(strCustNAME))
            {
                wherecounname = " and CUSTOMERNAME='" + strCustNAME + "'";
            }
            // Second form, for cw_genleg_accitems, whose dimension columns hold the same names
            // under CORPACC, DEPTACC, EMPLACC and ITEMACC. The ledger parts and the ledger column
            // subqueries use this form.
            string wherecounname2 = strCustNAME;
            if (!string.IsNullOrEmpty(strCustNAME))
            {
                wherecounname2 = " and CORPACC='" + strCustNAME + "'";
            }
            //客户 end
            //部门 begin
            string wherecdeptname = strDeptName;
            if (!string.IsNullOrEmpty(strDeptName))
            {
                wherecdeptname = " and DEPTNAME='" + strDeptName + "'";
            }
            string wherecdeptname2 = strDeptName;
            if (!string.IsNullOrEmpty(strDeptName))
            {
                wherecdeptname2 = " and DEPTACC='" + strDeptName + "'";
            }
            //部门 end
            //人员 begin
            string wherecsale = strSALE;
            if (!string.IsNullOrEmpty(strSALE))
            {
                wherecsale = " and SALE='" + strSALE + "'";
            }
            string wherecsale2 = strSALE;
            if (!string.IsNullOrEmpty(strSALE))
            {
                wherecsale2 = " and EMPLACC='" + strSALE + "'";
            }
            //人员 end
            //项目 begin
            string wherecitemname = strITEMNAME;
            if (!string.IsNullOrEmpty(strITEMNAME))
            {
                wherecitemname = " and ITEMNAME='" + strITEMNAME + "'";
            }
            string wherecitemname2 = strITEMNAME;
            if (!string.IsNullOrEmpty(strITEMNAME))
            {
                wherecitemname2 = " and ITEMACC='" + strITEMNAME + "'";
            }
            //项目 end
            //科目核算 begin
            string WhereSubjectAccount = "";
            // Maps the chosen dimension label to a flag filter on the account; "客户", "部门", "人员"
            // and "项目" each pick one flag. Any other non-empty text, and an empty value, leave no
            // filter.
            if (!string.IsNullOrEmpty(strSubjectAccount))
            {
                if (strSubjectAccount.Trim() == "客户")
                {
                    WhereSubjectAccount = " and ISCORPACC=1";//客户
                }
                else if (strSubjectAccount.Trim() == "部门")
                {
                    WhereSubjectAccount = " and ISDEPTACC=1";//部门
                }
                else if (strSubjectAccount.Trim() == "人员")
                {
                    WhereSubjectAccount = " and ISEMPLACC=1";//人员
                }
                else if (strSubjectAccount.Trim() == "项目")
                {
                    WhereSubjectAccount = " and ISITEMACC=1";//项目
                }
                else//科目
                {
                    WhereSubjectAccount = "";
                }
            }
            //科目核算 end
            //科目核算列 begin
            string indexSubjectAccount = "";
            // The same label chooses the voucher-view column whose values become column names in
            // the non-1 branch. It stays empty unless one of the four labels is given. That branch
            // splices it straight into "SELECT ...,DC", so that mode relies on one of the four
            // labels.
            if (!string.IsNullOrEmpty(strSubjectAccount))
            {
                if (strSubjectAccount.Trim() == "客户")
                {
                    indexSubjectAccount = "CUSTOMERNAME";//客户
                }
                else if (strSubjectAccount.Trim() == "部门")
                {
                    indexSubjectAccount = "DEPTNAME";//部门
                }
                else if (strSubjectAccount.Trim() == "人员")
                {
                    indexSubjectAccount = "SALE";//人员
                }
                else if (strSubjectAccount.Trim() == "项目")
                {
                    indexSubjectAccount = "ITEMNAME";//项目
                }
                else//科目
                {
                    indexSubjectAccount = "";
                }
            }
            //科目核算列 end
            StringBuilder Wheresb = new StringBuilder();
            // Picks which amount set feeds the report. "综合本位币", the entry GetCodeCurrencyList
            // appends, uses the QTY* ledger columns across all currencies. "RMB" uses AMT* amounts
            // restricted to that currency. Any other code uses FCY* foreign amounts for that
            // currency. Each branch builds the same four-part UNION with the same column order,
            // which the INSERT below maps by position.
            if (strCURRENCY.Trim() == "综合本位币")
            {
                // Part one holds voucher lines: checked, not-deleted items from
                // VW_cw_vouchers_vouitems_gl. Each line is linked to the year's account row with
                // its ACCID and kept when that ACCID starts with strACCID, so child accounts are
                // included. A missing local amount is derived from the foreign one: AMTDR 0 with
                // FCYDR 100 and FCYEXRATE 7.1234 gives 712.34. BLC here uses the line's own
                // direction, while the outer DC is replaced by the account's.
                Wheresb.Append("(select GID,ORDNO,VKNO,VOUNO,ITEMNO,VOUDATE,EXPLAN,EXPLAN2,DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,isnull((CASE WHEN DC='借' THEN (DR-CR) ELSE (CR-DR) END),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID] from (select GID,ORDNO,LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + year + "'),VKNO,VOUNO,ITEMNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2,DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END),(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1" + wherecounname + wherecdeptname + wherecsale + wherecitemname + ") as a where (DR<>0 OR CR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "%' and [YEAR]='" + year + "')");
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The ACCDATE in strCondition here refers to the ACCYEAR+'-'+ACCMONTH column
                    // built inside the derived table a.
                    Wheresb.Append(" and " + strCondition);
                }
                Wheresb.Append(")");
                Wheresb.Append(" union ");
                // Part two is the opening balance: one row per linked account, month and
                // direction, dated the 1st (ACCDATE+'-01'). It has empty ORDNO and VKNO and
                // newid() as GID. The empty ORDNO is what the column query later uses to tell
                // summary rows from voucher rows. The fresh GID lets the balance pass update each
                // row on its own.
                Wheresb.Append("(SELECT newid() as GID,'' as VKNO,'' as ORDNO,0 as VOUNO,0 as ITEMNO,ACCDATE+'-01' as VOUDATE,'期初余额' as EXPLAN,1 as EXPLAN2,DC");
                Wheresb.Append(",isnull(sum(QTYYEARDR),0) as DR,isnull(sum(QTYYEARCR),0) as CR,isnull(sum(QTYYEARBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                Wheresb.Append(" from (");
                // The opening sums QTYYEARDR, QTYYEARCR and QTYYEARBLC only from ledger rows of
                // the begin month, because ACCDATEbgn is appended here alone. These ledger
                // subqueries use LIKE without a trailing %, so they take accounts whose ACCID
                // matches strACCID as written, unlike the voucher part.
                Wheresb.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + ACCDATEbgn + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    Wheresb.Append(" and " + strCondition);
                }
                Wheresb.Append(") as a");
                Wheresb.Append(" group by LINKGID,ACCDATE,DC)");
                Wheresb.Append(" union ");
                // Part three is the period total: per account and month, the month's QTYDR, QTYCR
                // and QTYBLC, dated the month's last day. DATEADD(mm,1,'2023-04-01')-1 is
                // 2023-04-30, and style 23 renders it yyyy-mm-dd. The total therefore sorts after
                // every other date of the month.
                Wheresb.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本期合计' as EXPLAN,3 as EXPLAN2,DC");
                Wheresb.Append(",isnull(sum(QTYDR),0) as DR,isnull(sum(QTYCR),0) as CR,isnull(sum(QTYBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                Wheresb.Append(" from (");
                Wheresb.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    Wheresb.Append(" and " + strCondition);
                }
                Wheresb.Append(") as a");
                Wheresb.Append(" group by LINKGID,ACCDATE,DC)");
                Wheresb.Append(" union ");
                // Part four is the year-to-date total. DR and CR come from the per-month sums
                // built in the inner query below and BLC from QTYLASTBLC, grouped again by
                // account, month and direction.
                Wheresb.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本年累计' as EXPLAN,4 as EXPLAN2,DC");
                Wheresb.Append(",isnull(sum(QTYDR),0) as DR,isnull(sum(QTYCR),0) as CR,isnull(sum(QTYLASTBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                Wheresb.Append(" from (");
                // Inner query over the ledger, aliased f, yields one row per account and month.
                // Its QTYDR and QTYCR are correlated subqueries that refer back to f.ACCDATE. That
                // is why the date bounds of strCondition are rewritten rather than pasted
                // unchanged.
                Wheresb.Append("select LINKGID,ACCDATE,[CREATEUSER],[CORPID],isnull(sum(QTYLASTBLC),0) as [QTYLASTBLC],DC=(select top 1 DC from [cw_accitems_gl] where gid=f.LINKGID)");
                Wheresb.Append(",QTYDR=((select isnull(sum(QTYDR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // Turns the query range into "from January to this row's month". With year
                    // 2023, "ACCDATE>='2023-04' and ACCDATE<='2023-06'" becomes
                    // "ACCDATE>='2023-01' and ACCDATE<=f.ACCDATE". Replace matches exact text
                    // only, so a condition written with other spacing or quoting passes through
                    // unchanged and the sum keeps the original range.
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE>='" + year + "-01'");
                    lyear = lyear.Replace("ACCDATE<='" + EndACCDATE + "'", "ACCDATE<=f.ACCDATE");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append(")");
                Wheresb.Append("+(select isnull(sum(QTYYEARDR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The second addend takes the opening-year debit QTYYEARDR from the start
                    // month only. The lower bound becomes "ACCDATE='" + STARTMONTH + "'", e.g.
                    // "ACCDATE='2023-01'", and the upper bound is removed together with its
                    // leading " and ".
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE='" + STARTMONTH + "'");
                    lyear = lyear.Replace(" and ACCDATE<='" + EndACCDATE + "'", "");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append("))");
                Wheresb.Append(",QTYCR=((select isnull(sum(QTYCR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The credit side repeats the pattern for QTYCR and QTYYEARCR, and both of its
                    // addends use the January-to-f.ACCDATE rewrite.
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE>='" + year + "-01'");
                    lyear = lyear.Replace("ACCDATE<='" + EndACCDATE + "'", "ACCDATE<=f.ACCDATE");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append(")");
                Wheresb.Append("+(select isnull(sum(QTYYEARCR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE>='" + year + "-01'");
                    lyear = lyear.Replace("ACCDATE<='" + EndACCDATE + "'", "ACCDATE<=f.ACCDATE");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append("))");
                // Outer source of f applies the same ledger filters plus the unchanged
                // strCondition. Year-to-date rows therefore exist only for months inside the
                // clamped query range.
                Wheresb.Append(" from cw_genleg_accitems as f where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    Wheresb.Append(" and " + strCondition);
                }
                // Grouping per account and month gives each month one year-to-date row per account
                // before the outer grouping adds DC.
                Wheresb.Append(" GROUP BY LINKGID,ACCDATE,[CREATEUSER],[CORPID]");
                Wheresb.Append(") as a");
                Wheresb.Append(" group by LINKGID,ACCDATE,DC)");
            }
            else if (strCURRENCY.Trim() == "RMB")
            {
                // Builds the same four parts on AMT* columns. The voucher part keeps lines with a
                // non-zero AMTDR or AMTCR whose FCYNO equals strCURRENCY. Amounts are taken as
                // stored, without the exchange-rate fallback.
                Wheresb.Append("(select GID,ORDNO,VKNO,VOUNO,ITEMNO,VOUDATE,EXPLAN,EXPLAN2,DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID] from (select GID,ORDNO,LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + year + "'),VKNO,VOUNO,ITEMNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2,DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END),AMTDR as DR,AMTCR as CR,isnull((CASE WHEN DC='D' THEN (AMTDR-AMTCR) ELSE (AMTCR-AMTDR) END),0) as BLC from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1 and (AMTDR<>0 OR AMTCR<>0)" + wherecounname + wherecdeptname + wherecsale + wherecitemname + " and FCYNO='" + strCURRENCY + "') as a where LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "%' and [YEAR]='" + year + "')");
                if (!string.IsNullOrEmpty(strCondition))
                {
                    Wheresb.Append(" and " + strCondition);
                }
                Wheresb.Append(")");
                Wheresb.Append(" union ");
                Wheresb.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,ACCDATE+'-01' as VOUDATE,'期初余额' as EXPLAN,1 as EXPLAN2,DC");
                Wheresb.Append(",isnull(sum(AMTYEARDR),0) as DR,isnull(sum(AMTYEARCR),0) as CR,isnull(sum(AMTYEARBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                Wheresb.Append(" from (");
                // Ledger rows are also restricted to CURRENCY equal to strCURRENCY; the rest
                // mirrors the combined branch.
                Wheresb.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + ACCDATEbgn + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    Wheresb.Append(" and " + strCondition);
                }
                Wheresb.Append(") as a");
                Wheresb.Append(" group by LINKGID,ACCDATE,DC)");
                Wheresb.Append(" union ");
                Wheresb.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本期合计' as EXPLAN,3 as EXPLAN2,DC");
                Wheresb.Append(",isnull(sum(AMTDR),0) as DR,isnull(sum(AMTCR),0) as CR,isnull(sum(AMTBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                Wheresb.Append(" from (");
                Wheresb.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    Wheresb.Append(" and " + strCondition);
                }
                Wheresb.Append(") as a");
                Wheresb.Append(" group by LINKGID,ACCDATE,DC)");
                Wheresb.Append(" union ");
                Wheresb.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本年累计' as EXPLAN,4 as EXPLAN2,DC");
                Wheresb.Append(",isnull(sum(AMTDR),0) as DR,isnull(sum(AMTCR),0) as CR,isnull(sum(AMTLASTBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                Wheresb.Append(" from (");
                Wheresb.Append("select LINKGID,ACCDATE,[CREATEUSER],[CORPID],isnull(sum(AMTLASTBLC),0) as [AMTLASTBLC],DC=(select top 1 DC from [cw_accitems_gl] where gid=f.LINKGID)");
                Wheresb.Append(",AMTDR=((select isnull(sum(AMTDR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE>='" + year + "-01'");
                    lyear = lyear.Replace("ACCDATE<='" + EndACCDATE + "'", "ACCDATE<=f.ACCDATE");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append(")");
                Wheresb.Append("+(select isnull(sum(AMTYEARDR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE='" + STARTMONTH + "'");
                    lyear = lyear.Replace(" and ACCDATE<='" + EndACCDATE + "'", "");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append("))");
                Wheresb.Append(",AMTCR=((select isnull(sum(AMTCR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE>='" + year + "-01'");
                    lyear = lyear.Replace("ACCDATE<='" + EndACCDATE + "'", "ACCDATE<=f.ACCDATE");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append(")");
                Wheresb.Append("+(select isnull(sum(AMTYEARCR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE>='" + year + "-01'");
                    lyear = lyear.Replace("ACCDATE<='" + EndACCDATE + "'", "ACCDATE<=f.ACCDATE");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append("))");
                Wheresb.Append(" from cw_genleg_accitems as f where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    Wheresb.Append(" and " + strCondition);
                }
                Wheresb.Append(" GROUP BY LINKGID,ACCDATE,[CREATEUSER],[CORPID]");
                Wheresb.Append(") as a");
                Wheresb.Append(" group by LINKGID,ACCDATE,DC)");
            }
            else
            {
                // Any other currency code uses the same structure on FCYDR/FCYCR and the FCY*
                // ledger columns, so amounts stay in that foreign currency.
                Wheresb.Append("(select GID,ORDNO,VKNO,VOUNO,ITEMNO,VOUDATE,EXPLAN,EXPLAN2,DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID] from (select GID,ORDNO,LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + year + "'),VKNO,VOUNO,ITEMNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2,DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END),FCYDR as DR,FCYCR as CR,isnull((CASE WHEN DC='D' THEN (FCYDR-FCYCR) ELSE (FCYCR-FCYDR) END),0) as BLC from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1 and (FCYDR<>0 OR FCYCR<>0)" + wherecounname + wherecdeptname + wherecsale + wherecitemname + " and FCYNO='" + strCURRENCY + "') as a where LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "%' and [YEAR]='" + year + "')");
                if (!string.IsNullOrEmpty(strCondition))
                {
                    Wheresb.Append(" and " + strCondition);
                }
                Wheresb.Append(")");
                Wheresb.Append(" union ");
                Wheresb.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,ACCDATE+'-01' as VOUDATE,'期初余额' as EXPLAN,1 as EXPLAN2,DC");
                Wheresb.Append(",isnull(sum(FCYYEARDR),0) as DR,isnull(sum(FCYYEARCR),0) as CR,isnull(sum(FCYYEARBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                Wheresb.Append(" from (");
                Wheresb.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + ACCDATEbgn + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    Wheresb.Append(" and " + strCondition);
                }
                Wheresb.Append(") as a");
                Wheresb.Append(" group by LINKGID,ACCDATE,DC)");
                Wheresb.Append(" union ");
                Wheresb.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本期合计' as EXPLAN,3 as EXPLAN2,DC");
                Wheresb.Append(",isnull(sum(FCYDR),0) as DR,isnull(sum(FCYCR),0) as CR,isnull(sum(FCYBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                Wheresb.Append(" from (");
                Wheresb.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    Wheresb.Append(" and " + strCondition);
                }
                Wheresb.Append(") as a");
                Wheresb.Append(" group by LINKGID,ACCDATE,DC)");
                Wheresb.Append(" union ");
                Wheresb.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本年累计' as EXPLAN,4 as EXPLAN2,DC");
                Wheresb.Append(",isnull(sum(FCYDR),0) as DR,isnull(sum(FCYCR),0) as CR,isnull(sum(FCYLASTBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                Wheresb.Append(" from (");
                Wheresb.Append("select LINKGID,ACCDATE,[CREATEUSER],[CORPID],isnull(sum(FCYLASTBLC),0) as [FCYLASTBLC],DC=(select top 1 DC from [cw_accitems_gl] where gid=f.LINKGID)");
                Wheresb.Append(",FCYDR=((select isnull(sum(FCYDR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE>='" + year + "-01'");
                    lyear = lyear.Replace("ACCDATE<='" + EndACCDATE + "'", "ACCDATE<=f.ACCDATE");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append(")");
                Wheresb.Append("+(select isnull(sum(FCYYEARDR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE='" + STARTMONTH + "'");
                    lyear = lyear.Replace(" and ACCDATE<='" + EndACCDATE + "'", "");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append("))");
                Wheresb.Append(",FCYCR=((select isnull(sum(FCYCR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE>='" + year + "-01'");
                    lyear = lyear.Replace("ACCDATE<='" + EndACCDATE + "'", "ACCDATE<=f.ACCDATE");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append(")");
                Wheresb.Append("+(select isnull(sum(FCYYEARCR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    lyear = strCondition.Replace("ACCDATE>='" + BeginACCDATE + "'", "ACCDATE>='" + year + "-01'");
                    lyear = lyear.Replace("ACCDATE<='" + EndACCDATE + "'", "ACCDATE<=f.ACCDATE");
                    Wheresb.Append(" and " + lyear);
                }
                Wheresb.Append("))");
                Wheresb.Append(" from cw_genleg_accitems as f where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + year + "')" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    Wheresb.Append(" and " + strCondition);
                }
                Wheresb.Append(" GROUP BY LINKGID,ACCDATE,[CREATEUSER],[CORPID]");
                Wheresb.Append(") as a");
                Wheresb.Append(" group by LINKGID,ACCDATE,DC)");
            }
            // Step one clears this user's and company's rows in cw_glDetail_rpt_temp. Every SELECT
            // above writes CREATEUSER and CORPID as literals, and every later read filters on
            // both. This step commits on its own, so if the insert below fails the slice is left
            // empty rather than holding the previous report.
            using (SqlTransaction tran1 = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string Sql1 = "delete from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "'";
                    val = SqlHelper.ExecuteNonQuery(tran1, CommandType.Text, Sql1);
                    if (val < 0)
                    {
                        retStatus = -3;
                        tran1.Rollback();
                    }
                    retStatus = 1;
                    tran1.Commit();
                }
                catch (System.Exception ex)
                {
                    tran1.Rollback();
                    retStatus = -6;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }

            }
            // Step two inserts the whole union in one statement. Columns map by position, so each
            // SELECT above must keep GID, ORDNO, VKNO, VOUNO, ITEMNO, VOUDATE, EXPLAN, EXPLAN2,
            // DC, DR, CR, BLC, CREATEUSER, CORPID in this order. Any exception is rolled back and
            // rethrown to the caller.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string Sql = "insert into [cw_glDetail_rpt_temp]([GID],[ORDNO],[VKNO],[VOUNO],[ITEMNO],[VOUDATE],[EXPLAN],[EXPLAN2],[DC],[DR],[CR],[BLC],[CREATEUSER],[CORPID]) " + Wheresb.ToString();
                    val = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, Sql);
                    if (val < 0)
                    {
                        retStatus = -4;
                        tran.Rollback();
                    }
                    retStatus = 1;
                    tran.Commit();
                }
                catch (System.Exception ex)
                {
                    tran.Rollback();
                    retStatus = -6;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }

            }
            #region 重新获取累计余额
            // Step three replaces the BLC values written by the union with a running balance over
            // all rows in display order, so each row shows the balance after it.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    string Sql = "select * from cw_glDetail_rpt_temp where 1=1 and [CREATEUSER]='" + userid + "' and [CORPID]='" + companyid + "' order by VOUDATE,EXPLAN2,VKNO,VOUNO,ITEMNO";
                    // The rows are read back through T_ALL_DA in the default display order. Each
                    // UPDATE goes through the transaction above, which is committed once after the
                    // loop.
                    DataSet detail = tall.GetAllSQL(Sql);
                    if (detail != null)
                    {
                        if (detail.Tables[0].Rows.Count > 0)
                        {
                            decimal DR = decimal.Zero;
                            decimal CR = decimal.Zero;
                            decimal BLC = decimal.Zero;
                            // DR, CR and BLC are running totals declared outside the loop and
                            // never reset. They carry across months and across all accounts linked
                            // to strACCID.
                            for (int i = 0; i < detail.Tables[0].Rows.Count; i++)
                            {
                                string DC = detail.Tables[0].Rows[i]["DC"].ToString();
                                // Year-total rows are skipped. They keep the BLC from the insert
                                // and neither add to nor read the running totals.
                                if (detail.Tables[0].Rows[i]["EXPLAN"].ToString() != "本年累计")
                                {
                                    if (detail.Tables[0].Rows[i]["EXPLAN"].ToString() != "本期合计")
                                    {
                                        // Each opening or voucher row adds only its larger side,
                                        // compared by absolute value, and keeps the sign; on a tie
                                        // the CR is added. Example on a "借" account: opening DR
                                        // 1000 gives BLC 1000. A line with CR 300 then gives 700.
                                        // A line with DR 200 and CR 50 adds the 200, drops the 50
                                        // and gives 900.
                                        decimal iDR = decimal.Parse(detail.Tables[0].Rows[i]["DR"].ToString());
                                        if (iDR < decimal.Zero) { iDR = iDR * -1; }
                                        decimal iCR = decimal.Parse(detail.Tables[0].Rows[i]["CR"].ToString());
                                        if (iCR < decimal.Zero) { iCR = iCR * -1; }
                                        if (iDR > iCR)
                                        {
                                            DR = DR + decimal.Parse(detail.Tables[0].Rows[i]["DR"].ToString());
                                        }
                                        else
                                        {
                                            CR = CR + decimal.Parse(detail.Tables[0].Rows[i]["CR"].ToString());
                                        }
                                        BLC = DR - CR;
                                        // The row's DC decides the sign: "借" rows show DR minus
                                        // CR, all others CR minus DR. DC was set from the account,
                                        // so rows of one account share a sign.
                                        if (DC.Trim() == "借")
                                        {
                                            BLC = DR - CR;
                                        }
                                        else
                                        {
                                            BLC = CR - DR;
                                        }
                                        // The decimal is written into the SQL as text, and the row
                                        // is matched by GID plus user and company. Its own DR and
                                        // CR stay as inserted.
                                        string upsql = "update [cw_glDetail_rpt_temp] set BLC=" + BLC + " where GID='" + detail.Tables[0].Rows[i]["GID"].ToString() + "' and [CREATEUSER]='" + userid + "' and [CORPID]='" + companyid + "'";
                                        val = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, upsql);
                                        if (val < 0)
                                        {
                                            retStatus = -5;
                                            tran.Rollback();
                                        }
                                    }
                                    else
                                    {
                                        // A period-total row takes the running balance reached
                                        // after the rows sorted before it, which is the month's
                                        // closing balance. The totals themselves are left
                                        // unchanged.
                                        string upsql = "update [cw_glDetail_rpt_temp] set BLC=" + BLC + " where GID='" + detail.Tables[0].Rows[i]["GID"].ToString() + "' and [CREATEUSER]='" + userid + "' and [CORPID]='" + companyid + "'";
                                        val = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, upsql);
                                        if (val < 0)
                                        {
                                            retStatus = -5;
                                            tran.Rollback();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    retStatus = 1;
                    tran.Commit();
                }
                catch (System.Exception ex)
                {
                    tran.Rollback();
                    retStatus = -6;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }

            }
            #endregion
            // Holds the returned query text. It stays empty if the per-dimension branch finds no
            // names.
            string colstr = "";
            // Mode 1 adds one column per account found on the vouchers. Any other acctype adds one
            // column per value of the chosen dimension.
            if (acctype == 1)//常规多栏账 5栏 或 10栏
            {
                StringBuilder sb = new StringBuilder();
                // Selects accounts of the query year whose ACCID appears on checked voucher lines
                // starting with strACCID. Those lines must have a non-zero amount after the
                // exchange-rate fallback and match the name filters and strCondition. Ordering by
                // ACCID fixes the column order.
                sb.Append("select *,ACCID+'-'+ACCNAME AS ACCIDNAME from cw_accitems_gl where YEAR='" + year + "' and ACCID in (select ACCID from (select ACCID,ACCNAME,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END),(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1" + wherecounname + wherecdeptname + wherecsale + wherecitemname + " and ACCID LIKE '" + strACCID + "%') as a where (DR<>0 OR CR<>0)");
                if (!string.IsNullOrEmpty(strCondition))
                {
                    sb.Append(" and " + strCondition);
                }
                sb.Append(") order by ACCID");
                DataSet datalist = tall.GetAllSQL(sb.ToString());
                // Each of the four SELECTs adds the same list of columns in the same order, as the
                // UNION requires. With no accounts found, each SELECT is a plain "SELECT *" over
                // its slice.
                colstr = "(SELECT *";
                if (datalist != null)
                {
                    if (datalist.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < datalist.Tables[0].Rows.Count; i++)
                        {
                            // The column name is ACCNAME followed by the account's DC. Its value
                            // is that account's voucher line with this row's GID, signed to the
                            // account's side. On a "借" account it is AMTDR, or minus AMTCR when
                            // AMTDR is 0, so AMTDR 0 with AMTCR 150 shows -150. A "贷" account
                            // mirrors this, and no matching line gives 0.
                            if (datalist.Tables[0].Rows[i]["DC"].ToString() == "借")
                            {
                                colstr = colstr + ",[" + datalist.Tables[0].Rows[i]["ACCNAME"].ToString() + datalist.Tables[0].Rows[i]["DC"].ToString() + "]=ISNULL((select (CASE WHEN isnull(AMTDR,0)=0 THEN isnull(-AMTCR,0) ELSE isnull(AMTDR,0) END) as AMT FROM VW_cw_vouchers_vouitems_gl WHERE gid=cw_glDetail_rpt_temp.gid AND ACCID='" + datalist.Tables[0].Rows[i]["ACCID"].ToString() + "'),0)";
                            }
                            else
                            {
                                colstr = colstr + ",[" + datalist.Tables[0].Rows[i]["ACCNAME"].ToString() + datalist.Tables[0].Rows[i]["DC"].ToString() + "]=ISNULL((select (CASE WHEN isnull(AMTDR,0)=0 THEN isnull(AMTCR,0) ELSE isnull(-AMTDR,0) END) as AMT FROM VW_cw_vouchers_vouitems_gl WHERE gid=cw_glDetail_rpt_temp.gid AND ACCID='" + datalist.Tables[0].Rows[i]["ACCID"].ToString() + "'),0)";
                            }
                        }
                    }
                }
                // Voucher rows are picked by ORDNO<>'', because only the union's summary parts
                // write an empty ORDNO.
                colstr = colstr + " from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "' and ORDNO<>'')";//往来科目凭证明细
                colstr += " union ";
                colstr += "(SELECT *";
                if (datalist != null)
                {
                    if (datalist.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < datalist.Tables[0].Rows.Count; i++)
                        {
                            // For opening rows, each account column holds the sum of QTYYEARBLC in
                            // the begin month under the same filters. It always uses the QTY*
                            // columns, whatever the currency.
                            colstr = colstr + ",[" + datalist.Tables[0].Rows[i]["ACCNAME"].ToString() + datalist.Tables[0].Rows[i]["DC"].ToString() + "]=ISNULL((select isnull(SUM(QTYYEARBLC),0) as AMT FROM cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID='" + datalist.Tables[0].Rows[i]["ACCID"].ToString() + "' and [YEAR]='" + year + "')" + ACCDATEbgn + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2;
                            if (!string.IsNullOrEmpty(strCondition))
                            {
                                colstr = colstr + " and " + strCondition;
                            }
                            colstr = colstr + "),0)";
                        }
                    }
                }
                colstr = colstr + " from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "' and EXPLAN='期初余额')";//期初余额
                colstr += " union ";
                colstr += "(SELECT *";
                if (datalist != null)
                {
                    if (datalist.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < datalist.Tables[0].Rows.Count; i++)
                        {
                            // For period rows, each account column holds QTYBLC of the month this
                            // row is dated in. convert(varchar(7),VOUDATE,120) turns 2023-04-30
                            // into "2023-04" to match the ledger ACCDATE.
                            colstr = colstr + ",[" + datalist.Tables[0].Rows[i]["ACCNAME"].ToString() + datalist.Tables[0].Rows[i]["DC"].ToString() + "]=ISNULL((select isnull(SUM(QTYBLC),0) as AMT FROM cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID='" + datalist.Tables[0].Rows[i]["ACCID"].ToString() + "' and [YEAR]='" + year + "') and ACCDATE=convert(varchar(7),[cw_glDetail_rpt_temp].VOUDATE,120)" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2;
                            if (!string.IsNullOrEmpty(strCondition))
                            {
                                colstr = colstr + " and " + strCondition;
                            }
                            colstr = colstr + "),0)";
                        }
                    }
                }
                colstr = colstr + " from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "' and EXPLAN='本期合计')";//本期合计
                colstr += " union ";
                colstr += "(SELECT *";
                if (datalist != null)
                {
                    if (datalist.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < datalist.Tables[0].Rows.Count; i++)
                        {
                            // For year rows, each account column holds QTYLASTBLC for the row's
                            // month under the same filters.
                            colstr = colstr + ",[" + datalist.Tables[0].Rows[i]["ACCNAME"].ToString() + datalist.Tables[0].Rows[i]["DC"].ToString() + "]=ISNULL((select isnull(SUM(QTYLASTBLC),0) as AMT FROM cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID='" + datalist.Tables[0].Rows[i]["ACCID"].ToString() + "' and [YEAR]='" + year + "') and ACCDATE=convert(varchar(7),[cw_glDetail_rpt_temp].VOUDATE,120)" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2;
                            if (!string.IsNullOrEmpty(strCondition))
                            {
                                colstr = colstr + " and " + strCondition;
                            }
                            colstr = colstr + "),0)";
                        }
                    }
                }
                colstr = colstr + " from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "' and EXPLAN='本年累计')";//本年累计
            }
            else//5栏自定义科目
            {
                // Dimension mode collects distinct pairs of dimension value and the account's DC.
                // They come from voucher lines of exactly strACCID whose ORDNO is among this
                // user's temp rows and whose account carries the dimension flag. The DC comes from
                // the account, so it is the same on every pair.
                string subSql = "SELECT "+indexSubjectAccount+",DC from (select "+indexSubjectAccount+",DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE ACCID='" + strACCID + "' and [YEAR]='" + year + "') from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1 and ORDNO in (SELECT ORDNO from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "' group by ORDNO) AND ACCID='" + strACCID + "'" + WhereSubjectAccount+ ") as a group by DC,"+indexSubjectAccount;
                DataSet datalist = tall.GetAllSQL(subSql);
                if (datalist != null)
                {
                    if (datalist.Tables[0].Rows.Count > 0)
                    {
                        colstr = "(SELECT *";
                        for (int i = 0; i < datalist.Tables[0].Rows.Count; i++)
                        {
                            if (datalist.Tables[0].Rows[i]["DC"].ToString() == "借")
                            {
                                // The column name is the dimension value followed by DC. The value
                                // is the same signed voucher amount as in mode 1, narrowed below
                                // to lines with that dimension value.
                                colstr = colstr + ",[" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + datalist.Tables[0].Rows[i]["DC"].ToString() + "]=ISNULL((select (CASE WHEN isnull(AMTDR,0)=0 THEN isnull(-AMTCR,0) ELSE isnull(AMTDR,0) END) as AMT FROM VW_cw_vouchers_vouitems_gl WHERE gid=cw_glDetail_rpt_temp.gid";
                            }
                            else
                            {
                                colstr = colstr + ",[" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + datalist.Tables[0].Rows[i]["DC"].ToString() + "]=ISNULL((select (CASE WHEN isnull(AMTDR,0)=0 THEN isnull(AMTCR,0) ELSE isnull(-AMTDR,0) END) as AMT FROM VW_cw_vouchers_vouitems_gl WHERE gid=cw_glDetail_rpt_temp.gid";
                            }
                            // Adds the voucher-view column match, e.g. CUSTOMERNAME equal to this
                            // column's value, so each column shows only its own value's lines.
                            string wheresy = "";
                            if (!string.IsNullOrEmpty(strSubjectAccount))
                            {
                                if (strSubjectAccount.Trim() == "客户")
                                {
                                    wheresy = " and CUSTOMERNAME='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//客户
                                }
                                else if (strSubjectAccount.Trim() == "部门")
                                {
                                    wheresy = " and DEPTNAME='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//部门
                                }
                                else if (strSubjectAccount.Trim() == "人员")
                                {
                                    wheresy = " and SALE='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//人员
                                }
                                else if (strSubjectAccount.Trim() == "项目")
                                {
                                    wheresy =  " and ITEMNAME='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//项目
                                }
                            }
                            colstr = colstr + WhereSubjectAccount + wheresy + "),0)";
                        }
                        // This part is built only when pairs were found. Unlike mode 1, with no
                        // pairs colstr stays empty.
                        colstr = colstr + " from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "' and ORDNO<>'')";//往来科目凭证明细
                        colstr += " union ";
                        colstr += "(SELECT *";
                        if (datalist != null)
                        {
                            if (datalist.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < datalist.Tables[0].Rows.Count; i++)
                                {
                                    // The opening column per value holds QTYYEARBLC in the begin
                                    // month for exactly strACCID. It matches the ledger's CORPACC,
                                    // DEPTACC, EMPLACC or ITEMACC against the same value the
                                    // voucher view stored in its name column.
                                    colstr = colstr + ",[" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + datalist.Tables[0].Rows[i]["DC"].ToString() + "]=ISNULL((select isnull(SUM(QTYYEARBLC),0) as AMT FROM cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID='" + strACCID + "' and [YEAR]='" + year + "')" + ACCDATEbgn + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2;
                                    if (!string.IsNullOrEmpty(strCondition))
                                    {
                                        colstr = colstr + " and " + strCondition;
                                    }
                                    if (!string.IsNullOrEmpty(strSubjectAccount))
                                    {
                                        if (strSubjectAccount.Trim() == "客户")
                                        {
                                            colstr = colstr + " and [CORPACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//客户
                                        }
                                        else if (strSubjectAccount.Trim() == "部门")
                                        {
                                            colstr = colstr + " and [DEPTACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//部门
                                        }
                                        else if (strSubjectAccount.Trim() == "人员")
                                        {
                                            colstr = colstr + " and [EMPLACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//人员
                                        }
                                        else if (strSubjectAccount.Trim() == "项目")
                                        {
                                            colstr = colstr + " and [ITEMACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//项目
                                        }
                                    }
                                    colstr = colstr + "),0)";
                                }
                            }
                        }
                        colstr = colstr + " from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "' and EXPLAN='期初余额')";//期初余额
                        colstr += " union ";
                        colstr += "(SELECT *";
                        if (datalist != null)
                        {
                            if (datalist.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < datalist.Tables[0].Rows.Count; i++)
                                {
                                    // Period and year columns repeat this pattern with QTYBLC and
                                    // QTYLASTBLC for the row's month.
                                    colstr = colstr + ",[" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + datalist.Tables[0].Rows[i]["DC"].ToString() + "]=ISNULL((select isnull(SUM(QTYBLC),0) as AMT FROM cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID='" + strACCID + "' and [YEAR]='" + year + "') and ACCDATE=convert(varchar(7),[cw_glDetail_rpt_temp].VOUDATE,120)" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2;
                                    if (!string.IsNullOrEmpty(strCondition))
                                    {
                                        colstr = colstr + " and " + strCondition;
                                    }
                                    if (!string.IsNullOrEmpty(strSubjectAccount))
                                    {
                                        if (strSubjectAccount.Trim() == "客户")
                                        {
                                            colstr = colstr + " and [CORPACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//客户
                                        }
                                        else if (strSubjectAccount.Trim() == "部门")
                                        {
                                            colstr = colstr + " and [DEPTACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//部门
                                        }
                                        else if (strSubjectAccount.Trim() == "人员")
                                        {
                                            colstr = colstr + " and [EMPLACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//人员
                                        }
                                        else if (strSubjectAccount.Trim() == "项目")
                                        {
                                            colstr = colstr + " and [ITEMACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//项目
                                        }
                                    }
                                    colstr = colstr + "),0)";
                                }
                            }
                        }
                        colstr = colstr + " from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "' and EXPLAN='本期合计')";//本期合计
                        colstr += " union ";
                        colstr += "(SELECT *";
                        if (datalist != null)
                        {
                            if (datalist.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < datalist.Tables[0].Rows.Count; i++)
                                {
                                    colstr = colstr + ",[" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + datalist.Tables[0].Rows[i]["DC"].ToString() + "]=ISNULL((select isnull(SUM(QTYLASTBLC),0) as AMT FROM cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID='" + strACCID + "' and [YEAR]='" + year + "') and ACCDATE=convert(varchar(7),[cw_glDetail_rpt_temp].VOUDATE,120)" + wherecounname2 + wherecdeptname2 + wherecsale2 + wherecitemname2;
                                    if (!string.IsNullOrEmpty(strCondition))
                                    {
                                        colstr = colstr + " and " + strCondition;
                                    }
                                    if (!string.IsNullOrEmpty(strSubjectAccount))
                                    {
                                        if (strSubjectAccount.Trim() == "客户")
                                        {
                                            colstr = colstr + " and [CORPACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//客户
                                        }
                                        else if (strSubjectAccount.Trim() == "部门")
                                        {
                                            colstr = colstr + " and [DEPTACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//部门
                                        }
                                        else if (strSubjectAccount.Trim() == "人员")
                                        {
                                            colstr = colstr + " and [EMPLACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//人员
                                        }
                                        else if (strSubjectAccount.Trim() == "项目")
                                        {
                                            colstr = colstr + " and [ITEMACC]='" + datalist.Tables[0].Rows[i][indexSubjectAccount].ToString() + "'";//项目
                                        }
                                    }
                                    colstr = colstr + "),0)";
                                }
                            }
                        }
                        colstr = colstr + " from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "' and EXPLAN='本年累计')";//本年累计
                    }
                }
            }

            // Callers append an ORDER BY to this text and run it against cw_glDetail_rpt_temp
            // after the rows above are committed.
            return colstr;
        }
        /// <summary>
        /// 设定页面数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<RptCwGLDetailColumn> SetData(StringBuilder strSql)
        {
            // Reads each row of the given query into a RptCwGLDetailColumn, copying ten columns by
            // name. The query must return all ten, or the reader's name indexer throws. The
            // connection comes from the Enterprise Library default database.
            List<RptCwGLDetailColumn> models = new List<RptCwGLDetailColumn>();

            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    RptCwGLDetailColumn model = new RptCwGLDetailColumn();
                    // A database NULL arrives as DBNull.Value, not null, and Convert.ToString
                    // turns it into "". DR, CR and BLC go through Convert.ToDecimal, so those
                    // columns must not be NULL.
                    model.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    model.VKNO = dr["VKNO"] == null ? "" : Convert.ToString(dr["VKNO"]);
                    model.VOUNO = dr["VOUNO"] == null ? "" : Convert.ToString(dr["VOUNO"]);
                    model.VOUDATE = dr["VOUDATE"] == null ? "" : Convert.ToString(dr["VOUDATE"]);
                    model.DR = dr["DR"] == null ? Decimal.Zero : Convert.ToDecimal(dr["DR"]);
                    model.CR = dr["CR"] == null ? Decimal.Zero : Convert.ToDecimal(dr["CR"]);
                    model.BLC = dr["BLC"] == null ? Decimal.Zero : Convert.ToDecimal(dr["BLC"]);
                    model.EXPLAN = dr["EXPLAN"] == null ? "" : Convert.ToString(dr["EXPLAN"]);
                    model.DC = dr["DC"] == null ? "" : Convert.ToString(dr["DC"]);
                    model.ORDNO = dr["ORDNO"] == null ? "" : Convert.ToString(dr["ORDNO"]);
                    models.Add(model);
                }
                dr.Close();
            }

            return models;
        }
        /// <summary>
        /// Doubles every single quote so the value can be placed inside a '...' SQL literal: a'b
        /// becomes a''b. Null passes through as null, which the callers then treat as no filter.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Lists every currency code from code_currency, then adds the combined-currency entry that
        /// GetDataListSQL recognises by its text.
        /// </summary>
        public static List<CodeCurrencyModel> GetCodeCurrencyList()
        {
            string strResult = @"select * from [code_currency]";
            return SetCodeCurrencyData(strResult);
        }
        /// <summary>
        /// 设定页面数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<CodeCurrencyModel> SetCodeCurrencyData(string strSql)
        {
            List<CodeCurrencyModel> models = new List<CodeCurrencyModel>();

            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql))
            {
                while (dr.Read())
                {
                    CodeCurrencyModel model = new CodeCurrencyModel();
                    model.CODENAME = Convert.ToString(dr["CODENAME"]);
                    models.Add(model);
                }
                dr.Close();
            }

            // The combined-currency entry is built locally and appended last, so the list always
            // holds it even when code_currency is empty.
            CodeCurrencyModel modelrmb = new CodeCurrencyModel();
            modelrmb.CODENAME = "综合本位币";
            models.Add(modelrmb);
            return models;
        }
        /// <summary>
        /// Returns the dimension labels available for the accounts matched by strCondition in the
        /// year of ACCDATEbgn. Here ACCDATEbgn is a bare "yyyy-MM", not the " and ACCDATE=..."
        /// fragment GetDataListSQL takes; "2023-04" gives year 2023.
        /// </summary>
        public static List<SubjectAccountModel> GetSubjectAccount(string strCondition, string ACCDATEbgn)
        {
            string wherestr = "";
            if (!string.IsNullOrEmpty(strCondition))
            {
                wherestr = wherestr + " and " + strCondition;
            }
            string year = DateTime.Parse(ACCDATEbgn + "-01").Year.ToString();
            wherestr = wherestr + " and [YEAR]='" + year + "'";
            // Four SELECTs each map one flag to its label, or '' per account. UNION removes
            // duplicates, so at most the four labels remain once '' and NULL are filtered out. For
            // example, "客户" and "项目" appear when some matched account carries those flags.
            string strResult = "SELECT SubjectAccount from (select SubjectAccount=(case when ISCORPACC=1 THEN '客户' ELSE '' END) from cw_accitems_gl where 1=1" + wherestr + " UNION select SubjectAccount=(case when ISDEPTACC=1 THEN '部门' ELSE '' END) from cw_accitems_gl where 1=1" + wherestr + " UNION select SubjectAccount=(case when ISEMPLACC=1 THEN '人员' ELSE '' END) from cw_accitems_gl where 1=1" + wherestr + " UNION select SubjectAccount=(case when ISITEMACC=1 THEN '项目' ELSE '' END) from cw_accitems_gl where 1=1" + wherestr + ") as a where SubjectAccount<>'' AND SubjectAccount is NOT NULL";
            return SetSubjectAccountData(strResult);
        }
        /// <summary>
        /// 设定页面数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<SubjectAccountModel> SetSubjectAccountData(string strSql)
        {
            // Copies the SubjectAccount column of each row into NAME, in reader order.
            List<SubjectAccountModel> models = new List<SubjectAccountModel>();

            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql))
            {
                while (dr.Read())
                {
                    SubjectAccountModel model = new SubjectAccountModel();
                    model.NAME = Convert.ToString(dr["SubjectAccount"]);
                    models.Add(model);
                }
                dr.Close();
            }

            return models;
        }
        /// <summary>
        /// 根据条件判断所选科目是否可用
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="ACCDATEbgn"></param>
        /// <returns></returns>
        public static DBResult GetIsSubject(string strCondition, string ACCDATEbgn)
        {
            // Success means the account can be split into columns. An account with children passes
            // with an empty message. Otherwise its dimension flags decide, and the message lists
            // them.
            DBResult result = new DBResult();
            T_ALL_DA tall = new T_ALL_DA();
            string wherestr = "";
            if (!string.IsNullOrEmpty(strCondition))
            {
                wherestr = wherestr + " and " + strCondition;
            }
            string year = DateTime.Parse(ACCDATEbgn + "-01").Year.ToString();
            wherestr = wherestr + " and [YEAR]='" + year + "'";
            // Counts accounts whose PACCGID points at a matched account of that year, i.e.
            // children of the chosen account.
            string selsql = "select COUNT(*) as inum from cw_accitems_gl where PACCGID in (select GID from cw_accitems_gl where 1=1" + wherestr + ")";
            int val = int.Parse(tall.GetStrSQL("inum", selsql));
            if (val > 0)
            {
                result.Success = true;
                result.Message = "";
            }
            else
            {
                // Without children only the first matching account is inspected. If no account
                // matches, the same failure message is returned.
                string selsql2 = "select top 1 * from cw_accitems_gl where 1=1" + wherestr;
                DataSet datalist = tall.GetAllSQL(selsql2);
                if (datalist != null)
                {
                    if (datalist.Tables[0].Rows.Count > 0)
                    {
                        string sson = "";
                        // The flag columns are read through ToString(), so a bit column counts as
                        // set only when it reads as the Boolean text "True". A NULL reads as ""
                        // and counts as unset.
                        if (datalist.Tables[0].Rows[0]["ISCORPACC"].ToString() == "True")//客户
                        {
                            sson = sson + ",客户";
                        }
                        if (datalist.Tables[0].Rows[0]["ISDEPTACC"].ToString() == "True")//部门
                        {
                            sson = sson + ",部门";
                        }
                        if (datalist.Tables[0].Rows[0]["ISEMPLACC"].ToString() == "True")//人员
                        {
                            sson = sson + ",人员";
                        }
                        if (datalist.Tables[0].Rows[0]["ISITEMACC"].ToString() == "True")//项目
                        {
                            sson = sson + ",项目";
                        }
                        if (sson.Trim() == "")
                        {
                            result.Success = false;
                            result.Message = "您所选的科目无法生成多栏账，请选择非明细科目或挂核算项目的科目!";
                        }
                        else
                        {
                            result.Success = true;
                            // Each label was prefixed with a comma, so Substring(1) drops only the
                            // first: ",客户,部门" becomes "客户,部门".
                            result.Message = sson.Substring(1);
                        }
                    }
                    else
                    {
                        result.Success = false;
                        result.Message = "您所选的科目无法生成多栏账，请选择非明细科目或挂核算项目的科目!";
                    }
                }
                else
                {
                    result.Success = false;
                    result.Message = "您所选的科目无法生成多栏账，请选择非明细科目或挂核算项目的科目!";
                }
            }
            return result;
        }
        /// <summary>
        /// 取会计科目
        /// </summary>
        /// <returns></returns>
        public static List<CwAccitemsGlModel> GetCwAccitemsGl(string strCondition, string ACCDATEbgn, string ACCDATEend,
                                    string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE, string strITEMNAME, 
                                    string userid, string usercode, string companyid)
        {
            // Runs the same account query as mode 1 of GetDataListSQL, which decides which
            // accounts become columns. No start-month clamp is applied to strCondition here.
            strACCID = QuoteLiteral(strACCID);
            strCustNAME = QuoteLiteral(strCustNAME);
            strDeptName = QuoteLiteral(strDeptName);
            strSALE = QuoteLiteral(strSALE);
            strITEMNAME = QuoteLiteral(strITEMNAME);
            // Strips the fragment the same way as GetDataListSQL: " and ACCDATE='2023-04'" becomes
            // "2023-04", then year "2023".
            string ACCDATE = ACCDATEbgn.Replace(" and ACCDATE='", "").Replace("'", "");
            string year = DateTime.Parse(ACCDATE + "-01").Year.ToString();
            string wherecounname = strCustNAME;
            if (!string.IsNullOrEmpty(strCustNAME))
            {
                wherecounname = " and CUSTOMERNAME='" + strCustNAME + "'";
            }
            string wherecdeptname = strDeptName;
            if (!string.IsNullOrEmpty(strDeptName))
            {
                wherecdeptname = " and DEPTNAME='" + strDeptName + "'";
            }
            string wherecsale = strSALE;
            if (!string.IsNullOrEmpty(strSALE))
            {
                wherecsale = " and SALE='" + strSALE + "'";
            }
            string wherecitemname = strITEMNAME;
            if (!string.IsNullOrEmpty(strITEMNAME))
            {
                wherecitemname = " and ITEMNAME='" + strITEMNAME + "'";
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("select *,ACCID+'-'+ACCNAME AS ACCIDNAME from cw_accitems_gl where YEAR='" + year + "' and ACCID in (select ACCID from (select ACCID,ACCNAME,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END),(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1" + wherecounname + wherecdeptname + wherecsale + wherecitemname + " and ACCID LIKE '" + strACCID + "%') as a where (DR<>0 OR CR<>0)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" and " + strCondition);
            }
            sb.Append(") order by ACCID");
            return SetCwAccitemsGl(sb);
        }
        /// <summary>
        /// 设定页面数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<CwAccitemsGlModel> SetCwAccitemsGl(StringBuilder strSql)
        {
            // Copies each account row into CwAccitemsGlModel, trimming the text fields except
            // ACCIDNAME. DETAILED, ISFCY, the four dimension flags and ISENABLE go through
            // Convert.ToBoolean.
            List<CwAccitemsGlModel> models = new List<CwAccitemsGlModel>();

            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CwAccitemsGlModel model = new CwAccitemsGlModel();
                    model.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]).Trim();
                    model.ACCID = dr["ACCID"] == null ? "" : Convert.ToString(dr["ACCID"]).Trim();
                    model.ACCNAME = dr["ACCNAME"] == null ? "" : Convert.ToString(dr["ACCNAME"]).Trim();
                    model.ACCIDNAME = Convert.ToString(dr["ACCIDNAME"]);
                    model.DETAILED = dr["DETAILED"] == null ? false : Convert.ToBoolean(dr["DETAILED"]);
                    model.DC = dr["DC"] == null ? "" : Convert.ToString(dr["DC"]).Trim();
                    model.ISFCY = dr["ISFCY"] == null ? false : Convert.ToBoolean(dr["ISFCY"]);
                    model.ISDEPTACC = dr["ISDEPTACC"] == null ? false : Convert.ToBoolean(dr["ISDEPTACC"]);
                    model.ISEMPLACC = dr["ISEMPLACC"] == null ? false : Convert.ToBoolean(dr["ISEMPLACC"]);
                    model.ISCORPACC = dr["ISCORPACC"] == null ? false : Convert.ToBoolean(dr["ISCORPACC"]);
                    model.ISITEMACC = dr["ISITEMACC"] == null ? false : Convert.ToBoolean(dr["ISITEMACC"]);
                    model.REMARKS = dr["REMARKS"] == null ? "" : Convert.ToString(dr["REMARKS"]).Trim();
                    model.YEAR = dr["YEAR"] == null ? "" : Convert.ToString(dr["YEAR"]).Trim();
                    model.MONTH = dr["MONTH"] == null ? "" : Convert.ToString(dr["MONTH"]).Trim();
                    model.PACCGID = dr["PACCGID"] == null ? "" : Convert.ToString(dr["PACCGID"]).Trim();
                    model.ACCATTRIBUTE = dr["ACCATTRIBUTE"] == null ? "" : Convert.ToString(dr["ACCATTRIBUTE"]).Trim();
                    model.ISENABLE = dr["ISENABLE"] == null ? false : Convert.ToBoolean(dr["ISENABLE"]);
                    model.ACCTYPE = dr["ACCTYPE"] == null ? "" : Convert.ToString(dr["ACCTYPE"]).Trim();
                    models.Add(model);
                }
                dr.Close();
            }

            return models;
        }
        /// <summary>
        /// Lists the distinct names of the chosen dimension, each paired with the account's DC. The
        /// names come from checked voucher lines of exactly strACCID in the query year with a
        /// non-zero amount after the exchange-rate fallback.
        /// </summary>
        public static List<SubjectAccountModel> GetSubject(string strCondition, string ACCDATEbgn,string ACCDATEend,
                                        string strCURRENCY,string strACCID,string strCustNAME,string strDeptName,string strSALE,string strITEMNAME,string strSubjectAccount
                                        , string userid, string usercode, string companyid)
        {
            List<SubjectAccountModel> models = new List<SubjectAccountModel>();
            T_ALL_DA tall = new T_ALL_DA();
            strACCID = QuoteLiteral(strACCID);
            strCustNAME = QuoteLiteral(strCustNAME);
            strDeptName = QuoteLiteral(strDeptName);
            strSALE = QuoteLiteral(strSALE);
            strITEMNAME = QuoteLiteral(strITEMNAME);
            string BeginACCDATE = ACCDATEbgn.Replace(" and ACCDATE='", "").Replace("'", "");
            string year = DateTime.Parse(BeginACCDATE + "-01").Year.ToString();
            string wherecounname = strCustNAME;
            if (!string.IsNullOrEmpty(strCustNAME))
            {
                wherecounname = " and CUSTOMERNAME='" + strCustNAME + "'";
            }
            string wherecdeptname = strDeptName;
            if (!string.IsNullOrEmpty(strDeptName))
            {
                wherecdeptname = " and DEPTNAME='" + strDeptName + "'";
            }
            string wherecsale = strSALE;
            if (!string.IsNullOrEmpty(strSALE))
            {
                wherecsale = " and SALE='" + strSALE + "'";
            }
            string wherecitemname = strITEMNAME;
            if (!string.IsNullOrEmpty(strITEMNAME))
            {
                wherecitemname = " and ITEMNAME='" + strITEMNAME + "'";
            }
            //科目核算 begin
            string WhereSubjectAccount = "";
            // Unlike GetDataListSQL, an empty or unknown label falls back to ACCNAME, so the query
            // always names a column.
            string indexSubjectAccount = "ACCNAME";//科目: the account itself
            if (!string.IsNullOrEmpty(strSubjectAccount))
            {
                if (strSubjectAccount.Trim() == "客户")
                {
                    WhereSubjectAccount = " and ISCORPACC=1";//客户
                    indexSubjectAccount = "CUSTOMERNAME";
                }
                else if (strSubjectAccount.Trim() == "部门")
                {
                    WhereSubjectAccount = " and ISDEPTACC=1";//部门
                    indexSubjectAccount = "DEPTNAME";
                }
                else if (strSubjectAccount.Trim() == "人员")
                {
                    WhereSubjectAccount = " and ISEMPLACC=1";//人员
                    indexSubjectAccount = "SALE";
                }
                else if (strSubjectAccount.Trim() == "项目")
                {
                    WhereSubjectAccount = " and ISITEMACC=1";//项目
                    indexSubjectAccount = "ITEMNAME";
                }
                else//科目
                {
                    WhereSubjectAccount = "";
                    indexSubjectAccount = "ACCNAME";
                }
            }
            //科目核算 end
            StringBuilder sb = new StringBuilder();
            // DC is looked up once for strACCID, so every returned pair carries the same DC. The
            // grouping therefore yields one row per distinct name.
            sb.Append("select [SubjectAccount],DC from (select ["+ indexSubjectAccount +"] as [SubjectAccount],(ACCYEAR+'-'+ACCMONTH) as ACCDATE,DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE ACCID='" + strACCID + "' and [YEAR]='" + year + "'),(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR,(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1" + wherecounname + wherecdeptname + wherecsale + wherecitemname + WhereSubjectAccount + " and ACCID='" + strACCID + "') as a where (DR<>0 OR CR<>0)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                sb.Append(" and " + strCondition);
            }
            // Grouping runs on the outer select, after the non-zero DR/CR filter and strCondition
            // have been applied.
            sb.Append(" group by [SubjectAccount],DC");
            DataSet datalist = tall.GetAllSQL(sb.ToString());
            if (datalist != null)
            {
                if (datalist.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < datalist.Tables[0].Rows.Count; i++)
                    {
                        SubjectAccountModel model = new SubjectAccountModel();
                        model.NAME = Convert.ToString(datalist.Tables[0].Rows[i]["SubjectAccount"]);
                        model.DC = Convert.ToString(datalist.Tables[0].Rows[i]["DC"]);
                        models.Add(model);
                    }
                }
            }
            return models;
        }
    }

}//namespace
