/*
 * Serves the project fee pages: two views, a paged project list, a lookup of bill numbers not yet
 * linked to a project, a save action and a count of other records that share a bill number. Each
 * query action builds a SQL string and runs it on the Enterprise Library default database. It maps
 * the reader rows into model objects and serializes them into a JSON object with success, msg and
 * data, plus total for the list queries. Save passes two deserialized lists to the repository in
 * one call and reports its result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using HcUtility.Comm;
using CalbeRo.Areas.OA.Models.Project;
using CalbeRo.Areas.Import.Models.GARTADOR;

namespace CalbeRo.Areas.OA.Controllers
{
    /// <summary>
    /// 项目费用
    /// </summary>
    public class ProjectController : Controller
    {
        /// <summary>
        /// 查询
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 编辑
        /// </summary>
        public ActionResult Edit()
        {
            return View();
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // All matching rows are loaded and paging is done in memory, so total is the full
            // match count and not the page size. For example, start=20 and limit=10 returns rows
            // 21 to 30, while total still counts every match.
            List<Projectmb> dataList = GetDataList(SqlCondition.Checked(condition), sort);
            IEnumerable<Projectmb> pageList = dataList.Skip<Projectmb>(start).Take<Projectmb>(limit);
            ///构建返回的JSON数据格式
            string strJson = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, msg = "查询成功", total = dataList.Count, data = pageList.ToList<Projectmb>() });
            return new ContentResult { Content = strJson };
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        private static List<Projectmb> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // ISOVER_DEF turns the flag into display text: 1 gives '是', and any other value,
            // including null, gives '否'.
            strSql.Append(" select *,case ISOVER when 1 then '是' else '否' end ISOVER_DEF from oa_ProjectInfo ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The checked condition becomes the whole where clause, so it must be a complete
                // SQL predicate without the where keyword.
                strSql.Append(" where " + strCondition);
            }

            // Getsortstring turns the grid's sort argument into an order by list. An empty result
            // adds no order by clause, so the database chooses the row order.
            string orderby = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderby))
            {
                strSql.Append(" order by " + orderby);
            }

            return SetData(strSql);
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        private static List<Projectmb> SetData(StringBuilder strSql)
        {
            List<Projectmb> dataList = new List<Projectmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    // Every column is read by name, so each one must be in the select.
                    // Convert.ToString turns database nulls into empty strings, so dates and flags
                    // reach the client as text.
                    Projectmb m = new Projectmb();
                    m.GID = Convert.ToString(reader["GID"]);
                    m.PROJECTNO = Convert.ToString(reader["PROJECTNO"]);

                    m.BLNO = Convert.ToString(reader["BLNO"]);
                    m.PROTYPE = Convert.ToString(reader["PROTYPE"]);
                    m.BLNOTYPE = Convert.ToString(reader["BLNOTYPE"]);
                    m.ISOVER = Convert.ToString(reader["ISOVER"]);
                    m.ISOVER_DEF = Convert.ToString(reader["ISOVER_DEF"]);
                    m.OVERDATE = Convert.ToString(reader["OVERDATE"]);
                    m.INSERTED = Convert.ToString(reader["INSERTED"]);
                    dataList.Add(m);
                }
                reader.Close();

            }
            return dataList;
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="condition">查询条件</param>
        public ContentResult GetBLNO(string condition)
        {
            List<BLNOmb> dataList = GetBLNOList(SqlCondition.Checked(condition));
            // Only the first 500 bill numbers are returned, but total still counts all of them.
            // With 800 matches, data holds 500 and total is 800.
            IEnumerable<BLNOmb> pageList = dataList.Skip<BLNOmb>(0).Take<BLNOmb>(500);
            ///构建返回的JSON数据格式
            string strJson = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, msg = "查询成功", total = dataList.Count, data = pageList.ToList<BLNOmb>() });
            return new ContentResult { Content = strJson };
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="Condition">查询条件</param>
        private static List<BLNOmb> GetBLNOList(string Condition)
        {
            StringBuilder strSql = new StringBuilder();
            // Bill numbers already stored in oa_projectinfo are left out, and distinct removes
            // repeated settlement rows. The query already has a where clause, so an extra
            // condition is joined with and.
            strSql.Append(" select distinct MBLNO from vw_settlement where MBLNO not in (select blno from oa_projectinfo)");
            if (!string.IsNullOrEmpty(Condition))
            {
                strSql.Append(" and " + Condition);
            }
            return SetBLNO(strSql);
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        private static List<BLNOmb> SetBLNO(StringBuilder strSql)
        {
            List<BLNOmb> dataList = new List<BLNOmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    BLNOmb m = new BLNOmb();
                    // The view column MBLNO is mapped onto the model's BLNO property.
                    m.BLNO = Convert.ToString(reader["MBLNO"]);
                    dataList.Add(m);
                }
                reader.Close();

            }
            return dataList;
        }

        public ContentResult Save(string ProjectBody, string ProjectDelBody)
        {
            // Both JSON lists are turned into model object lists and passed to SaveComm in a
            // single call. Its Success and Message are returned to the client unchanged.
            List<Projectmb> fees = JsonConvert.Deserialize<List<Projectmb>>(ProjectBody);
            List<Projectmb> DelFees = JsonConvert.Deserialize<List<Projectmb>>(ProjectDelBody);
            ModelObjectRepository engine = new ModelObjectRepository();
            DBResult result = engine.SaveComm(ModelObjectConvert<Projectmb>.ToModelObjectList(fees), ModelObjectConvert<Projectmb>.ToModelObjectList(DelFees));
            JsonResponse rs = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(rs) };
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="BLNO"></param>
        public ContentResult GetData(string PROJECTNO, string BLNO, string FEEID)
        {
            HTmb data = null;
            // Counts records with this bill number, leaving out the one whose GID equals FEEID.
            // Single quotes are doubled, so O'X becomes 'O''X', and a null argument becomes an
            // empty string.
            string strConditon = "  BLNO='" + (BLNO ?? "").Replace("'", "''") + "' and GID<>'" + (FEEID ?? "").Replace("'", "''") + "'";
            List<HTmb> arr = GetData(strConditon);
            // A count query returns one row, so arr[0] carries the number of matching records. The
            // fallback to a new HTmb keeps data from being null.
            if (arr.Count > 0) data = arr[0];
            if (data == null)
            {
                data = new HTmb();
            }
            string strJson = JsonConvert.Serialize(new { success = true, msg = "查询成功", data = data });
            return new ContentResult { Content = strJson };
        }


        /// <summary>
        /// 查询数据
        /// </summary>
        public static List<HTmb> GetData(string strCondition)
        {

            StringBuilder strSql = new StringBuilder();
            // count(*) is aliased as Count so that SetProjectData can read it by that name.
            strSql.Append("  select count(*) [Count] from oa_projectinfo ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            return SetProjectData(strSql);
        }
        private static List<HTmb> SetProjectData(StringBuilder strSql)
        {
            List<HTmb> dataList = new List<HTmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    HTmb m = new HTmb();
                    // The count is stored as a string, so the client gets "0" rather than the
                    // number 0 when no other record uses the bill number.
                    m.Count = Convert.ToString(reader["Count"]);
                    dataList.Add(m);
                }
                reader.Close();

            }
            return dataList;
        }

    }
}
