using System;
using System.Data;
using System.IO;
using Newtonsoft.Json;

namespace JsonHelper
{
    /// <summary>
    /// Writes tables as JSON for the pages' scripts.
    /// </summary>
    public class JsonClass
    {
        /// <summary>The rows as a JSON array of objects, one property per column, values as text.</summary>
        public static string DataTable2Json(DataTable dt)
        {
            StringWriter sw = new StringWriter();
            using (JsonTextWriter writer = new JsonTextWriter(sw))
            {
                writer.WriteStartArray();
                foreach (DataRow row in dt.Rows)
                {
                    writer.WriteStartObject();
                    foreach (DataColumn column in dt.Columns)
                    {
                        writer.WritePropertyName(column.ColumnName);
                        object value = row[column];
                        writer.WriteValue(value == DBNull.Value ? string.Empty : Convert.ToString(value));
                    }
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
            }
            return sw.ToString();
        }
    }
}
