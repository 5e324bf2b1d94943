/*
 * Serves a warehouse stock report as JSON. Each public grid action passes its filter text through
 * SqlCondition.Checked, a private builder splices that text into a hand-written SQL string, and a
 * reader method maps each result row into an entity whose fields are all strings. GetDataList
 * returns rows grouped per GID with inbound, total outbound, period outbound and remaining stock,
 * for both piece and pack counts; GetDataListSum wraps the same query shape to return one totals
 * row; GetVwWmsDetailDataList reads outbound detail rows from VW_WMS_DETAIL. Results are loaded
 * whole and paged afterwards with Skip and Take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using System.Text;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.OA.Models.RptVwWmsStocktakeEntity;
using CalbeRo.Areas.CommMng.Models;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.OA.Controllers
{
    /// <summary>
    /// Has no fields, so nothing carries over between requests; each data method creates its own
    /// Database and reader.
    /// </summary>
    public class RptWmsController : Controller
    {
       
        //库存结算报表(只读库存)
        public ActionResult RptVwWmsStocktakeIndex()
        {
            // Renders the view resolved from the action name with no model; this action and the
            // next differ only in which view they return.
            return View();
        }

        //库存结算报表(修改库存)
        public ActionResult RptVwWmsStocktakeEdit()
        {
            return View();
        }

        /// <summary>
        /// condition filters the inbound rows, condition2 and condition4 filter the outbound detail
        /// rows summed into the period and total outbound columns, and condition3 filters the
        /// projected rows before grouping.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string condition2, string condition3, string condition4)
        {
            // Each condition passes through SqlCondition.Checked before the private overload
            // prefixes it with " and "; a null or empty result leaves that filter out entirely.
            List<RptVwWmsStocktakeEntity> dataList = GetDataList(SqlCondition.Checked(condition), SqlCondition.Checked(condition2), SqlCondition.Checked(condition3), SqlCondition.Checked(condition4), sort);
            // Paging happens in memory after the full query has run: start=40 and limit=20 on 55
            // rows returns rows 41 to 55, and a start past the end yields an empty page rather
            // than an error.
            IEnumerable<RptVwWmsStocktakeEntity> page_realcords = dataList.Skip(start).Take(limit);
            // totalCount is the unpaged row count, so the grid can work out page numbers while
            // data holds only the current slice.
            string strJson = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, data = page_realcords.ToList() });
            return new ContentResult() { Content = strJson };
        }

        /// <summary>
        /// Builds a UNION ALL of two branches with the same column list. The first reads wms rows
        /// whose charge unit is not CBM, with GOODSGRADE fixed to '' and GOODSSLICE to 0. The
        /// second reads wms_in rows whose charge unit is CBM, left-joined to a wms row through
        /// ASSOCIATEDNO, taking model, grade, slice, standard and quantities from wms_in and names
        /// and dates from wms. Each branch projects raw rows into derived table A, filters A with
        /// condition3, then groups so that every hj_ column is a sum over its group.
        /// </summary>
        private static List<RptVwWmsStocktakeEntity> GetDataList(string strCondition, string strCondition2, string strCondition3, string strCondition4, string sort)
        {            
            // Every splice point below already follows a WHERE or "where 1=1", so each non-empty
            // fragment needs a leading " and " to become an extra conjunct; empty fragments stay
            // empty and add nothing.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = " and " + strCondition;
            }
            if (!string.IsNullOrEmpty(strCondition2))
            {
                strCondition2 = " and " + strCondition2;
            }
            if (!string.IsNullOrEmpty(strCondition3))
            {
                strCondition3 = " and " + strCondition3;
            }
            if (!string.IsNullOrEmpty(strCondition4))
            {
                strCondition4 = " and " + strCondition4;
            }
            // strCondition lands in the WHERE of both inner selects, so any column it names must
            // resolve both in plain wms and in the wms_in/wms join. strCondition2 narrows the
            // outbound subqueries behind the _MONTH columns; strCondition4 narrows those behind
            // hj_GOODSPFSL_OUT and hj_GOODSPACKPFSL. Stock is inbound minus the strCondition4
            // outbound: 100 in with outbound details of 30 and 20 gives an OUT of 50 and a stock
            // of 50, and if strCondition2 keeps only the 20 row, the MONTH value is 20.
            string strSql = @"select 
                              GID
                              ,WMSDATE
                              ,CUSTOMERNAME
                              ,BLNO
                              ,STORAGENAME
                              ,AREANAME
                              ,GOODSNAME
                              ,GOODSMODEL
                              ,ASSOCIATEDNO
                              ,CONTRACTNO
                              ,CHARGEUNIT
                              ,CUSTOMNO
                              ,GOODSGRADE
                              ,ISNULL(GOODSSLICE, 0) AS GOODSSLICE
                              ,GOODSSTANDARD
                              ,'' AS REMARK 
                              ,ISNULL(sum(GOODSRKSL), 0) AS hj_GOODSRKSL
                              ,ISNULL(SUM(GOODSPFSL), 0) AS hj_GOODSPFSL_OUT
                              ,ISNULL(SUM(GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH
                              ,ISNULL((ISNULL(sum(GOODSRKSL), 0)-ISNULL(SUM(GOODSPFSL), 0)),0) AS hj_GOODSSTOCK            --库存件数
                              ,ISNULL(sum(GOODSPACK), 0) AS hj_GOODSPACK 
                              ,ISNULL(SUM(GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL
                              ,ISNULL(SUM(GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH 
                              ,ISNULL((ISNULL(sum(GOODSPACK), 0)-ISNULL(SUM(GOODSPACKPFSL), 0)),0) AS hj_GOODSPACKSTOCK
                              ,ISNULL(sum(GOODSPACKACTUAL), 0) AS hj_GOODSPACKACTUAL
                              ,ISNULL(sum(GOODSRKSLACTUAL), 0) AS hj_GOODSRKSLACTUAL
                              from (SELECT GID, CONVERT(char(10), WMSDATE, 120) AS WMSDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, 
                                    GOODSSTANDARD, '' AS REMARK, '' as GOODSGRADE, 0 as GOODSSLICE, GOODSRKSL,
                                    isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition4 + @"),0) as GOODSPFSL,
                                    isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition2 + @"),0) as GOODSPFSL_MONTH,
                                    GOODSPACK,
                                    isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition4 + @"),0) as GOODSPACKPFSL,
                                    isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition2 + @"),0) as GOODSPACKPFSL_MONTH,
                                    GOODSPACKACTUAL, GOODSRKSLACTUAL, CORPID 
                                     FROM wms WHERE CHARGEUNIT <> 'CBM' AND ISDELETE = 0 " + strCondition + @") as A where 1=1 " + strCondition3 + @" 
                                     GROUP BY GID,CUSTOMERNAME, STORAGENAME, AREANAME, BLNO, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, 
                                     CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, GOODSSLICE, GOODSSTANDARD, GOODSRKSL, GOODSPACK, GOODSPACKACTUAL, GOODSRKSLACTUAL, WMSDATE  
                                     UNION ALL                        
                                     select GID, WMSDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, 
                                     GOODSGRADE, ISNULL(GOODSSLICE, 0) AS GOODSSLICE, GOODSSTANDARD, '' AS REMARK, 
                                     ISNULL(sum(GOODSRKSL), 0) AS hj_GOODSRKSL, ISNULL(SUM(GOODSPFSL), 0) AS hj_GOODSPFSL_OUT,ISNULL(SUM(GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH, ISNULL((ISNULL(sum(GOODSRKSL), 0)-ISNULL(SUM(GOODSPFSL), 0)),0) AS hj_GOODSSTOCK, ISNULL(sum(GOODSPACK), 0) AS hj_GOODSPACK, ISNULL(SUM(GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL,ISNULL(SUM(GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH, ISNULL((ISNULL(sum(GOODSPACK), 0)-ISNULL(SUM(GOODSPACKPFSL), 0)),0) AS hj_GOODSPACKSTOCK, ISNULL(sum(GOODSPACKACTUAL), 0) AS hj_GOODSPACKACTUAL,ISNULL(sum(GOODSRKSLACTUAL), 0) AS hj_GOODSRKSLACTUAL 
                                     from (SELECT i.GID, CONVERT(char(10), w.WMSDATE, 120) AS WMSDATE, w.CUSTOMERNAME, w.BLNO, w.STORAGENAME, w.AREANAME, w.GOODSNAME, i.GOODSMODEL, w.ASSOCIATEDNO, w.CONTRACTNO, w.CHARGEUNIT, w.CUSTOMNO, 
                                     i.GOODSGRADE, i.GOODSSLICE, i.GOODSSTANDARD, '' as REMARK, i.GOODSRKSL,
                                     isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=i.GID " + strCondition4 + @"),0) as GOODSPFSL,
                                     isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=i.GID " + strCondition2 + @"),0) as GOODSPFSL_MONTH,
                                     i.GOODSPACK,
                                     isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=i.GID " + strCondition4 + @"),0) as GOODSPACKPFSL,
                                     isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=i.GID " + strCondition2 + @"),0) as GOODSPACKPFSL_MONTH, 
                                     i.GOODSPACKACTUAL, i.GOODSRKSLACTUAL, w.CORPID 
                                     FROM wms_in AS i LEFT OUTER JOIN wms AS w ON i.ASSOCIATEDNO = w.GID WHERE i.CHARGEUNIT = 'CBM' AND i.ISDELETE = 0 " + strCondition + @"
                                     ) as A where 1=1 " + strCondition3 + @" GROUP BY GID,CUSTOMERNAME, STORAGENAME, AREANAME, BLNO, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, 
                                     CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, GOODSSLICE, GOODSSTANDARD, GOODSRKSL, GOODSPACK, GOODSPACKACTUAL, GOODSRKSLACTUAL, WMSDATE";
            // CONVERT style 120 into char(10) keeps only the yyyy-mm-dd part of WMSDATE, so the
            // grouping and the default order below work per day, not per timestamp.
            string strOrderBy = "";

            // Getsortstring turns the grid's sort parameter into an ORDER BY list; an empty result
            // selects the fixed fallback order below.
            strOrderBy = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strOrderBy))
            {
                // Appended after the final GROUP BY, this ORDER BY sorts the whole UNION ALL
                // result, and its names resolve against the output column names of the first
                // branch.
                strSql += " order by " + strOrderBy;
            }
            else
            {
                // The fallback sorts by customer, storage, area, goods, model, day and bill
                // number, so rows of one customer and location stay together across both branches.
                strSql += " order by CUSTOMERNAME,STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, WMSDATE, BLNO";
            }
            return SetData(strSql);
        }
        /// <summary>
        /// Runs the text query against the default configured Enterprise Library database and maps
        /// each row by column name; a name missing from the select makes the reader's indexer
        /// throw, so the names here must match the aliases produced in GetDataList.
        /// </summary>
        private static List<RptVwWmsStocktakeEntity> SetData(string strSql)
        {
            List<RptVwWmsStocktakeEntity> dataList = new List<RptVwWmsStocktakeEntity>();

            Database db = DatabaseFactory.CreateDatabase();
            // The reader is opened inside using, so the connection behind it is released even if a
            // row fails to map.
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql))
            {
                while (idr.Read())
                {
                    RptVwWmsStocktakeEntity entity = new RptVwWmsStocktakeEntity();
                    // Convert.ToString turns DBNull into an empty string, so a wms_in row with no
                    // matching wms row arrives with empty names and date instead of failing.
                    entity.WMSDATE = Convert.ToString(idr["WMSDATE"]);
                    entity.CUSTOMERNAME = Convert.ToString(idr["CUSTOMERNAME"]);
                    entity.BLNO = Convert.ToString(idr["BLNO"]);
                    entity.STORAGENAME = Convert.ToString(idr["STORAGENAME"]);
                    entity.GOODSNAME = Convert.ToString(idr["GOODSNAME"]);
                    entity.GOODSMODEL = Convert.ToString(idr["GOODSMODEL"]);
                    // The hj_ totals are stored as text formatted by the current culture, not as
                    // numbers, so any arithmetic on them has to parse them again.
                    entity.hj_GOODSRKSL = Convert.ToString(idr["hj_GOODSRKSL"]);
                    entity.hj_GOODSPFSL_OUT = Convert.ToString(idr["hj_GOODSPFSL_OUT"]);
                    entity.hj_GOODSPFSL_MONTH = Convert.ToString(idr["hj_GOODSPFSL_MONTH"]);
                    entity.hj_GOODSSTOCK = Convert.ToString(idr["hj_GOODSSTOCK"]);
                    entity.hj_GOODSPACK = Convert.ToString(idr["hj_GOODSPACK"]);
                    entity.hj_GOODSPACKPFSL = Convert.ToString(idr["hj_GOODSPACKPFSL"]);
                    entity.hj_GOODSPACKPFSL_MONTH = Convert.ToString(idr["hj_GOODSPACKPFSL_MONTH"]);
                    entity.hj_GOODSPACKSTOCK = Convert.ToString(idr["hj_GOODSPACKSTOCK"]);
                    entity.GID = Convert.ToString(idr["GID"]);
                    entity.ASSOCIATEDNO = Convert.ToString(idr["ASSOCIATEDNO"]);
                    entity.CONTRACTNO = Convert.ToString(idr["CONTRACTNO"]);
                    entity.CHARGEUNIT = Convert.ToString(idr["CHARGEUNIT"]);
                    entity.CUSTOMNO = Convert.ToString(idr["CUSTOMNO"]);
                    entity.GOODSGRADE = Convert.ToString(idr["GOODSGRADE"]);
                    entity.GOODSSLICE = Convert.ToString(idr["GOODSSLICE"]);
                    entity.GOODSSTANDARD = Convert.ToString(idr["GOODSSTANDARD"]);
                    // REMARK is always the literal '' selected by the query, so this field is
                    // empty on every row.
                    entity.REMARK = Convert.ToString(idr["REMARK"]);
                    entity.hj_GOODSPACKACTUAL = Convert.ToString(idr["hj_GOODSPACKACTUAL"]);
                    entity.hj_GOODSRKSLACTUAL = Convert.ToString(idr["hj_GOODSRKSLACTUAL"]);
                    entity.AREANAME = Convert.ToString(idr["AREANAME"]);
                    // Rows are added in reader order, which keeps the ORDER BY applied in
                    // GetDataList.
                    dataList.Add(entity);
                }
                // Close ends the reader on the normal path; the enclosing using still disposes it
                // if mapping throws partway through.
                idr.Close();
            }
            return dataList;
        }

        //获取出库子数据
        public ContentResult GetVwWmsDetailDataList(string condition, string sort)
        {
            // The detail lookup takes no paging parameters: it returns at most the first 20 rows
            // in the chosen order, while totalCount still reports every matching row.
            List<WMSDetailmb> dataList = GetVwWmsDetailDataList2(SqlCondition.Checked(condition), sort);
            IEnumerable<WMSDetailmb> page_realcords = dataList.Skip(0).Take(20);
            // Uses the same success/message/totalCount/data envelope as the stock actions, so the
            // client can read both kinds of response the same way.
            string strJson = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, data = page_realcords.ToList() });
            return new ContentResult() { Content = strJson };
        }
        /// <summary>
        /// Unlike the stock builder, the condition here becomes the only WHERE clause, so it must
        /// be a complete predicate with no leading "and"; an empty condition reads every row of
        /// VW_WMS_DETAIL.
        /// </summary>
        private static List<WMSDetailmb> GetVwWmsDetailDataList2(string strCondition, string sort)
        { 
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@" SELECT NID,BLNO,CUSTOMNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSSTANDARD,GOODSMODEL,WMSNO,OUTBSNO_OUT,BSNO_OUT,WMSDATE,DODATE_OUT,GOODSRKSL,GOODSRKSLACTUAL,GOODSPFSL_OUT,GOODSSTOCK,CHARGEUNIT,GOODSOUTFEE_OUT, GOODSOUTFEEAP_OUT,ARFEE, APFEE,ARFEE_OUT,APFEE_OUT,FREESTORAGEPERIOD,CONTRACTNO,GOODSPACK,TRUCKNO_OUT,REMARK_OUT,MODIFIEDUSER,MODIFIEDTIME,CREATEUSER_OUT,CREATETIME_OUT FROM VW_WMS_DETAIL ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // Only one condition is accepted; any further filtering has to be combined into
                // this single fragment by the caller.
                strSql.Append(" where " + strCondition); 
            }
            // No default order is set: when the sort string yields nothing, rows come back in
            // whatever order the server returns, and that order decides which 20 rows the caller
            // keeps.
            string strOrderBy = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrderBy))
            {
                strSql.Append(" order by " + strOrderBy); 
            }
            return SetDetailData(strSql);
        }
        /// <summary>
        /// Follows the same mapping pattern as SetData, but receives the StringBuilder and renders
        /// it only when the query runs; every column read below must appear in the select list
        /// built above.
        /// </summary>
        private static List<WMSDetailmb> SetDetailData(StringBuilder strSql)
        {
            List<WMSDetailmb> dataList = new List<WMSDetailmb>();

            Database db = DatabaseFactory.CreateDatabase();
            // DatabaseFactory.CreateDatabase with no name uses the default database from
            // configuration, the same one SetData uses.
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (idr.Read())
                {
                    WMSDetailmb entity = new WMSDetailmb();
                    // Each value goes through Convert.ToString, so null view columns become empty
                    // strings and dates and fees become text.
                    entity.NID = Convert.ToString(idr["NID"]);
                    entity.BLNO = Convert.ToString(idr["BLNO"]);
                    entity.CUSTOMNO = Convert.ToString(idr["CUSTOMNO"]);
                    entity.CUSTOMERNAME = Convert.ToString(idr["CUSTOMERNAME"]);
                    entity.STORAGENAME = Convert.ToString(idr["STORAGENAME"]);
                    entity.GOODSNAME = Convert.ToString(idr["GOODSNAME"]);
                    entity.GOODSSTANDARD = Convert.ToString(idr["GOODSSTANDARD"]);
                    entity.GOODSMODEL = Convert.ToString(idr["GOODSMODEL"]);
                    entity.WMSNO = Convert.ToString(idr["WMSNO"]);
                    entity.OUTBSNO_OUT = Convert.ToString(idr["OUTBSNO_OUT"]);
                    entity.BSNO_OUT = Convert.ToString(idr["BSNO_OUT"]);
                    entity.WMSDATE = Convert.ToString(idr["WMSDATE"]);
                    entity.DODATE_OUT = Convert.ToString(idr["DODATE_OUT"]);
                    entity.GOODSRKSL = Convert.ToString(idr["GOODSRKSL"]);
                    entity.GOODSRKSLACTUAL = Convert.ToString(idr["GOODSRKSLACTUAL"]);
                    entity.GOODSPFSL_OUT = Convert.ToString(idr["GOODSPFSL_OUT"]);
                    entity.GOODSSTOCK = Convert.ToString(idr["GOODSSTOCK"]);
                    entity.CHARGEUNIT = Convert.ToString(idr["CHARGEUNIT"]);
                    entity.GOODSOUTFEE_OUT = Convert.ToString(idr["GOODSOUTFEE_OUT"]);
                    entity.GOODSOUTFEEAP_OUT = Convert.ToString(idr["GOODSOUTFEEAP_OUT"]);
                    entity.ARFEE = Convert.ToString(idr["ARFEE"]);
                    entity.APFEE = Convert.ToString(idr["APFEE"]);
                    entity.ARFEE_OUT = Convert.ToString(idr["ARFEE_OUT"]);
                    entity.APFEE_OUT = Convert.ToString(idr["APFEE_OUT"]);
                    entity.FREESTORAGEPERIOD = Convert.ToString(idr["FREESTORAGEPERIOD"]);
                    entity.CONTRACTNO = Convert.ToString(idr["CONTRACTNO"]);
                    entity.GOODSPACK = Convert.ToString(idr["GOODSPACK"]);
                    entity.TRUCKNO_OUT = Convert.ToString(idr["TRUCKNO_OUT"]);
                    entity.REMARK_OUT = Convert.ToString(idr["REMARK_OUT"]);
                    entity.MODIFIEDUSER = Convert.ToString(idr["MODIFIEDUSER"]);
                    entity.MODIFIEDTIME = Convert.ToString(idr["MODIFIEDTIME"]);
                    entity.CREATEUSER_OUT = Convert.ToString(idr["CREATEUSER_OUT"]);
                    entity.CREATETIME_OUT = Convert.ToString(idr["CREATETIME_OUT"]);
                    dataList.Add(entity);
                }
                // Close ends the reader early on success; the using block disposes it on any path.
                idr.Close();
            }
            return dataList;
        }

        //获取库存数据合计
        public ContentResult GetDataListSum(int start, int limit, string sort, string condition, string condition2, string condition3, string condition4)
        {
            // Takes the same four conditions as GetDataList, so the totals match the filtered
            // grid. The query returns exactly one row, so start=0 keeps it and any start above 0
            // skips it, giving an empty page.
            List<RptVwWmsStocktakeEntity> dataList = GetDataListSum(SqlCondition.Checked(condition), SqlCondition.Checked(condition2), SqlCondition.Checked(condition3), SqlCondition.Checked(condition4), sort);
            // totalCount is 1 here, because the aggregate query produces a single row.
            IEnumerable<RptVwWmsStocktakeEntity> page_realcords = dataList.Skip(start).Take(limit);
            string strJson = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, data = page_realcords.ToList() });
            return new ContentResult() { Content = strJson};
        }

        /// <summary>
        /// Wraps a variant of the report query as derived table B and sums every hj_ column over
        /// it. These inner branches group without GID and label each group with newid(), so rows
        /// with identical descriptive columns and quantities merge; because GOODSRKSL is itself a
        /// grouping column, two such rows with 10 each give hj_GOODSRKSL 20 for that group.
        /// </summary>
        private static List<RptVwWmsStocktakeEntity> GetDataListSum(string strCondition, string strCondition2, string strCondition3, string strCondition4, string sort)
        {
            // Uses the same " and " prefixing as GetDataList, because the fragments are spliced at
            // the same positions in both branches.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strCondition = " and " + strCondition;
            }
            if (!string.IsNullOrEmpty(strCondition2))
            {
                strCondition2 = " and " + strCondition2;
            }
            if (!string.IsNullOrEmpty(strCondition3))
            {
                strCondition3 = " and " + strCondition3;
            }
            if (!string.IsNullOrEmpty(strCondition4))
            {
                strCondition4 = " and " + strCondition4;
            }
            // An aggregate select with no GROUP BY returns one row even when B is empty; SUM then
            // yields NULL and ISNULL turns it into 0, so the caller gets a zero totals row rather
            // than no row. The outer newid() gives that row a fresh GID on each call.
            string strSql = @"select 
                              newid() as GID
                              ,ISNULL(sum(hj_GOODSRKSL), 0) AS hj_GOODSRKSL
                              ,ISNULL(SUM(hj_GOODSPFSL_OUT), 0) AS hj_GOODSPFSL_OUT
                              ,ISNULL(SUM(hj_GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH
                              ,ISNULL(sum(hj_GOODSSTOCK), 0) AS hj_GOODSSTOCK
                              ,ISNULL(sum(hj_GOODSPACK), 0) AS hj_GOODSPACK 
                              ,ISNULL(SUM(hj_GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL
                              ,ISNULL(SUM(hj_GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH 
                              ,ISNULL(SUM(hj_GOODSPACKSTOCK), 0) AS hj_GOODSPACKSTOCK
                              ,ISNULL(sum(hj_GOODSPACKACTUAL),0) AS hj_GOODSPACKACTUAL
                              ,ISNULL(sum(hj_GOODSRKSLACTUAL),0) AS hj_GOODSRKSLACTUAL
                              from (select newid() as GID, WMSDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, ISNULL(GOODSSLICE, 0) AS GOODSSLICE, GOODSSTANDARD, '' AS REMARK, ISNULL(sum(GOODSRKSL), 0) AS hj_GOODSRKSL, ISNULL(SUM(GOODSPFSL), 0) AS hj_GOODSPFSL_OUT,ISNULL(SUM(GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH, ISNULL((ISNULL(sum(GOODSRKSL), 0)-ISNULL(SUM(GOODSPFSL), 0)),0) AS hj_GOODSSTOCK, ISNULL(sum(GOODSPACK), 0) AS hj_GOODSPACK, ISNULL(SUM(GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL,ISNULL(SUM(GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH, ISNULL((ISNULL(sum(GOODSPACK), 0)-ISNULL(SUM(GOODSPACKPFSL), 0)),0) AS hj_GOODSPACKSTOCK, ISNULL(sum(GOODSPACKACTUAL), 0) AS hj_GOODSPACKACTUAL,ISNULL(sum(GOODSRKSLACTUAL), 0) AS hj_GOODSRKSLACTUAL from (SELECT GID, CONVERT(char(10), WMSDATE, 120) AS WMSDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSSTANDARD, '' AS REMARK, '' as GOODSGRADE, 0 as GOODSSLICE, GOODSRKSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition4 + "),0) as GOODSPFSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition2 + "),0) as GOODSPFSL_MONTH, GOODSPACK, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition4 + "),0) as GOODSPACKPFSL, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=wms.GID " + strCondition2 + "),0) as GOODSPACKPFSL_MONTH, GOODSPACKACTUAL, GOODSRKSLACTUAL, CORPID  FROM wms WHERE CHARGEUNIT <> 'CBM' AND ISDELETE = 0 " + strCondition + @") as A where 1=1 " + strCondition3 + @" GROUP BY CUSTOMERNAME, STORAGENAME, AREANAME, BLNO, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, GOODSSLICE, GOODSSTANDARD, GOODSRKSL, GOODSPACK, GOODSPACKACTUAL, GOODSRKSLACTUAL, WMSDATE 
                                        UNION ALL select newid() as GID, WMSDATE, CUSTOMERNAME, BLNO, STORAGENAME, AREANAME, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, ISNULL(GOODSSLICE, 0) AS GOODSSLICE, GOODSSTANDARD, '' AS REMARK, ISNULL(sum(GOODSRKSL), 0) AS hj_GOODSRKSL, ISNULL(SUM(GOODSPFSL), 0) AS hj_GOODSPFSL_OUT, ISNULL(SUM(GOODSPFSL_MONTH), 0) AS hj_GOODSPFSL_MONTH, ISNULL((ISNULL(sum(GOODSRKSL), 0)-ISNULL(SUM(GOODSPFSL), 0)),0) AS hj_GOODSSTOCK, ISNULL(sum(GOODSPACK), 0) AS hj_GOODSPACK, ISNULL(SUM(GOODSPACKPFSL), 0) AS hj_GOODSPACKPFSL, ISNULL(SUM(GOODSPACKPFSL_MONTH), 0) AS hj_GOODSPACKPFSL_MONTH, ISNULL((ISNULL(sum(GOODSPACK), 0)-ISNULL(SUM(GOODSPACKPFSL), 0)),0) AS hj_GOODSPACKSTOCK, ISNULL(sum(GOODSPACKACTUAL), 0) AS hj_GOODSPACKACTUAL, ISNULL(sum(GOODSRKSLACTUAL), 0) AS hj_GOODSRKSLACTUAL 
                                      from (SELECT i.GID, CONVERT(char(10), w.WMSDATE, 120) AS WMSDATE, w.CUSTOMERNAME, w.BLNO, w.STORAGENAME, w.AREANAME, w.GOODSNAME, i.GOODSMODEL, w.ASSOCIATEDNO, w.CONTRACTNO, w.CHARGEUNIT, w.CUSTOMNO, i.GOODSGRADE, i.GOODSSLICE, i.GOODSSTANDARD, '' as REMARK, i.GOODSRKSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=i.GID " + strCondition4 + "),0) as GOODSPFSL, isnull((select sum(GOODSPFSL) as GOODSPFSL from wms_out_detail where INBSNO=i.GID " + strCondition2 + "),0) as GOODSPFSL_MONTH, i.GOODSPACK, isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=i.GID " + strCondition4 + "),0) as GOODSPACKPFSL,isnull((select sum(GOODSPACKPFSL) as GOODSPACKPFSL from wms_out_detail where INBSNO=i.GID " + strCondition2 + "),0) as GOODSPACKPFSL_MONTH, i.GOODSPACKACTUAL, i.GOODSRKSLACTUAL, w.CORPID  FROM wms_in AS i LEFT OUTER JOIN wms AS w ON i.ASSOCIATEDNO = w.GID WHERE i.CHARGEUNIT = 'CBM' AND i.ISDELETE = 0 " + strCondition + ") as A where 1=1 " + strCondition3 + " GROUP BY CUSTOMERNAME, STORAGENAME, AREANAME, BLNO, GOODSNAME, GOODSMODEL, ASSOCIATEDNO, CONTRACTNO, CHARGEUNIT, CUSTOMNO, GOODSGRADE, GOODSSLICE, GOODSSTANDARD, GOODSRKSL, GOODSPACK, GOODSPACKACTUAL, GOODSRKSLACTUAL, WMSDATE) as B";         
            // No ORDER BY is appended, since the result is a single row.
            return SetDataSum(strSql);
        }
        /// <summary>
        /// Maps only the totals and GID; the outer select returns no descriptive columns, so the
        /// entity's other fields keep their defaults.
        /// </summary>
        private static List<RptVwWmsStocktakeEntity> SetDataSum(string strSql)
        {
            List<RptVwWmsStocktakeEntity> dataList = new List<RptVwWmsStocktakeEntity>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader idr = db.ExecuteReader(CommandType.Text, strSql))
            {
                while (idr.Read())
                {
                    RptVwWmsStocktakeEntity entity = new RptVwWmsStocktakeEntity();
                    entity.hj_GOODSRKSL = Convert.ToString(idr["hj_GOODSRKSL"]);
                    entity.hj_GOODSRKSLACTUAL = Convert.ToString(idr["hj_GOODSRKSLACTUAL"]);
                    entity.hj_GOODSPFSL_OUT = Convert.ToString(idr["hj_GOODSPFSL_OUT"]);
                    entity.hj_GOODSPFSL_MONTH = Convert.ToString(idr["hj_GOODSPFSL_MONTH"]);
                    entity.hj_GOODSSTOCK = Convert.ToString(idr["hj_GOODSSTOCK"]);
                    entity.hj_GOODSPACK = Convert.ToString(idr["hj_GOODSPACK"]);
                    entity.hj_GOODSPACKACTUAL = Convert.ToString(idr["hj_GOODSPACKACTUAL"]);
                    entity.hj_GOODSPACKPFSL = Convert.ToString(idr["hj_GOODSPACKPFSL"]);
                    entity.hj_GOODSPACKPFSL_MONTH = Convert.ToString(idr["hj_GOODSPACKPFSL_MONTH"]);
                    entity.hj_GOODSPACKSTOCK = Convert.ToString(idr["hj_GOODSPACKSTOCK"]);
                    // GID holds the newid() from the outer select, which is different on each call
                    // and is not the key of any stored row.
                    entity.GID = Convert.ToString(idr["GID"]);
                    dataList.Add(entity);
                }
                idr.Close();
            }
            // The list holds one entity when the query succeeds; a failed query throws from
            // ExecuteReader before any list is returned.
            return dataList;
        }
    }
}
