using System;
using System.Collections.Generic;
using HcUtility.Core;

namespace CalbeRo.TruckMng.Helper.Repository
{
    /// <summary>
    /// 实体列表转为仓储保存所用的ModelObjectBase列表
    /// </summary>
    public static class ModelObjectListExtension
    {
        public static List<ModelObjectBase> ToModelObjectList<T>(this List<T> objList) where T : ModelObjectBase
        {
            if (objList == null)
                return null;
            return objList.ConvertAll<ModelObjectBase>(new Converter<T, ModelObjectBase>(o => o));
        }
    }
}
