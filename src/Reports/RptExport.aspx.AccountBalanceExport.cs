/*
 * Builds one large T-SQL statement over the cw_genleg_accitems ledger table and the cw_accitems_gl
 * account table, runs it through T_ALL_DA and streams the result to the browser as an Excel sheet.
 * The caller supplies SQL fragments: strCondition2 and strCondition3 carry the start and end
 * periods, strCondition4 and strCondition filter ledger rows, strCondition6 filters rows after
 * their figures are computed, and strCondition5 picks one of three currency modes. Each mode
 * writes the same shape: a detail member with one row per account (or per account and dimension
 * combination), unioned with a single total row, then ordered by account code. The tab-separated
 * header string chosen first must name as many columns as the chosen branch's outermost select.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CalbeRo;
using CalbeRo.Reports;
using System.IO;
using CalbeRo.EntityDA;

namespace CalbeRo.Reports
{
    public partial class RptExport : System.Web.UI.Page
    {
        /// <summary> 会计科目表 
        /// </summary>
        protected void ExcelRptCwGenlegAccitemsIndex(string strCondition, string strCondition2, string strCondition3, string strCondition4, string strCondition5, string strCondition6, string formname)
        {
            // Created before any SQL text exists; it is only used at the end, when the finished
            // statement is handed to its GetAllSQL method. Nothing else in the method shares state
            // with it.
            T_ALL_DA td = new T_ALL_DA();

            //当前账套账期
            string s = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();

            //会计科目本期
            string BQ = strCondition2.Replace("=", ">=") + strCondition3.Replace("=", "<=");

            //会计科目本期累计
            string BQLJ = " and ACCDATE>='" + DateTime.Parse(s + "-01").Year.ToString() + "-01'" + strCondition3.Replace("=", "<=");

            // t is the header row passed to RenderToExcel together with the result table at the
            // end of the method.
            string t = "";
            // The header choice tests the raw strCondition5 before the quote doubling below.
            // "综合本位币" contains no quote, so this test and the later branch test always agree.
            if (strCondition5.Trim() == "综合本位币")
            {
                // Ten tab-separated headings, one for each column of the combined branch's
                // outermost select, LINKCODE through QTYCPCR. Adding or removing a selected column
                // means editing this string as well.
                t = "科目代码\t科目名称\t期初借方\t期初贷方\t本期借方\t本期贷方\t本年累计借方\t本年累计贷方\t期末借方\t期末贷方";
            }
            else
            {
                // Eighteen headings for the RMB and other-currency branches, one for each of their
                // eighteen selected columns. Those are the ten columns LINKCODE to AMTCPCR
                // followed by the eight QTY columns. The two lists are kept the same length and
                // order by hand.
                t = "科目代码\t科目名称\t期初借方\t期初贷方\t本期借方\t本期贷方\t本年累计借方\t本年累计贷方\t期末借方\t期末贷方\t折合人民币期初借方\t折合人民币期初贷方\t折合人民币本期借方\t折合人民币本期贷方\t折合人民币本年累计借方\t折合人民币本年累计贷方\t折合人民币期末借方\t折合人民币期末贷方";
            }
            // Doubles single quotes so the value can sit inside the CURRENCY='...' literals of the
            // RMB and other-currency queries without closing the literal early. The combined
            // branch never embeds strCondition5, so it does not depend on this step.
            strCondition5 = strCondition5.Replace("'", "''");

            // Each branch appends one complete "select ... from ((detail) union (total)) as d"
            // text to this builder. The ORDER BY shared by all branches is appended after the
            // branch.
            StringBuilder sb = new StringBuilder();
            // Combined mode computes only quantity figures and fills every amount column with
            // zero. No CURRENCY filter is applied anywhere in it, so rows of all currencies are
            // added together.
            if (strCondition5.Trim() == "综合本位币")
            {
                // Outermost select of combined mode. It takes the ten exported columns, in heading
                // order, from d, the union of the detail rows and the total row.
                sb.Append("SELECT LINKCODE,LINKNAME,QTYYEARDR,QTYYEARCR,QTYDR,QTYCR,QTYLASTDR,QTYLASTCR,QTYCPDR,QTYCPCR from ((");

                // First union member, with one output row per account, or per account and
                // dimension combination when strCondition4 mentions CORPACC. It regroups the
                // per-LINKGID rows of b by code, name, direction and dimensions and adds up their
                // figures. newid() gives every row its own GID, so the UNION that follows never
                // merges two rows that happen to carry identical figures.
                sb.Append("SELECT newid() as GID,LINKCODE,DC,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                // isnull(sum(...),0) shows 0 instead of NULL when a group has nothing to add up.
                sb.Append(",isnull(sum(YEARDR),0) as YEARDR,isnull(sum(YEARCR),0) as YEARCR,isnull(sum(YEARBLC),0) as YEARBLC,isnull(sum(DR),0) as DR,isnull(sum(CR),0) as CR,isnull(sum(BLC),0) as BLC,isnull(sum(LASTDR),0) as LASTDR,isnull(sum(LASTCR),0) as LASTCR,isnull(sum(LASTBLC),0) as LASTBLC,isnull(sum(AMTCPDR),0) as AMTCPDR,isnull(sum(AMTCPCR),0) as AMTCPCR,isnull(sum(QTYYEARDR),0) as QTYYEARDR,isnull(sum(QTYYEARCR),0) as QTYYEARCR,isnull(sum(QTYYEARBLC),0) as QTYYEARBLC,isnull(sum(QTYDR),0) as QTYDR,isnull(sum(QTYCR),0) as QTYCR,isnull(sum(QTYBLC),0) as QTYBLC,isnull(sum(QTYLASTDR),0) as QTYLASTDR,isnull(sum(QTYLASTCR),0) as QTYLASTCR,isnull(sum(QTYLASTBLC),0) as QTYLASTBLC,isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
                // Debit-side closing quantity, computed from the group's summed opening and period
                // figures. It stays 0 unless DC is '借'. Example: opening debit 100, period debit
                // 30, opening credit 20 and period credit 10 give (100+30)-(20+10)=100. A negative
                // result stays in this column and is not moved to the credit side.
                sb.Append(",QTYCPDR=isnull((case when DC='借' then (isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0))-(isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0)) else 0 end),0)");
                // Mirror of the line above for accounts whose DC is '贷': (opening credit + period
                // credit) - (opening debit + period debit), otherwise 0. An account whose DC is
                // NULL or any other value gets 0 in both closing columns.
                sb.Append(",QTYCPCR=isnull((case when DC='贷' then (isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0))-(isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0)) else 0 end),0)");
                sb.Append(" from (");

                // Middle level b holds one row per LINKGID and dimension combination found among
                // the filtered rows of a. Each figure is fetched by a correlated subquery instead
                // of being summed from a.
                sb.Append("SELECT newid() as GID,LINKCODE,DC");

                // A substring test on strCondition4 picks the layout. When it mentions CORPACC,
                // rows are split by the four dimension columns; otherwise the dimensions are
                // blanked so each account collapses to one row. The same test is repeated at every
                // group by below, and all of them must agree.
                if (strCondition4.IndexOf("CORPACC") > -1)
                {
                    // Appends each non-empty dimension to the account name with the '▁' separator,
                    // in the order CORPACC, DEPTACC, EMPLACC, ITEMACC. Example: name N with
                    // CORPACC C1, an empty DEPTACC, EMPLACC E1 and a NULL ITEMACC gives N▁C1▁E1.
                    sb.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                }
                else
                {
                    // This level still groups on the real dimension values, and those values still
                    // drive the correlated subqueries. They are output as '', so the outer group
                    // by adds all dimension rows of one account into a single line.
                    sb.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                }

                // Amount columns are zero in combined mode, but they must still be present so this
                // member lines up column by column with the total member of the UNION.
                sb.Append(",0 as YEARDR");
                sb.Append(",0 as YEARCR");
                sb.Append(",0 as YEARBLC");
                sb.Append(",0 as DR");
                sb.Append(",0 as CR");
                sb.Append(",0 as BLC");
                sb.Append(",0 as LASTDR");
                sb.Append(",0 as LASTCR");
                sb.Append(",0 as LASTBLC");
                sb.Append(",0 as AMTCPDR");
                sb.Append(",0 as AMTCPCR");

                // Each figure is a separate correlated subquery over the whole ledger table. It
                // sums one column over rows matching this group's LINKGID and all four dimension
                // values, plus strCondition4 and a period condition. strCondition is absent here,
                // so it decides which groups exist but not what they add up. Matching uses =, so a
                // NULL dimension value matches nothing and isnull yields 0. Opening figures use
                // strCondition2 unchanged, which is the start period alone.
                sb.Append(",QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                // Period movements use BQ, the start-to-end window, while the opening figures
                // above use only the start period.
                sb.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                // QTYLASTDR and QTYLASTCR sum the same QTYDR and QTYCR source columns as the
                // period figures, but over BQLJ. They therefore cover the span from the year start
                // to the end period.
                sb.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCondition4 + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCondition4 + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                // The last balance reads QTYLASTBLC only from rows matching strCondition3
                // unchanged, which is the end period alone.
                sb.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCondition4 + strCondition3 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");

                sb.Append(" from (");

                // Innermost level a holds the enabled, not-deleted ledger rows that pass
                // strCondition4. Each row gets its account code, name and direction from
                // cw_accitems_gl by GID. top 1 picks a single row when several match, and when
                // none matches the three values are NULL.
                sb.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCondition4);
                // strCondition is a bare predicate, and the code adds the leading " and ". When it
                // is null or empty, no extra filter is added.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    sb.Append(" and " + strCondition);
                }
                sb.Append(") as a");

                // Both arms group on the same eight columns, listed in different orders, so they
                // produce the same grouping.
                if (strCondition4.IndexOf("CORPACC") > -1)
                {
                    sb.Append(" group by LINKGID,LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                }
                else
                {
                    sb.Append(" group by LINKGID,LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                }
                // where 1=1 lets the optional strCondition6 be appended with a uniform " and ". It
                // filters b after the figures exist, so it can test computed columns such as QTYDR
                // or the built LINKNAME.
                sb.Append(") as b where 1=1");
                if (!string.IsNullOrEmpty(strCondition6))
                {
                    sb.Append(" and " + strCondition6);
                }
                // This regrouping leaves out LINKGID. Rows of b that share code, name, direction
                // and (possibly blank) dimensions are summed into one line.
                if (strCondition4.IndexOf("CORPACC") > -1)
                {
                    sb.Append(" group by LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                }
                else
                {
                    sb.Append(" group by LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                }

                // UNION pairs columns by position. The detail member and the total member must
                // keep the same column count and order, or values land in the wrong columns.
                sb.Append(") union (");

                // Second union member: a single total row whose LINKCODE is '合计：' and whose
                // descriptive columns are empty. It is computed from its own subqueries rather
                // than by adding up the detail rows above.
                sb.Append("SELECT NEWID() as GID,'合计：' as LINKCODE,'' as DC,'' as LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                sb.Append(",0 as YEARDR,0 as YEARCR,0 as YEARBLC,0 as DR,0 as CR,0 as BLC,0 as LASTDR,0 as LASTCR,0 as LASTBLC,0 as AMTCPDR,0 as AMTCPCR");
                // Grand totals of the per-group quantity figures from c. When no ledger row
                // qualifies, each sum is NULL and isnull turns it into 0.
                sb.Append(",isnull(sum(QTYYEARDR),0) as QTYYEARDR");
                sb.Append(",isnull(sum(QTYYEARCR),0) as QTYYEARCR");
                sb.Append(",isnull(sum(QTYYEARBLC),0) as QTYYEARBLC");
                sb.Append(",isnull(sum(QTYDR),0) as QTYDR");
                sb.Append(",isnull(sum(QTYCR),0) as QTYCR");
                sb.Append(",isnull(sum(QTYBLC),0) as QTYBLC");
                sb.Append(",isnull(sum(QTYLASTDR),0) as QTYLASTDR");
                sb.Append(",isnull(sum(QTYLASTCR),0) as QTYLASTCR");
                sb.Append(",isnull(sum(QTYLASTBLC),0) as QTYLASTBLC");
                sb.Append(",isnull(sum(PFADR),0) as PFADR");
                sb.Append(",isnull(sum(PFACR),0) as PFACR");
                sb.Append(",isnull(sum(QTYCPDR),0) as QTYCPDR");
                sb.Append(",isnull(sum(QTYCPCR),0) as QTYCPCR");

                sb.Append(" from (");
                sb.Append("SELECT *");
                // Closing columns are worked out per group before they are summed. A
                // debit-direction account therefore adds only to QTYCPDR and a credit-direction
                // one only to QTYCPCR, with no netting between accounts of opposite direction.
                sb.Append(",QTYCPDR=isnull((case when DC='借' then (QTYYEARDR+QTYDR)-(QTYYEARCR+QTYCR) else 0 end),0)");
                sb.Append(",QTYCPCR=isnull((case when DC='贷' then (QTYYEARCR+QTYCR)-(QTYYEARDR+QTYDR) else 0 end),0)");
                sb.Append(" from (");
                sb.Append("SELECT");
                // These are the same correlated figures as in the detail member, but without
                // strCondition4. Here the period fragment follows "ISENABLE=1" with no space, so
                // strCondition2, BQ, BQLJ and strCondition3 must each begin with a space, as
                // BQLJ's " and ACCDATE..." form does.
                sb.Append(" QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1" + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1" + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1" + strCondition3 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                sb.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
                // Direction is looked up per LINKGID so that level c can apply the debit or the
                // credit closing formula.
                sb.Append(",DC=(select top 1 DC from [cw_accitems_gl] where gid=a.LINKGID)");

                // The total reads cw_genleg_accitems directly as a, without the code and name
                // lookups the detail member uses.
                sb.Append(" from cw_genleg_accitems as a");
                sb.Append(" where ISDELETE=0 and ISENABLE=1");

                // Limits the total to cw_accitems_gl accounts whose YEAR equals the first four
                // characters of s and whose DETAILED flag is 1. The detail member has no such
                // limit and the total has no strCondition4, so changing a detail filter leaves the
                // total unchanged.
                sb.Append(" and LINKGID in (select GID from [cw_accitems_gl] where [YEAR]=SUBSTRING('" + s + "',1,4) and DETAILED=1)");
                if (!string.IsNullOrEmpty(strCondition))
                {
                    sb.Append(" and " + strCondition);
                }
                // Grouping by LINKGID and the four dimensions matches the detail member's finest
                // level. Each subquery therefore sees one account and dimension combination.
                sb.Append(" group by LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                // strCondition6 applies here too, after the per-group figures exist, so the total
                // counts only the groups that pass it.
                sb.Append(") as b where 1=1");
                if (!string.IsNullOrEmpty(strCondition6))
                {
                    sb.Append(" and " + strCondition6);
                }
                sb.Append(") as c");

                // Closes the union and names it d, the source of the outermost select. The shared
                // ORDER BY comes after the branch.
                sb.Append(")) as d");
            }
            else
            {
                // RMB mode uses the same nesting as combined mode. Amounts come from the AMT*
                // columns, and every read is limited to CURRENCY='RMB'. This test runs on the
                // escaped value, which for "RMB" is unchanged.
                if (strCondition5.Trim() == "RMB")
                {
                    // Eighteen exported columns in heading order: the amount figures and their
                    // closing columns first, then the quantity ones.
                    sb.Append("select LINKCODE,LINKNAME,YEARDR,YEARCR,DR,CR,LASTDR,LASTCR,AMTCPDR,AMTCPCR,QTYYEARDR,QTYYEARCR,QTYDR,QTYCR,QTYLASTDR,QTYLASTCR,QTYCPDR,QTYCPCR from ((");

                    sb.Append("SELECT newid() as GID,LINKCODE,DC,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    sb.Append(",isnull(sum(YEARDR),0) as YEARDR,isnull(sum(YEARCR),0) as YEARCR,isnull(sum(YEARBLC),0) as YEARBLC,isnull(sum(DR),0) as DR,isnull(sum(CR),0) as CR,isnull(sum(BLC),0) as BLC,isnull(sum(LASTDR),0) as LASTDR,isnull(sum(LASTCR),0) as LASTCR,isnull(sum(LASTBLC),0) as LASTBLC,isnull(sum(QTYYEARDR),0) as QTYYEARDR,isnull(sum(QTYYEARCR),0) as QTYYEARCR,isnull(sum(QTYYEARBLC),0) as QTYYEARBLC,isnull(sum(QTYDR),0) as QTYDR,isnull(sum(QTYCR),0) as QTYCR,isnull(sum(QTYBLC),0) as QTYBLC,isnull(sum(QTYLASTDR),0) as QTYLASTDR,isnull(sum(QTYLASTCR),0) as QTYLASTCR,isnull(sum(QTYLASTBLC),0) as QTYLASTBLC,isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");

                    // Closing amounts follow the same rule as closing quantities, computed on the
                    // group's sums. Example: YEARDR 500, DR 200, YEARCR 100 and CR 50 on a '借'
                    // account give (500+200)-(100+50)=550 in AMTCPDR and 0 in AMTCPCR.
                    sb.Append(",AMTCPDR=isnull((case when DC='借' then (isnull(sum(YEARDR),0)+isnull(sum(DR),0))-(isnull(sum(YEARCR),0)+isnull(sum(CR),0)) else 0 end),0)");
                    sb.Append(",AMTCPCR=isnull((case when DC='贷' then (isnull(sum(YEARCR),0)+isnull(sum(CR),0))-(isnull(sum(YEARDR),0)+isnull(sum(DR),0)) else 0 end),0)");
                    sb.Append(",QTYCPDR=isnull((case when DC='借' then (isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0))-(isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0)) else 0 end),0)");
                    sb.Append(",QTYCPCR=isnull((case when DC='贷' then (isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0))-(isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0)) else 0 end),0)");
                    sb.Append(" from (");

                    sb.Append("SELECT newid() as GID,LINKCODE,DC");

                    if (strCondition4.IndexOf("CORPACC") > -1)
                    {
                        sb.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }
                    else
                    {
                        sb.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    }

                    // Every correlated subquery repeats the CURRENCY filter, so figures come only
                    // from rows in this currency even though a already lists only such rows.
                    // Opening amounts are read from AMTYEARDR, AMTYEARCR and AMTYEARBLC for the
                    // start period alone.
                    sb.Append(",YEARDR=isnull((select sum(AMTYEARDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",YEARCR=isnull((select sum(AMTYEARCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",YEARBLC=isnull((select sum(AMTYEARBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",DR=isnull((select sum(AMTDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",CR=isnull((select sum(AMTCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",BLC=isnull((select sum(AMTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Year-to-date amounts reuse AMTDR and AMTCR over BQLJ; the period columns
                    // above read the same sources over BQ.
                    sb.Append(",LASTDR=isnull((select sum(AMTDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",LASTCR=isnull((select sum(AMTCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // The end-period balance comes from AMTLASTBLC under strCondition3 alone.
                    sb.Append(",LASTBLC=isnull((select sum(AMTLASTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition3 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");

                    // Quantity figures carry the same CURRENCY limit, so in this mode they count
                    // only rows of that currency, unlike in combined mode.
                    sb.Append(",QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition3 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR ");
                    sb.Append(" from (");

                    // Level a is now also limited to the chosen currency. strCondition5 is placed
                    // inside quotes here, which is why its quotes were doubled earlier.
                    sb.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4);
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        sb.Append(" and " + strCondition);
                    }
                    sb.Append(") as a");

                    if (strCondition4.IndexOf("CORPACC") > -1)
                    {
                        sb.Append(" group by LINKGID,LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                    }
                    else
                    {
                        sb.Append(" group by LINKGID,LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }
                    sb.Append(") as b where 1=1");
                    if (!string.IsNullOrEmpty(strCondition6))
                    {
                        sb.Append(" and " + strCondition6);
                    }
                    if (strCondition4.IndexOf("CORPACC") > -1)
                    {
                        sb.Append(" group by LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                    }
                    else
                    {
                        sb.Append(" group by LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }

                    // Start of the total member. Its column order matches the detail member, with
                    // AMTCPDR and AMTCPCR placed before QTYCPDR and QTYCPCR.
                    sb.Append(") union (");

                    sb.Append("SELECT NEWID() as GID,'合计：' as LINKCODE,'' as DC,'' as LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    sb.Append(",isnull(sum(YEARDR),0) as YEARDR");
                    sb.Append(",isnull(sum(YEARCR),0) as YEARCR");
                    sb.Append(",isnull(sum(YEARBLC),0) as YEARBLC");
                    sb.Append(",isnull(sum(DR),0) as DR");
                    sb.Append(",isnull(sum(CR),0) as CR");
                    sb.Append(",isnull(sum(BLC),0) as BLC");
                    sb.Append(",isnull(sum(LASTDR),0) as LASTDR");
                    sb.Append(",isnull(sum(LASTCR),0) as LASTCR");
                    sb.Append(",isnull(sum(LASTBLC),0) as LASTBLC");
                    sb.Append(",isnull(sum(QTYYEARDR),0) as QTYYEARDR");
                    sb.Append(",isnull(sum(QTYYEARCR),0) as QTYYEARCR");
                    sb.Append(",isnull(sum(QTYYEARBLC),0) as QTYYEARBLC");
                    sb.Append(",isnull(sum(QTYDR),0) as QTYDR");
                    sb.Append(",isnull(sum(QTYCR),0) as QTYCR");
                    sb.Append(",isnull(sum(QTYBLC),0) as QTYBLC");
                    sb.Append(",isnull(sum(QTYLASTDR),0) as QTYLASTDR");
                    sb.Append(",isnull(sum(QTYLASTCR),0) as QTYLASTCR");
                    sb.Append(",isnull(sum(QTYLASTBLC),0) as QTYLASTBLC");
                    sb.Append(",isnull(sum(PFADR),0) as PFADR");
                    sb.Append(",isnull(sum(PFACR),0) as PFACR");
                    sb.Append(",isnull(sum(AMTCPDR),0) as AMTCPDR");
                    sb.Append(",isnull(sum(AMTCPCR),0) as AMTCPCR");
                    sb.Append(",isnull(sum(QTYCPDR),0) as QTYCPDR");
                    sb.Append(",isnull(sum(QTYCPCR),0) as QTYCPCR");

                    sb.Append(" from (");
                    sb.Append("SELECT *");
                    // Per-group closing amounts are computed before summing, so debit-direction
                    // and credit-direction accounts are totalled apart, as with quantities.
                    sb.Append(",AMTCPDR=isnull((case when DC='借' then (YEARDR+DR)-(YEARCR+CR) else 0 end),0)");
                    sb.Append(",AMTCPCR=isnull((case when DC='贷' then (YEARCR+CR)-(YEARDR+DR) else 0 end),0)");
                    sb.Append(",QTYCPDR=isnull((case when DC='借' then (QTYYEARDR+QTYDR)-(QTYYEARCR+QTYCR) else 0 end),0)");
                    sb.Append(",QTYCPCR=isnull((case when DC='贷' then (QTYYEARCR+QTYCR)-(QTYYEARDR+QTYDR) else 0 end),0)");
                    sb.Append(" from (");
                    sb.Append("SELECT");
                    // Total-member amount figures use the same sources and windows as the detail
                    // member. They keep the currency filter but leave out strCondition4.
                    sb.Append(" YEARDR=isnull((select sum(AMTYEARDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",YEARCR=isnull((select sum(AMTYEARCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",YEARBLC=isnull((select sum(AMTYEARBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",DR=isnull((select sum(AMTDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",CR=isnull((select sum(AMTCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",BLC=isnull((select sum(AMTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",LASTDR=isnull((select sum(AMTDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",LASTCR=isnull((select sum(AMTCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",LASTBLC=isnull((select sum(AMTLASTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition3 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");

                    sb.Append(",QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition3 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
                    sb.Append(",DC=(select top 1 DC from [cw_accitems_gl] where gid=a.LINKGID)");

                    sb.Append(" from cw_genleg_accitems as a");
                    // The total reads only rows of the chosen currency.
                    sb.Append(" where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'");

                    // The same account-year and DETAILED=1 limit as in combined mode.
                    sb.Append(" and LINKGID in (select GID from [cw_accitems_gl] where [YEAR]=SUBSTRING('" + s + "',1,4) and DETAILED=1)");
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        sb.Append(" and " + strCondition);
                    }
                    sb.Append(" group by LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    sb.Append(") as b where 1=1");
                    if (!string.IsNullOrEmpty(strCondition6))
                    {
                        sb.Append(" and " + strCondition6);
                    }
                    sb.Append(") as c");

                    // Closes this branch's union as d.
                    sb.Append(")) as d");
                }
                else
                {
                    // Any other strCondition5 value uses the RMB layout. Amounts come from the
                    // FCY* columns instead, and the currency compared is the caller's escaped
                    // value.
                    sb.Append("select LINKCODE,LINKNAME,YEARDR,YEARCR,DR,CR,LASTDR,LASTCR,AMTCPDR,AMTCPCR,QTYYEARDR,QTYYEARCR,QTYDR,QTYCR,QTYLASTDR,QTYLASTCR,QTYCPDR,QTYCPCR from ((");
                    sb.Append("SELECT newid() as GID,LINKCODE,DC,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    sb.Append(",isnull(sum(YEARDR),0) as YEARDR,isnull(sum(YEARCR),0) as YEARCR,isnull(sum(YEARBLC),0) as YEARBLC,isnull(sum(DR),0) as DR,isnull(sum(CR),0) as CR,isnull(sum(BLC),0) as BLC,isnull(sum(LASTDR),0) as LASTDR,isnull(sum(LASTCR),0) as LASTCR,isnull(sum(LASTBLC),0) as LASTBLC,isnull(sum(QTYYEARDR),0) as QTYYEARDR,isnull(sum(QTYYEARCR),0) as QTYYEARCR,isnull(sum(QTYYEARBLC),0) as QTYYEARBLC,isnull(sum(QTYDR),0) as QTYDR,isnull(sum(QTYCR),0) as QTYCR,isnull(sum(QTYBLC),0) as QTYBLC,isnull(sum(QTYLASTDR),0) as QTYLASTDR,isnull(sum(QTYLASTCR),0) as QTYLASTCR,isnull(sum(QTYLASTBLC),0) as QTYLASTBLC,isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
                    sb.Append(",AMTCPDR=isnull((case when DC='借' then (isnull(sum(YEARDR),0)+isnull(sum(DR),0))-(isnull(sum(YEARCR),0)+isnull(sum(CR),0)) else 0 end),0)");
                    sb.Append(",AMTCPCR=isnull((case when DC='贷' then (isnull(sum(YEARCR),0)+isnull(sum(CR),0))-(isnull(sum(YEARDR),0)+isnull(sum(DR),0)) else 0 end),0)");
                    sb.Append(",QTYCPDR=isnull((case when DC='借' then (isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0))-(isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0)) else 0 end),0)");
                    sb.Append(",QTYCPCR=isnull((case when DC='贷' then (isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0))-(isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0)) else 0 end),0)");
                    sb.Append(" from (");

                    sb.Append("SELECT newid() as GID,LINKCODE,DC");

                    if (strCondition4.IndexOf("CORPACC") > -1)
                    {
                        sb.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }
                    else
                    {
                        sb.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    }

                    // Opening amounts come from FCYYEARDR, FCYYEARCR and FCYYEARBLC for the start
                    // period. Only the source columns differ from the RMB branch; windows and
                    // filters are the same.
                    sb.Append(",YEARDR=isnull((select sum(FCYYEARDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",YEARCR=isnull((select sum(FCYYEARCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",YEARBLC=isnull((select sum(FCYYEARBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",DR=isnull((select sum(FCYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",CR=isnull((select sum(FCYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",BLC=isnull((select sum(FCYBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Year-to-date from FCYDR and FCYCR over BQLJ, followed by the end balance
                    // from FCYLASTBLC under strCondition3.
                    sb.Append(",LASTDR=isnull((select sum(FCYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",LASTCR=isnull((select sum(FCYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",LASTBLC=isnull((select sum(FCYLASTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition3 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");

                    sb.Append(",QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4 + strCondition3 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR ");
                    sb.Append(" from (");

                    // Level a is limited to rows whose CURRENCY equals the escaped strCondition5.
                    sb.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition4);
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        sb.Append(" and " + strCondition);
                    }
                    sb.Append(") as a");

                    if (strCondition4.IndexOf("CORPACC") > -1)
                    {
                        sb.Append(" group by LINKGID,LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                    }
                    else
                    {
                        sb.Append(" group by LINKGID,LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }
                    sb.Append(") as b where 1=1");
                    if (!string.IsNullOrEmpty(strCondition6))
                    {
                        sb.Append(" and " + strCondition6);
                    }
                    if (strCondition4.IndexOf("CORPACC") > -1)
                    {
                        sb.Append(" group by LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                    }
                    else
                    {
                        sb.Append(" group by LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }

                    sb.Append(") union (");

                    // Total row for this mode, built like the RMB one, with the same column order
                    // as the detail member.
                    sb.Append("SELECT NEWID() as GID,'合计：' as LINKCODE,'' as DC,'' as LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    sb.Append(",isnull(sum(YEARDR),0) as YEARDR");
                    sb.Append(",isnull(sum(YEARCR),0) as YEARCR");
                    sb.Append(",isnull(sum(YEARBLC),0) as YEARBLC");
                    sb.Append(",isnull(sum(DR),0) as DR");
                    sb.Append(",isnull(sum(CR),0) as CR");
                    sb.Append(",isnull(sum(BLC),0) as BLC");
                    sb.Append(",isnull(sum(LASTDR),0) as LASTDR");
                    sb.Append(",isnull(sum(LASTCR),0) as LASTCR");
                    sb.Append(",isnull(sum(LASTBLC),0) as LASTBLC");
                    sb.Append(",isnull(sum(QTYYEARDR),0) as QTYYEARDR");
                    sb.Append(",isnull(sum(QTYYEARCR),0) as QTYYEARCR");
                    sb.Append(",isnull(sum(QTYYEARBLC),0) as QTYYEARBLC");
                    sb.Append(",isnull(sum(QTYDR),0) as QTYDR");
                    sb.Append(",isnull(sum(QTYCR),0) as QTYCR");
                    sb.Append(",isnull(sum(QTYBLC),0) as QTYBLC");
                    sb.Append(",isnull(sum(QTYLASTDR),0) as QTYLASTDR");
                    sb.Append(",isnull(sum(QTYLASTCR),0) as QTYLASTCR");
                    sb.Append(",isnull(sum(QTYLASTBLC),0) as QTYLASTBLC");
                    sb.Append(",isnull(sum(PFADR),0) as PFADR");
                    sb.Append(",isnull(sum(PFACR),0) as PFACR");
                    sb.Append(",isnull(sum(AMTCPDR),0) as AMTCPDR");
                    sb.Append(",isnull(sum(AMTCPCR),0) as AMTCPCR");
                    sb.Append(",isnull(sum(QTYCPDR),0) as QTYCPDR");
                    sb.Append(",isnull(sum(QTYCPCR),0) as QTYCPCR");

                    sb.Append(" from (");
                    sb.Append("SELECT *");
                    // Closing figures are computed per group before summing, as in the other
                    // modes.
                    sb.Append(",AMTCPDR=isnull((case when DC='借' then (YEARDR+DR)-(YEARCR+CR) else 0 end),0)");
                    sb.Append(",AMTCPCR=isnull((case when DC='贷' then (YEARCR+CR)-(YEARDR+DR) else 0 end),0)");
                    sb.Append(",QTYCPDR=isnull((case when DC='借' then (QTYYEARDR+QTYDR)-(QTYYEARCR+QTYCR) else 0 end),0)");
                    sb.Append(",QTYCPCR=isnull((case when DC='贷' then (QTYYEARCR+QTYCR)-(QTYYEARDR+QTYDR) else 0 end),0)");
                    sb.Append(" from (");
                    sb.Append("SELECT");
                    // Total amounts come from the FCY* columns with the same windows. The currency
                    // filter is kept and strCondition4 is left out.
                    sb.Append(" YEARDR=isnull((select sum(FCYYEARDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",YEARCR=isnull((select sum(FCYYEARCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",YEARBLC=isnull((select sum(FCYYEARBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",DR=isnull((select sum(FCYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",CR=isnull((select sum(FCYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",BLC=isnull((select sum(FCYBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",LASTDR=isnull((select sum(FCYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",LASTCR=isnull((select sum(FCYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",LASTBLC=isnull((select sum(FCYLASTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition3 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");

                    sb.Append(",QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition2 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + BQLJ + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'" + strCondition3 + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    sb.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
                    sb.Append(",DC=(select top 1 DC from [cw_accitems_gl] where gid=a.LINKGID)");

                    sb.Append(" from cw_genleg_accitems as a");
                    sb.Append(" where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCondition5 + "'");

                    // Same account-year and DETAILED=1 limit for the total as in the other modes.
                    sb.Append(" and LINKGID in (select GID from [cw_accitems_gl] where [YEAR]=SUBSTRING('" + s + "',1,4) and DETAILED=1)");
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        sb.Append(" and " + strCondition);
                    }
                    sb.Append(" group by LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    sb.Append(") as b where 1=1");
                    if (!string.IsNullOrEmpty(strCondition6))
                    {
                        sb.Append(" and " + strCondition6);
                    }
                    sb.Append(") as c");

                    sb.Append(")) as d");
                }
            }
            // Sorts the whole union by LINKCODE as text, so the '合计：' total row takes whatever
            // place that string has among the account codes.
            sb.Append(" order by LINKCODE");

            // The trimmed statement runs in a single call, and the table at index 0 of the
            // returned set is what gets exported.
            DataSet ds = td.GetAllSQL(sb.ToString().Trim());
            // When GetAllSQL returns null, nothing is written to the response.
            if (ds != null)
            {
                ExcelDA da = new ExcelDA();
                // The header string t goes with the first result table, and RenderToExcel builds
                // the sheet into a MemoryStream.
                MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], t.Trim());
                // Writes the stream through this page's HttpContext under the file name
                // report.xls.
                ExcelDA.RenderToBrowser(ms, this.Context, "report.xls");
            }
        }
    }
}
