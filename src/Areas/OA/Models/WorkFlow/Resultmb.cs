/*
 * Holds a reply envelope with a success flag, an error message, a total row count and a last-data
 * flag, layered on ModelObjectBillBody for JSON output.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.OA.Models.WorkFlow
{
    /// <summary>
    /// Under OptOut, Json.NET writes every public property unless it is marked to be ignored, using
    /// the names as written, so totalCount and islast stay lowercase.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class Resultmb : ModelObjectBillBody
    {
        /// <summary>
        /// Starts true, so a new instance reports success until a caller sets it false.
        /// </summary>
        private bool _success = true;
        private string _message = string.Empty;
        /// <summary>
        /// Backs totalCount and stays 0 unless set.
        /// </summary>
        private int _count = 0;
        private bool _islast = false;

        /// <summary>
        /// 判断返回结果是否成功
        /// </summary>
        public bool Success
        {
            get { return _success; }
            set { _success = value; }
        }

        /// <summary>
        /// 如果失败，则返回错误的消息
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// 返回总条数
        /// </summary>
        public int totalCount
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// 是否为最后数据
        /// </summary>
        public bool islast
        {
            get { return _islast; }
            set { _islast = value; }
        }

    }
}
