/*
 * Widens a list of some ModelObjectBillHead subtype into a List<ModelObjectBillHead> by casting
 * each element, so a typed head list can go where the base list type is needed.
 */
using System;
using System.Collections.Generic;
using HcUtility.Core;

namespace CalbeRo.TruckMng.Helper.Repository
{
    public class ModelHeadConvert<T> where T : ModelObjectBillHead
    {

        static ModelObjectBillHead Converter(T inputObject)
        {
            return (ModelObjectBillHead)inputObject;
        }

        public static List<ModelObjectBillHead> ToModelObjectList(List<T> objList)
        {
            // A null list yields null, not an empty list.
            if (objList == null)
                return null;
            return objList.ConvertAll<ModelObjectBillHead>(new Converter<T, ModelObjectBillHead>(Converter));
        }
    }
}
