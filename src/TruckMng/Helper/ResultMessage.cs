/*
 * Carries one query result as four generically typed values: success flag, message, total count
 * and data. Newtonsoft.Json attributes map them to the lowercase names success, message,
 * totalCount and data, and the constructor sets all four at once.
 */
using Newtonsoft.Json;

namespace CalbeRo.TruckMng.Helper
{
    /// <summary>
    /// 查询结果：是否成功、提示信息、总记录数与数据，序列化为页面列表所读的success/message/totalCount/data
    /// </summary>
    public class ResultMessage<TSuccess, TMessage, TTotal, TData>
    {
        public ResultMessage(TSuccess success, TMessage message, TTotal totalCount, TData data)
        {
            this.Success = success;
            this.Message = message;
            this.TotalCount = totalCount;
            this.Data = data;
        }

        [JsonProperty("success")]
        public TSuccess Success { get; set; }

        [JsonProperty("message")]
        public TMessage Message { get; set; }

        [JsonProperty("totalCount")]
        public TTotal TotalCount { get; set; }

        [JsonProperty("data")]
        public TData Data { get; set; }
    }
}
