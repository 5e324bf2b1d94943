/*
 * Serves warehouse stock reports as JSON for paged grids. Each public action turns a condition and
 * a sort string into a SQL text query and runs it on the Enterprise Library default database. It
 * then maps every row to a model object, with all values held as strings, and serializes the list.
 * The detail report joins the stocktake view to business, warehouse, cargo and contract tables and
 * works out per-row costs; the group report sums the same view by customer or by company; a third
 * action lists rows from the warehouse detail view. Paging happens in memory after the whole
 * result is read, so totalCount always reflects the full query.
 */
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.OA.Models;
using CalbeRo.Areas.OA.Models.Wms_StockTake;
using CalbeRo.TruckMng.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;


namespace CalbeRo.Areas.Import.Controllers
{
    /// <summary>
    /// Controller whose actions return either views or JSON text built by the private static query
    /// helpers below; it keeps no state between calls.
    /// </summary>
    public class ImportWMSRptController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 明细
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// Loads every matching row, then pages in memory: with 45 rows, start 20 and limit 20,
        /// ROOT holds rows 21 to 40 while totalCount is 45. The JSON shape success, message,
        /// totalCount, ROOT is shared by all three JSON actions here.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<ImportWMSRptmb> list = GetDataList(SqlCondition.Checked(condition), sort);
            IEnumerable<ImportWMSRptmb> lr = list.Skip(start).Take(limit);
            string rs = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, ROOT = lr.ToList() });
            return new ContentResult() { Content = rs };
        }

        /// <summary>
        /// Pages the same way as GetDataList, but over grouped rows. GROUPBY is passed through
        /// unchanged; it picks both the grouping columns and which mapper reads the result.
        /// </summary>
        public ContentResult GetGroupList(int start, int limit, string sort, string condition, string GROUPBY)
        {

            List<ImportWMSRptmb> list = GetGroupList(SqlCondition.Checked(condition), sort,GROUPBY);
            IEnumerable<ImportWMSRptmb> lr = list.Skip(start).Take(limit);
            string rs = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, ROOT = lr.ToList() });
            return new ContentResult() { Content = rs };
        }
        /// <summary>
        /// Builds one row per stocktake view record and adds lookups from the business, warehouse,
        /// cargo and contract tables. The left joins keep a view row even when nothing matches,
        /// leaving those columns null, and the mapper turns nulls into empty strings.
        /// </summary>
        private static List<ImportWMSRptmb> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select vws.*,(select name from company where gid=vws.corpid) COMPANYNAME ,vs.ETD ");
            // Keeps the country text before the first '('. For 'Chile(CL)', charindex gives 6, and
            // substring from position 0 for 6 characters yields 'Chile'. A value with no '(' gives
            // length 0 and so an empty string.
            strSql.Append(" ,vs.mblno,vs.custno,(select substring(country,0,(charindex('(',country)) ) from code_country where countryid=m.countryid) country ");
            strSql.Append(" ,c.FactoryNo,m.containerno,( select top 1 costprice_ex from ImportTrade_Cargo where GID=w.Cargo_gid ) costprice_ex ");
            strSql.Append(" ,convert(numeric(20,6) , ( select top 1 costprice from ImportTrade_Cargo where GID=w.Cargo_gid ) )costprice ");
            // Splits the cargo cost across its warehouse rows by entered quantity. If costCargo is
            // 9000, this row's GOODSRKSL is 30 and all rows for the cargo total 90, WmsInCost is
            // 9000*30/90 = 3000. A total of 0 is replaced by 1 to avoid dividing by zero.
            strSql.Append(" ,(select top 1 costCargo from ImportTrade_Cargo where gid=c.gid)*w.GOODSRKSL/(case (select sum(GOODSRKSL) from wms where cargo_gid=c.GID) when 0 then 1 else (select sum(GOODSRKSL) from wms where cargo_gid=c.GID) end) WmsInCost ");
            // Scales WmsInCost by the share still in stock. With WmsInCost 3000, GOODSRKSL 30 and
            // GOODSSTOCK 10, stockCost is 3000*10/30 = 1000. A GOODSRKSL of 0 is replaced by 1
            // here.
            strSql.Append(" ,(select top 1 costCargo from ImportTrade_Cargo where gid=c.gid)*w.GOODSRKSL/(case (select sum(GOODSRKSL) from wms where cargo_gid=c.GID) when 0 then 1 else (select sum(GOODSRKSL) from wms where cargo_gid=c.GID) end)*w.GOODSSTOCK/(case w.GOODSRKSL when 0 then 1 else w.GOODSRKSL end) stockCost ");
            strSql.Append(" ,dbo.trimdate(c.productiondate_min) productiondate_min,dbo.trimdate(c.productiondate_max) productiondate_max,dbo.trimdate(c.ExpirationDate) ExpirationDate ");
            strSql.Append(" ,( select top 1 StoreDays from ImportTrade_Cargo where GID=w.Cargo_gid ) StoreDays ");
            strSql.Append(" ,( select top 1 cargoDays from ImportTrade_Cargo where GID=w.Cargo_gid ) cargoDays  ,dbo.F_ImportTrade_sealinfo(c.GID) SALEINFO,C.CargoType ");
            strSql.Append(" ,dbo.F_PAYCOMPANY(m.contractno) PAYCOMPANY,m.remark_6,m.Inspection_Storage,dbo.trimdate(m.Unsealdate) Unsealdate ");
            strSql.Append(" from vw_wms_stocktake vws ");
            // ASSOCIATEDNO links the view to the business record and NID links it to the warehouse
            // row. Cargo hangs off the warehouse row and the contract off the business row, so a
            // missing warehouse row also empties the cargo columns, and a missing business row
            // also empties the contract columns.
            strSql.Append(" left join v_op_bs vs on vs.BSNO=vws.ASSOCIATEDNO left join wms w on w.gid=vws.NID ");
            strSql.Append(" left join import_cargo c on c.gid=w.Cargo_gid ");
            strSql.Append(" left join import_main m on m.contractno=vs.BSNO ");
           
            // The condition is appended after all joins, so it may name columns through the
            // aliases vws, vs, w, c or m. An empty condition returns every row.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Order text comes from DatasetSort.Getsortstring. When it is empty, the database
            // returns rows in no guaranteed order, and that order also decides which rows each
            // in-memory page holds.
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }

            return SetData(strSql);
        }
        /// <summary>
        /// Sums stock quantities from the stocktake view into one row per group. The filter runs
        /// inside a derived table, and the grouping, sums and order run over its result.
        /// </summary>
        private static List<ImportWMSRptmb> GetGroupList(string strCondition, string sort,string GROUPBY)
        {
            StringBuilder strSql = new StringBuilder();
            string strSel = "";
            string strGroup = "";
            // Customer groups by the name text. Company groups by corpid and shows the name
            // through a subquery, so two companies with the same name stay separate rows. Only
            // these two values fill strSel and strGroup.
            if (GROUPBY == "Customer")
            {
                strSel = "CUSTOMERNAME,goodsname,chargeunit";
                strGroup = "CUSTOMERNAME,goodsname,chargeunit";
            }
            if (GROUPBY == "Company")
            {
                strSel = "(select name from company where gid=corpid) companyname,goodsname,chargeunit";
                strGroup = "corpid,goodsname,chargeunit";
            }
            strSql.Append(" select " + strSel);
            strSql.Append(" ,sum(hj_GOODSRKSL) hj_GOODSRKSL,sum(hj_GOODSPFSL_OUT) hj_GOODSPFSL_OUT ");
            strSql.Append(" ,sum(hj_GOODSstock) hj_GOODSstock,sum(hj_GOODSPACK) hj_GOODSPACK ");
            strSql.Append(" ,sum(hj_GOODSPACKPFSL) hj_GOODSPACKPFSL,sum(hj_GOODSpackstock) hj_GOODSpackstock ");
            // COSTPRICE is an average of cost prices weighted by stock. Rows with price 5 and
            // stock 10 plus price 8 and stock 30 give (50+240)/40 = 7.25. A zero stock total is
            // replaced by 1. STOCKCOST sums price times stock times 1000 for each row.
            strSql.Append(" ,sum(costprice*hj_goodsstock*1000) STOCKCOST,sum(costprice*hj_goodsstock)/(case sum(hj_goodsstock) when 0 then 1 else sum(hj_goodsstock) end) COSTPRICE ");
            strSql.Append(" from   ");
            // This inner query links the business view by bill number, unlike the detail report,
            // which uses ASSOCIATEDNO. The condition is applied here, before grouping, so it
            // filters source rows and may use the aliases vws, vs, w and tc.
            strSql.Append(" (select vws.* , vs.ETD ,tc.costprice ");
            strSql.Append(" from vw_wms_stocktake vws ");
            strSql.Append(" left join v_op_bs vs on vs.mblno=vws.blno ");
            strSql.Append(" left join wms w on w.gid=vws.NID ");
            strSql.Append(" left join ImportTrade_Cargo tc on tc.GID=w.Cargo_gid ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            strSql.Append(" )t1 ");
            strSql.Append(" group by "+ strGroup);
            strSql.Append(" ");       
            // The order clause comes after group by, so it can only name grouping columns or the
            // summed output aliases such as hj_GOODSstock and COSTPRICE.
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            // Any GROUPBY other than 'Customer' is read with the company mapper.
            if (GROUPBY == "Customer")
            {
                return SetCustomerData(strSql);
            }
            else { return SetCompanyData(strSql); }
            

            
        }
        /// <summary>
        /// Copies each column by name into a new model, all as strings; Convert.ToString turns
        /// database nulls into empty strings. Every name read here must appear in the select list
        /// of GetDataList, either through vws.* or an alias there, or the name lookup throws.
        /// </summary>
        private static List<ImportWMSRptmb> SetData(StringBuilder strSql)
        {
            List<ImportWMSRptmb> glist = new List<ImportWMSRptmb>();
            Database database = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a column lookup throws partway through
            // the rows.
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ImportWMSRptmb mrd = new ImportWMSRptmb();
                    mrd.WMSDATE = Convert.ToString(dr["WMSDATE"]);
                    mrd.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    mrd.MBLNO = Convert.ToString(dr["MBLNO"]);
                    mrd.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    mrd.STORAGENAME = Convert.ToString(dr["STORAGENAME"]);
                    mrd.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    mrd.GOODSMODEL = Convert.ToString(dr["GOODSMODEL"]);
                    mrd.hj_GOODSRKSL = Convert.ToString(dr["hj_GOODSRKSL"]);
                    mrd.hj_GOODSPFSL_OUT = Convert.ToString(dr["hj_GOODSPFSL_OUT"]);
                    mrd.hj_GOODSSTOCK = Convert.ToString(dr["hj_GOODSSTOCK"]);
                    mrd.hj_GOODSPACK = Convert.ToString(dr["hj_GOODSPACK"]);
                    mrd.hj_GOODSPACKPFSL = Convert.ToString(dr["hj_GOODSPACKPFSL"]);
                    mrd.hj_GOODSPACKSTOCK = Convert.ToString(dr["hj_GOODSPACKSTOCK"]);
                    mrd.GID = Convert.ToString(dr["GID"]);
                    mrd.ASSOCIATEDNO = Convert.ToString(dr["ASSOCIATEDNO"]);
                    mrd.CONTRACTNO = Convert.ToString(dr["CONTRACTNO"]);
                    mrd.CHARGEUNIT = Convert.ToString(dr["CHARGEUNIT"]);
                    mrd.CUSTOMNO = Convert.ToString(dr["CUSTOMNO"]);
                    mrd.GOODSGRADE = Convert.ToString(dr["GOODSGRADE"]);
                    mrd.GOODSSLICE = Convert.ToString(dr["GOODSSLICE"]);
                    mrd.GOODSSTANDARD = Convert.ToString(dr["GOODSSTANDARD"]);
                    mrd.REMARK = Convert.ToString(dr["REMARK"]);
                    mrd.hj_GOODSPACKACTUAL = Convert.ToString(dr["hj_GOODSPACKACTUAL"]);
                    mrd.hj_GOODSRKSLACTUAL = Convert.ToString(dr["hj_GOODSRKSLACTUAL"]);
                    mrd.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    mrd.COUNTRY = Convert.ToString(dr["COUNTRY"]);
                    mrd.FACTORYNO = Convert.ToString(dr["FACTORYNO"]);
                    mrd.CONTAINERNO = Convert.ToString(dr["CONTAINERNO"]);
                    mrd.COSTPRICE = Convert.ToString(dr["COSTPRICE"]);
                    mrd.STOCKCOST = Convert.ToString(dr["STOCKCOST"]);
                    mrd.WMSINCOST = Convert.ToString(dr["WMSINCOST"]);
                    mrd.Productiondate_min = Convert.ToString(dr["Productiondate_min"]);
                    mrd.Productiondate_max = Convert.ToString(dr["Productiondate_max"]);
                    mrd.ExpirationDate = Convert.ToString(dr["ExpirationDate"]);
                    mrd.StoreDays = Convert.ToString(dr["StoreDays"]);
                    mrd.CargoDays = Convert.ToString(dr["CargoDays"]);
                    mrd.SALEINFO = Convert.ToString(dr["SALEINFO"]);
                    mrd.CargoType = Convert.ToString(dr["CargoType"]);
                    mrd.PAYCOMPANY = Convert.ToString(dr["PAYCOMPANY"]);
                    mrd.remark_6 = Convert.ToString(dr["remark_6"]);
                    mrd.Inspection_Storage = Convert.ToString(dr["Inspection_Storage"]);
                    mrd.Unsealdate = Convert.ToString(dr["Unsealdate"]);                   
                    glist.Add(mrd);
                }
                dr.Close();
            }

            return glist;
        }
        /// <summary>
        /// Reads only the columns the Customer group query selects; the model's other fields keep
        /// their defaults. Unlike SetCompanyData, it also copies COSTPRICE and STOCKCOST.
        /// </summary>
        private static List<ImportWMSRptmb> SetCustomerData(StringBuilder strSql)
        {
            List<ImportWMSRptmb> glist = new List<ImportWMSRptmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ImportWMSRptmb mrd = new ImportWMSRptmb();
                    mrd.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);                  
                    mrd.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);                 
                    mrd.CHARGEUNIT = Convert.ToString(dr["CHARGEUNIT"]);
                    mrd.hj_GOODSRKSL = Convert.ToString(dr["hj_GOODSRKSL"]);
                    mrd.hj_GOODSPFSL_OUT = Convert.ToString(dr["hj_GOODSPFSL_OUT"]);
                    mrd.hj_GOODSSTOCK = Convert.ToString(dr["hj_GOODSSTOCK"]);
                    mrd.hj_GOODSPACK = Convert.ToString(dr["hj_GOODSPACK"]);
                    mrd.hj_GOODSPACKPFSL = Convert.ToString(dr["hj_GOODSPACKPFSL"]);
                    mrd.hj_GOODSPACKSTOCK = Convert.ToString(dr["hj_GOODSPACKSTOCK"]);                  
                    mrd.COSTPRICE = Convert.ToString(dr["COSTPRICE"]);
                    mrd.STOCKCOST = Convert.ToString(dr["STOCKCOST"]);                                        
                    glist.Add(mrd);
                }
                dr.Close();
            }

            return glist;
        }
        /// <summary>
        /// Maps grouped company rows. The name comes from the companyname alias, and the cost
        /// columns this query also returns are not copied.
        /// </summary>
        private static List<ImportWMSRptmb> SetCompanyData(StringBuilder strSql)
        {
            List<ImportWMSRptmb> glist = new List<ImportWMSRptmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ImportWMSRptmb mrd = new ImportWMSRptmb();
                    mrd.COMPANYNAME = Convert.ToString(dr["COMPANYNAME"]);
                    mrd.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    mrd.CHARGEUNIT = Convert.ToString(dr["CHARGEUNIT"]);
                    mrd.hj_GOODSRKSL = Convert.ToString(dr["hj_GOODSRKSL"]);
                    mrd.hj_GOODSPFSL_OUT = Convert.ToString(dr["hj_GOODSPFSL_OUT"]);
                    mrd.hj_GOODSSTOCK = Convert.ToString(dr["hj_GOODSSTOCK"]);
                    mrd.hj_GOODSPACK = Convert.ToString(dr["hj_GOODSPACK"]);
                    mrd.hj_GOODSPACKPFSL = Convert.ToString(dr["hj_GOODSPACKPFSL"]);
                    mrd.hj_GOODSPACKSTOCK = Convert.ToString(dr["hj_GOODSPACKSTOCK"]);                  
                    glist.Add(mrd);
                }
                dr.Close();
            }

            return glist;
        }
        /// <summary>
        /// Returns at most the first 500 detail rows, while totalCount still counts them all: 620
        /// matches give 500 rows in ROOT and a totalCount of 620. The action takes no start or
        /// limit, so every call returns the same leading slice.
        /// </summary>
        public ContentResult GetWMSDetailList(string condition, string sort)
        {
            List<WMSDetailmb> list = GetWMSDetailDataList(SqlCondition.Checked(condition), sort);
            IEnumerable<WMSDetailmb> lr = list.Skip(0).Take(500);
            string rs = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, ROOT = lr.ToList() });
            return new ContentResult() { Content = rs };
        }
        /// <summary>
        /// Reads a fixed column list from VW_WMS_DETAIL, with the same optional where and order by
        /// steps as the other queries. An empty condition returns the whole view.
        /// </summary>
        private static List<WMSDetailmb> GetWMSDetailDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT NID,BLNO,CUSTOMNO,CUSTOMERNAME,STORAGENAME,GOODSNAME,GOODSSTANDARD,GOODSMODEL,WMSNO,OUTBSNO_OUT,BSNO_OUT,WMSDATE,DODATE_OUT,GOODSRKSL,GOODSRKSLACTUAL,GOODSPFSL_OUT,GOODSSTOCK,CHARGEUNIT,GOODSOUTFEE_OUT, GOODSOUTFEEAP_OUT,ARFEE, APFEE,ARFEE_OUT,APFEE_OUT,FREESTORAGEPERIOD,CONTRACTNO,GOODSPACK,TRUCKNO_OUT,REMARK_OUT,MODIFIEDUSER,MODIFIEDTIME,CREATEUSER_OUT,CREATETIME_OUT FROM VW_WMS_DETAIL ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }

            return SetDetailData(strSql);
        }
        /// <summary>
        /// Copies each selected column by name into a WMSDetailmb. The names here match the select
        /// list one for one, so adding a column means changing both places.
        /// </summary>
        private static List<WMSDetailmb> SetDetailData(StringBuilder strSql)
        {
            List<WMSDetailmb> glist = new List<WMSDetailmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    WMSDetailmb mrd = new WMSDetailmb();
                    mrd.NID = Convert.ToString(dr["NID"]);
                    mrd.BLNO = Convert.ToString(dr["BLNO"]);
                    mrd.CUSTOMNO = Convert.ToString(dr["CUSTOMNO"]);
                    mrd.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    mrd.STORAGENAME = Convert.ToString(dr["STORAGENAME"]);
                    mrd.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    mrd.GOODSSTANDARD = Convert.ToString(dr["GOODSSTANDARD"]);
                    mrd.GOODSMODEL = Convert.ToString(dr["GOODSMODEL"]);
                    mrd.WMSNO = Convert.ToString(dr["WMSNO"]);
                    mrd.OUTBSNO_OUT = Convert.ToString(dr["OUTBSNO_OUT"]);
                    mrd.BSNO_OUT = Convert.ToString(dr["BSNO_OUT"]);
                    mrd.WMSDATE = Convert.ToString(dr["WMSDATE"]);
                    mrd.DODATE_OUT = Convert.ToString(dr["DODATE_OUT"]);
                    mrd.GOODSRKSL = Convert.ToString(dr["GOODSRKSL"]);
                    mrd.GOODSRKSLACTUAL = Convert.ToString(dr["GOODSRKSLACTUAL"]);
                    mrd.GOODSPFSL_OUT = Convert.ToString(dr["GOODSPFSL_OUT"]);
                    mrd.GOODSSTOCK = Convert.ToString(dr["GOODSSTOCK"]);
                    mrd.CHARGEUNIT = Convert.ToString(dr["CHARGEUNIT"]);
                    mrd.GOODSOUTFEE_OUT = Convert.ToString(dr["GOODSOUTFEE_OUT"]);
                    mrd.GOODSOUTFEEAP_OUT = Convert.ToString(dr["GOODSOUTFEEAP_OUT"]);
                    mrd.ARFEE = Convert.ToString(dr["ARFEE"]);
                    mrd.APFEE = Convert.ToString(dr["APFEE"]);
                    mrd.ARFEE_OUT = Convert.ToString(dr["ARFEE_OUT"]);
                    mrd.APFEE_OUT = Convert.ToString(dr["APFEE_OUT"]);
                    mrd.FREESTORAGEPERIOD = Convert.ToString(dr["FREESTORAGEPERIOD"]);
                    mrd.CONTRACTNO = Convert.ToString(dr["CONTRACTNO"]);
                    mrd.GOODSPACK = Convert.ToString(dr["GOODSPACK"]);
                    mrd.TRUCKNO_OUT = Convert.ToString(dr["TRUCKNO_OUT"]);
                    mrd.REMARK_OUT = Convert.ToString(dr["REMARK_OUT"]);
                    mrd.MODIFIEDUSER = Convert.ToString(dr["MODIFIEDUSER"]);
                    mrd.MODIFIEDTIME = Convert.ToString(dr["MODIFIEDTIME"]);
                    mrd.CREATEUSER_OUT = Convert.ToString(dr["CREATEUSER_OUT"]);
                    mrd.CREATETIME_OUT = Convert.ToString(dr["CREATETIME_OUT"]);                  
                    glist.Add(mrd);
                }
                dr.Close();
            }

            return glist;
        }    
    }
}
