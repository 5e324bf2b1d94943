/*
 * Wraps one string, exposed as OPID, in a JSON-serializable ModelObjectBillBody subclass.
 */
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.Areas.Account.Models.Chfee_do_detail
{
    [JsonObject]
    public class OPCODE:ModelObjectBillBody
    {
        private string _opcode = string.Empty;
        public string OPID
        {
            get { return _opcode; }
            set { _opcode = value; }
        }
    }
}
