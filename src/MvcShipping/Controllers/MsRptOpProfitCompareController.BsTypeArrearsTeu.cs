/*
 * Builds the data for two per-bill comparison lists. One lists bills with the difference between
 * each DR column and its STL counterpart for RMB, USD, OT and TTL. The other lists bills with
 * their TEU. Every row also carries a grand total computed over the filtered bill set. Both list
 * builders assemble SQL text by appending one condition per supplied filter, bind every value
 * through AddCompareQueryParameters, and run the query through Enterprise Library's
 * DatabaseFactory. They turn the rows into a JavaScript array-of-objects string with unquoted
 * keys, and the public methods read COMPANYID from session and pass it on with the raw filters.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using System.Net.Mail;
using System.Net.Mime;
using CalbeRo.MvcShipping.Helper;
using WebSqlHelper;
namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 操作/OP單管理
    /// </summary>
    public partial class MsRptOpProfitCompareController : Controller
    {

        #region 指標三

        #region 每個帳單獲利對比

        /// <summary>
        /// Returns one object per bill from v_op_bill joined to v_op_gain_sum, keeping only bills
        /// whose TTLDR minus STLTTLDR is above zero. Each object holds the four per-bill
        /// differences and four column totals. Every filter is applied to the outer query and,
        /// repeated with its own alias, inside each total's subquery. A value of "", "undefined" or
        /// "null" means that filter is skipped. companyID is accepted but no data range is built
        /// from it here.
        /// </summary>
        private String GetCompareBsTypeArrearageInfoList(String companyID, String strOPYear, String strOPMonth, String strParam, String strBSSOURCE, String strSALE, String strBSTYPE, String strCUSTOMERNAME, String strLANE, String strOPLBNAME, String strACCDATEBGN, String strACCDATEEND)
        {

            #region 取得帳單金額

            System.Text.StringBuilder _strQry2 = new System.Text.StringBuilder();
            // An always-true condition. It is appended after the outer filters as "and 1=1", so it
            // leaves the outer where clause unchanged.
            String _strSql2 = "1=1";
            // A null would pass the later != "" tests and add a filter that binds an empty string.
            // Turning null into "" makes a missing value mean "no filter". strParam and strLANE
            // are not coalesced, so their tests check null explicitly.
            strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";

            // Style 111 renders OPDATE as yyyy/mm/dd, and the first ten characters keep the whole
            // day. Despite its alias, MONTHNAME therefore carries a full date.
            _strQry2.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            _strQry2.AppendLine("A.CUSTOMERNAME, ");
            _strQry2.AppendLine("A.CNTRTOTAL, ");
            _strQry2.AppendLine("A.PORTDISCHARGE, ");
            _strQry2.AppendLine("A.OP, ");
            _strQry2.AppendLine("A.SALE, ");
            _strQry2.AppendLine("A.BSSOURCE, ");
            _strQry2.AppendLine("A.BSTYPE, ");
            _strQry2.AppendLine("A.LANE,  ");
            // The per-bill RMB difference. The left join yields NULL here when the bill has no row
            // in v_op_gain_sum.
            _strQry2.AppendLine("(B.RMBDR-B.STLRMBDR) AS RMBAMOUNT, ");
            // This subquery does not reference the outer A, so it computes one total over all
            // matching bills and repeats it on every row. It repeats the outer filters but
            // requires non-null RMB columns instead of the outer TTL conditions. It has no "> 0"
            // condition, so bills whose TTL difference is zero or below are summed even though
            // they are not listed.
            _strQry2.AppendLine("(select SUM(B1.RMBDR-B1.STLRMBDR) from v_op_bill as A1 ");
            _strQry2.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            _strQry2.AppendLine("where A1.BSTYPE is not NULL and A1.BSTYPE<>'' and B1.RMBDR is not NULL and B1.STLRMBDR is not NULL ");
            //年份
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                // Characters 1 to 4 of the yyyy/mm/dd text give the year, so @OPYEAR must be four
                // digits.
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            //月份
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                // Characters 6 and 7 give a zero-padded month. "05" matches May, while "5" matches
                // nothing.
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                // OPDATE is compared with the bound string, so SQL Server converts it to a
                // date-time at midnight of the start day.
                _strQry2.AppendLine("and A1.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                // The concatenation turns an end day into that day at 23:59:59, so bills dated any
                // time on the end day are still included.
                _strQry2.AppendLine("and A1.OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                _strQry2.AppendLine("and A1.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                _strQry2.AppendLine("and A1.SALE=@SALE");
            }
            //營運類型
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                // The case choice runs in order. A usable strParam that does not look like
                // yyyy/m/d filters the bill type. A strParam such as "AB/C" also lands here
                // because it fails the pattern.
                _strQry2.AppendLine("and A1.BSTYPE=@PARAM");
            }
            else
            {
                // Only a strParam matching the yyyy/m/d pattern reaches this test with a slash.
                // Null, "", "undefined" and "null" contain none, so they fall through to the
                // strBSTYPE check.
                if (strParam != null && strParam.IndexOf("/") != -1)
                {
                    // Equality against a date string matches only OPDATE values exactly at
                    // midnight of that day.
                    _strQry2.AppendLine("and A1.OPDATE=@PARAM ");
                }
                else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    // strBSTYPE is consulted only when strParam supplies neither a bill type nor a
                    // date.
                    _strQry2.AppendLine("and A1.BSTYPE=@BSTYPE");
                }
            }
            //OP類型
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                // The OPLB column is filtered with the value bound as @OPLBNAME.
                _strQry2.AppendLine("and A1.OPLB=@OPLBNAME");
            }
            //航線
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                // strLANE was not coalesced, so its null test sits in the condition itself.
                _strQry2.AppendLine("and A1.LANE=@LANE ");
            }
            //結算來源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                _strQry2.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            // Closes the RMB total subquery. The alias names the JSON key read later.
            _strQry2.AppendLine(") as SUMRMBAMOUNT, ");

            // The per-bill USD difference. It is built the same way as the RMB one.
            _strQry2.AppendLine("(B.USDDR-B.STLUSDDR) AS USDAMOUNT, ");
            // The USD total repeats the RMB total's filter block with alias A2/B2. A filter added
            // to one block must be added to all five blocks, or the totals and the list will
            // describe different bill sets.
            _strQry2.AppendLine("(select SUM(B2.USDDR-B2.STLUSDDR) from v_op_bill as A2 ");
            _strQry2.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            _strQry2.AppendLine("where A2.BSTYPE is not NULL and A2.BSTYPE<>'' and B2.USDDR is not NULL and B2.STLUSDDR is not NULL ");
            //年份
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            //月份
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                _strQry2.AppendLine("and A2.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                _strQry2.AppendLine("and A2.OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                _strQry2.AppendLine("and A2.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                _strQry2.AppendLine("and A2.SALE=@SALE");
            }
            //營運類型
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                _strQry2.AppendLine("and A2.BSTYPE=@PARAM");
            }
            else
            {
                if (strParam != null && strParam.IndexOf("/") != -1)
                {
                    _strQry2.AppendLine("and A2.OPDATE=@PARAM ");
                }
                else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    _strQry2.AppendLine("and A2.BSTYPE=@BSTYPE");
                }
            }
            //OP類型
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                _strQry2.AppendLine("and A2.OPLB=@OPLBNAME");
            }
            //航線
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                _strQry2.AppendLine("and A2.LANE=@LANE ");
            }
            //結算來源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                _strQry2.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            // Closes the USD total subquery.
            _strQry2.AppendLine(") as SUMUSDAMOUNT, ");

            // The per-bill OT difference.
            _strQry2.AppendLine("(B.OTDR-B.STLOTDR) OTAMOUNT, ");
            // The OT total uses alias A4/B4 and requires non-null OT columns. It otherwise applies
            // the same filters as the other totals.
            _strQry2.AppendLine("(select SUM(B4.OTDR-B4.STLOTDR) from v_op_bill as A4 ");
            _strQry2.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            _strQry2.AppendLine("where A4.BSTYPE is not NULL and A4.BSTYPE<>'' and B4.OTDR is not NULL and B4.STLOTDR is not NULL ");
            //年份
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            //月份
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                _strQry2.AppendLine("and A4.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                _strQry2.AppendLine("and A4.OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                _strQry2.AppendLine("and A4.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                _strQry2.AppendLine("and A4.SALE=@SALE");
            }
            //營運類型
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                _strQry2.AppendLine("and A4.BSTYPE=@PARAM");
            }
            else
            {
                if (strParam != null && strParam.IndexOf("/") != -1)
                {
                    _strQry2.AppendLine("and A4.OPDATE=@PARAM ");
                }
                else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    _strQry2.AppendLine("and A4.BSTYPE=@BSTYPE");
                }
            }
            //OP類型
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                _strQry2.AppendLine("and A4.OPLB=@OPLBNAME");
            }
            //航線
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                _strQry2.AppendLine("and A4.LANE=@LANE ");
            }
            //結算來源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                _strQry2.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            // Closes the OT total subquery.
            _strQry2.AppendLine(") as SUMOTAMOUNT, ");

            // TTLAMOUNT is also the second sort key at the end of the query.
            _strQry2.AppendLine("(B.TTLDR-B.STLTTLDR) TTLAMOUNT,  ");
            // The TTL total uses alias A3/B3. Its non-null TTL conditions match the outer ones, so
            // every listed bill also counts in this sum.
            _strQry2.AppendLine("(select SUM(B3.TTLDR-B3.STLTTLDR) from v_op_bill as A3 ");
            _strQry2.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            _strQry2.AppendLine("where A3.BSTYPE is not NULL and A3.BSTYPE<>'' and B3.TTLDR is not NULL and B3.STLTTLDR is not NULL ");
            //年份
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            //月份
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                _strQry2.AppendLine("and A3.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                _strQry2.AppendLine("and A3.OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                _strQry2.AppendLine("and A3.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                _strQry2.AppendLine("and A3.SALE=@SALE");
            }
            //營運類型
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                _strQry2.AppendLine("and A3.BSTYPE=@PARAM");
            }
            else
            {
                if (strParam != null && strParam.IndexOf("/") != -1)
                {
                    _strQry2.AppendLine("and A3.OPDATE=@PARAM ");
                }
                else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    _strQry2.AppendLine("and A3.BSTYPE=@BSTYPE");
                }
            }
            //OP類型
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                _strQry2.AppendLine("and A3.OPLB=@OPLBNAME");
            }
            //航線
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                _strQry2.AppendLine("and A3.LANE=@LANE ");
            }
            //結算來源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                _strQry2.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            // Closes the TTL total subquery.
            _strQry2.AppendLine(") as SUMTTLAMOUNT, ");


            _strQry2.AppendLine("A.INPUTBY ");
            // The outer query: one row per bill in v_op_bill, with its gain figures from
            // v_op_gain_sum.
            _strQry2.AppendLine("from v_op_bill as A ");
            _strQry2.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            // Bills with no bill type are excluded here and in every total.
            _strQry2.AppendLine("where A.BSTYPE is not NULL and A.BSTYPE<>'' ");
            // Only bills with a TTL difference above zero are listed. For example, TTLDR 500 and
            // STLTTLDR 500 gives 0, so that bill is dropped from the list but still counted in the
            // totals.
            _strQry2.AppendLine("and B.TTLDR is not NULL and B.STLTTLDR is not NULL and B.TTLDR-B.STLTTLDR>0  ");
            //年份
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            //月份
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                _strQry2.AppendLine("and A.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                _strQry2.AppendLine("and A.OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                _strQry2.AppendLine("and A.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                _strQry2.AppendLine("and A.SALE=@SALE");
            }
            //營運類型
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                _strQry2.AppendLine("and A.BSTYPE=@PARAM");
            }
            else
            {
                if (strParam != null && strParam.IndexOf("/") != -1)
                {
                    _strQry2.AppendLine("and A.OPDATE=@PARAM ");
                }
                else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    _strQry2.AppendLine("and A.BSTYPE=@BSTYPE");
                }
            }
            //OP類型
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                _strQry2.AppendLine("and A.OPLB=@OPLBNAME");
            }
            //航線
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                _strQry2.AppendLine("and A.LANE=@LANE ");
            }
            //結算來源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                _strQry2.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            // _strSql2 is never empty in this method, so this always appends the always-true
            // condition.
            if (!string.IsNullOrEmpty(_strSql2))
            {
                _strQry2.AppendLine("and " + _strSql2);
            }
            // Rows are sorted by day, then by ascending TTL difference within a day.
            _strQry2.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            #endregion

            // Uses the default database configured for Enterprise Library.
            Database _db = DatabaseFactory.CreateDatabase();
            DbCommand _cmd2 = _db.GetSqlStringCommand(_strQry2.ToString());
            // Binds all eleven parameters whatever conditions were emitted, so the builders above
            // need not track which placeholders appear in the text.
            AddCompareQueryParameters(_db, _cmd2, strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);

            #region 取得明細資料

            // The result is a JavaScript literal with unquoted keys and every value in double
            // quotes. The client must read it as script rather than strict JSON.
            String strVarData = String.Empty;
            strVarData = "[";

            using (IDataReader _drSend = _db.ExecuteReader(_cmd2))
            {
                // i is counted per row but does not affect the output.
                int i = 1;
                while (_drSend.Read())
                {
                    strVarData += "{";
                    // MONTHNAME is built only from digits and slashes, so it is written without
                    // passing through ToJsonText.
                    strVarData += "MONTHNAME:\"" + Convert.ToString(_drSend["MONTHNAME"]) + "\"";
                    strVarData += ",MBLNO:\"" + ToJsonText(_drSend["MBLNO"]) + "\"";
                    strVarData += ",CUSTOMERNAME:\"" + ToJsonText(_drSend["CUSTOMERNAME"]) + "\"";
                    strVarData += ",CNTRTOTAL:\"" + ToJsonText(_drSend["CNTRTOTAL"]) + "\"";
                    strVarData += ",PORTDISCHARGE:\"" + ToJsonText(_drSend["PORTDISCHARGE"]) + "\"";
                    strVarData += ",OP:\"" + ToJsonText(_drSend["OP"]) + "\"";
                    strVarData += ",SALE:\"" + ToJsonText(_drSend["SALE"]) + "\"";
                    strVarData += ",BSSOURCE:\"" + ToJsonText(_drSend["BSSOURCE"]) + "\"";
                    strVarData += ",BSTYPE:\"" + ToJsonText(_drSend["BSTYPE"]) + "\"";
                    strVarData += ",LANE:\"" + ToJsonText(_drSend["LANE"]) + "\"";
                    // The currency amounts are plain numbers from SQL and are written as
                    // Convert.ToString renders them.
                    strVarData += ",RMBAMOUNT:\"" + Convert.ToString(_drSend["RMBAMOUNT"]) + "\"";
                    strVarData += ",SUMRMBAMOUNT:\"" + Convert.ToString(_drSend["SUMRMBAMOUNT"]) + "\"";
                    strVarData += ",USDAMOUNT:\"" + Convert.ToString(_drSend["USDAMOUNT"]) + "\"";
                    strVarData += ",SUMUSDAMOUNT:\"" + Convert.ToString(_drSend["SUMUSDAMOUNT"]) + "\"";
                    strVarData += ",OTAMOUNT:\"" + Convert.ToString(_drSend["OTAMOUNT"]) + "\"";
                    strVarData += ",SUMOTAMOUNT:\"" + Convert.ToString(_drSend["SUMOTAMOUNT"]) + "\"";
                    // The where clause guarantees a non-null TTL difference, so parsing cannot see
                    // an empty string. Rounding is away from zero: 12.345 gives 12.35 and -12.345
                    // gives -12.35.
                    strVarData += ",TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(_drSend["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\"";
                    // Every listed bill satisfies the TTL total's filters, so the sum is non-null
                    // whenever a row exists. It is rounded the same way as TTLAMOUNT.
                    strVarData += ",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(_drSend["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\"";
                    strVarData += ",INPUTBY:\"" + ToJsonText(_drSend["INPUTBY"]) + "\"";
                    // Each object ends with a comma, and the trailing one is removed after the
                    // loop.
                    strVarData += "}" + ",";
                    i++;
                }
                _drSend.Close();
            }

            // With no rows the string is still "[", no comma is removed, and the result is "[]".
            if (strVarData.EndsWith(","))
            {
                strVarData = strVarData.Substring(0, strVarData.Length - 1);
            }
            strVarData += "]";

            #endregion

            return strVarData;
        }

        /// <summary>
        /// 查詢本年度各營運類型TEU對比
        /// </summary>
        /// <param name="strOPYear"></param>
        /// <returns></returns>
        public String GetCompareBsTypeTEUInfo(String strOPYear, String strOPMonth, String strParam, String strBSSOURCE, String strSALE, String strBSTYPE, String strCUSTOMERNAME, String strLANE, String strOPLBNAME, String strACCDATEBGN, String strACCDATEEND)
        {
            // Takes the company from session instead of the request and returns the TEU list
            // unchanged.
            String strVarData = GetCompareBsTypeTEUInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return strVarData;
        }

        /// <summary>
        /// 查詢本年度各營運類型TEU
        /// </summary>
        /// <param name="strOPYear"></param>
        /// <returns></returns>
        private String GetCompareBsTypeTEUInfoList(String companyID, String strOPYear, String strOPMonth, String strParam, String strBSSOURCE, String strSALE, String strBSTYPE, String strCUSTOMERNAME, String strLANE, String strOPLBNAME, String strACCDATEBGN, String strACCDATEEND)
        {

            #region 取得帳單金額

            System.Text.StringBuilder _strQry2 = new System.Text.StringBuilder();
            // The user's data range (own, department or company bills), as SumListData reads it; it names
            // the bill B, so both the total and the list below read v_op_bill as B.
            String _strSql2 = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), companyID);
            // Null inputs are turned into "" so they mean "no filter", as in the bill-amount list.
            strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";

            // No join is made here: every column comes from v_op_bill, and the whole day is kept
            // under MONTHNAME.
            _strQry2.AppendLine("select SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10) MONTHNAME,MBLNO,  ");
            _strQry2.AppendLine("CUSTOMERNAME, ");
            _strQry2.AppendLine("CNTRTOTAL, ");
            _strQry2.AppendLine("PORTDISCHARGE, ");
            _strQry2.AppendLine("OP, ");
            _strQry2.AppendLine("SALE, ");
            _strQry2.AppendLine("BSSOURCE, ");
            _strQry2.AppendLine("BSTYPE, ");
            _strQry2.AppendLine("LANE,  ");
            // The bill's own TEU, returned as text through ToJsonText.
            _strQry2.AppendLine("TEU,  ");
            _strQry2.AppendLine("INPUTBY, ");
            // The inner table reuses the alias B, so its unqualified columns resolve to the inner
            // rows. The sum is therefore one total over all matching bills, repeated on each row.
            _strQry2.AppendLine("(select SUM(TEU) from v_op_bill as B ");
            _strQry2.AppendLine("where BSTYPE is not NULL and BSTYPE<>'' ");
            // Bills with no TEU value are left out of both the total and the list.
            _strQry2.AppendLine("and TEU is not NULL and TEU<>'' ");
            //年份
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            //月份
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                _strQry2.AppendLine("and OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                _strQry2.AppendLine("and OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                _strQry2.AppendLine("and CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                _strQry2.AppendLine("and SALE=@SALE");
            }
            //營運類型
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                // The same order of choice as the bill-amount list applies: a non-date strParam
                // filters bill type, a yyyy/m/d strParam filters OPDATE, and otherwise strBSTYPE
                // is used.
                _strQry2.AppendLine("and BSTYPE=@PARAM");
            }
            else
            {
                if (strParam != null && strParam.IndexOf("/") != -1)
                {
                    _strQry2.AppendLine("and OPDATE=@PARAM ");
                }
                else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    _strQry2.AppendLine("and BSTYPE=@BSTYPE");
                }
            }
            //OP類型
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                _strQry2.AppendLine("and OPLB=@OPLBNAME");
            }
            //航線
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                _strQry2.AppendLine("and LANE=@LANE ");
            }
            //結算來源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                _strQry2.AppendLine("and BSSOURCE=@BSSOURCE");
            }
            // Unlike the bill-amount totals, this total also applies the user's data range. The
            // total then covers exactly the bills the list returns, so TEUAMOUNT equals the sum of
            // the listed TEU values.
            if (!string.IsNullOrEmpty(_strSql2))
            {
                _strQry2.AppendLine("and " + _strSql2);
            }
            // Closes the TEU total subquery.
            _strQry2.AppendLine(") as TEUAMOUNT ");
            // The outer query lists the bills themselves. Its filter block must stay identical to
            // the subquery's to keep the total matching the rows.
            _strQry2.AppendLine("from v_op_bill as B ");
            _strQry2.AppendLine("where BSTYPE is not NULL and BSTYPE<>'' ");
            _strQry2.AppendLine("and TEU is not NULL and TEU<>'' ");
            //年份
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                // The year is characters 1 to 4 of yyyy/mm/dd, and the month below needs two
                // digits, such as "05".
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            //月份
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                _strQry2.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                _strQry2.AppendLine("and OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                // The end day is widened to 23:59:59 so bills dated on that day remain.
                _strQry2.AppendLine("and OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                _strQry2.AppendLine("and CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                _strQry2.AppendLine("and SALE=@SALE");
            }
            //營運類型
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                _strQry2.AppendLine("and BSTYPE=@PARAM");
            }
            else
            {
                if (strParam != null && strParam.IndexOf("/") != -1)
                {
                    _strQry2.AppendLine("and OPDATE=@PARAM ");
                }
                else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
                {
                    _strQry2.AppendLine("and BSTYPE=@BSTYPE");
                }
            }
            //OP類型
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                _strQry2.AppendLine("and OPLB=@OPLBNAME");
            }
            //航線
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                _strQry2.AppendLine("and LANE=@LANE ");
            }
            //結算來源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                _strQry2.AppendLine("and BSSOURCE=@BSSOURCE");
            }
            if (!string.IsNullOrEmpty(_strSql2))
            {
                // The data range restricts the listed rows just as it restricts the total.
                _strQry2.AppendLine("and " + _strSql2);
            }
            // Rows are sorted by day, then by TEU within each day.
            _strQry2.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10),TEU ");
            #endregion

            Database _db = DatabaseFactory.CreateDatabase();
            DbCommand _cmd2 = _db.GetSqlStringCommand(_strQry2.ToString());
            // The same eleven parameters are bound as for the bill-amount list. Names the text
            // does not use are still added.
            AddCompareQueryParameters(_db, _cmd2, strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);

            #region 取得明細資料

            String strVarData = String.Empty;
            strVarData = "[";

            using (IDataReader _drSend = _db.ExecuteReader(_cmd2))
            {
                int i = 1;
                while (_drSend.Read())
                {
                    // Each row becomes one object, with the same trailing-comma handling as the
                    // bill-amount list.
                    strVarData += "{";
                    strVarData += "MONTHNAME:\"" + Convert.ToString(_drSend["MONTHNAME"]) + "\"";
                    strVarData += ",MBLNO:\"" + ToJsonText(_drSend["MBLNO"]) + "\"";
                    strVarData += ",CUSTOMERNAME:\"" + ToJsonText(_drSend["CUSTOMERNAME"]) + "\"";
                    strVarData += ",CNTRTOTAL:\"" + ToJsonText(_drSend["CNTRTOTAL"]) + "\"";
                    strVarData += ",PORTDISCHARGE:\"" + ToJsonText(_drSend["PORTDISCHARGE"]) + "\"";
                    strVarData += ",OP:\"" + ToJsonText(_drSend["OP"]) + "\"";
                    strVarData += ",SALE:\"" + ToJsonText(_drSend["SALE"]) + "\"";
                    strVarData += ",BSSOURCE:\"" + ToJsonText(_drSend["BSSOURCE"]) + "\"";
                    strVarData += ",BSTYPE:\"" + ToJsonText(_drSend["BSTYPE"]) + "\"";
                    strVarData += ",LANE:\"" + ToJsonText(_drSend["LANE"]) + "\"";
                    strVarData += ",TEU:\"" + ToJsonText(_drSend["TEU"]) + "\"";
                    strVarData += ",INPUTBY:\"" + ToJsonText(_drSend["INPUTBY"]) + "\"";
                    // The total is written as SQL returned it, with no rounding, unlike the TTL
                    // values in the bill-amount list.
                    strVarData += ",TEUAMOUNT:\"" + Convert.ToString(_drSend["TEUAMOUNT"]) + "\"";
                    strVarData += "}" + ",";
                    i++;
                }
                _drSend.Close();
            }

            // An empty result still yields "[]".
            if (strVarData.EndsWith(","))
            {
                strVarData = strVarData.Substring(0, strVarData.Length - 1);
            }
            strVarData += "]";

            #endregion

            return strVarData;
        }

        /// <summary>
        /// 加入查詢條件參數
        /// </summary>
        private void AddCompareQueryParameters(Database _db, DbCommand _cmd, String strOPYear, String strOPMonth, String strParam, String strBSSOURCE, String strSALE, String strBSTYPE, String strCUSTOMERNAME, String strLANE, String strOPLBNAME, String strACCDATEBGN, String strACCDATEEND)
        {
            // Every parameter is typed as a string. SQL Server converts it where it is compared
            // with OPDATE, and null inputs are sent as "".
            _db.AddInParameter(_cmd, "@OPYEAR", DbType.String, strOPYear ?? "");
            _db.AddInParameter(_cmd, "@OPMONTH", DbType.String, strOPMonth ?? "");
            _db.AddInParameter(_cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            _db.AddInParameter(_cmd, "@ACCDATEEND", DbType.String, strACCDATEEND ?? "");
            _db.AddInParameter(_cmd, "@CUSTOMERNAME", DbType.String, strCUSTOMERNAME ?? "");
            _db.AddInParameter(_cmd, "@SALE", DbType.String, strSALE ?? "");
            // @PARAM carries either a bill type or a yyyy/m/d date, depending on which branch
            // emitted it.
            _db.AddInParameter(_cmd, "@PARAM", DbType.String, strParam ?? "");
            _db.AddInParameter(_cmd, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            _db.AddInParameter(_cmd, "@OPLBNAME", DbType.String, strOPLBNAME ?? "");
            _db.AddInParameter(_cmd, "@LANE", DbType.String, strLANE ?? "");
            _db.AddInParameter(_cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
        }

        #endregion

        #region 每個客戶獲利對比

        /// <summary>
        /// 查詢本年度客戶獲利對比
        /// </summary>
        /// <param name="strOPYear"></param>
        /// <returns></returns>
        public String GetCompareCustomerGainInfo(String strOPYear, String strOPMonth, String strParam, String strBSSOURCE, String strSALE, String strBSTYPE, String strCUSTOMERNAME, String strLANE, String strOPLBNAME, String strACCDATEBGN, String strACCDATEEND)
        {
            // Passes the session company and all request filters to GetCompareCustomerGainInfoList
            // and returns its string as is.
            String strVarData = GetCompareCustomerGainInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return strVarData;
        }

        #endregion


        #endregion
    }
}
