/*
 * Turns a JSON array of property/direction pairs into a comma-separated ordering string.
 * Getsortstring deserializes the array, drops entries that fail the IsSortProperty or
 * IsSortDirection check, and joins the rest as "property direction". Empty or null input, or a
 * null deserialization result, yields "".
 */
using CalbeRo.MvcShipping.Helper;
using HcUtility.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// 排序的实体
    /// </summary>
    [JsonObject]
    public class DatasetSort : ModelObjectBillHead
    {
        private string _property = string.Empty;
        [ModelDB()]
        public string property { get { return _property; } set { _property = value; } }

        private string _direction = string.Empty;
        [ModelDB()]
        public string direction { get { return _direction; } set { _direction = value; } }

        /// <summary>
        /// 转换为排序的字符
        /// </summary>
        /// <param name="jsonsort"></param>
        /// <returns></returns>
        public static string Getsortstring(String jsonsort)
        {
            string str = "";
            if (!string.IsNullOrEmpty(jsonsort))
            {
                var sort = CalbeRo.MvcShipping.Helper.JsonConvert.Deserialize<List<DatasetSort>>(jsonsort);
                if (sort != null)
                {
                    foreach (var item in sort)
                    {
                        // Skipped entries leave no gap: for
                        // [{"property":"a","direction":"DESC"},{"property":"x;y"},{"property":"b"}]
                        // the result is "a DESC,b ", and the empty direction still leaves a
                        // trailing space.
                        if (item == null || !IsSortProperty(item.property) || !IsSortDirection(item.direction))
                            continue;
                        if (str == "")
                            str += item.property + " " + item.direction;
                        else
                            str += "," + item.property + " " + item.direction;
                    }
                }
                return str;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Accepts a non-empty name made only of letters, digits, underscores and dots; any other
        /// character rejects the whole entry.
        /// </summary>
        private static bool IsSortProperty(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            foreach (char c in name)
            {
                if (!(char.IsLetterOrDigit(c) || c == '_' || c == '.'))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts an empty or null direction, and ASC or DESC in any letter case; the value is
        /// emitted as given, so its case is kept.
        /// </summary>
        private static bool IsSortDirection(string dir)
        {
            return string.IsNullOrEmpty(dir)
                || string.Equals(dir, "ASC", StringComparison.OrdinalIgnoreCase)
                || string.Equals(dir, "DESC", StringComparison.OrdinalIgnoreCase);
        }
    }
}
