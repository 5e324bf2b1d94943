/*
 * Builds a per-customer fee balance report: fee rows and settlement rows are merged into one
 * result set, each carrying a running-balance figure derived from ch_fee_total. The public
 * GetDataList action passes the caller's condition through SqlCondition.Checked, then the private
 * GetDataList builds the SQL and SetData reads it into RptFeeTotal models. The whole filtered list
 * is loaded before paging, so paging happens in memory and totalCount reflects every matching row.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

using Microsoft.Practices.EnterpriseLibrary.Data;


using CalbeRo.TruckMng.Comm;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;

using CalbeRo.Areas.Import.Models.RptFeeTotal;
using CalbeRo.Areas.CommMng.DAL;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.Import.Controllers
{
    public class RptFeeTotalController : Controller
    {
        #region 应收应付余额表
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            var list = GetDataList(SqlCondition.Checked(condition));
            var plist = list.Skip(start).Take(limit);

            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = plist.ToList(),
            });

            return new ContentResult()
            {
                Content = json,
            };
        }

        /// <summary>
        /// 得到数据列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        private static List<RptFeeTotal> GetDataList(string strCondition)
        {
            var strSql = new StringBuilder();
            strSql.Append(" select * from (select cf.gid,cf.customername,m.hth,cf.auditdate,cf.bsno,cf.feename,  ");
            strSql.Append(" cft.dotyperef,convert(varchar,cf.amount) Y,'' S,  ");
            strSql.Append(" cft.dotyperef+'结余：' name,cft.total-  ");
            // jy for a fee row is this fee's cft.total minus the largest ch_fee_total.total for
            // the same customer whose dotype equals feetype+2 and whose auditdate is not later
            // than the fee's. For example, feetype 1 looks at dotype 3. If no such row exists, 0
            // is subtracted.
            strSql.Append(" (case when(select max(cft2.total) from ch_fee_total cft2   ");
            strSql.Append(" where cft2.customername=cf.customername  ");
            strSql.Append(" and cft2.dotype=cf.feetype+2 and cft2.auditdate<=cf.auditdate) is null then 0 else  ");
            strSql.Append(" (select max(cft2.total) from ch_fee_total cft2   ");
            strSql.Append(" where cft2.customername=cf.customername  ");
            strSql.Append(" and cft2.dotype=cf.feetype+2 and cft2.auditdate<=cf.auditdate) end) jy  ");
            strSql.Append(" from ch_fee cf  ");
            // Both joins are left joins, so a fee with no ch_fee_total row still appears; its
            // cft.total is null, which makes jy null, and SetData then reads it as an empty
            // string.
            strSql.Append(" left join ch_fee_total cft on cft.parid=cf.gid  ");
            strSql.Append(" left join import_main m on m.contractno=cf.bsno  ");
            strSql.Append(" where cf.feestatus in(0,8,9)  ");
            strSql.Append(" union all  ");
            // Settlement rows put the amount in S and leave Y empty, while fee rows do the
            // reverse. The label reads 应收 for dotype 3 and 实收 for dotype 4.
            strSql.Append(" select cfd.gid,cfd.customername,m.hth hth,cfd.createtime auditdate,'' bsno,  ");
            strSql.Append(" '' feename,'实际结算 '+cft.dotyperef dotyperef,'' Y,convert(varchar,cfd.amount) S,  ");
            strSql.Append(" (select case cft.dotype when 3 then '应收' when 4 then '实收' end)  ");
            // Here the order of subtraction is reversed compared with the fee branch: the prior
            // maximum total, taken strictly before createtime and with dotype equal to feetype,
            // minus this row's total.
            strSql.Append(" +'结余：' name,(select case when max(cft2.total) is null then 0 else max(cft2.total)  ");
            strSql.Append(" end from ch_fee_total cft2  ");
            strSql.Append(" where cft2.dotype=cfd.feetype  ");
            strSql.Append(" and cft2.customername=cfd.customername and cft2.auditdate<cfd.createtime)-cft.total jy  ");
            strSql.Append(" from ch_fee_do cfd  ");
            strSql.Append(" left join ch_fee_total cft on cft.parid=cfd.gid ");
            strSql.Append(" left join import_main m on m.contractno=cfd.bsno ");
            // A settlement row is excluded only when isdeleted is exactly 1; a null value counts
            // as not deleted.
            strSql.Append(" where ((cfd.isdeleted is null) or (cfd.isdeleted<>1))  ");
            strSql.Append(" )tt   ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Rows are grouped by customer and then ordered by date, with jy and hth breaking
            // ties.
            strSql.Append(" order by tt.customername,tt.auditdate,tt.jy,tt.hth ");
            return SetData(strSql);
        }
        /// <summary>
        /// Every column is copied as a string, so numeric and date formatting comes from the
        /// database provider's default conversion.
        /// </summary>
        private static List<RptFeeTotal> SetData(StringBuilder strSql)
        {
            var list = new List<RptFeeTotal>();
            var DB = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = DB.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    var model = new RptFeeTotal();
                    model.gid = Convert.ToString(dr["gid"]);
                    model.HTH = Convert.ToString(dr["HTH"]);
                    model.CustomerName = Convert.ToString(dr["CustomerName"]);
                    model.AuditDate = Convert.ToString(dr["AuditDate"]);
                    model.bsno = Convert.ToString(dr["bsno"]);
                    model.FeeName = Convert.ToString(dr["FeeName"]);
                    model.dotyperef = Convert.ToString(dr["dotyperef"]);
                    model.Y = Convert.ToString(dr["Y"]);
                    model.S = Convert.ToString(dr["S"]);
                    model.name = Convert.ToString(dr["name"]);
                    model.jy = Convert.ToString(dr["jy"]);
                    list.Add(model);
                }
                dr.Close();
            }

            return list;
        }
        #endregion
    }
}
