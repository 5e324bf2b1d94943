/*
 * Builds and runs a filtered report of unsettled receivable amounts per shipping bill, and returns
 * the rows as array text for the page. GetCompareSaleArrearageInfoList assembles one SQL
 * statement. The outer query lists each bill with its own unsettled RMB, USD, other and total
 * amounts. Four scalar subqueries repeat the same filters to give grand totals, which are copied
 * onto every row. Query parameters are created only in the outer filter section, but the
 * subqueries use the same placeholder names, so all five filter blocks must stay in step.
 * GetCompareSaleTEUInfo is a public entry point that passes the session company and the filters on
 * to GetCompareSaleTEUInfoList.
 */
#region using 命名空间

using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web.Mvc;
using Microsoft.Practices.EnterpriseLibrary.Data;


#endregion

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitPerCentController : Controller
    {
        #region 比较这个条件范围内的销售经理的和销售经理和同级同事的提奖

        /// <summary>
        /// 获取销售未结算金额明细
        /// </summary>
        /// <param name="companyID">公司ID</param>
        /// <param name="objName">销售</param>
        /// <param name="strOPLB">OP类别</param>
        /// <param name="strBSTYPE">业务类型</param>
        /// <param name="strSALES">销售员</param>
        /// <param name="strOP">OP员</param>
        /// <param name="strCUSTOMER">客户名称</param>
        /// <param name="strBSSOURCE">业务来源</param>
        /// <param name="strBSSOURCEDETAIL">业务来源明细</param>
        /// <param name="strVESSEL">船名</param>
        /// <param name="strVOYNO">航次</param>
        /// <param name="strEXPDATEBGN">图单日期从</param>
        /// <param name="strEXPDATEEND">图单日期到</param>
        /// <param name="strETDDATEBGN">开船日期从</param>
        /// <param name="strETDDATEEND">开船日期到</param>
        /// <param name="strACCDATEBGN">结算日期从</param>
        /// <param name="strACCDATEEND">结算日期到</param>
        /// <returns></returns>
        private string GetCompareSaleArrearageInfoList(string companyID, string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // Each SqlParameter is added exactly once, in the outer WHERE section, yet the four
            // subqueries use the same @names. This works because every subquery tests the same
            // condition as the outer block, so a placeholder appears only when its parameter is
            // also added. If one condition changes in only one place, the command references an
            // undeclared parameter and fails.
            ArrayList alParams = new ArrayList();
            var sbSql = new System.Text.StringBuilder();
            // Nothing in this method changes sqlWhere, so the step near the end always appends
            // "and 1=1", which does not narrow the result.
            string sqlWhere = "1=1";
            // Nulls become empty strings so the filter tests below can compare with "" without
            // null checks. objName is not normalised here; its own tests check for null directly.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";


            // Style 111 formats OPDATE as yyyy/mm/dd, and the first ten characters keep that whole
            // date. MONTHNAME therefore holds a day, not a month. The same expression is the first
            // sort key at the end.
            sbSql.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            sbSql.AppendLine("A.CUSTOMERNAME, ");
            sbSql.AppendLine("A.CNTRTOTAL, ");
            sbSql.AppendLine("A.PORTDISCHARGE, ");
            sbSql.AppendLine("A.OP, ");
            sbSql.AppendLine("A.SALE, ");
            sbSql.AppendLine("A.BSSOURCE, ");
            sbSql.AppendLine("A.BSTYPE, ");
            sbSql.AppendLine("A.LANE,  ");





            // Per-bill unsettled RMB is the RMB debit minus the settled RMB debit from the gain
            // summary row.
            sbSql.AppendLine("(B.RMBDR-B.STLRMBDR) AS RMBAMOUNT, ");
            // This subquery is not tied to the outer row. It sums unsettled RMB over every bill
            // that passes the same filters, so every output row carries the same grand total. It
            // tests only the RMB columns for null and has no "<>0" test, so it can count bills the
            // outer query drops. SUMRMBAMOUNT therefore need not equal the sum of the RMBAMOUNT
            // values shown.
            sbSql.AppendLine("(select SUM(B1.RMBDR-B1.STLRMBDR) from v_op_bill as A1 ");
            sbSql.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            sbSql.AppendLine("where A1.SALE is not NULL and B1.RMBDR is not NULL and B1.STLRMBDR is not NULL ");

            // An empty value and the literal strings "undefined" and "null" all mean no filter.
            // The same three-way test guards every filter below.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") //图单日期从
            {
                sbSql.AppendLine("and A1.OPDATE>=@EXPDATEBGN");
            }

            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") //图单日期到
            {
                // @EXPDATEEND is bound with " 23:59:59" appended in the outer block, so bills on
                // the end day itself still match.
                sbSql.AppendLine("and A1.OPDATE<=@EXPDATEEND");
            }

            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") //开船日期从
            {
                sbSql.AppendLine("and A1.ETD>=@ETDDATEBGN");
            }

            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") //开船日期到
            {
                sbSql.AppendLine("and A1.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") //结算月份从
            {
                sbSql.AppendLine("and A1.ACCDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") //结算月份到
            {
                sbSql.AppendLine("and A1.ACCDATE<=@ACCDATEEND");
            }

            // Customer, operator, type, vessel, voyage and source filters are exact equality
            // matches, not partial matches.
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSql.AppendLine("and A1.CUSTOMERNAME=@CUSTOMER");
            }





            // objName takes precedence over strSALES, and both bind the single @SALE placeholder.
            // objName is checked for null, "undefined" and "null" but not for empty, so an empty
            // objName still wins and filters on SALE equal to an empty string.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSql.AppendLine("and A1.SALE=@SALE ");
            }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSql.AppendLine("and A1.SALE=@SALE");
            }

            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSql.AppendLine("and A1.OP=@OP");
            }

            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A1.BSTYPE=@BSTYPE");
            }

            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSql.AppendLine("and A1.OPLBNAME=@OPLB");
            }

            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSql.AppendLine("and A1.VESSEL=@VESSEL");
            }

            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSql.AppendLine("and A1.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }

            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSql.AppendLine("and A1.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // Closes the RMB subquery. The trailing comma keeps the select list open for the USD
            // columns.
            sbSql.AppendLine(") as SUMRMBAMOUNT, ");

            // USD columns follow the same pattern as RMB: the per-bill unsettled amount first,
            // then a filtered grand total.
            sbSql.AppendLine("(B.USDDR-B.STLUSDDR) AS USDAMOUNT, ");
            sbSql.AppendLine("(select SUM(B2.USDDR-B2.STLUSDDR) from v_op_bill as A2 ");
            sbSql.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            // Only the USD columns are tested for null here, so the set of bills summed can differ
            // from the RMB and total subqueries.
            sbSql.AppendLine("where A2.SALE is not NULL and B2.USDDR is not NULL and B2.STLUSDDR is not NULL ");

            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") //图单日期从
            {
                sbSql.AppendLine("and A2.OPDATE>=@EXPDATEBGN");
            }

            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") //图单日期到
            {
                sbSql.AppendLine("and A2.OPDATE<=@EXPDATEEND");
            }

            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") //开船日期从
            {
                sbSql.AppendLine("and A2.ETD>=@ETDDATEBGN");
            }

            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") //开船日期到
            {
                sbSql.AppendLine("and A2.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") //结算月份从
            {
                sbSql.AppendLine("and A2.ACCDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") //结算月份到
            {
                sbSql.AppendLine("and A2.ACCDATE<=@ACCDATEEND");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSql.AppendLine("and A2.CUSTOMERNAME=@CUSTOMER");
            }



            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSql.AppendLine("and A2.SALE=@SALE ");
            }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSql.AppendLine("and A2.SALE=@SALE");
            }

            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSql.AppendLine("and A2.OP=@OP");
            }

            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A2.BSTYPE=@BSTYPE");
            }

            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSql.AppendLine("and A2.OPLBNAME=@OPLB");
            }

            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSql.AppendLine("and A2.VESSEL=@VESSEL");
            }

            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSql.AppendLine("and A2.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }

            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSql.AppendLine("and A2.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            sbSql.AppendLine(") as SUMUSDAMOUNT, ");

            // Other-currency unsettled amount, same debit-minus-settled form as the RMB and USD
            // columns.
            sbSql.AppendLine("(B.OTDR-B.STLOTDR) OTAMOUNT, ");
            // Grand total of other-currency arrears, computed with the same filters as the outer
            // query.
            sbSql.AppendLine("(select SUM(B4.OTDR-B4.STLOTDR) from v_op_bill as A4 ");
            sbSql.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            sbSql.AppendLine("where A4.SALE is not NULL and B4.OTDR is not NULL and B4.STLOTDR is not NULL ");

            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") //图单日期从
            {
                sbSql.AppendLine("and A4.OPDATE>=@EXPDATEBGN");
            }

            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") //图单日期到
            {
                sbSql.AppendLine("and A4.OPDATE<=@EXPDATEEND");
            }

            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") //开船日期从
            {
                sbSql.AppendLine("and A4.ETD>=@ETDDATEBGN");
            }

            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") //开船日期到
            {
                sbSql.AppendLine("and A4.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") //结算月份从
            {
                sbSql.AppendLine("and A4.ACCDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") //结算月份到
            {
                sbSql.AppendLine("and A4.ACCDATE<=@ACCDATEEND");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSql.AppendLine("and A4.CUSTOMERNAME=@CUSTOMER");
            }


            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSql.AppendLine("and A4.SALE=@SALE ");
            }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSql.AppendLine("and A4.SALE=@SALE");
            }

            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSql.AppendLine("and A4.OP=@OP");
            }

            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A4.BSTYPE=@BSTYPE");
            }

            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSql.AppendLine("and A4.OPLBNAME=@OPLB");
            }

            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSql.AppendLine("and A4.VESSEL=@VESSEL");
            }

            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSql.AppendLine("and A4.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }

            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSql.AppendLine("and A4.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            sbSql.AppendLine(") as SUMOTAMOUNT, ");
            // TTLAMOUNT is the unsettled total for the bill. It is the second sort key and is
            // rounded to two places when written out.
            sbSql.AppendLine("(B.TTLDR-B.STLTTLDR) TTLAMOUNT,  ");
            // Every outer row also meets all the conditions of this subquery, so the sum includes
            // at least that row and is never NULL for a returned row. This matters because
            // SUMTTLAMOUNT is passed to decimal.Parse, which would throw on the empty string
            // produced from a NULL.
            sbSql.AppendLine("(select SUM(B3.TTLDR-B3.STLTTLDR) from v_op_bill as A3 ");
            sbSql.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            sbSql.AppendLine("where A3.SALE is not NULL and B3.TTLDR is not NULL and B3.STLTTLDR is not NULL ");


            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") //图单日期从
            {
                sbSql.AppendLine("and A3.OPDATE>=@EXPDATEBGN");
            }

            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") //图单日期到
            {
                sbSql.AppendLine("and A3.OPDATE<=@EXPDATEEND");
            }

            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") //开船日期从
            {
                sbSql.AppendLine("and A3.ETD>=@ETDDATEBGN");
            }

            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") //开船日期到
            {
                sbSql.AppendLine("and A3.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") //结算月份从
            {
                sbSql.AppendLine("and A3.ACCDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") //结算月份到
            {
                sbSql.AppendLine("and A3.ACCDATE<=@ACCDATEEND");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSql.AppendLine("and A3.CUSTOMERNAME=@CUSTOMER");
            }

    

            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSql.AppendLine("and A3.SALE=@SALE ");
            }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSql.AppendLine("and A3.SALE=@SALE");
            }

            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSql.AppendLine("and A3.OP=@OP");
            }

            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A3.BSTYPE=@BSTYPE");
            }

            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSql.AppendLine("and A3.OPLBNAME=@OPLB");
            }

            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSql.AppendLine("and A3.VESSEL=@VESSEL");
            }

            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSql.AppendLine("and A3.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }

            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSql.AppendLine("and A3.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            sbSql.AppendLine(") as SUMTTLAMOUNT, ");

            // INPUTBY is the last column and has no trailing comma, which closes the select list
            // before FROM.
            sbSql.AppendLine("A.INPUTBY ");

            // Although this is a left join, the WHERE clause requires B columns to be non-null.
            // Bills without a matching gain summary row are therefore dropped, just as with an
            // inner join.
            sbSql.AppendLine("from v_op_bill as A ");
            sbSql.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            sbSql.AppendLine("where A.SALE is not NULL ");
            // Only bills with a nonzero unsettled total appear. For example, TTLDR 500 with
            // STLTTLDR 500 gives 0 and the bill is dropped; 500 with 300 gives 200 and the bill is
            // kept.
            sbSql.AppendLine("and B.TTLDR is not NULL and B.STLTTLDR is not NULL  and B.TTLDR-B.STLTTLDR<>0 ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") //图单日期从
            {
                sbSql.AppendLine("and A.OPDATE>=@EXPDATEBGN");
                // Start dates are bound as given, so a plain date compares from the start of that
                // day.
                alParams.Add(new SqlParameter("@EXPDATEBGN", strEXPDATEBGN ?? ""));
            }

            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") //图单日期到
            {
                sbSql.AppendLine("and A.OPDATE<=@EXPDATEEND");
                // A value D is bound as "D 23:59:59", so records timed during day D pass the upper
                // bound. The ETD and ACCDATE end dates below are handled the same way.
                alParams.Add(new SqlParameter("@EXPDATEEND", strEXPDATEEND + " 23:59:59"));
            }
         
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") //开船日期从
            {
                sbSql.AppendLine("and A.ETD>=@ETDDATEBGN");
                alParams.Add(new SqlParameter("@ETDDATEBGN", strETDDATEBGN ?? ""));
            }

            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") //开船日期到
            {
                sbSql.AppendLine("and A.ETD<=@ETDDATEEND");
                alParams.Add(new SqlParameter("@ETDDATEEND", strETDDATEEND + " 23:59:59"));
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") //结算日期从
            {
                sbSql.AppendLine("and A.ACCDATE>=@ACCDATEBGN");
                alParams.Add(new SqlParameter("@ACCDATEBGN", strACCDATEBGN ?? ""));
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") //结算日期到
            {
                sbSql.AppendLine("and A.ACCDATE<=@ACCDATEEND");
                alParams.Add(new SqlParameter("@ACCDATEEND", strACCDATEEND + " 23:59:59"));
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSql.AppendLine("and A.CUSTOMERNAME=@CUSTOMER");
                alParams.Add(new SqlParameter("@CUSTOMER", strCUSTOMER ?? ""));
            }

            // Only one of the two branches can run, so @SALE is added at most once even though
            // both branches use that name.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSql.AppendLine("and A.SALE=@SALE ");
                alParams.Add(new SqlParameter("@SALE", objName));
            }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSql.AppendLine("and A.SALE=@SALE");
                alParams.Add(new SqlParameter("@SALE", strSALES ?? ""));
            }

            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSql.AppendLine("and A.OP=@OP");
                alParams.Add(new SqlParameter("@OP", strOP ?? ""));
            }

            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A.BSTYPE=@BSTYPE");
                alParams.Add(new SqlParameter("@BSTYPE", strBSTYPE ?? ""));
            }

            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSql.AppendLine("and A.OPLBNAME=@OPLB");
                alParams.Add(new SqlParameter("@OPLB", strOPLB ?? ""));
            }

            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSql.AppendLine("and A.VESSEL=@VESSEL");
                alParams.Add(new SqlParameter("@VESSEL", strVESSEL ?? ""));
            }

            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSql.AppendLine("and A.VOYNO=@VOYNO");
                alParams.Add(new SqlParameter("@VOYNO", strVOYNO ?? ""));
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and A.BSSOURCE=@BSSOURCE");
                alParams.Add(new SqlParameter("@BSSOURCE", strBSSOURCE ?? ""));
            }

            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSql.AppendLine("and A.BSSOURCEDETAIL=@BSSOURCEDETAIL");
                alParams.Add(new SqlParameter("@BSSOURCEDETAIL", strBSSOURCEDETAIL ?? ""));
            }
           
            

            // sqlWhere is always "1=1" at this point, so this branch always runs.
            if (!string.IsNullOrEmpty(sqlWhere))
            {
                sbSql.AppendLine("and " + sqlWhere);
            }
            // Sorts by the yyyy/mm/dd date text, which orders chronologically as text, and then by
            // unsettled total in ascending order.
            sbSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            // With no name given, Enterprise Library's CreateDatabase returns the default database
            // from configuration.
            var db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            // These parameters satisfy every occurrence of their placeholders, in the outer query
            // and in all four subqueries.
            cmd.Parameters.AddRange(alParams.ToArray());
            string str = string.Empty;
            // The result is built by string concatenation into an array of objects whose keys are
            // written bare, as in a JavaScript object literal.
            str = "[";
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                int k = 1;
                while (dr.Read())
                {
                    // Each object is followed by a comma. The comma after the final object is
                    // removed once the loop ends.
                    str += "{";
                    // Text columns pass through EscapeJsonText. RMB, USD and other amounts use
                    // Convert.ToString, so a NULL amount becomes an empty string. The two total
                    // columns are rounded to two places away from zero: 12.345 becomes 12.35 and
                    // -0.125 becomes -0.13. Every value is written inside quotes, so all amounts
                    // reach the client as strings.
                    str += "MONTHNAME:\"" + EscapeJsonText(dr["MONTHNAME"]) + "\"," + "MBLNO:\"" + EscapeJsonText(dr["MBLNO"]) + "\"," + "CUSTOMERNAME:\"" + EscapeJsonText(dr["CUSTOMERNAME"]) + "\"," + "CNTRTOTAL:\"" + EscapeJsonText(dr["CNTRTOTAL"]) + "\"," + "PORTDISCHARGE:\"" + EscapeJsonText(dr["PORTDISCHARGE"]) + "\"," + "OP:\"" + EscapeJsonText(dr["OP"]) + "\"," + "SALE:\"" + EscapeJsonText(dr["SALE"]) + "\"," + "BSSOURCE:\"" + EscapeJsonText(dr["BSSOURCE"]) + "\"," +
    "BSTYPE:\"" + EscapeJsonText(dr["BSTYPE"]) + "\"," +
    "LANE:\"" + EscapeJsonText(dr["LANE"]) + "\"," +
    "RMBAMOUNT:\"" + Convert.ToString(dr["RMBAMOUNT"]) + "\"," +
    "SUMRMBAMOUNT:\"" + Convert.ToString(dr["SUMRMBAMOUNT"]) + "\"," +
    "USDAMOUNT:\"" + Convert.ToString(dr["USDAMOUNT"]) + "\"," +
    "SUMUSDAMOUNT:\"" + Convert.ToString(dr["SUMUSDAMOUNT"]) + "\"," +
    "OTAMOUNT:\"" + Convert.ToString(dr["OTAMOUNT"]) + "\"," +
    "SUMOTAMOUNT:\"" + Convert.ToString(dr["SUMOTAMOUNT"]) + "\"," +
    "TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\"," +
    "SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\"," +
    "INPUTBY:\"" + EscapeJsonText(dr["INPUTBY"]) + "\"";
                    str += "},";
                    k++;
                }
                dr.Close();
            } 
            // With no rows, str is just "[" (length 1), nothing is cut and the result is "[]".
            // Otherwise the trailing comma after the last object is removed.
            if (str.Length > 1)
            {
                str = str.Substring(0, str.Length - 1);
            }
            str += "]";
            return str;
        }

        /// <summary>
        /// Public entry point. It reads COMPANYID from the session through Convert.ToString, so a
        /// missing value becomes an empty string. It then passes that value and all filter
        /// arguments, in order, to GetCompareSaleTEUInfoList and returns that method's string
        /// unchanged.
        /// </summary>
        public string GetCompareSaleTEUInfo(string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            string strSQLResult = GetCompareSaleTEUInfoList(Convert.ToString(Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND);
            return strSQLResult;
        }
        #endregion
    }
}
