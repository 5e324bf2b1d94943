/*
 * Provides MVC and JSON helpers: an action filter that lets JSON results answer GET requests, and
 * a static JsonConvert wrapper around Newtonsoft.Json and the framework JavaScriptSerializer. The
 * DataTable and DataSet converters either write JSON text directly or build lists of
 * column-name-to-value dictionaries for a serializer to handle later. Both ToJson overloads share
 * RowsToDictionary, so each row has the same shape in either case.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.IO;
using System.Web;
using HcUtility.Comm;
using System.Web.Mvc;
using Newtonsoft.Json;
using System.Text;

namespace CalbeRo.MvcShipping.Helper
{
    /// <summary>
    /// When placed on a controller or action, it changes any JsonResult produced there so the
    /// result is also served to GET requests. Other result types pass through unchanged.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class JsonRequestBehaviorAttribute : ActionFilterAttribute
    {
        private JsonRequestBehavior _behavior;
        /// <summary>
        /// Behavior is private and set only by the constructor, so every instance applies AllowGet.
        /// </summary>
        private JsonRequestBehavior Behavior
        {
            get { return _behavior; }
            set { _behavior = value; }
        }
        public JsonRequestBehaviorAttribute()
        {
            Behavior = JsonRequestBehavior.AllowGet;
        }
        public override void OnResultExecuting(ResultExecutingContext filterContext)
        {
            var jsonResult = filterContext.Result as JsonResult;
            if (jsonResult != null)
            {
                // This runs before the result executes, so JsonResult's own GET check sees the new
                // setting.
                jsonResult.JsonRequestBehavior = Behavior;
            }
        }
    }

    /// <summary>
    /// This class has the same name as Newtonsoft's JsonConvert, so calls to the library inside it
    /// must stay fully qualified, or they would resolve to these methods instead.
    /// </summary>
    public class JsonConvert
    {
        ///// <summary>
        ///// 反序列化（JsonConvert自己提供的方法也可用）
        ///// </summary>
        ///// <typeparam name="T"></typeparam>
        ///// <param name="json"></param>
        ///// <returns></returns>
        public static T Deserialize<T>(string json)
        {
            T t = Activator.CreateInstance<T>();
            // T needs a public parameterless constructor, because Activator.CreateInstance runs
            // first and throws without one. A null json string is treated as an empty string
            // before parsing.
            json = json ?? string.Empty;
            t = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
            return t;
        }
        /// <summary>
        /// 序列化自定义格式的日期
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string Serialize<T>(T obj)
        {
            string str = string.Empty;
            Newtonsoft.Json.Converters.IsoDateTimeConverter iso = new Newtonsoft.Json.Converters.IsoDateTimeConverter();
            // Dates are written as a four-digit year, month and day, then a space, then 24-hour
            // hours, minutes and seconds, with no fraction and no time zone. The whole output is
            // indented.
            iso.DateTimeFormat = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";
            str = Newtonsoft.Json.JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented, iso);
            return str;
        }

        /// <summary>
        /// 将DataTable转为Json格式的字符串
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string DataTableToJSON(System.Data.DataTable dt, string dtName)
        {
            // Builds one object whose only property, named dtName, holds an array with one object
            // per row. For example, with dtName "list" and a column QTY holding 3, the output is
            // {"list":[{"QTY":"3"}]}.
            StringBuilder sb = new StringBuilder();
            using (StringWriter sw = new StringWriter(sb))
            {
                using (JsonWriter jw = new JsonTextWriter(sw))
                {
                    JsonSerializer jsSer = new JsonSerializer();
                    jw.WriteStartObject();
                    jw.WritePropertyName(dtName);

                    jw.WriteStartArray();
                    foreach (DataRow dr in dt.Rows)
                    {
                        jw.WriteStartObject();
                        foreach (DataColumn dc in dt.Columns)
                        {
                            jw.WritePropertyName(dc.ColumnName);
                            // Every cell is written as its ToString text, so numbers become
                            // strings and DBNull becomes an empty string.
                            jsSer.Serialize(jw, dr[dc].ToString());
                        }
                        jw.WriteEndObject();
                    }
                    jw.WriteEndArray();
                    jw.WriteEndObject();
                    sw.Close();
                    jw.Close();
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// 将传入的数据表转为字典集合
        /// <para>List[Dictionary[key,value]]</para>
        /// </summary>
        /// <param name="table"><see cref="DataTable"/></param>
        /// <returns>Dictionary字典集合</returns>
        private static List<Dictionary<string, object>> RowsToDictionary(DataTable table)
        {
            //定义集合
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();

            // A null table gives an empty list instead of an exception.
            if (table == null)
                return rows;

            Dictionary<string, object> row;
            foreach (DataRow dr in table.Rows)
            {
                //实例化Dictionary
                row = new Dictionary<string, object>();

                //遍历 将key列的值作为Dictionary的key value列的值为Dictionary的value
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    // The raw cell objects are kept, so DBNull stays as it is, and how it appears
                    // in JSON depends on whichever serializer handles the list later.
                    row.Add(table.Columns[i].ColumnName, dr[i]);
                }

                //添加到集合中
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// 将DataTable以Json格式输出
        /// <para>
        /// 转换后格式为List[Dictionary[key,value]]
        /// </para>
        /// <para>所有数据都是此key对应一个value</para>
        /// </summary>
        /// <param name="table"><see cref="DataTable"/></param>
        /// <returns>Json格式</returns>
        public static List<Dictionary<string, object>> ToJson(DataTable table)
        {
            return RowsToDictionary(table);
        }

        /// <summary>
        /// 将DataSet以Json格式输出
        /// <para>
        /// 转换后格式为External[key,List[Dictionary[key,value]]]
        /// </para>
        /// <para>传入数据的DataTable为此DataTable指定名称 为空则指定dt</para>
        /// </summary>
        /// <param name="data"><see cref="DataSet"/></param>
        /// <returns>Json格式</returns>
        public static Dictionary<string, object> ToJson(DataSet data)
        {
            Dictionary<string, object> itms = new Dictionary<string, object>();

            foreach (DataTable table in data.Tables)
            {
                // Each table becomes one entry keyed by its TableName. The data argument must not
                // be null.
                itms.Add(table.TableName, RowsToDictionary(table));
            }

            return itms;

        }


        /// <summary>
        /// 从JSON格式字符串中获取指定的字符串
        /// </summary>
        /// <param name="jsondata">json格式字符串</param>
        /// <param name="jsonname">需获取的节点名称</param>
        public static object JsonGetValue(string jsondata, string jsonname)
        {
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // The cast requires the JSON text to be an object at the top level. Only top-level
            // keys are searched, and a missing key throws rather than returning null.
            Dictionary<string, object> dict = (Dictionary<string, object>)serializer.DeserializeObject(jsondata);

            object value;
            if (!dict.TryGetValue(jsonname, out value))
            {
                throw new Exception("数据中不存在此值!");
            }
            return value;
        }
        /// <summary>
        /// DataSet类型转换成json类型
        /// </summary>
        /// <param name="ds">数据集，取第一个表</param>
        /// <returns></returns>
        public static string GetJsonString(DataSet ds)
        {
            string rtnstr = "";
            IList<Hashtable> result = new List<Hashtable>();
            Hashtable table;
            try
            {
                // Only the first table is converted. Each row becomes a Hashtable keyed by column
                // name and is then serialized with Newtonsoft's default settings.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    table = new Hashtable();
                    foreach (DataColumn dc in ds.Tables[0].Columns)
                    {
                        table.Add(dc.ColumnName, dr[dc.ColumnName]);
                    }
                    result.Add(table);
                }
                rtnstr = Newtonsoft.Json.JsonConvert.SerializeObject(result);
            }
            catch (Exception e)
            {
                // Any failure, such as a DataSet with no tables, is caught here, and the method
                // then returns an empty string.
                string err = e.Message;
            }
            return rtnstr;//返回的是json格式字符串
        }
    }
}
