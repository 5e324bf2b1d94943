/*
 * Carries a currency code and its default rate as a JSON-serializable ModelObjectBillBody
 * subclass.
 */
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.Account.Models.Chfee_do_detail
{
    /// <summary>
    /// 币种
    /// </summary>
    [JsonObject]
    public class MsFeeCurr : ModelObjectBillBody
    {
        private string _Curr = string.Empty;
        public string CURR
        {
            get { return _Curr; }
            set { _Curr = value; }
        }

        /// <summary>
        /// The rate defaults to 0 until it is assigned or deserialized.
        /// </summary>
        private decimal _defrate = 0;
        public decimal DEFRATE
        {
            get { return _defrate; }
            set { _defrate = value; }
        }
    }
}
