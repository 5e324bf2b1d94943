/*
 * Carries data that Newtonsoft.Json serializes: a result envelope with a success flag, message,
 * total count and last-batch flag, plus a fee-type reference with code, name and a combined label.
 * The field defaults make a new result read as a success with an empty message.
 */
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.CommMng.Models
{
    //用于json传递的结果对象
    [JsonObject]
    public class Resultmb : ModelObjectBillBody
    {
        //数据库操作的结果
        private bool _success = true;
        //提示信息
        private string _message = string.Empty;

        //执行结果的总数目
        private int _count = 0;

        //是否是最后一批次数据
        private bool _islast = false;

        /// <summary>
        /// Starts as true, so a caller reporting a failure must set it to false.
        /// </summary>
        public bool Success
        {
            get { return _success; }
            set { _success = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
        /// <summary>
        /// Serialized under its own camel-case name, since no rename attribute is applied.
        /// </summary>
        public int totalCount
        {
            get { return _count; }
            set { _count = value; }
        }
        public bool islast
        {
            get { return _islast; }
            set { _islast = value; }
        }
    }


    [JsonObject]
    public class FeeTypeRefModel
    {
        private string _FeeCode;

        public string FeeCode
        {
            get { return this._FeeCode; }
            set { this._FeeCode = value; }
        }

        private string _Name;

        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }

        private string _CodeAndName;

        /// <summary>
        /// Stored separately; setting FeeCode or Name does not update it.
        /// </summary>
        public string CodeAndName
        {
            get { return this._CodeAndName; }
            set { this._CodeAndName = value; }
        }
    }
}
