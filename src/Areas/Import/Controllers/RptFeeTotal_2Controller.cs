/*
 * Builds a per-customer fee ledger report by joining, in SQL, a fee query with a settlement query,
 * each row carrying a balance. The public GetDataList applies SqlCondition.Checked to the caller's
 * condition and loads every matching row through SetData. It then pages the list in memory and
 * serializes it to JSON. Each request opens its own reader, and no state is kept between calls.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.Import.Models;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.Import.Controllers
{
    public class RptFeeTotal_2Controller : Controller
    {
        /// <summary>
        /// 首页
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {

            // The whole filtered result is loaded before paging, so totalCount counts every match
            // while only one page is returned.
            List<Models.RptFeeTotal.RptFeeTotal> DataListTml = GetDataList(SqlCondition.Checked(condition));
            // Paging happens in memory: start 20 with limit 10 returns list items 21 through 30,
            // and a start past the end gives an empty page.
            IEnumerable<Models.RptFeeTotal.RptFeeTotal> DataListTml2 = DataListTml.Skip(start).Take(limit);

            string result = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = DataListTml.Count,
                DataRows = DataListTml2.ToList()
            });
            return new ContentResult() { Content = result };
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        private static List<Models.RptFeeTotal.RptFeeTotal> GetDataList(string strCondition)
        {
            #region SQL语句
            StringBuilder strSql = new StringBuilder();
            // The first branch holds fee rows with status 0, 8 or 9. The amount goes in Y and S is
            // left empty, so both branches line up column for column.
            strSql.Append(" select * from (select cf.gid,cf.customername,m.hth,cf.auditdate,cf.bsno,cf.feename, ");
            strSql.Append(" cft.dotyperef,convert(varchar,cf.amount) Y,'' S, ");
            strSql.Append(" cft.dotyperef+'结余：' name,cft.total- ");
            // jy is this row's total minus the largest total recorded for the same customer with
            // dotype equal to feetype plus 2 on or before the audit date, or minus 0 if there is
            // none. For example, feetype 1 looks up dotype 3, and totals 500 and 300 give 200.
            strSql.Append(" (case when(select max(cft2.total) from ch_fee_total cft2  ");
            strSql.Append(" where cft2.customername=cf.customername ");
            strSql.Append(" and cft2.dotype=cf.feetype+2 and cft2.auditdate<=cf.auditdate) is null then 0 else ");
            strSql.Append(" (select max(cft2.total) from ch_fee_total cft2  ");
            strSql.Append(" where cft2.customername=cf.customername ");
            strSql.Append(" and cft2.dotype=cf.feetype+2 and cft2.auditdate<=cf.auditdate) end) jy ");
            strSql.Append(" from ch_fee cf ");
            strSql.Append(" left join ch_fee_total cft on cft.parid=cf.gid ");
            strSql.Append(" left join import_main m on m.contractno=cf.bsno");
            strSql.Append(" where cf.feestatus in(0,8,9) ");
            strSql.Append(" union all ");
            // The second branch holds settlement rows not flagged as deleted. The amount goes in
            // S, Y is empty, and createtime fills auditdate so sorting interleaves both kinds of
            // row.
            strSql.Append(" select cfd.gid,cfd.customername,m.hth hth,cfd.createtime auditdate,'' bsno, ");
            strSql.Append(" '' feename,'实际结算 '+cft.dotyperef dotyperef,'' Y,convert(varchar,cfd.amount) S,  ");
            strSql.Append(" (select case cft.dotype when 3 then '应收' when 4 then '实收' end) ");
            // Here the balance is taken the other way round: the largest total of the same dotype
            // strictly before createtime, minus this row's total. For example, 300 minus 500 gives
            // -200.
            strSql.Append(" +'结余：' name,(select case when max(cft2.total) is null then 0 else max(cft2.total) ");
            strSql.Append(" end from ch_fee_total cft2 ");
            strSql.Append(" where cft2.dotype=cfd.feetype ");
            strSql.Append(" and cft2.customername=cfd.customername and cft2.auditdate<cfd.createtime)-cft.total jy ");
            strSql.Append(" from ch_fee_do cfd ");
            strSql.Append(" left join ch_fee_total cft on cft.parid=cfd.gid");
            strSql.Append(" left join import_main m on m.contractno=cfd.bsno");
            strSql.Append(" where ((cfd.isdeleted is null) or (cfd.isdeleted<>1)) ");
            strSql.Append(" )tt  ");

            //关键词查询
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition applies to the derived table tt, so it must use its column names,
                // such as customername, auditdate or hth.
                strSql.Append(" where " + strCondition);
            }
            // Sorting by customer and then date keeps each customer's ledger together and in time
            // order, with jy and hth only breaking ties.
            strSql.Append(" order by tt.customername,tt.auditdate,tt.jy,tt.hth ");
            #endregion
            return SetData(strSql);
        }
        /// <summary>
        /// 赋值给List
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<Models.RptFeeTotal.RptFeeTotal> SetData(StringBuilder strSql)
        {
            //存放drNew列表  
            List<Models.RptFeeTotal.RptFeeTotal> tmlRptFeeTotal = new List<Models.RptFeeTotal.RptFeeTotal>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                Models.RptFeeTotal.RptFeeTotal mlInfo;
                while (dr.Read())
                {
                    mlInfo = new Models.RptFeeTotal.RptFeeTotal();
                    // Convert.ToString turns DBNull into an empty string, so columns left null by
                    // the left joins, such as hth, arrive as empty strings.
                    mlInfo.gid = System.Convert.ToString(dr["gid"]);
                    mlInfo.HTH = System.Convert.ToString(dr["HTH"]);
                    mlInfo.CustomerName = System.Convert.ToString(dr["CustomerName"]);
                    mlInfo.AuditDate = System.Convert.ToString(dr["AuditDate"]);
                    mlInfo.bsno = System.Convert.ToString(dr["bsno"]);
                    mlInfo.FeeName = System.Convert.ToString(dr["FeeName"]);
                    mlInfo.dotyperef = System.Convert.ToString(dr["dotyperef"]);
                    mlInfo.Y = System.Convert.ToString(dr["Y"]);
                    mlInfo.S = System.Convert.ToString(dr["S"]);
                    mlInfo.name = System.Convert.ToString(dr["name"]);
                    mlInfo.jy = System.Convert.ToString(dr["jy"]);
                    tmlRptFeeTotal.Add(mlInfo);
                }
                dr.Close();
            }
            return tmlRptFeeTotal;
        }

    }
}
