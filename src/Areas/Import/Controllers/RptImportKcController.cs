/*
 * Serves two paged stock reports for import cargo as JSON: one row per stock movement, and one row
 * per cargo and warehouse state with in, out and remaining totals. Each public action reads the
 * organisation code from the request cookie, passes the client's condition through
 * SqlCondition.Checked, and calls a private builder that assembles SQL text and hands it to a
 * reader method that turns each row into a model. Paging happens in memory after the whole result
 * set is loaded, so totalCount always reflects every matching row, not just the page.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Text;
using System.Data;
using System.Web.Mvc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.Import.Models.RptImportKc;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.Import.Controllers
{
    public class RptImportKcController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 提单维度的查询
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            String corpid = CookieConfig.GetCookie_OrgCode(Request);
            // The full result is loaded before paging, so memory and query time grow with the
            // number of matching rows, not with limit.
            List<RptImportKc> allList = GetDataList(SqlCondition.Checked(condition), corpid);
            // Paging is by position in the SQL ordering: with 35 rows, start=20 and limit=10
            // return rows 21 to 30; start=40 returns an empty list while totalCount stays 35.
            var list = allList.Skip(start).Take(limit);
            var result = new
            {
                success = true,
                message = "查询成功",
                totalCount = allList.Count,
                list = list.ToList()
            };

            // The envelope carries success, message, totalCount and the page rows; the serialized
            // text becomes the response content.
            string strJson = JsonConvert.Serialize(result);
            return new ContentResult { Content = strJson };
        }
        /// <summary>
        /// Builds the per-movement query: each Import_KC row joined to its cargo, its contract
        /// header and the contract's company, with lookup columns pulled in by scalar subqueries.
        /// </summary>
        private static List<RptImportKc> GetDataList(string strCondition, String corpid)
        {
            var strSql = new StringBuilder();
            strSql.Append(" Select K.id,k.ContractNo,m.HTH,k.CZState, ");
            // Each scalar subquery here must match at most one row, otherwise SQL Server raises an
            // error for the whole query; no match yields NULL, which the reader maps to an empty
            // string.
            strSql.Append(" (select enumvaluename from tsysenumvalue where enumtypeid=8 and enumvalueid=K.czstate) as CZRf,k.InNum,k.OutNum, ");
            strSql.Append(" k.KFstate,(select description from info_client where shortname=k.KFstate) as KFRf,c.FactoryNo, ");
            strSql.Append(" K.CZdate,K.[text],m.seller,m.buyer,m.Billno,m.Vessel,m.Voyage,m.Sailingdate,m.ArrivalDate,m.ContainerNo,m.SealNo, ");
            strSql.Append(" c.name as goodname,c.cargoinfo_id,(select code from import_cargoinfo where import_cargoinfo.id=c.cargoinfo_id) as cargoinfoRf, ");
            strSql.Append(" c.cargociq_id,(select ciqcode from import_cargociq where import_cargociq.id=c.cargociq_id) as cargociqRf ");
            // Quantity is split into two columns by CZstate: a row with state 1 and quantity 12.5
            // gives weight 12.5 and weight_out 0, state 3 gives the reverse, and any other state
            // gives 0 in both.
            strSql.Append(" ,case k.CZstate when 1 then k.quantity else 0 end as [weight],case k.CZstate when 3 then k.quantity else 0 end as [weight_out] ");
            strSql.Append(" ,comp.name as companyname from [Import_KC] K ");
            // The cargo id is converted to varchar here because it is compared with Import_KC's
            // cargo_id as text; the warehouse query below compares the two directly.
            strSql.Append(" left join import_cargo c on convert(varchar(50),c.id)=k.cargo_id ");
            strSql.Append(" left join Import_main m on m.ContractNo=k.ContractNo  ");
            strSql.Append(" left join company comp on comp.gid=M.company  ");
            // The condition is appended as-is after WHERE, so it must be a complete predicate
            // written against the aliases K, c, m and comp; an empty condition returns every row.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            // ORDER BY has to follow the optional WHERE clause, and it fixes the row order that
            // Skip and Take page through.
            strSql.Append(" order by ContractNo,goodname,CZdate  ");
            return SetData(strSql);
        }

        /// <summary>
        /// Runs the query on the default Enterprise Library database and copies each row into a
        /// model by column name, so every alias used here must exist in the SELECT list.
        /// </summary>
        private static List<RptImportKc> SetData(StringBuilder strSql)
        {
            var list = new List<RptImportKc>();

            Database dba = DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = dba.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    var model = new RptImportKc();
                    // Convert.ToString turns DBNull into an empty string, but Convert.ToDecimal
                    // throws on DBNull, so Id must never be NULL.
                    model.Id = Convert.ToDecimal(rdr["Id"]);
                    model.Billno = Convert.ToString(rdr["BillNo"]);
                    model.ContractNo = Convert.ToString(rdr["ContractNo"]);
                    model.HTH = Convert.ToString(rdr["HTH"]);
                    model.CZRf = Convert.ToString(rdr["CZRf"]);
                    model.KFRf = Convert.ToString(rdr["KFRf"]);
                    model.CZdate = Convert.ToString(rdr["CZdate"]);
                    model.text = Convert.ToString(rdr["text"]);
                    model.seller = Convert.ToString(rdr["seller"]);
                    model.buyer = Convert.ToString(rdr["buyer"]);
                    model.Vessel = Convert.ToString(rdr["Vessel"]);
                    model.Voyage = Convert.ToString(rdr["Voyage"]);
                    model.Sailingdate = Convert.ToString(rdr["Sailingdate"]);
                    model.ArrivalDate = Convert.ToString(rdr["ArrivalDate"]);
                    model.ContainerNo = Convert.ToString(rdr["ContainerNo"]);
                    model.SealNo = Convert.ToString(rdr["SealNo"]);
                    model.goodname = Convert.ToString(rdr["goodname"]);
                    model.cargoinfoRf = Convert.ToString(rdr["cargoinfoRf"]);
                    model.cargociqRf = Convert.ToString(rdr["cargociqRf"]);

                    // InNum and OutNum are read as decimals, so a NULL in either column makes
                    // Convert.ToDecimal throw and fails the whole request.
                    model.InNum = Convert.ToDecimal(rdr["InNum"]);
                    model.OutNum = Convert.ToDecimal(rdr["OutNum"]);
                    model.FactoryNo = Convert.ToString(rdr["FactoryNo"]);
                    // The split weights are read as strings, so the client gets them as text and a
                    // zero arrives as the database's formatting of 0.
                    model.Weight = Convert.ToString(rdr["Weight"]);
                    model.Weight_Out = Convert.ToString(rdr["Weight_Out"]);
                    model.CompanyName = Convert.ToString(rdr["CompanyName"]);
                    list.Add(model);
                }
                rdr.Close();
            }
            
            
            return list;
        }


        /// <summary>
        /// 仓库维度查询
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetWMSList(int start, int limit, string sort, string condition)
        {
            String corpid = CookieConfig.GetCookie_OrgCode(Request);
            List<RptImportKc_WMS> allList = GetWMSList(SqlCondition.Checked(condition), corpid);
            var list = allList.Skip(start).Take(limit);
            var result = new
            {
                success = true,
                message = "查询成功",
                totalCount = allList.Count,
                list = list.ToList()
            };

            string strJson = JsonConvert.Serialize(result);
            return new ContentResult { Content = strJson };
        }
        /// <summary>
        /// Builds the warehouse query: one group per cargo, contract and KFstate, with totals from
        /// correlated subqueries over import_kc.
        /// </summary>
        private static List<RptImportKc_WMS> GetWMSList(string strCondition, String corpid)
        {
            var strSql = new StringBuilder();
            strSql.Append(" select k.cargo_id,k.ContractNo,M.HTH,M.ContainerNo,M.seller,M.buyer,comp.NAME companyname,k.KFstate,c.name goodname ");
            // Every subquery looks at all import_kc rows with the same cargo_id and KFstate, so
            // the outer condition only decides which groups appear, not what their totals add up.
            strSql.Append(" ,dbo.trimdate((select min(czdate) from import_kc k1 where k1.cargo_id=k.cargo_id and k1.CZState=1 and k1.KFstate=k.KFstate)) indate ");
            strSql.Append(" ,isnull((select sum(isnull(innum,0)) from import_kc k1 where k1.cargo_id=k.cargo_id and k1.CZState=1 and k1.KFstate=k.KFstate),0) innum ");
            strSql.Append(" ,isnull((select sum(isnull(Quantity,0)) from import_kc k1 where k1.cargo_id=k.cargo_id and k1.CZState=1 and k1.KFstate=k.KFstate),0) [weight] ");
            strSql.Append(" ,dbo.trimdate((select max(czdate) from import_kc k1 where k1.cargo_id=k.cargo_id and k1.CZState=3 and k1.KFstate=k.KFstate)) outdate ");
            strSql.Append(" ,isnull((select sum(isnull(outnum,0)) from import_kc k1 where k1.cargo_id=k.cargo_id and k1.CZState=3 and k1.KFstate=k.KFstate),0) outnum ");
            strSql.Append(" ,isnull((select sum(isnull(k1.Quantity,0)) from import_kc k1 where k1.cargo_id=k.cargo_id and k1.CZState=3 and k1.KFstate=k.KFstate),0) [weight_out] ");
            // Remaining count is the sum of innum minus the sum of outnum over state 1 and 3 rows:
            // inbound 10 and 5 with outbound 4 gives 11.
            strSql.Append(" ,isnull((select isnull(sum(innum),0)-isnull(sum(outnum),0) from import_kc k1 where k1.cargo_id=k.cargo_id and k1.CZState in(1,3) and k1.KFstate=k.KFstate),0) remainnum ");
            // Remaining weight is state 1 quantity minus state 3 quantity, each total taken by its
            // own subquery.
            strSql.Append(" ,isnull((select isnull(sum(k1.Quantity),0) from import_kc k1 where k1.cargo_id=k.cargo_id and k1.CZState=1 and k1.KFstate=k.KFstate),0) ");
            strSql.Append(" -isnull((select isnull(sum(k1.Quantity),0) from import_kc k1 where k1.cargo_id=k.cargo_id and k1.CZState=3 and k1.KFstate=k.KFstate),3) RemainWeight ");
            strSql.Append("  from import_kc k ");
            strSql.Append("  left join import_cargo c on k.cargo_id=c.id ");
            strSql.Append("  left join import_main m on m.ContractNo=k.ContractNo ");
            strSql.Append("  left join company comp on comp.gid=M.company ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            // GROUP BY lists every non-aggregated column in the SELECT, so a new plain column
            // added above must also be added here or SQL Server rejects the query.
            strSql.Append("  group by k.cargo_id,k.ContractNo,M.HTH,M.ContainerNo,c.name,M.seller,M.buyer,comp.NAME,k.KFstate ");
            return SetWMSData(strSql);
        }

        /// <summary>
        /// Maps each warehouse row into a model, reading every value, including the numeric totals,
        /// through Convert.ToString, so NULLs become empty strings instead of throwing.
        /// </summary>
        private static List<RptImportKc_WMS> SetWMSData(StringBuilder strSql)
        {
            var list = new List<RptImportKc_WMS>();

            Database dba = DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = dba.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    var model = new RptImportKc_WMS();
                    model.cargo_id = Convert.ToString(rdr["cargo_id"]);
                    model.ContractNo = Convert.ToString(rdr["ContractNo"]);
                    model.HTH = Convert.ToString(rdr["HTH"]);
                    model.ContainerNo = Convert.ToString(rdr["ContainerNo"]);
                    model.seller = Convert.ToString(rdr["seller"]);
                    model.buyer = Convert.ToString(rdr["buyer"]);
                    model.CompanyName = Convert.ToString(rdr["CompanyName"]);
                    model.KFstate = Convert.ToString(rdr["KFstate"]);
                    model.goodname = Convert.ToString(rdr["goodname"]);
                    model.InDate = Convert.ToString(rdr["InDate"]);
                    model.InNum = Convert.ToString(rdr["InNum"]);
                    model.OutDate = Convert.ToString(rdr["OutDate"]);
                    model.OutNum = Convert.ToString(rdr["OutNum"]);
                    model.RemainNum = Convert.ToString(rdr["RemainNum"]);
                    model.Weight = Convert.ToString(rdr["Weight"]);
                    model.Weight_Out = Convert.ToString(rdr["Weight_Out"]);
                    model.RemainWeight = Convert.ToString(rdr["RemainWeight"]);
                    list.Add(model);
                }
                rdr.Close();
            }


            // An empty result set returns an empty list, which the action reports as success with
            // totalCount 0.
            return list;
        }

    }
}
