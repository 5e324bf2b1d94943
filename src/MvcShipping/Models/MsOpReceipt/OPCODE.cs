/*
 * Carries a single string exposed as OPID, although its backing field is _opcode; it starts empty
 * and has no ModelDBAttribute.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpReceipt
{
    [JsonObjectAttribute]
    public class OPCODE : ModelObjectBillBody
    {

        private string _opcode = string.Empty;
        /// <summary>
        /// 操作代码
        /// </summary>
        public string OPID
        {
            get { return _opcode; }
            set { _opcode = value; }
        }

    }
}
