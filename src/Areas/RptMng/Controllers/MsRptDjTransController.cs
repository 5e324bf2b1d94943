/*
 * Produces a per-truck bulk haulage summary as JSON. The public GetDataList action calls the
 * private static overload, which builds one SQL text: pound records are summed per bill, joined to
 * the bill head and fee sums, and regrouped by truck. SetData runs that text and maps each row to
 * MsRptBulkTrans. Every matching row is loaded before paging happens in memory. No state is shared
 * between calls, and each query opens its own reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.RptMng.Models;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;

namespace CalbeRo.Areas.RptMng.Controllers
{
    /// <summary>
    /// 大宗车辆营运
    /// </summary>
    public class MsRptDjTransController : Controller
    {
        /// <summary>
        /// 主页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="limit">分页条数</param>
        /// <param name="start">起始条</param>
        /// <param name="condition">条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The full result is materialised first, so totalCount is the size of the whole set
            // and Skip/Take only slices it, e.g. 57 rows with start=20 and limit=10 return rows 21
            // to 30 with totalCount 57.
            List<MsRptBulkTrans> data = GetDataList(condition, sort);
            IEnumerable<MsRptBulkTrans> dataSource = data.Skip(start).Take(limit);
            // The reply always carries Success = true; a failing query throws before this point
            // instead of reporting false.
            string content = JsonConvert.Serialize(new { Success = true, Message = "查询成功", totalCount = data.Count, Data = dataSource.ToList() });
            return new ContentResult { Content = content };
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        private static List<MsRptBulkTrans> GetDataList(string strCondition, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();

            // Outer level sums the per-bill figures of derived table M for each truck, taking
            // FuelQty from head p and TransTotal from the Amount of fee view f.
            strSql.Append("SELECT p.TruckNo,sum(p.FuelQty) as FuelQty, sum(M.RealMil) as RealMil ");
            strSql.Append(",sum(M.OverLoadMil) as OverLoadMil,sum(M.NoLoadMil) as NoLoadMil ");
            strSql.Append(",sum(M.LoadCount) as LoadCount,sum(M.Weight) as Weight");
            strSql.Append(",sum(M.RatedFuel) as RatedFuel,sum(M.TonMil) as TonMil,sum(f.Amount) as TransTotal from ");
            // Derived table M reduces tValreRelDjPound to one row per BillNo; RealMil adds loaded
            // and empty mileage, e.g. pound rows (OverLoadMil 30, NoLoadMil 10) and (20, 5) give
            // RealMil 65, OverLoadMil 50, NoLoadMil 15.
            strSql.Append("(SELECT b.BillNo,sum(b.OverLoadMil+b.NoLoadMil) as RealMil ");
            strSql.Append(",sum(b.OverLoadMil) as OverLoadMil,sum(b.NoLoadMil) as NoLoadMil");
            strSql.Append(",sum(b.LoadCount) as LoadCount,sum(b.Weight) as Weight");
            strSql.Append(",sum(b.RatedFuel) as RatedFuel,sum(b.TonMil) as TonMil ");
            // Left joins keep every bill in M even without a head or fee row; such bills fall
            // under a null TruckNo group and yield null FuelQty or TransTotal.
            strSql.Append(" from tValreRelDjPound b group by b.BillNo) as M left join tValreRelPcHead p on (p.Gid=M.BillNo)");
            strSql.Append(" left join vPcFeeSum f on (f.BillNo=M.BillNo) ");
            // The condition lands before GROUP BY, so it filters individual bills, not truck
            // totals, and it may refer to the aliases M, p and f; with no condition every bill is
            // summed.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            strSql.Append(" group by p.TruckNo ");

            // When Getsortstring yields nothing, no ORDER BY is added and row order is left to the
            // database.
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }

            return SetData(strSql);
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<MsRptBulkTrans> SetData(StringBuilder strSql)
        {
            List<MsRptBulkTrans> mList = new List<MsRptBulkTrans>();
            // CreateDatabase with no name uses the default database configured for the Enterprise
            // Library data block.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsRptBulkTrans model = new MsRptBulkTrans();
                    model.TruckNo = Convert.ToString(reader["TruckNo"]);
                    // These sums are converted without a DBNull check, so a null in any of them
                    // makes Convert.ToDecimal throw InvalidCastException.
                    model.RealMil = Convert.ToDecimal(reader["RealMil"]);
                    model.OverLoadMil = Convert.ToDecimal(reader["OverLoadMil"]);
                    model.NoLoadMil = Convert.ToDecimal(reader["NoLoadMil"]);
                    model.RatedFuel = Convert.ToDecimal(reader["RatedFuel"]);
                    // FuelQty and TransTotal come from the left-joined p and f, so they are
                    // checked for DBNull and otherwise keep the model's default value.
                    if (reader["FuelQty"] != DBNull.Value) model.FuelQty = Convert.ToDecimal(reader["FuelQty"]);
                    model.LoadCount = Convert.ToDecimal(reader["LoadCount"]);
                    model.Weight = Convert.ToDecimal(reader["Weight"]);
                    model.TonMil = Convert.ToDecimal(reader["TonMil"]);
                    if (reader["TransTotal"] != DBNull.Value) model.TransTotal = Convert.ToDecimal(reader["TransTotal"]);

                    mList.Add(model);
                }
                reader.Close();
            }
            return mList;
        }
    }
}
