/*
 * Backs a customer balance page: it lists per-customer balance rows as JSON pages and saves edited
 * or removed rows back. The list query combines the balance view with one zero row per client,
 * filters and sorts it in SQL, and reads every row into models with computed C_ totals. Paging is
 * then applied in memory over that full list. Saving deserializes two JSON lists and passes both
 * to the shared repository in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using CalbeRo.Areas.OA.Models.CustomerBalance;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;

namespace CalbeRo.Areas.OA.Controllers
{
    public class CustomerBalanceController : Controller
    {
        //
        // GET: /OA/CustomerBalance/

        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 加载编辑页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        #region　加载数据
        /// <summary>
        /// 查询明细
        /// </summary>
        /// <param name="start">开始记录索引</param>
        /// <param name="limit">记录条数</param>
        /// <param name="sort">排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The whole filtered and sorted result is loaded first, so Total reports every
            // matching row, not just the returned page.
            var iPage = GetDataList(condition, sort);


            // For example, start=20 and limit=10 returns rows 21 to 30; a start past the end gives
            // empty Data while Total stays unchanged.
            var dataList = iPage.Skip(start).Take(limit);
            var str = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Total = iPage.Count,
                Data = dataList.ToList()
            });
            return new ContentResult() { Content = str };
        }

        private static List<CustomerBalancemb> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();

            //没有任何出入库和出入账记录的客户也需显示到列表中，因此向视图中添加一个union
            strSql.Append(" select * from (select * from [VW_CustomerBalance] ");
            strSql.Append( " union ALL ");
            // Each client contributes one row whose columns line up by position with the view's
            // columns. Because UNION ALL keeps duplicates, a client that also appears in the view
            // is listed in both parts.
            strSql.Append( " select newid(),ic.gid,0,0,0,0,0,ic.SHORTNAME,'','','','',ic.CODENAME,0,0,0,0,0,null from info_client ic)tt ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is applied to the outer alias tt, so it filters rows from both the
                // view and the client part alike.
                strSql.Append(" where " + strCondition);
            }
            // ORDER BY is added only when the sort string yields a non-empty clause; otherwise the
            // database's row order is returned.
            string strOrder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            return SetData(strSql);
        }
        /// <summary>
        /// 装配数据
        /// </summary>
        /// <param name="strSql">sql</param>
        /// <returns></returns>
        private static List<CustomerBalancemb> SetData(StringBuilder strSql)
        {
            List<CustomerBalancemb> list = new List<CustomerBalancemb>();
            // With no name given, the Enterprise Library factory opens the default database from
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CustomerBalancemb model = new CustomerBalancemb();
                    model.GID = Convert.ToString(dr["GID"]);
                    model.CustomerGID = Convert.ToString(dr["CustomerGID"]);
                    model.CustomerName = Convert.ToString(dr["CustomerName"]);
                    model.StartTime = Convert.ToString(dr["StartTime"]);
                    model.DeptGID = Convert.ToString(dr["DeptGID"]);
                    model.DeptName = Convert.ToString(dr["DeptName"]); 
                    model.CodeName = Convert.ToString(dr["CodeName"]);
                    model.Balance_1 = Convert.ToString(dr["Balance_1"]);
                    model.Balance_2 = Convert.ToString(dr["Balance_2"]);//期初 已提货未进仓  店发未结算  预存  预存未付款
                    model.Balance_3 = Convert.ToString(dr["Balance_3"]);//期初 已进仓未配送 已进仓未出仓  已发货未结算（未完结）
                    model.Balance_4 = Convert.ToString(dr["Balance_4"]);//期初  已完结未回签 出入仓未结费
                    model.Balance_5 = Convert.ToString(dr["Balance_5"]);//期初 已出仓未配送   已开票未收款
                    model.C_Balance_2 = Convert.ToString(Convert.ToDouble(dr["Balance_2"]) + Convert.ToDouble(dr["wkp"]) - Convert.ToDouble(dr["wkys"]));//已提货未进仓  店发未结算  预存  预存未付款   
                    model.C_Balance_1 = Convert.ToString(Convert.ToDouble(dr["Balance_1"]) + Convert.ToDouble(dr["ykws"]));
                    model.C_Balance_5 = Convert.ToString(Convert.ToDouble(dr["Balance_5"]) + Convert.ToDouble(dr["wkys"]));//期初  已出仓未配送   已开票未收款
                    // C_Balance_4 and C_Balance_3 both add the same ykwf value to their own base
                    // balance.
                    model.C_Balance_4 = Convert.ToString(Convert.ToDouble(dr["Balance_4"]) + Convert.ToDouble(dr["ykwf"]));//期初  已完结未回签 出入仓未结费
                    model.C_Balance_3 = Convert.ToString(Convert.ToDouble(dr["Balance_3"]) + Convert.ToDouble(dr["ykwf"]));//期初 已进仓未配送 已进仓未出仓  已发货未结算（未完结） 
                    model.INSERTED = Convert.ToString(dr["INSERTED"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
        #endregion
        #region 保存操作
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="CBBody"></param>
        /// <param name="CBDelBody"></param>
        /// <returns></returns>
        public ContentResult Save(string CBBody, string CBDelBody)
        {
            // Both JSON arrays must deserialize into CustomerBalancemb lists before they are
            // converted to ModelObject lists for the repository.
            List<CustomerBalancemb> zentity = JsonConvert.Deserialize<List<CustomerBalancemb>>(CBBody);
            List<CustomerBalancemb> yentity = JsonConvert.Deserialize<List<CustomerBalancemb>>(CBDelBody);
            ModelObjectRepository mor = new ModelObjectRepository();
            DBResult result = mor.SaveComm(ModelObjectConvert<CustomerBalancemb>.ToModelObjectList(zentity), ModelObjectConvert<CustomerBalancemb>.ToModelObjectList(yentity));
            // Only the repository's Success flag and Message reach the client, serialized as JSON
            // text.
            var response = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult() { Content = JsonConvert.Serialize(response) };
        }
        #endregion
    }
}
