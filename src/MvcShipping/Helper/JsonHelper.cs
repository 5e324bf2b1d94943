/*
 * Converts between objects, DataTables or DataSets and JSON, mostly through Newtonsoft.Json, with
 * JavaScriptSerializer used to read a single property. The table converters take one of two
 * routes. DataTableToJSON and GetJsonString write or serialize the JSON text themselves. ToJson
 * returns dictionaries of raw cell values for a later serializer to handle. RowsToDictionary is
 * the shared row-to-dictionary step behind both ToJson overloads. The members keep no state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Helper
{
    /// <summary>
    /// JSon序列化和反序列化 
    /// </summary>
    public class JsonHelper
    {   
        /// <summary>  
        /// 将json转换为对象  
        /// </summary>  
        /// <typeparam name="T"></typeparam>  
        /// <param name="json"></param>  
        /// <returns></returns>  
        public static T Deserialize<T>(string json)
        
        {  
            T obj=Activator.CreateInstance<T>();   
            // Whatever DeserializeObject returns replaces the freshly created instance, so input
            // text "null" gives the default of T.
            obj = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);   
            return obj; 
        }

        /// <summary>  
        /// 对象序列化为json数据  
        /// </summary>  
        /// <typeparam name="T"></typeparam>  
        /// <param name="obj"></param>  
        /// <returns></returns>  
        public static string Serialize<T>(T obj)  
        {  
            string strJson = string.Empty;  
            strJson = Newtonsoft.Json.JsonConvert.SerializeObject(obj);  
            return strJson;  
        }
        #region 
        /// <summary>
        /// Produces {"dtName":[{"col":"value",...},...]} with every cell written as a JSON string
        /// from DataRow ToString; DBNull becomes "" and the number 5 becomes "5".
        /// </summary>
        public static string DataTableToJSON(DataTable dt,string dtName)
        {
            StringBuilder sb = new StringBuilder();
            StringWriter stringWriter = new StringWriter(sb);
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                JsonSerializer serializer = new JsonSerializer();
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(dtName);
                jsonWriter.WriteStartArray();
                foreach (DataRow dataRow in dt.Rows)
                {
                    jsonWriter.WriteStartObject();
                    foreach (DataColumn dataColumn in dt.Columns)
                    {
                        jsonWriter.WritePropertyName(dataColumn.ColumnName);
                        // Serializing the string through the JsonSerializer escapes quotes and
                        // control characters in the cell text.
                        serializer.Serialize(jsonWriter, dataRow[dataColumn].ToString());
                    }
                    jsonWriter.WriteEndObject();
                }
                jsonWriter.WriteEndArray();
                jsonWriter.WriteEndObject();
                stringWriter.Close();
                jsonWriter.Close();
            }
            return (sb.ToString());
        }
        
        /// <summary>
        /// Builds one dictionary per row, keyed by column name, holding the raw cell objects, so
        /// DBNull, numbers and dates keep their types for the serializer that runs later; a null
        /// table gives an empty list.
        /// </summary>
        private static List<Dictionary<string, object>> RowsToDictionary(DataTable table)
        {
            var rows = new List<Dictionary<string, object>>();
            if (table == null)
                return rows;

            Dictionary<string, object> row;
            int index;

            foreach (DataRow dr in table.Rows)
            {
                row = new Dictionary<string, object>();
                for (index = 0; index < table.Columns.Count; index++)
                {
                    // Add cannot meet a duplicate key here because a DataTable does not allow two
                    // columns with the same name.
                    row.Add(table.Columns[index].ColumnName, dr[index]);
                }
                rows.Add(row);
            }

            return rows;
        }
        public static List<Dictionary<string, object>> ToJson(DataTable table)
        {
            var json = RowsToDictionary(table);
            return json;
        }
        /// <summary>
        /// Keys the result by each table's TableName, so a DataSet with tables "A" and "B" gives
        /// {"A":[...],"B":[...]}.
        /// </summary>
        public static Dictionary<string, object> ToJson(DataSet data)
        {
            var json = new Dictionary<string, object>();

            foreach (DataTable table in data.Tables)
            {
                json.Add(table.TableName, RowsToDictionary(table));
            }

            return json;
        }
        /// <summary>  
        /// 获取数据里面指定节点值  
        /// </summary>  
        /// <param name="jsondata">当前数据格式 [{},{}]不需要加节点名</param>  
        /// <param name="jsonname">你要查找的节点名称,如[{JsonName:Jsoncontent,JsonName2:Jsoncontent2},{JsonName:Jsoncontent,JsonName2:Jsoncontent2},]</param>  
        /// <returns></returns>  
        public static object JsonGetValue(string jsondata, string jsonname)
        {
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
            // The cast requires the top level of jsondata to be a JSON object; a top-level array
            // deserializes to object[], and the cast then throws InvalidCastException.
            Dictionary<string, object> dic = (Dictionary<string, object>)jsSerializer.DeserializeObject(jsondata);
            object value;
            // Key lookup here is case-sensitive, so "Name" does not find "name".
            if (!dic.TryGetValue(jsonname, out value))
            {
                // 不存在数据中，抛出异常
                throw new Exception("数据中不存在此值!");
            }
            else
            {
                // 存在
                return value;
            }

        }

        /// <summary>
        /// 将数据集转换成Json格式字符串
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public static string GetJsonString(DataSet ds)
        {
            string JsonString = "";
            IList<Hashtable> IListHashtable = new List<Hashtable>();
            try
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // A Hashtable does not keep insertion order, so the properties in each JSON
                    // row object may appear in any order.
                    Hashtable htRow = new Hashtable();
                    foreach (DataColumn dc in ds.Tables[0].Columns)
                    {
                        htRow.Add(dc.ColumnName,dr[dc.ColumnName]);
                    }
                    IListHashtable.Add(htRow);
                }
                JsonString = Newtonsoft.Json.JsonConvert.SerializeObject(IListHashtable);
            }
            catch (Exception err)
            {
                string str = err.Message;
            }
            return JsonString;
        }
        #endregion
    }
}
