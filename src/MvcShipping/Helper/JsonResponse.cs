/*
 * Holds one operation's outcome for a page: a success flag, a message and two untyped data slots.
 */
using System;

namespace CalbeRo.MvcShipping.Helper
{
    /// <summary>
    /// 返回给页面的操作结果
    /// </summary>
    public class JsonResponse
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public object Data { get; set; }

        public object DataBody { get; set; }
    }
}
