/*
 * Generic result shapes for serializing to pages. PagerModel carries success, Message, totalCount
 * and data for lists, and ModelModel carries success, Message and data for one object. The
 * two-argument JsonResponse carries only success and Message. Every other class only forwards its
 * constructor arguments to one of these bases, so each shape goes by several names with identical
 * properties.
 */
using System;

namespace CalbeRo.MvcShipping.Helper
{
    /// <summary>
    /// 分页列表的返回结果：{success, Message, totalCount, data}
    /// </summary>
    public class PagerModel<TSuccess, TMessage, TCount, TData>
    {
        public PagerModel(TSuccess success, TMessage message, TCount totalCount, TData data)
        {
            this.success = success;
            this.Message = message;
            this.totalCount = totalCount;
            this.data = data;
        }

        /// <summary>
        /// A serializer that uses property names as written emits exactly these keys, so lower-case
        /// success, totalCount and data beside capitalized Message must stay as they are for
        /// readers of the output.
        /// </summary>
        public TSuccess success { get; set; }

        public TMessage Message { get; set; }

        public TCount totalCount { get; set; }

        public TData data { get; set; }
    }

    /// <summary>
    /// 单个对象的返回结果：{success, Message, data}
    /// </summary>
    public class ModelModel<TSuccess, TMessage, TData>
    {
        public ModelModel(TSuccess success, TMessage message, TData data)
        {
            this.success = success;
            this.Message = message;
            this.data = data;
        }

        public TSuccess success { get; set; }

        public TMessage Message { get; set; }

        public TData data { get; set; }
    }

    /// <summary>
    /// 表格数据的返回结果，与PagerModel相同
    /// </summary>
    public class JsonTableResult<TSuccess, TMessage, TCount, TData> : PagerModel<TSuccess, TMessage, TCount, TData>
    {
        /// <summary>
        /// Adds nothing to PagerModel; the constructor only forwards its four arguments.
        /// </summary>
        public JsonTableResult(TSuccess success, TMessage message, TCount totalCount, TData data)
            : base(success, message, totalCount, data)
        {
        }
    }

    /// <summary>
    /// 单个对象的返回结果，与ModelModel相同
    /// </summary>
    public class JsonDataResult<TSuccess, TMessage, TData> : ModelModel<TSuccess, TMessage, TData>
    {
        public JsonDataResult(TSuccess success, TMessage message, TData data)
            : base(success, message, data)
        {
        }
    }

    /// <summary>
    /// 单个对象的返回结果，与ModelModel相同
    /// </summary>
    public class g<TSuccess, TMessage, TData> : ModelModel<TSuccess, TMessage, TData>
    {
        /// <summary>
        /// Only forwards to ModelModel, so its properties and values are those of the base.
        /// </summary>
        public g(TSuccess success, TMessage message, TData data)
            : base(success, message, data)
        {
        }
    }

    /// <summary>
    /// 操作结果：{success, Message}
    /// </summary>
    public class JsonResponse<TSuccess, TMessage>
    {
        /// <summary>
        /// The three generic JsonResponse classes and the non-generic JsonResponse share one name
        /// in this namespace and differ only in their number of type arguments.
        /// </summary>
        public JsonResponse(TSuccess success, TMessage message)
        {
            this.success = success;
            this.Message = message;
        }

        public TSuccess success { get; set; }

        public TMessage Message { get; set; }
    }

    /// <summary>
    /// 操作结果带数据：{success, Message, data}
    /// </summary>
    public class JsonResponse<TSuccess, TMessage, TData> : ModelModel<TSuccess, TMessage, TData>
    {
        public JsonResponse(TSuccess success, TMessage message, TData data)
            : base(success, message, data)
        {
        }
    }

    /// <summary>
    /// 列表结果：{success, Message, totalCount, data}
    /// </summary>
    public class JsonResponse<TSuccess, TMessage, TCount, TData> : PagerModel<TSuccess, TMessage, TCount, TData>
    {
        /// <summary>
        /// This four-argument form is PagerModel under another name, so totalCount sits between
        /// Message and data in the arguments.
        /// </summary>
        public JsonResponse(TSuccess success, TMessage message, TCount totalCount, TData data)
            : base(success, message, totalCount, data)
        {
        }
    }
}
