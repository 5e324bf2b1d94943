/*
 * A bill-body model holding one string, OPID, which starts empty and is kept in a field named
 * _opcode.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChFee
{
    /// <summary>
    /// OPID对象
    /// </summary>
    [JsonObject]
    public class OPCODE : ModelObjectBillBody
    {
        private string _opcode = string.Empty;
        public string OPID
        {
            get { return _opcode; }
            set { _opcode = value; }
        }
    }
}
