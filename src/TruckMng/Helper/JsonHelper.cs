/*
 * Converts between .NET objects, DataTables, DataSets and JSON text, mostly through
 * Newtonsoft.Json, with one key lookup using JavaScriptSerializer. The table helpers either write
 * JSON text directly or return dictionaries that a serializer can turn into JSON later.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Text;
using System.Data;

namespace CalbeRo.TruckMng.Helper
{
   using System.Collections.Generic;


   using System.Web.Script.Serialization;



   public class JsonHelper
   {
       public static T Deserialize<T>(string json)
       {

           // T must have a public parameterless constructor because Activator runs first; that
           // instance is then replaced by the deserialized value.
           T obj = Activator.CreateInstance<T>();

			obj = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
			return obj;

		}

        public static string Serialize<T>(T obj)
        {
            string str = string.Empty;
			str = Newtonsoft.Json.JsonConvert.SerializeObject(obj);
			return str;
		}


        //把datatable解析成json格式
       public static string DataTableToJSON(DataTable dt,string dtName)
        {
            // Produces {"dtName":[{"col":"value",...},...]}; every cell is written as its ToString
            // text, so a row with ID 5 and a null name gives {"ID":"5","NAME":""}.
            StringBuilder json = new StringBuilder();
            StringWriter sw = new StringWriter(json);
            using (Newtonsoft.Json.JsonWriter jw = new Newtonsoft.Json.JsonTextWriter(sw))
            {
                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();

                jw.WriteStartObject(); //创建
                jw.WritePropertyName(dtName); //创建数组名

                jw.WriteStartArray();
                foreach (DataRow r in dt.Rows)
                {
                    jw.WriteStartObject();
                    foreach (DataColumn col in dt.Columns)
                    {
                        jw.WritePropertyName(col.ColumnName);
                        serializer.Serialize(jw, r[col].ToString());
                    }
                    jw.WriteEndObject();
                }
                jw.WriteEndArray();
                jw.WriteEndObject();
                sw.Close();
                jw.Close();
            }

            // The writer was closed inside the using block, so all output is flushed before the
            // builder is read.
            return json.ToString();

        }
       /// <summary>  
       /// 将DataTable内容转换成字典
       /// </summary>  
       private static List<Dictionary<string, object>> RowsToDictionary(DataTable table)
       {
           var objs = new List<Dictionary<string, object>>();
           // A null table gives an empty list rather than an exception; cell values keep their
           // original types, including DBNull.
           if (table == null) return objs;
           foreach (DataRow dr in table.Rows)
           {
               var drow = new Dictionary<string, object>();
               for (int i = 0; i < table.Columns.Count; i++)
               {
                   drow.Add(table.Columns[i].ColumnName, dr[i]);
               }
               objs.Add(drow);
           }
           return objs;
       }

       public static List<Dictionary<string, object>> ToJson(DataTable table)
       {
           return RowsToDictionary(table);
       }

       public static Dictionary<string, object> ToJson(DataSet data)
       {
           var objs = new Dictionary<string, object>();
           foreach (DataTable table in data.Tables)
           {
               // Keys are the DataTable names, so each table maps to its own list of row
               // dictionaries.
               objs.Add(table.TableName, RowsToDictionary(table));
           }
           return objs;
       }

       public static object JsonGetValue(string jsondata, string jsonname)
       {

           //使用javascript(web)  
           var jss = new System.Web.Script.Serialization.JavaScriptSerializer();
           var dict =
           (Dictionary<string, object>)jss.DeserializeObject(jsondata);
           object obj;
           // Only top-level keys are looked up, and a missing key throws instead of returning
           // null.
           if (!dict.TryGetValue(jsonname, out obj))
           {
               throw (new Exception("数据中不存在此值!"));
           }
           return (obj);
       }
       /// <summary>
       /// 将DataSert格式化为Json
       /// </summary>
       /// <param name="ds">DataSert</param>
       /// <returns></returns>
       public static string GetJsonString(DataSet ds)
       {
           string JsonString = "";
           IList<System.Collections.Hashtable> hList = new List<System.Collections.Hashtable>();
           try
           {
               // Only the first table is converted; any failure, such as a DataSet with no tables,
               // returns an empty string.
               foreach (DataRow dr in ds.Tables[0].Rows)
               {
                   System.Collections.Hashtable hash = new System.Collections.Hashtable();
                   foreach (DataColumn dc in ds.Tables[0].Columns)
                   {
                       // Each row becomes a Hashtable, so the order of keys in the output need not
                       // follow the column order.
                       hash.Add(dc.ColumnName, dr[dc.ColumnName]);
                   }
                   hList.Add(hash);
               }
               JsonString = Newtonsoft.Json.JsonConvert.SerializeObject(hList);
           }
           catch (Exception)
           {
               JsonString = "";
           }
           return JsonString;
       }

   }



}
