using System;
using System.Collections.Generic;
using HcUtility.Core;

namespace CalbeRo.TruckMng.Helper
{
    /// <summary>
    /// 允许以GET方式返回Json（与MvcShipping的同名特性相同）
    /// </summary>
    public class JsonRequestBehaviorAttribute : CalbeRo.MvcShipping.Helper.JsonRequestBehaviorAttribute
    {
    }

    /// <summary>
    /// Json序列化与反序列化（与MvcShipping的同名类相同）
    /// </summary>
    public class JsonConvert : CalbeRo.MvcShipping.Helper.JsonConvert
    {
    }

    /// <summary>
    /// 模型对象列表转换（与MvcShipping的同名类相同）
    /// </summary>
    public class ModelObjectConvert<T> : CalbeRo.MvcShipping.Helper.ModelObjectConvert<T> where T : ModelObjectBase
    {
    }

    /// <summary>
    /// 返回给页面的操作结果（与MvcShipping的同名类相同）
    /// </summary>
    public class JsonResponse : CalbeRo.MvcShipping.Helper.JsonResponse
    {
    }
}
