/*
 * Turns report query results into a JSON envelope with success, message, sum and data fields,
 * optionally cutting the rows down to one page. The two short GetRptJsonResult overloads forward
 * to the full DBDataSetResult version, one with paging on and one with paging off. A parallel
 * overload takes a plain DataSet and reads its first table. JsonGetValue reads one top-level field
 * back out of such a JSON string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CalbeRo.Areas.CommMng.Models;
using System.Data;
using HcUtility.Comm;
using CalbeRo.TruckMng.Helper;
using System.Web.Script.Serialization;

namespace CalbeRo.Areas.RptMng.Comm
{
    public class RptHelper
    {
        /// <summary>
        /// 处理分页数据,默认需要排序
        /// </summary>
        /// <param name="start">开始行</param>
        /// <param name="limit">每页行数</param>
        /// <param name="dbRptResult">泛型数据集</param>
        /// <param name="tableName">表名</param> 
        /// <returns>JSON</returns>
        public static string GetRptJsonResult(int start, int limit, DBDataSetResult dbRptResult, string tableName)
        {
            // Paging is forced on here, so a limit of 0 gives an empty data array while sum still
            // counts every row.
            return GetRptJsonResult(start, limit, dbRptResult, tableName, true);
        }

        /// <summary>
        /// 无分页
        /// </summary>
        /// <param name="dbRptResult"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static string GetRptJsonResult(DBDataSetResult dbRptResult, string tableName)
        {
            // Paging is off, so the zero start and limit are never used and every row of the table
            // is returned.
            return GetRptJsonResult(0, 0, dbRptResult, tableName, false);
        }

        /// <summary>
        /// 处理数据信息
        /// </summary>
        /// <param name="start">开始行</param>
        /// <param name="limit">每页行数</param>
        /// <param name="dbRptResult">泛型数据集</param>
        /// <param name="tableName">表名</param>
        /// <param name="page">是否需要页码 true：是 false：否</param>
        /// <param name="datasetsort">排序信息</param>
        /// <param name="filterstr">过滤条件</param>
        /// <returns>JSON</returns>
        public static string GetRptJsonResult(int start, int limit, DBDataSetResult dbRptResult, string tableName, bool page, DatasetSort datasetsort = null, string filterstr = "")
        {
            string jsondata = string.Empty;
            List<Dictionary<String, Object>> results = null;
            if (dbRptResult.Success)
            {
                //1、获取排序后的值
                DataTable dt = dbRptResult.DataSet.Tables[tableName];
                // Each row becomes a column-name-to-value dictionary, and sum is taken from this
                // full list before paging, so the client always gets the total row count. For
                // example, with 35 rows, start 20 and limit 10, data holds rows 21 to 30 and sum
                // is 35; with start 30, only the last 5 rows come back.
                results = CalbeRo.TruckMng.Helper.JsonHelper.ToJson(dt);
                

                //3、获取一页大小
                var data = page ? results.Skip(start).Take(limit) : results.AsEnumerable();

                //将查询结果转化为Json
                jsondata = JsonConvert.Serialize(new
                {
                    success = dbRptResult.Success,
                    message = dbRptResult.Message,
                    sum = results.Count,
                    data = data.ToArray()
                });
            }
            else
            {
                // On failure the result's own message is passed through with sum 0 and an empty
                // data array, so clients see the same JSON shape either way.
                results = new List<Dictionary<string, object>>();
                jsondata = JsonConvert.Serialize(new
                {
                    success = dbRptResult.Success,
                    message = dbRptResult.Message,
                    sum = results.Count,
                    data = results.ToArray()
                });
            }
            return jsondata;
        }

        /// <summary>
        /// 处理数据信息
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="dbRptResult"></param>
        /// <param name="page"></param>
        /// <param name="datasetsort"></param>
        /// <param name="filterstr"></param>
        /// <returns></returns>
        public static string GetRptJsonResult(int start, int limit, DataSet dbRptResult, bool page, DatasetSort datasetsort = null, string filterstr = "")
        {
            string jsondata = string.Empty;
            List<Dictionary<String, Object>> results = null;
            // The only failure case here is a null DataSet; otherwise Tables[0] is used and
            // success is reported with a fixed message, whatever the table holds.
            if (dbRptResult != null)
            {
                //1、获取排序后的值
                DataTable dt = dbRptResult.Tables[0];
                results = CalbeRo.TruckMng.Helper.JsonHelper.ToJson(dt);
                //3、获取一页大小
                var data = page ? results.Skip(start).Take(limit) : results.AsEnumerable();

                //将查询结果转化为Json
                jsondata = JsonConvert.Serialize(new
                {
                    success = true,
                    message = "操作成功！",
                    sum = results.Count,
                    data = data.ToArray()
                });
            }
            else
            {
                // A null DataSet gives success false, a fixed failure message and sum 0.
                results = new List<Dictionary<string, object>>();
                jsondata = JsonConvert.Serialize(new
                {
                    success = false,
                    message = "操作失败！",
                    sum = results.Count,
                    data = results.ToArray()
                });
            }
            return jsondata;
        }


        /// <summary>
        /// 从Json获取值
        /// </summary>
        /// <param name="jsondata">json</param>
        /// <param name="jsonname">jsonname</param>
        /// <returns></returns>
        public static object JsonGetValue(string jsondata, string jsonname)
        {
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            // The cast needs the top level of the JSON to be an object. The value returned for a
            // key is whatever the serializer built, for example another dictionary for a nested
            // object.
            Dictionary<String, Object> dicOut = (Dictionary<string, object>)jsonSerializer.DeserializeObject(jsondata);
            Object outdata;
            if (!dicOut.TryGetValue(jsonname, out outdata))
            {
                // A missing key throws instead of returning null, so callers must be ready for an
                // exception when a field is absent.
                throw (new Exception("数据中不存在此值!"));
            }

            return outdata;
        }

    }
}
