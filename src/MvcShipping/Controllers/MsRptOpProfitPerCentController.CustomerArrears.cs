/*
 * Builds and runs a customer-arrears query and returns the rows as a string holding a
 * JavaScript-style array of object literals. The private list method assembles SQL text from
 * optional filters. A filter is added only when its value is not empty, "undefined" or "null". The
 * method binds every filter as a parameter, reads the rows and writes each one out by hand. The
 * same filter block appears in four scalar subqueries and in the outer WHERE, so a filter change
 * has to be made in all five places. The public method reads the company id from session and
 * forwards its filters to GetCompareCustomerTEUInfoList.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using CalbeRo.MvcShipping.Helper;
using System.Security.Cryptography;
using CalbeRo.MvcShipping.Models;
using CalbeRo;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;

namespace CalbeRo.MvcShipping.Controllers
{
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public partial class MsRptOpProfitPerCentController : Controller
    {
        /// <summary>
        /// 获取客户欠费清单
        /// </summary>
        /// <returns></returns>
        private string GetCompareCustomerArrearageInfoList(
            string companyID,string objName,string strOPLB, string strBSTYPE, string strSALES, 
            string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, 
            string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, 
            string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // The SQL text is assembled strictly in order: select columns with four grand-total
            // subqueries, then FROM/JOIN, outer filters, the userID clause and ORDER BY. Each
            // AppendLine relies on the text before it, so moving a fragment breaks the statement.
            StringBuilder strBuilder = new StringBuilder();
            // Appended below as "and 1=1", a condition that is always true, so the clause changes
            // nothing while userID holds this value.
            string userID = "1=1";
            // Null inputs become "" so the filter tests below can use != without a null check;
            // objName is not normalised here and is tested for null on its own.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            // CONVERT style 111 renders OPDATE as yyyy/mm/dd, and keeping the first 10 characters
            // gives a fixed-width date string, which is what MONTHNAME holds and what ORDER BY
            // sorts on.
            strBuilder.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            strBuilder.AppendLine("A.CUSTOMERNAME, ");
            strBuilder.AppendLine("A.CNTRTOTAL, ");
            strBuilder.AppendLine("A.PORTDISCHARGE, ");
            strBuilder.AppendLine("A.OP, ");
            strBuilder.AppendLine("A.SALE, ");
            strBuilder.AppendLine("A.BSSOURCE, ");
            strBuilder.AppendLine("A.BSTYPE, ");
            strBuilder.AppendLine("A.LANE,  ");
            // Per-row outstanding RMB is debit minus settled: RMBDR 1500 with STLRMBDR 1000 gives
            // RMBAMOUNT 500.
            strBuilder.AppendLine("(B.RMBDR-B.STLRMBDR) AS RMBAMOUNT, ");
            // Uncorrelated scalar subquery with its own aliases A1/B1 so it does not clash with
            // the outer A/B. It yields one grand total that is repeated on every row. It does not
            // carry the outer TTL<>0 condition, so the total can include bills that are not listed
            // as rows.
            strBuilder.AppendLine("(select SUM(B1.RMBDR-B1.STLRMBDR) from v_op_bill as A1 ");
            strBuilder.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            // The not-NULL tests on B1 columns drop bills with no matching v_op_gain_sum row, so
            // the left join acts like an inner join here.
            strBuilder.AppendLine("where A1.CUSTOMERNAME is not NULL and B1.RMBDR is not NULL and B1.STLRMBDR is not NULL ");
            // Each optional filter is appended only when its value is non-empty and is not the
            // literal text "undefined" or "null". The value itself is bound later as a parameter
            // and never concatenated into the SQL.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null"){strBuilder.AppendLine("and A1.OPDATE>=@EXPDATEBGN");}
            // End-of-range filters use <=, and the bound value gets " 23:59:59" appended below so
            // the whole end day is included.
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null"){strBuilder.AppendLine("and A1.OPDATE<=@EXPDATEEND");}
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null"){strBuilder.AppendLine("and A1.ETD>=@ETDDATEBGN");}
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null"){strBuilder.AppendLine("and A1.ETD<=@ETDDATEEND");}
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null"){strBuilder.AppendLine("and A1.ACCDATE>=@ACCDATEBGN");}
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null"){strBuilder.AppendLine("and A1.ACCDATE<=@ACCDATEEND");}
            // objName takes precedence over strCUSTOMER: when objName passes, the customer filter
            // is skipped. Unlike the other filters, objName is not tested against "", so an empty
            // objName still adds this condition. The single & evaluates every operand, and none of
            // them throws on null.
            if (objName != "undefined" & objName != null & objName != "null"){strBuilder.AppendLine("and A1.CUSTOMERNAME=@OBJNAME ");}
            else if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null") { strBuilder.AppendLine("and A1.CUSTOMERNAME=@CUSTOMER"); }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null"){strBuilder.AppendLine("and A1.SALE=@SALES");}
            if (strOP != "" && strOP != "undefined" && strOP != "null"){strBuilder.AppendLine("and A1.OP=@OP");}
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null"){strBuilder.AppendLine("and A1.BSTYPE=@BSTYPE");}
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null"){strBuilder.AppendLine("and A1.OPLBNAME=@OPLB");}
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null"){strBuilder.AppendLine("and A1.VESSEL=@VESSEL");}
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null"){strBuilder.AppendLine("and A1.VOYNO=@VOYNO");}
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null"){strBuilder.AppendLine("and A1.BSSOURCE=@BSSOURCE");}
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null" ){strBuilder.AppendLine("and A1.BSSOURCEDETAIL=@BSSOURCEDETAIL");}
            // Closes the RMB subquery; the reader loop reads its alias SUMRMBAMOUNT by name.
            strBuilder.AppendLine(") as SUMRMBAMOUNT, ");
          // Per-row outstanding USD, using the same debit-minus-settled rule as RMB.
          strBuilder.AppendLine("(B.USDDR-B.STLUSDDR) AS USDAMOUNT, ");
          // USD grand total. Its filter block has to match the other subqueries and the outer
          // WHERE, or the totals will cover a different set of bills than the rows.
          strBuilder.AppendLine("(select SUM(B2.USDDR-B2.STLUSDDR) from v_op_bill as A2 ");
            strBuilder.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            strBuilder.AppendLine("where A2.CUSTOMERNAME is not NULL and B2.USDDR is not NULL and B2.STLUSDDR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") { strBuilder.AppendLine("and A2.OPDATE>=@EXPDATEBGN"); }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") { strBuilder.AppendLine("and A2.OPDATE<=@EXPDATEEND"); }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") { strBuilder.AppendLine("and A2.ETD>=@ETDDATEBGN"); }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") { strBuilder.AppendLine("and A2.ETD<=@ETDDATEEND"); }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") { strBuilder.AppendLine("and A2.ACCDATE>=@ACCDATEBGN"); }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") { strBuilder.AppendLine("and A2.ACCDATE<=@ACCDATEEND"); }
            if (objName != "undefined" & objName != null & objName != "null") { strBuilder.AppendLine("and A2.CUSTOMERNAME=@OBJNAME "); }
            else if(strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null") { strBuilder.AppendLine("and A2.CUSTOMERNAME=@CUSTOMER"); }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null") { strBuilder.AppendLine("and A2.SALE=@SALES"); }
            if (strOP != "" && strOP != "undefined" && strOP != "null") { strBuilder.AppendLine("and A2.OP=@OP"); }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null") { strBuilder.AppendLine("and A2.BSTYPE=@BSTYPE"); }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null") { strBuilder.AppendLine("and A2.OPLBNAME=@OPLB"); }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null") { strBuilder.AppendLine("and A2.VESSEL=@VESSEL"); }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null") { strBuilder.AppendLine("and A2.VOYNO=@VOYNO"); }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null") { strBuilder.AppendLine("and A2.BSSOURCE=@BSSOURCE"); }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null") { strBuilder.AppendLine("and A2.BSSOURCEDETAIL=@BSSOURCEDETAIL"); }
            strBuilder.AppendLine(") as SUMUSDAMOUNT, ");
            // Per-row outstanding OT amount, debit minus settled.
            strBuilder.AppendLine("(B.OTDR-B.STLOTDR) OTAMOUNT, ");
            // OT grand total. The aliases here are A4/B4 while the TTL subquery uses A3/B3, so
            // alias numbers do not follow column order.
            strBuilder.AppendLine("(select SUM(B4.OTDR-B4.STLOTDR) from v_op_bill as A4 ");
          strBuilder.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
          strBuilder.AppendLine("where A4.CUSTOMERNAME is not NULL and B4.OTDR is not NULL and B4.STLOTDR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") { strBuilder.AppendLine("and A4.OPDATE>=@EXPDATEBGN"); }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") { strBuilder.AppendLine("and A4.OPDATE<=@EXPDATEEND"); }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") { strBuilder.AppendLine("and A4.ETD>=@ETDDATEBGN"); }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") { strBuilder.AppendLine("and A4.ETD<=@ETDDATEEND"); }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") { strBuilder.AppendLine("and A4.ACCDATE>=@ACCDATEBGN"); }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") { strBuilder.AppendLine("and A4.ACCDATE<=@ACCDATEEND"); }
            if (objName != "undefined" & objName != null & objName != "null") { strBuilder.AppendLine("and A4.CUSTOMERNAME=@OBJNAME "); }
            else if(strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null") { strBuilder.AppendLine("and A4.CUSTOMERNAME=@CUSTOMER"); }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null") { strBuilder.AppendLine("and A4.SALE=@SALES"); }
            if (strOP != "" && strOP != "undefined" && strOP != "null") { strBuilder.AppendLine("and A4.OP=@OP"); }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null") { strBuilder.AppendLine("and A4.BSTYPE=@BSTYPE"); }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null") { strBuilder.AppendLine("and A4.OPLBNAME=@OPLB"); }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null") { strBuilder.AppendLine("and A4.VESSEL=@VESSEL"); }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null") { strBuilder.AppendLine("and A4.VOYNO=@VOYNO"); }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null") { strBuilder.AppendLine("and A4.BSSOURCE=@BSSOURCE"); }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null") { strBuilder.AppendLine("and A4.BSSOURCEDETAIL=@BSSOURCEDETAIL"); }
            strBuilder.AppendLine(") as SUMOTAMOUNT, ");
          // Per-row outstanding total. The outer WHERE requires it to be non-zero, and the reader
          // rounds it to two decimals.
          strBuilder.AppendLine("(B.TTLDR-B.STLTTLDR) TTLAMOUNT,  ");
            // TTL grand total over the same filters; the reader parses and rounds it like
            // TTLAMOUNT.
            strBuilder.AppendLine("(select SUM(B3.TTLDR-B3.STLTTLDR) from v_op_bill as A3 ");
          strBuilder.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
          strBuilder.AppendLine("where A3.CUSTOMERNAME is not NULL and B3.TTLDR is not NULL and B3.STLTTLDR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") { strBuilder.AppendLine("and A3.OPDATE>=@EXPDATEBGN"); }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") { strBuilder.AppendLine("and A3.OPDATE<=@EXPDATEEND"); }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") { strBuilder.AppendLine("and A3.ETD>=@ETDDATEBGN"); }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") { strBuilder.AppendLine("and A3.ETD<=@ETDDATEEND"); }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") { strBuilder.AppendLine("and A3.ACCDATE>=@ACCDATEBGN"); }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") { strBuilder.AppendLine("and A3.ACCDATE<=@ACCDATEEND"); }
            if (objName != "undefined" & objName != null & objName != "null") { strBuilder.AppendLine("and A3.CUSTOMERNAME=@OBJNAME "); }
            else if(strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null") { strBuilder.AppendLine("and A3.CUSTOMERNAME=@CUSTOMER"); }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null") { strBuilder.AppendLine("and A3.SALE=@SALES"); }
            if (strOP != "" && strOP != "undefined" && strOP != "null") { strBuilder.AppendLine("and A3.OP=@OP"); }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null") { strBuilder.AppendLine("and A3.BSTYPE=@BSTYPE"); }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null") { strBuilder.AppendLine("and A3.OPLBNAME=@OPLB"); }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null") { strBuilder.AppendLine("and A3.VESSEL=@VESSEL"); }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null") { strBuilder.AppendLine("and A3.VOYNO=@VOYNO"); }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null") { strBuilder.AppendLine("and A3.BSSOURCE=@BSSOURCE"); }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null") { strBuilder.AppendLine("and A3.BSSOURCEDETAIL=@BSSOURCEDETAIL"); }
            strBuilder.AppendLine(") as SUMTTLAMOUNT, ");
            // INPUTBY is the last select column, so it has no trailing comma before FROM.
            strBuilder.AppendLine("A.INPUTBY ");
            strBuilder.AppendLine("from v_op_bill as A ");
            strBuilder.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            // A bill is listed only if it has a customer name, non-null TTL columns and a non-zero
            // outstanding total; negative balances pass <>0 and are listed too.
            strBuilder.AppendLine("where A.CUSTOMERNAME is not NULL ");
            strBuilder.AppendLine("and B.TTLDR is not NULL and B.STLTTLDR is not NULL  and B.TTLDR-B.STLTTLDR<>0 ");
            // Same filter block as in the subqueries, applied to the outer aliases A/B.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") { strBuilder.AppendLine("and A.OPDATE>=@EXPDATEBGN"); }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") { strBuilder.AppendLine("and A.OPDATE<=@EXPDATEEND"); }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") { strBuilder.AppendLine("and A.ETD>=@ETDDATEBGN"); }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") { strBuilder.AppendLine("and A.ETD<=@ETDDATEEND"); }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") { strBuilder.AppendLine("and A.ACCDATE>=@ACCDATEBGN"); }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") { strBuilder.AppendLine("and A.ACCDATE<=@ACCDATEEND"); }
            if (objName != "undefined" & objName != null & objName != "null") { strBuilder.AppendLine("and A.CUSTOMERNAME=@OBJNAME "); }
            else if(strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null") { strBuilder.AppendLine("and A.CUSTOMERNAME=@CUSTOMER"); }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null") { strBuilder.AppendLine("and A.SALE=@SALES"); }
            if (strOP != "" && strOP != "undefined" && strOP != "null") { strBuilder.AppendLine("and A.OP=@OP"); }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null") { strBuilder.AppendLine("and A.BSTYPE=@BSTYPE"); }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null") { strBuilder.AppendLine("and A.OPLBNAME=@OPLB"); }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null") { strBuilder.AppendLine("and A.VESSEL=@VESSEL"); }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null") { strBuilder.AppendLine("and A.VOYNO=@VOYNO"); }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null") { strBuilder.AppendLine("and A.BSSOURCE=@BSSOURCE"); }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null") { strBuilder.AppendLine("and A.BSSOURCEDETAIL=@BSSOURCEDETAIL"); }

            // Always true while userID is "1=1"; userID is spliced into the SQL as text, not bound
            // as a parameter.
            if (userID != "") { strBuilder.AppendLine("and " + userID); }
            // Rows are sorted by the yyyy/mm/dd text, which orders by date because it is fixed
            // width with the year first. Within a day they are sorted by outstanding total,
            // ascending.
            strBuilder.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");

            // Uses the default database from the Enterprise Library data configuration.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strBuilder.ToString());
            // All fourteen parameters are bound on every call, whether or not the SQL text
            // references them, so the binding never depends on which filters were appended.
            db.AddInParameter(cmd, "@EXPDATEBGN", DbType.String, strEXPDATEBGN ?? "");
            // An end value "D" is bound as "D 23:59:59". When the end filter was not appended, the
            // bound value is just " 23:59:59", but the SQL never reads it.
            db.AddInParameter(cmd, "@EXPDATEEND", DbType.String, strEXPDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@ETDDATEBGN", DbType.String, strETDDATEBGN ?? "");
            db.AddInParameter(cmd, "@ETDDATEEND", DbType.String, strETDDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            // Bound as "" when objName is null; the SQL references it only when objName passed its
            // test above.
            db.AddInParameter(cmd, "@OBJNAME", DbType.String, objName ?? "");
            db.AddInParameter(cmd, "@CUSTOMER", DbType.String, strCUSTOMER ?? "");
            db.AddInParameter(cmd, "@SALES", DbType.String, strSALES ?? "");
            db.AddInParameter(cmd, "@OP", DbType.String, strOP ?? "");
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            db.AddInParameter(cmd, "@OPLB", DbType.String, strOPLB ?? "");
            db.AddInParameter(cmd, "@VESSEL", DbType.String, strVESSEL ?? "");
            db.AddInParameter(cmd, "@VOYNO", DbType.String, strVOYNO ?? "");
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
            db.AddInParameter(cmd, "@BSSOURCEDETAIL", DbType.String, strBSSOURCEDETAIL ?? "");
            // The result is built by string concatenation as a JavaScript array of object literals
            // with unquoted keys, so it is not strict JSON and the client must accept that form.
            string recordlist = string.Empty;
          recordlist = "[";
          string TTLSUMAMOUNT;
          string OTSUMAMOUNT;
          string USDSUMAMOUNT;
          string RMBSUMAMOUNT;
          using (IDataReader dr = db.ExecuteReader(cmd))
            {
                int count = 1;
                while (dr.Read())
                {
                    recordlist += "{";
                  // A SUM over no matching rows returns SQL NULL, which Convert.ToString turns
                  // into "". Each grand total therefore defaults to "0", which also keeps
                  // decimal.Parse from failing on TTLSUMAMOUNT below.
                  RMBSUMAMOUNT = Convert.ToString(dr["SUMRMBAMOUNT"]);
                  if (RMBSUMAMOUNT == "")
                  {
                    RMBSUMAMOUNT = "0";
                  }
                  USDSUMAMOUNT = Convert.ToString(dr["SUMUSDAMOUNT"]);
                  if (USDSUMAMOUNT == "")
                  {
                    USDSUMAMOUNT = "0";
                  }
                  OTSUMAMOUNT = Convert.ToString(dr["SUMOTAMOUNT"]);
                  if (OTSUMAMOUNT == "")
                  {
                    OTSUMAMOUNT = "0";
                  }
                  // The TTL grand total has to end as parseable decimal text, because it is parsed
                  // and rounded when the row is written.
                  TTLSUMAMOUNT = Convert.ToString(dr["SUMTTLAMOUNT"]);
                  if (TTLSUMAMOUNT == "")
                  {
                    TTLSUMAMOUNT = "0";
                  }
                    // Text fields go through JavaScriptStringEncode so quotes or backslashes in
                    // the data do not break the literal. TTLAMOUNT and SUMTTLAMOUNT are instead
                    // parsed and rounded to two places away from zero: 12.345 becomes 12.35 and
                    // -12.345 becomes -12.35. TTLAMOUNT is never NULL here because the outer WHERE
                    // requires both TTL columns to be non-null.
                    recordlist += "MONTHNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["MONTHNAME"])) + "\",MBLNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["MBLNO"])) + "\",CUSTOMERNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["CUSTOMERNAME"])) + "\",CNTRTOTAL:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["CNTRTOTAL"])) + "\",PORTDISCHARGE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["PORTDISCHARGE"])) + "\",OP:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["OP"])) + "\",SALE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["SALE"])) + "\",BSSOURCE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["BSSOURCE"])) + "\",BSTYPE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["BSTYPE"])) + "\",LANE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["LANE"])) + "\",RMBAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["RMBAMOUNT"])) + "\",SUMRMBAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(RMBSUMAMOUNT) + "\",USDAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["USDAMOUNT"])) + "\",SUMUSDAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(USDSUMAMOUNT) + "\",OTAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["OTAMOUNT"])) + "\",SUMOTAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(OTSUMAMOUNT) + "\",TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(TTLSUMAMOUNT), 2, MidpointRounding.AwayFromZero) + "\",INPUTBY:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["INPUTBY"])) + "\"";
                    // Every object gets a trailing comma; the last one is removed after the loop.
                    recordlist += "},";
                    count++;
                }
                // Closes the reader explicitly; the using block also disposes it if building a row
                // throws.
                dr.Close();
            }

          // Drops the comma after the final object. With no rows the string is just "[" and
          // becomes "[]".
          if (recordlist.EndsWith(","))
          {
            recordlist = recordlist.Substring(0, recordlist.Length - 1);
          }
          recordlist += "]";
          return recordlist;
        }


        /// <summary>
        /// 获取客户对比清单
        /// </summary>
        /// <returns></returns>
        public string GetCompareCustomerTEUInfo(
            string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, 
            string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, 
            string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, 
            string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // Reads the company id from session, where Convert.ToString gives "" if the key is
            // absent. Passes every filter unchanged to GetCompareCustomerTEUInfoList and returns
            // its string as is.
            string recordlist = GetCompareCustomerTEUInfoList(Convert.ToString(Session["COMPANYID"]),
                 objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND);
            return recordlist;
        }
    }
}
