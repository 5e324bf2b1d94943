/*
 * Widens a List<T> of a ModelObjectBase subtype into a new List<ModelObjectBase> holding the same
 * references in the same order.
 */
using System;
using System.Collections.Generic;
using HcUtility.Core;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Helper
{
    /// <summary>
    /// ModelObjectConvert类是一个转换类
    /// </summary>
    public class ModelObjectConvert<T> where T : ModelObjectBase
    {
        private static ModelObjectBase Converter(T inputObject)
        {
            return inputObject;
        }

        public static List<ModelObjectBase> ToModelObjectList(List<T> objList)
        {
            // A null list returns null, not an empty list.
            if (objList == null) return null;
            return objList.ConvertAll<ModelObjectBase>(new Converter<T, ModelObjectBase>(Converter));
        }
    }
}
