/*
 * Serves warehouse stock-take data to grid pages as JSON. Each public action passes a filter
 * string through SqlCondition.Checked and a sort key to a private query builder. The builder
 * composes SQL text over the stock-take or warehouse-detail views, runs it on the default
 * Enterprise Library database, and maps each row into a model whose fields are all strings. Paging
 * happens in memory after the full result is read, so TotalCount is always the size of the whole
 * filtered set. The grouped action uses GROUPBY to pick both its SQL shape and its row mapper, and
 * the two must agree on column names; no state is kept between requests.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.OA.Models.Wms_StockTake;
using CalbeRo.Areas.OA.Models;
using System.Data;

namespace CalbeRo.Areas.OA.Controllers
{
    /// <summary>
    /// Wms_StockTakeController
    /// </summary>
    public class Wms_StockTakeController : Controller
    {
        // GET: /OA/Wms_StockTake/

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<Wms_StockTakemb> tmpData = GetDataList(SqlCondition.Checked(condition), sort);
            // Every matching row is read first and then paged here. With 57 matches, start=20 and
            // limit=10 return rows 21 to 30 with TotalCount 57. A start past the end gives an
            // empty Data list but still reports the full count.
            var rows = tmpData.Skip(start).Take(limit);
            var jsonData = JsonConvert.Serialize(new { Success = true, Message = "查询成功", TotalCount = tmpData.Count, Data = rows.ToList() });
            return new ContentResult { Content = jsonData };
        }

        public ContentResult GetGroupList(int start, int limit, string sort, string condition, string GROUPBY)
        {
            // GROUPBY is passed on unchanged; GetGroupList decides from it both the grouping
            // columns and which mapper reads the result.
            List<Wms_StockTakemb> tmpData = GetGroupList(SqlCondition.Checked(condition), sort, GROUPBY);
            var rows = tmpData.Skip(start).Take(limit);
            var jsonData = JsonConvert.Serialize(new { Success = true, Message = "查询成功", TotalCount = tmpData.Count, Data = rows.ToList() });
            return new ContentResult { Content = jsonData };
        }

        /// <summary>
        /// 根据条件查询数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        private static List<Wms_StockTakemb> GetDataList(string strCondition, string sort)
        {
            // Builds one flat query over vw_stocktake rows; SetData reads the result by column
            // name, so the select list and that mapper must stay in step.
            StringBuilder strSql = new StringBuilder();
            // COMPANYNAME is a correlated lookup of company by vws.corpid. A corpid with no
            // company row yields null here, which SetData turns into an empty string.
            strSql.Append(" select vws.*,(select name from company where gid=vws.corpid) COMPANYNAME ,vs.ETD ");
            strSql.Append(" ,vs.mblno,vs.custno ");
            strSql.Append(" from vw_wms_stocktake vws ");
            
            // Both joins are left joins, so stock-take rows without a matching record still
            // appear, with null joined columns. A row whose ASSOCIATEDNO matches two v_op_bs rows
            // appears twice and is counted twice in TotalCount. The aliases vws, vs and w are the
            // names strCondition and the sort string can refer to.
            strSql.Append(" left join v_op_bs vs on vs.BSNO=vws.ASSOCIATEDNO   left join wms w on w.gid=vws.NID ");
            // The condition is appended verbatim after where, so it must be a complete boolean
            // expression; an empty or null condition returns the whole joined view.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Sorting is done in SQL before the in-memory paging, so page boundaries follow this
            // order. With no sort string, row order is left to the database and pages may shift
            // between calls.
            string strSortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortstring))
            {
                strSql.Append(" order by " + strSortstring);
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 根据条件查询数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        private static List<Wms_StockTakemb> GetGroupList(string strCondition, string sort, string GROUPBY)
        {
            StringBuilder strSql = new StringBuilder();
            string strSelect = "";
            string strGroupBy = "";
            // Only "Customer" and "Company" fill the select list and the grouping columns. Each
            // pair names the same non-aggregated columns so that the grouping is valid SQL.
            if (GROUPBY == "Customer")
            {
                strSelect = "CUSTOMERNAME,goodsname,chargeunit";
                strGroupBy = "CUSTOMERNAME,goodsname,chargeunit";
            }
            if (GROUPBY == "Company")
            {
                // The company name is looked up per group from corpid, which is why grouping is on
                // corpid and not on the name; two companies sharing a name stay separate groups.
                strSelect = "(select name from company where gid=corpid) companyname,goodsname,chargeunit";
                strGroupBy = "corpid,goodsname,chargeunit";
            }
            strSql.Append(" select " + strSelect);
            // Each measure is summed within a group. Two rows for one customer, goods name and
            // charge unit, with hj_GOODSRKSL 30 and 12, give one row with 42; SUM skips nulls.
            strSql.Append(" ,sum(hj_GOODSRKSL) hj_GOODSRKSL,sum(hj_GOODSPFSL_OUT) hj_GOODSPFSL_OUT ");
            strSql.Append(" ,sum(hj_GOODSstock) hj_GOODSstock,sum(hj_GOODSPACK) hj_GOODSPACK ");
            strSql.Append(" ,sum(hj_GOODSPACKPFSL) hj_GOODSPACKPFSL,sum(hj_GOODSpackstock) hj_GOODSpackstock ");
            strSql.Append(" from   ");
            // Filtering happens in the inner query t1, before grouping, so strCondition can use
            // vws and vs columns that are absent from the grouped output.
            strSql.Append(" (select vws.* , vs.ETD ");
            strSql.Append(" from vw_wms_stocktake vws ");
            // ETD here comes from vw_settlement matched on blno, not from v_op_bs as in
            // GetDataList. The same condition on a vs column therefore refers to a different view
            // in the two queries.
            strSql.Append(" left join vw_settlement vs on vs.mblno=vws.blno ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" )t1 ");
            strSql.Append(" group by " + strGroupBy);
            strSql.Append(" ");
            // The sort is applied after grouping, so under standard SQL it can name only the
            // grouping columns or the summed aliases, not raw view columns.
            string strSortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortstring))
            {
                strSql.Append(" order by " + strSortstring);
            }


            // The mapper has to match the select list built above. Any GROUPBY other than
            // "Customer" is read with SetCompanyData, which expects a COMPANYNAME column.
            if (GROUPBY == "Customer")
            {
                return SetCustomerData(strSql);
            }
            else
            {
                return SetCompanyData(strSql);
            }
        }

        private static List<Wms_StockTakemb> SetData(StringBuilder strSql)
        {
            List<Wms_StockTakemb> CommissionDetailList = new List<Wms_StockTakemb>();
            // CreateDatabase with no name resolves the default database from configuration; the
            // using block disposes the reader once all rows are read.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // Columns are read by name, so every name below must exist in the query result; a
                // renamed view column makes the indexer fail for the whole request.
                // Convert.ToString maps DBNull to an empty string, so nulls from the left joins
                // arrive as "" and not as null.
                while (reader.Read())
                {
                    Wms_StockTakemb item = new Wms_StockTakemb();
                    //WMS

                    item.WMSDATE = Convert.ToString(reader["WMSDATE"]);//日期
                    item.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);//委托方
                    item.MBLNO = Convert.ToString(reader["MBLNO"]);//业务号
                    item.CUSTNO = Convert.ToString(reader["CUSTNO"]);//客户编号
                    item.STORAGENAME = Convert.ToString(reader["STORAGENAME"]);//库区名
                    item.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);//货品名称
                    item.GOODSMODEL = Convert.ToString(reader["GOODSMODEL"]);//型号
                    // Counts and dates are kept as strings formatted by the current culture, so
                    // the JSON carries them as text, and sorting them on the client compares text.
                    item.hj_GOODSRKSL=Convert.ToString(reader["hj_GOODSRKSL"]);//进库 件数
                    item.hj_GOODSPFSL_OUT = Convert.ToString(reader["hj_GOODSPFSL_OUT"]);//出库件数
                    item.hj_GOODSSTOCK = Convert.ToString(reader["hj_GOODSSTOCK"]);//库存件数
                    item.hj_GOODSPACK = Convert.ToString(reader["hj_GOODSPACK"]);
                    item.hj_GOODSPACKPFSL = Convert.ToString(reader["hj_GOODSPACKPFSL"]);
                    item.hj_GOODSPACKSTOCK = Convert.ToString(reader["hj_GOODSPACKSTOCK"]);
                    item.GID = Convert.ToString(reader["GID"]);//作业号

                    //BS
                    item.ASSOCIATEDNO = Convert.ToString(reader["ASSOCIATEDNO"]);//编号
                    item.CONTRACTNO = Convert.ToString(reader["CONTRACTNO"]);//合同编号
                    item.CHARGEUNIT = Convert.ToString(reader["CHARGEUNIT"]);//计费单位
                    item.CUSTOMNO = Convert.ToString(reader["CUSTOMNO"]);//报关编号
                    item.GOODSGRADE = Convert.ToString(reader["GOODSGRADE"]);//品级/材质
                    item.GOODSSLICE = Convert.ToString(reader["GOODSSLICE"]);//片数/状态
                    item.GOODSSTANDARD = Convert.ToString(reader["GOODSSTANDARD"]);//规格

                    item.REMARK = Convert.ToString(reader["REMARK"]);//备注

                    item.hj_GOODSPACKACTUAL = Convert.ToString(reader["hj_GOODSPACKACTUAL"]);
                    item.hj_GOODSRKSLACTUAL = Convert.ToString(reader["hj_GOODSRKSLACTUAL"]);//实际进库件数
                    item.COMPANYNAME = Convert.ToString(reader["COMPANYNAME"]);//子公司
                    CommissionDetailList.Add(item);
                }
                reader.Close();
            }
            return CommissionDetailList;
        }

        /// <summary>
        /// Reads the Customer-grouped result; only the three grouping columns and the six sums are
        /// filled, and the other model fields keep their defaults.
        /// </summary>
        private static List<Wms_StockTakemb> SetCustomerData(StringBuilder strSql)
        {
            List<Wms_StockTakemb> CommissionDetailList = new List<Wms_StockTakemb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Wms_StockTakemb item = new Wms_StockTakemb();
                    
                    // CUSTOMERNAME, GOODSNAME and CHARGEUNIT are the grouping columns from the
                    // Customer select list, so each item stands for one group.
                    item.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);//委托方
                    item.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);//货品名称
                    item.CHARGEUNIT = Convert.ToString(reader["CHARGEUNIT"]);//计费单位
                    item.hj_GOODSRKSL = Convert.ToString(reader["hj_GOODSRKSL"]);//进库 件数
                    item.hj_GOODSPFSL_OUT = Convert.ToString(reader["hj_GOODSPFSL_OUT"]);//出库件数
                    item.hj_GOODSSTOCK = Convert.ToString(reader["hj_GOODSSTOCK"]);//库存件数
                    item.hj_GOODSPACK = Convert.ToString(reader["hj_GOODSPACK"]);
                    item.hj_GOODSPACKPFSL = Convert.ToString(reader["hj_GOODSPACKPFSL"]);
                    item.hj_GOODSPACKSTOCK = Convert.ToString(reader["hj_GOODSPACKSTOCK"]);
                    
                    CommissionDetailList.Add(item);
                }
                reader.Close();
            }
            return CommissionDetailList;
        }
        /// <summary>
        /// Mirrors SetCustomerData but reads the company name instead of the customer, matching the
        /// select list of the Company grouping.
        /// </summary>
        private static List<Wms_StockTakemb> SetCompanyData(StringBuilder strSql)
        {
            List<Wms_StockTakemb> CommissionDetailList = new List<Wms_StockTakemb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    Wms_StockTakemb item = new Wms_StockTakemb();
                    // This reads the companyname alias produced by the company lookup in the
                    // grouped select, not a column of the view.
                    item.COMPANYNAME = Convert.ToString(reader["COMPANYNAME"]);//子公司
                    item.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);//货品名称
                    item.CHARGEUNIT = Convert.ToString(reader["CHARGEUNIT"]);//计费单位
                    item.hj_GOODSRKSL = Convert.ToString(reader["hj_GOODSRKSL"]);//进库 件数
                    item.hj_GOODSPFSL_OUT = Convert.ToString(reader["hj_GOODSPFSL_OUT"]);//出库件数
                    item.hj_GOODSSTOCK = Convert.ToString(reader["hj_GOODSSTOCK"]);//库存件数
                    item.hj_GOODSPACK = Convert.ToString(reader["hj_GOODSPACK"]);
                    item.hj_GOODSPACKPFSL = Convert.ToString(reader["hj_GOODSPACKPFSL"]);
                    item.hj_GOODSPACKSTOCK = Convert.ToString(reader["hj_GOODSPACKSTOCK"]);
                    
                    CommissionDetailList.Add(item);
                }
                reader.Close();
            }
            return CommissionDetailList;
        }

       

        /// <summary>
        /// 加载货物信息
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetWMSDetailList(string condition, string sort)
        {
            List<WMSDetailmb> tmpData = GetWMSDetailDataList(SqlCondition.Checked(condition), sort);
            // The list is capped at the first 500 rows, while TotalCount reports the full match
            // count. With 812 matches, Data holds 500 rows and TotalCount is 812; the caller's
            // paging values play no part.
            var rows = tmpData.Skip(0).Take(500);
            var jsonData = JsonConvert.Serialize(new { Success = true, Message = "查询成功", TotalCount = tmpData.Count, Data = rows.ToList() });
            return new ContentResult { Content = jsonData };
        }

        /// <summary>
        /// 根据条件查询货物信息
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        private static List<WMSDetailmb> GetWMSDetailDataList(string strCondition, string sort)
        {
            // Reads warehouse detail rows from VW_WMS_DETAIL with the same condition and sort
            // handling as GetDataList, but with no joins.
            StringBuilder strSql = new StringBuilder();
            // The column list is explicit, and SetDetailData reads each of these names, so adding
            // or renaming a field means changing both places.
            strSql.Append(" SELECT NID,BLNO,CUSTOMNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSSTANDARD,GOODSMODEL,WMSNO,OUTBSNO_OUT,BSNO_OUT,WMSDATE,DODATE_OUT,GOODSRKSL,GOODSRKSLACTUAL,GOODSPFSL_OUT,GOODSSTOCK,CHARGEUNIT,GOODSOUTFEE_OUT, GOODSOUTFEEAP_OUT,ARFEE, APFEE,ARFEE_OUT,APFEE_OUT,FREESTORAGEPERIOD,CONTRACTNO,GOODSPACK,TRUCKNO_OUT,REMARK_OUT,MODIFIEDUSER,MODIFIEDTIME,CREATEUSER_OUT,CREATETIME_OUT FROM VW_WMS_DETAIL ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string strSortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSortstring))
            {
                strSql.Append(" order by " + strSortstring);
            }
            // The select list has 33 columns and SetDetailData reads all 33; a column dropped from
            // only one side fails at read time.
            return SetDetailData(strSql);
        }

        /// <summary>
        /// Maps each detail row to a WMSDetailmb as strings; null columns become empty strings
        /// through Convert.ToString.
        /// </summary>
        private static List<WMSDetailmb> SetDetailData(StringBuilder strSql)
        {
            List<WMSDetailmb> CommissionDetailList = new List<WMSDetailmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WMSDetailmb item = new WMSDetailmb();
                    //WMS
                    item.NID = Convert.ToString(reader["NID"]);//作业编号
                    item.BLNO = Convert.ToString(reader["BLNO"]);//业务号
                    item.CUSTOMNO = Convert.ToString(reader["CUSTOMNO"]);//报关编号
                    item.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);//委托方
                    item.STORAGENAME = Convert.ToString(reader["STORAGENAME"]);//库区名
                    item.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);//货品名称
                    item.GOODSSTANDARD = Convert.ToString(reader["GOODSSTANDARD"]);//规格
                    item.GOODSMODEL = Convert.ToString(reader["GOODSMODEL"]);//货品型号
                    item.WMSNO = Convert.ToString(reader["WMSNO"]);//库区编号
                    item.OUTBSNO_OUT = Convert.ToString(reader["OUTBSNO_OUT"]);//业务编号
                    item.BSNO_OUT = Convert.ToString(reader["BSNO_OUT"]);//对应业务
                    item.WMSDATE = Convert.ToString(reader["WMSDATE"]);//日期
                    item.DODATE_OUT = Convert.ToString(reader["DODATE_OUT"]);//出门日期
                    item.GOODSRKSL = Convert.ToString(reader["GOODSRKSL"]);//货品件数
                    item.GOODSRKSLACTUAL = Convert.ToString(reader["GOODSRKSLACTUAL"]);//实际件数
                    item.GOODSPFSL_OUT = Convert.ToString(reader["GOODSPFSL_OUT"]);//出库件数
                    item.GOODSSTOCK = Convert.ToString(reader["GOODSSTOCK"]);//库存件数
                    item.CHARGEUNIT = Convert.ToString(reader["CHARGEUNIT"]);//计费单位
                    // Fee rates and amounts are passed as text unrounded, in whatever format the
                    // view returns them, so any totals must be computed by the caller.
                    item.GOODSOUTFEE_OUT = Convert.ToString(reader["GOODSOUTFEE_OUT"]);//仓储费率
                    item.GOODSOUTFEEAP_OUT = Convert.ToString(reader["GOODSOUTFEEAP_OUT"]);//实际仓储费率
                    item.ARFEE = Convert.ToString(reader["ARFEE"]);//仓储应收
                    item.APFEE = Convert.ToString(reader["APFEE"]);//仓储应付
                    item.ARFEE_OUT = Convert.ToString(reader["ARFEE_OUT"]);//出库应收
                    item.APFEE_OUT = Convert.ToString(reader["APFEE_OUT"]);//出库应付
                    item.FREESTORAGEPERIOD = Convert.ToString(reader["FREESTORAGEPERIOD"]);//免仓期天数
                    item.CONTRACTNO = Convert.ToString(reader["CONTRACTNO"]);//合同编号
                    item.GOODSPACK = Convert.ToString(reader["GOODSPACK"]);
                    item.TRUCKNO_OUT = Convert.ToString(reader["TRUCKNO_OUT"]);//车号
                    item.REMARK_OUT = Convert.ToString(reader["REMARK_OUT"]);//备注
                    item.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);//修改人
                    item.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);//修改时间
                    item.CREATEUSER_OUT = Convert.ToString(reader["CREATEUSER_OUT"]);//创建人
                    item.CREATETIME_OUT = Convert.ToString(reader["CREATETIME_OUT"]);//创建时间

                    // Rows are kept in reader order, so the sort from GetWMSDetailDataList decides
                    // which rows fall inside the 500-row cap.
                    CommissionDetailList.Add(item);
                }
                reader.Close();
            }
            return CommissionDetailList;
        }
    }
}
