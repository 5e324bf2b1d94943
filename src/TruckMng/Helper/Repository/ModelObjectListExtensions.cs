using System.Collections.Generic;
using HcUtility.Core;

namespace CalbeRo.TruckMng.Helper.Repository
{
    /// <summary>
    /// list.ToModelObjectList(): the body lists that ModelObjectRepository.Save takes
    /// (the same conversion as ModelObjectConvert&lt;T&gt;.ToModelObjectList).
    /// </summary>
    public static class ModelObjectListExtensions
    {
        public static List<ModelObjectBase> ToModelObjectList<T>(this List<T> objList) where T : ModelObjectBase
        {
            return CalbeRo.MvcShipping.Helper.ModelObjectConvert<T>.ToModelObjectList(objList);
        }
    }
}
